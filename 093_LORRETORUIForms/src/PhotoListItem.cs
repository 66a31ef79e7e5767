/*
 * Models one entry of a photo browsing list, which can be a file, a folder or an up-link. For file
 * entries it builds the item picture: it looks up a thumbnail in a shared ThumbnailsCollection
 * keyed by the lowercased path, and on a miss it loads, rotates and stores the thumbnail. It then
 * draws the thumbnail, scaled to keep its aspect and centred, over a background stretched to the
 * item outline. One collection instance is meant to be handed to many items, so each path is
 * loaded once and all cached images are released together when the collection is disposed.
 */
using System;
using System.Drawing;
using LORRETOR.Controller.Browser;
using System.Collections;
using LORRETOR.UI.FX;

namespace LORRETOR.UI.Forms
{
    public class PhotoListItem
    {
        /// <summary>
        /// Size asked of the loader for every cached thumbnail; it does not depend on the rectangle
        /// the image is later drawn into.
        /// </summary>
        private static readonly Size CASHED_IMAGE_SIZE = new Size(256, 192);
        public enum ItemType { File = 0, Folder = 1, UpLink = 2 }

        private string displayName;
        private string fullPath;
        private ItemType itemType;
        private int imageRotation;
        private ThumbnailsCollection theCollection;

        /// <summary>
        /// File entry; the rotation is in degrees, and only 90, 180 and 270 change the picture (see
        /// GetFlipRotation).
        /// </summary>
        public PhotoListItem(String aFileName, String aFilePath, int aImageRotation, ThumbnailsCollection aCollection)
        {
            displayName = aFileName;
            fullPath = aFilePath;
            itemType = ItemType.File;
            imageRotation = aImageRotation;
            theCollection = aCollection;
        }

        /// <summary>
        /// Folder or up-link entry: fullPath stays null, so Path returns null, and CreateItemImage
        /// returns null before the path would be used.
        /// </summary>
        public PhotoListItem(String aFolderName, Boolean isUpLink, ThumbnailsCollection aCollection)
        {
            displayName = aFolderName;
            itemType = isUpLink ? ItemType.UpLink : ItemType.Folder;
            imageRotation = 0;
            theCollection = aCollection;
        }

        public String DisplayName
        {
            get
            {
                return displayName;
            }
        }

        public String Path
        {
            get
            {
                return fullPath;
            }
        }

        public ItemType ThumbType
        {
            get
            {
                return itemType;
            }
        }

        /// <summary>
        /// Returns null for folders and up-links, so the caller must draw those itself. For files,
        /// the cached image is reused when present; otherwise it is loaded, rotated and added, so
        /// later calls get the same Image object. A new Bitmap is built on every call, while the
        /// cached image stays in the collection.
        /// </summary>
        public Image CreateItemImage(Size anOutlineRectangleSize, Rectangle anImageRectangle, Image aBgImage)
        {
            if (itemType != ItemType.File)
            {
                return null;
            }

            Image fileImage = theCollection.GetImage(fullPath);
            if (null == fileImage)
            {
                fileImage = LoadImage(fullPath, CASHED_IMAGE_SIZE, imageRotation);
                theCollection.AddImage(fullPath, fileImage);
            }

            return CreateDrawingImage(anOutlineRectangleSize, aBgImage, fileImage, anImageRectangle);
        }

        public override string ToString()
        {
            return displayName;
        }

        /// <summary>
        /// The rotation is applied in place after loading, so the image placed in the cache already
        /// shows the photo's orientation.
        /// </summary>
        private Image LoadImage(String aFilePath, Size aSize, int rotationAngle)
        {
            Image AImage = null;

            using (GdipImage gdipImage = new GdipImage(aFilePath))
            {
                bool useThumbnail = true;
                AImage = useThumbnail ? gdipImage.GetThumbnail(aSize)
                                      : gdipImage.GetImage(aSize);
            }

            AImage.RotateFlip(GetFlipRotation(rotationAngle));
            return AImage;
        }

        /// <summary>
        /// Maps degrees to a RotateFlipType; any other value, such as 0, -90 or 360, keeps
        /// RotateNoneFlipNone. Example: 270 gives Rotate270FlipNone.
        /// </summary>
        private static RotateFlipType GetFlipRotation(int rotationAngle)
        {
            RotateFlipType flipType = RotateFlipType.RotateNoneFlipNone;
            if (90 == rotationAngle)
            {
                flipType = RotateFlipType.Rotate90FlipNone;
            }
            if (270 == rotationAngle)
            {
                flipType = RotateFlipType.Rotate270FlipNone;
            }
            if (180 == rotationAngle)
            {
                flipType = RotateFlipType.Rotate180FlipNone;
            }

            return flipType;
        }

        /// <summary>
        /// The background fills the whole outline, and the photo is fitted into anImageRectangle
        /// and centred in it. Example: rectangle (10,10,100,80) with a scaled size of 100x75 gives
        /// a position of (10 + 0/2, 10 + 5/2) = (10,12), using integer division.
        /// </summary>
        private Image CreateDrawingImage(Size anOutlineRectangleSize, Image aBgImage, Image fileImage, Rectangle anImageRectangle)
        {
            Image anItemImage = new Bitmap(anOutlineRectangleSize.Width, anOutlineRectangleSize.Height);

            using (Graphics grItemImage = Graphics.FromImage(anItemImage))
            {
                Rectangle bgImageRectangle = new Rectangle(Point.Empty, anOutlineRectangleSize);
                grItemImage.DrawImage(aBgImage, bgImageRectangle);

                Size drawingImageSize = GetScaledImageSize(fileImage.Size, anImageRectangle.Size);
                Point imagePlace = new Point(anImageRectangle.X + (anImageRectangle.Width - drawingImageSize.Width) / 2, anImageRectangle.Y + (anImageRectangle.Height - drawingImageSize.Height) / 2);
                Rectangle drawingImageRectangle = new Rectangle(imagePlace, drawingImageSize);

                grItemImage.DrawImage(fileImage, drawingImageRectangle);
            }

            return anItemImage;
        }

        /// <summary>
        /// Fits the image while keeping its aspect ratio. It first tries the full bound width and
        /// the derived height; if that height does not fit, it uses the full bound height and the
        /// derived width. Example: 256x192 into 100x80 gives a height of 100*192/256 = 75, which
        /// fits, so 100x75. Example: 192x256 into 100x80 gives a height of 133, which is too tall,
        /// so the width is 80*192/256 = 60 and the result is 60x80. Division truncates.
        /// </summary>
        private Size GetScaledImageSize(Size imageSize, Size boundSize)
        {
            Size retSize = boundSize;

            int height = (boundSize.Width * imageSize.Height) / imageSize.Width;
            int width = (boundSize.Height * imageSize.Width) / imageSize.Height;

            if (height <= boundSize.Height)
            {
                retSize.Height = height;
            }
            else
            {
                retSize.Width = width;
            }

            return retSize;
        }
    }

    /// <summary>
    /// Image cache keyed by file path. Paths are lowercased on every add and lookup, so paths that
    /// differ only in case share one entry.
    /// </summary>
    public class ThumbnailsCollection : IDisposable
    {
        /// <summary>
        /// Disposes every stored image but leaves the entries in the table.
        /// </summary>
        public void Dispose()
        {
            foreach (Image anImage in hashtable.Values)
            {
                anImage.Dispose();
            }
        }

        /// <summary>
        /// If the path is already present, the first image is kept and the new one is neither
        /// stored nor disposed, so it remains the caller's to handle.
        /// </summary>
        public void AddImage(string filePath, Image anImage)
        {
            filePath = filePath.ToLower();

            if (null != GetImage(filePath))
            {
                return;
            }

            hashtable.Add(filePath, anImage);
        }

        /// <summary>
        /// Returns null for an unknown path.
        /// </summary>
        public Image GetImage(string filePath)
        {
            filePath = filePath.ToLower();

            if (hashtable.Contains(filePath))
            {
                return (Image)hashtable[filePath];
            }

            return null;
        }

        /// <summary>
        /// Maps a lowercased path string to its Image.
        /// </summary>
        private System.Collections.Hashtable hashtable = new Hashtable();
    }
}

/*
 * One entry of the photo list: a photo file, a folder or an up-link. For files it loads a rotated
 * thumbnail once and stores it in the shared ThumbnailsCollection. On each request it composes a
 * fresh bitmap with the background behind the photo, fitted and centred in the image rectangle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using LORRETOR.UI.FX;

namespace LORRETOR.UI.Forms.TenFt
{
	public class PhotoListItem
	{
		/// <summary>
		/// Size requested from GdipImage for every cached thumbnail, whatever size is later drawn.
		/// </summary>
		private static readonly Size CASHED_IMAGE_SIZE = new Size(400, 600);
		private string displayName;
		private string fullPath;
		private ItemType itemType;
		private int imageRotation;
		private ThumbnailsCollection theCollection;

		public PhotoListItem(string aFileName, string aFilePath, int aImageRotation, ThumbnailsCollection aCollection)
		{
			this.displayName = aFileName;
			this.fullPath = aFilePath;
			this.itemType = ItemType.File;
			this.imageRotation = aImageRotation;
			this.theCollection = aCollection;
		}

		/// <summary>
		/// Folder and up-link items get no path, so they never load a thumbnail.
		/// </summary>
		public PhotoListItem(string aFolderName, bool isUpLink, ThumbnailsCollection aCollection)
		{
			this.displayName = aFolderName;
			this.itemType = isUpLink ? ItemType.UpLink : ItemType.Folder;
			this.imageRotation = 0;
			this.theCollection = aCollection;
		}

        public string DisplayName
		{
			get { return this.displayName;}
		}

		public string Path
		{
			get { return this.fullPath; }
		}

		public ItemType ThumbType
		{
			get { return this.itemType; }
		}

        /// <summary>
        /// Returns null for folders and up-links; for files the bitmap is new on every call and is
        /// the caller's to dispose, while the cached photo belongs to the collection.
        /// </summary>
        public Image CreateItemImage(Size anOutlineRectangleSize, Rectangle anImageRectangle, Image aBgImage)
		{
			if (ItemType.File != this.itemType)
				return null;

			Image fileImage = this.theCollection.GetImage(this.fullPath);
			if (fileImage == null)
			{
                fileImage = this.LoadImage(this.fullPath, CASHED_IMAGE_SIZE, this.imageRotation);
				this.theCollection.AddImage(this.fullPath, fileImage);
			}

			return this.CreateDrawingImage(anOutlineRectangleSize, aBgImage, fileImage, anImageRectangle);
		}

		public override string ToString()
		{
			return this.displayName;
		}

		private Image LoadImage(string aFilePath, Size aSize, int rotationAngle)
		{
			Image returnImage = null;
			using (GdipImage gdipImage = new GdipImage(aFilePath))
			{
				bool mustApplyFastStretching = true;
				returnImage = (mustApplyFastStretching) ? gdipImage.GetThumbnail(aSize) : gdipImage.GetImage(aSize);
			}			
			// Rotation is applied once at load, so the cached image is already turned.
			returnImage.RotateFlip(GetFlipRotation(rotationAngle));

			return returnImage;
		}

		/// <summary>
		/// Only 90, 180 and 270 rotate; any other angle, such as 45 or -90, leaves the image
		/// unchanged.
		/// </summary>
		private static RotateFlipType GetFlipRotation(int rotationAngle)
		{
			RotateFlipType flipRotationType = RotateFlipType.RotateNoneFlipNone;
			if (90 == rotationAngle)
				flipRotationType = RotateFlipType.Rotate90FlipNone;
			if (270 == rotationAngle)
				flipRotationType = RotateFlipType.Rotate270FlipNone;

			if (180 == rotationAngle)
				flipRotationType = RotateFlipType.Rotate180FlipNone;

			return flipRotationType;
		}

		private Image CreateDrawingImage(Size anOutlineRectangleSize, Image aBgImage, Image fileImage, Rectangle anImageRectangle)
		{
			Image returnImage = new Bitmap(anOutlineRectangleSize.Width, anOutlineRectangleSize.Height);
			using (Graphics graphics = Graphics.FromImage(returnImage))
			{
				Rectangle bgRect = new Rectangle(Point.Empty, anOutlineRectangleSize);
				// The background is stretched over the whole bitmap before the photo is drawn on
				// top.
				graphics.DrawImage(aBgImage, bgRect);

				Size scaledImageSize = this.GetScaledImageSize(fileImage.Size, anImageRectangle.Size);
				Point fileImageStartPoint = new Point(anImageRectangle.X + (anImageRectangle.Width - scaledImageSize.Width) / 2,
					anImageRectangle.Y + (anImageRectangle.Height - scaledImageSize.Height) / 2);
				Rectangle destRect = new Rectangle(fileImageStartPoint, scaledImageSize);
				graphics.DrawImage(fileImage, destRect);
			}

			return returnImage;

		}

		private Size GetScaledImageSize(Size imageSize, Size boundSize)
		{
			Size scaledImageSize = boundSize;
			// newWidth is the height the image would have at the full bound width; if it fits the
			// width is kept, else the height is kept and the width scaled. E.g. 600x400 in 148x110
			// gives 148x98, drawn 6 px down; 400x600 gives 73x110.
			int newWidth = boundSize.Width * imageSize.Height / imageSize.Width;
			int newHeight = boundSize.Height * imageSize.Width / imageSize.Height;
			if (newWidth <= boundSize.Height)
				scaledImageSize.Height = newWidth;
			else
				scaledImageSize.Width = newHeight;

			return scaledImageSize;
		}

		public enum ItemType
		{
			File,
			Folder,
			UpLink
		}		
	}
}

/*
 * Thumbnail list renderer for the 10-foot photo screen, painting each PhotoListItem as a
 * thumbnail, an optional caption below it and, when selected, an overlay. Folder, up-link and
 * background images are loaded from path properties and owned by the list until replaced or
 * disposed. Item geometry comes from the cell bounds plus two designer values, ImageItemBounds and
 * OutlineItemSize, whose ratios place the photo inside its outline. Item height follows the ratio
 * captured by SetReferenceRows. Photo files are composed by PhotoListItem, which keeps loaded
 * photos in a shared ThumbnailsCollection.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Elreno.Spezi.Controls;
using Elreno.Spezi.Controls.ListBox;
using Elreno.Spezi.Controls.Text;
using LORRETOR.Logging;
using LORRETOR.Typedefs;
using LORRETOR.UI.FX;
using System.ComponentModel;

namespace LORRETOR.UI.Forms.TenFt
{
	public class PhotoList : ThumbnailList, IListItemRenderer
	{
        private Color folderAndUplinkTextColor = Color.Aquamarine;
        private Color textColor = Color.AliceBlue;
        /// <summary>
        /// Paints the captions; CaptionAntiAlias reads and writes its setting directly.
        /// </summary>
        private TextManager tm;
        private bool useTwoLinesForText;
        /// <summary>
        /// Height-to-column-width ratio captured by SetReferenceRows; GetItemSize divides the
        /// current height by it, and -1 selects the fixed 6:10 fallback.
        /// </summary>
        private float referenceRows;
        /// <summary>
        /// Photo area inside an outline, in designer units; only ratios of these two values are
        /// used, so the layout scales with the real item size.
        /// </summary>
        private Rectangle imageBounds;
        private Size outlineSize;

        private string folderImagePath;
        private string folderSelectedImgPath;
        private string folderUpImagePath;
        private string folderUpSelectedImgPath;
        private string thumbBgImgPath;
        private string thumbBgSelectedImgPath;

        /// <summary>
        /// Images loaded from the path properties; the list owns them and disposes each one when
        /// its path is replaced and in Dispose.
        /// </summary>
        private Image folderImage;
        private Image folderUpImage;
        private Image folderSelectedImage;
        private Image folderUpSelectedImage;
        private Image thumbBgImage;
        private Image thumbBgSelectedImage;

        /// <summary>
        /// Gates captions for files only; folder captions are drawn regardless.
        /// </summary>
        private bool displayCaptions = true;

        public bool UseTwoLinesForText
        {
            get
            {
                return this.useTwoLinesForText;
            }
            set
            {
                this.useTwoLinesForText = value;
            }
        }

        public string FolderImagePath
        {
            get { return folderImagePath; }
            // Setting a path disposes the image loaded for the previous path before loading a
            // Bitmap from the new file, so each property holds at most one live image.
            set
            {
                this.folderImagePath = value;
                if (this.folderImage != null)
                    this.folderImage.Dispose();

                if (this.folderImagePath != null)
                    this.folderImage = new Bitmap(folderImagePath);
            }
        }

        public string FolderUpImagePath
        {
            get { return folderUpImagePath; }
            set
            {
                this.folderUpImagePath = value;
                if (this.folderUpImage != null)
                    this.folderUpImage.Dispose();

                if (this.folderUpImagePath!= null)
                    this.folderUpImage = new Bitmap(folderUpImagePath);
            }
        }

        /// <summary>
        /// Takes and returns a file path like FolderImagePath, loading folderSelectedImage from it.
        /// </summary>
        public string FolderSelectedImage
        {
            get { return folderSelectedImgPath; }
            set
            {
               this.folderSelectedImgPath = value;
                if (this.folderSelectedImage != null)
                    this.folderSelectedImage.Dispose();

                if (this.folderSelectedImgPath != null)
                    this.folderSelectedImage = new Bitmap(folderSelectedImgPath);
            }
        }

        public string FolderUpSelectedImage
        {
            get { return folderUpSelectedImgPath; }
            set
            {
                this.folderUpSelectedImgPath = value;
                if (this.folderUpSelectedImage!= null)
                    this.folderUpSelectedImage.Dispose();

                if (this.folderUpSelectedImgPath!= null)
                    this.folderUpSelectedImage = new Bitmap(folderUpSelectedImgPath);
            }
        }

        public string ThumbnailBgImage
        {
            get { return thumbBgImgPath; }
            set
            {
                this.thumbBgImgPath = value;
                if (this.thumbBgImage != null)
                    this.thumbBgImage.Dispose();

                if (this.thumbBgImgPath != null)
                    this.thumbBgImage = new Bitmap(thumbBgImgPath);
            }
        }

        public string ThumbnailBgSelectedImage
        {
            get { return thumbBgSelectedImgPath; }
            set
            {
                this.thumbBgSelectedImgPath = value;
                if (this.thumbBgSelectedImage != null)
                    this.thumbBgSelectedImage.Dispose();

                if (this.thumbBgSelectedImgPath != null)
                    this.thumbBgSelectedImage = new Bitmap(thumbBgSelectedImgPath);
            }
        }

        /// <summary>
        /// These getters return the loaded Image, not the path, and give null until the matching
        /// path property is set.
        /// </summary>
        public Image GetFolderImage()
        {
            return folderImage;
        }

        public Image GetFolderUpImage()
        {
            return folderUpImage;
        }

        public Image GetFolderSelectedImage()
        {
            return folderSelectedImage;
        }

        public Image GetFolderUpSelectedImage()
        {
            return folderUpSelectedImage;
        }

        public Image GetThumbnailBgImage()
        {
            return thumbBgImage;
        }

        public Image GetThumbnailBgSelectedImage()
        {
            return thumbBgSelectedImage;
        }

        /// <summary>
        /// DefaultValue only informs the designer and serializer; the starting value comes from the
        /// field initializer.
        /// </summary>
        [DefaultValue(typeof(Color), "Aquamarine")]
        public Color FolderAndUplinkTextColor
        {
            get { return folderAndUplinkTextColor; }
            set
            {
                folderAndUplinkTextColor = value;
            }
        }

        [DefaultValue(typeof(Color), "AliceBlue")]
        public Color TextColor
        {
            get { return textColor; }
            set
            {
                textColor = value;
            }
        }

        [DefaultValue(GalrozaTextAntiAlias.None)]
        public GalrozaTextAntiAlias CaptionAntiAlias
        {
            get { return this.tm.CaptionAntiAlias; }
            set { this.tm.CaptionAntiAlias = value; }
        }

        /// <summary>
        /// The attribute tells the designer which value counts as default; it does not assign
        /// imageBounds.
        /// </summary>
        [DefaultValue(typeof(Rectangle), "8,9,191,147")]
        public Rectangle ImageItemBounds
        {
            get {return imageBounds;}
            set {imageBounds = value;}
        }

        [DefaultValue(typeof(Size), "207,165")]
        public Size OutlineItemSize
        {
            get{ return outlineSize;}
            set{ outlineSize = value; }
        }

        public bool DisplayCaptions
        {
            get { return displayCaptions; }
            set { displayCaptions = value; }
        }

        public void SetReferenceRows()
        {
           // Captures the ratio for later sizing, e.g. Height 600 and ColumnWidth 200 give 3;
           // GetItemSize keeps that count of rows as the height changes.
           referenceRows = (float)base.Height / (float) base.ColumnWidth ;
        }

        /// <summary>
        /// Renderer callback for one entry: the model item at args.Index is drawn as thumbnail,
        /// then caption, then, for the selected index only, the selection image on top; any
        /// exception is logged and the entry stays as drawn so far.
        /// </summary>
        public void RenderItem(object list, RenderItemArgs args)
        {
            try
            {
                PhotoListItem item = (PhotoListItem)((IList)Model)[args.Index];
                Rectangle theOutlineRectangle = args.Bounds;
                int minDimension = Math.Min(args.Bounds.Width, args.Bounds.Height);
                // The outline takes 4/5 of the smaller cell side and the image area's aspect
                // ratio; e.g. a 250x200 cell with 191x147 image bounds gives 160 wide and
                // (int)(160 x 0.7696) = 123 high, at the cell's top-left.
                minDimension = (minDimension * 4) / 5;
                theOutlineRectangle.Size = new Size(minDimension,(int) (minDimension * this.ImageRatio));

                // Relative to the outline's own origin, because CreateItemImage draws into a
                // bitmap the size of the outline; with a 207x165 outline size the 160x123 outline
                // gives X ceil(6.18)=7, Y ceil(6.71)=7, width ceil(147.6)=148, height
                // ceil(109.6)=110.
                Rectangle imageRectangle = new Rectangle((int)Math.Ceiling(theOutlineRectangle.Width * this.TopLeftScaleFactor.X),
                    (int)Math.Ceiling(this.TopLeftScaleFactor.Y * theOutlineRectangle.Height),
                    (int)Math.Ceiling(theOutlineRectangle.Width * this.ImageScaleFactor.X),
                    (int)Math.Ceiling(theOutlineRectangle.Height * this.ImageScaleFactor.Y));

                this.RenderThumbnail(item, theOutlineRectangle, imageRectangle, args);
                this.RenderCaption(item, args, theOutlineRectangle);
                if (args.Index == this.SelectedIndex)
                    this.RenderSelection(item, args, theOutlineRectangle);
            }
            catch (Exception e)
            {
                Logger.GetLogger().Error("Exception thrown in PhotoList.RenderItem method." + e);
            }
        }

        public Size GetItemSize(object sender, ItemSizeArgs args)
        {
           // Width is always the column width; height keeps the captured ratio, e.g. referenceRows
           // 3 and Height 900 give 300, while -1 uses 60% of the width, so 200 gives 120.
           int width = ColumnWidth;
           int height = 0;
           if (referenceRows != -1)
           {
               height = (int)Math.Round(base.Height / referenceRows);
           }
           else
           {
               height = width * 6 / 10;
           }
            return new Size(width, height);
        }

        protected override void Dispose(bool disposing)
        {
            // Only on an explicit dispose are the six owned images released and set to null, then
            // the base control is disposed.
            if (disposing)
            {
                // dispose managed resources
                if (folderImage != null)
                {
                    folderImage.Dispose();
                    folderImage = null;
                }
                if (folderUpImage != null)
                {
                    folderUpImage.Dispose();
                    folderUpImage = null;
                }
                if (folderSelectedImage != null)
                {
                    folderSelectedImage.Dispose();
                    folderSelectedImage = null;
                }
                if (folderUpSelectedImage != null)
                {
                    folderUpSelectedImage.Dispose();
                    folderUpSelectedImage = null;
                }
                if (thumbBgImage != null)
                {
                    thumbBgImage.Dispose();
                    thumbBgImage = null;
                }
                if (thumbBgSelectedImage != null)
                {
                    thumbBgSelectedImage.Dispose();
                    thumbBgSelectedImage = null;
                }
            }
            base.Dispose(disposing);
        }

        private PointF ImageScaleFactor
        {
          // Scale from designer outline to real outline, e.g. 191/207 ≈ 0.923 and 147/165 ≈ 0.891.
          get { return new PointF((float)ImageItemBounds.Width / (float)OutlineItemSize.Width, (float)ImageItemBounds.Height / (float)OutlineItemSize.Height); }
        }

        private PointF TopLeftScaleFactor
        {
         // Offset of the photo area as a fraction of the outline, e.g. 8/207 and 9/165.
         get { return new PointF((float)ImageItemBounds.X / (float)OutlineItemSize.Width, (float)ImageItemBounds.Y / (float)OutlineItemSize.Height); }
        }

        private float ImageRatio
        {
            // Height over width of the photo area, e.g. 147/191 ≈ 0.77, which sets the outline's
            // height.
            get { return (float)ImageItemBounds.Height / (float)ImageItemBounds.Width; }
        }

        private void RenderThumbnail(PhotoListItem item, Rectangle theOutlineRectangle, Rectangle theImageRectangle, RenderItemArgs args)
        {
            if (item.ThumbType == PhotoListItem.ItemType.File)
            {
                // Files are composed into a new outline-sized bitmap holding background and photo,
                // drawn unscaled at the outline position and disposed right after; the cached
                // photo inside it stays in the collection.
                using (Image image = item.CreateItemImage(theOutlineRectangle.Size, theImageRectangle, this.GetThumbnailBgImage()))
                    args.Graphics.DrawImageUnscaled(image, theOutlineRectangle);
            }
            else
            {
                // Folders and up-links draw their preloaded image stretched to the outline; if
                // that image was never loaded nothing is drawn.
                Image image = null;
                if (item.ThumbType == PhotoListItem.ItemType.Folder)
                    image = GetFolderImage();
                else if (item.ThumbType == PhotoListItem.ItemType.UpLink)
                    image = GetFolderUpImage();
                if (image != null)
                    args.Graphics.DrawImage(image, theOutlineRectangle);


            }
        }

        private void RenderSelection(PhotoListItem item, RenderItemArgs args, Rectangle theOutlineRectangle)
        {
            // Starts with the file selection background, then picks per item type; it is drawn
            // over the thumbnail and caption already painted.
            Image imageToRender = GetThumbnailBgSelectedImage();
            switch (item.ThumbType)
            {
                case PhotoListItem.ItemType.UpLink:
                    imageToRender = this.GetFolderUpSelectedImage();
                    break;
                case PhotoListItem.ItemType.File:
                    imageToRender = this.GetThumbnailBgSelectedImage();
                    break;
                case PhotoListItem.ItemType.Folder:
                    imageToRender = this.GetFolderSelectedImage();
                    break;
            }
            args.Graphics.DrawImage(imageToRender, theOutlineRectangle);
        }

        private void RenderCaption(PhotoListItem item, RenderItemArgs args, Rectangle theOutlineRectangle)
        {
            // Folders always get a caption, files only when DisplayCaptions is true, up-links
            // never.
            if (item.ThumbType == PhotoListItem.ItemType.Folder || (DisplayCaptions && item.ThumbType == PhotoListItem.ItemType.File))
            {
                // Font size is one eighth of the cell height, e.g. a 200 px cell gives 25 px text;
                // two lines double the box height.
                int lineHeight = (args.Bounds.Height / 8);
                using (Font font = new Font("Arial", lineHeight, GraphicsUnit.Pixel))
                {
                    int captionHeight = this.useTwoLinesForText ? lineHeight * 2 : lineHeight;
                    Rectangle captionRectangle = new Rectangle(theOutlineRectangle.Location,
                        new Size(theOutlineRectangle.Width + 4, captionHeight));
                    // The caption box starts at the outline's left edge, 4 px below it and 4 px
                    // wider.
                    captionRectangle.Offset(0, theOutlineRectangle.Height + 4);
                    Color usedColor = (item.ThumbType == PhotoListItem.ItemType.Folder || item.ThumbType == PhotoListItem.ItemType.UpLink) ? this.FolderAndUplinkTextColor : this.TextColor;
                    using (Brush brush = new SolidBrush(usedColor))
                    {
                        // Text is aligned to the top of the box so a single line sits right under
                        // the thumbnail.
                        tm.CaptionVerticalAlign = StringAlignment.Near;
                        tm.DoPaint(args.Graphics, brush, item.DisplayName, font, captionRectangle, false);
                    }
                }
            }
        }
    }
}

/*
 * Photo screens are defined here. Photo10ftUI registers photo menu actions that pass
 * PhotoController folders to BrowseFolder, with the same disc check before CD browsing as the
 * music screen. PhotoList renders the thumbnail list. Skin properties give it colors, a reference
 * outline of 207x165 containing image bounds 8,9,191,147, and six image paths that are loaded into
 * bitmaps it owns. RenderItem, called per index, derives an outline and image rectangle from those
 * ratios, then draws the thumbnail or folder image, the caption and the selection overlay, while
 * GetItemSize gives each cell's size.
 */
namespace LORRETOR.UI.Forms
{
	using System;
	using System.Drawing;
	using Elreno.Spezi.Controls;
	using Elreno.Spezi.Controls.Text;
	using Elreno.Spezi.Controls.ListBox;
	using LORRETOR.Controller.Browser;
	using LORRETOR.Controller.Media;
	using LORRETOR.Controller.Photo;
	using LORRETOR.Controller.Settings;
	using BraviVia.Translation;

	#region PmcPhotoList
	public class Photo10ftUI : Media10ftUI
	{
		public Photo10ftUI()
		{
			InitializeComponent();
			
			// Actions take numeric strings "1" to "7"; each non-CD handler only forwards one
			// PhotoController folder to BrowseFolder.
			AddAction(MappedAction.ACTION_NEW_PHOTOS, "NEW_PHOTOS", "1", 
				new EventHandler(OnClickNewPhotos));
			AddAction(MappedAction.ACTION_SLIDESHOWS, "SLIDESHOWS", "2", 
				new EventHandler(OnClickSlideshows));
			AddAction(MappedAction.ACTION_PHOTO_ALBUMS, "PHOTO_ALBUMS", "3", 
				new EventHandler(OnClickAlbums));
			AddAction(MappedAction.ACTION_PHOTO_BY_DATE, "BY_DATE", "4", 
				new EventHandler(OnClickByDate));
			AddAction(MappedAction.ACTION_PHOTO_BY_NAME, "BY_NAME", "5", 
				new EventHandler(OnClickByName));

						
			// Standard Browse action (needed to pass on Settings button in remote control)
			AddAction(MappedAction.ACTION_BROWSE, "BROWSE", "6", 
				new EventHandler(OnClickBrowse));
			AddAction(MappedAction.ACTION_CDDVD, "CD_DVD", "7", 
				new EventHandler(OnClickCdDvd));
		}

		private void OnClickNewPhotos(object sender, System.EventArgs e)
		{
			BrowseFolder(sender, PhotoController.GetNewPhotos());
		}
		private void OnClickSlideshows(object sender, System.EventArgs e)
		{
			BrowseFolder(sender, PhotoController.GetAllPhotoPlaylists());
		}
		private void OnClickAlbums(object sender, System.EventArgs e)
		{
			BrowseFolder(sender, PhotoController.GetAllPhotoAlbums());
		}
		private void OnClickBrowse(object sender, System.EventArgs e)
		{
			BrowseFolder(sender, PhotoController.GetMyPhotos());
		}
		private void OnClickByDate(object sender, System.EventArgs e)
		{
			BrowseFolder(sender, PhotoController.GetPhotosByDate());
		}
		private void OnClickByName(object sender, System.EventArgs e)
		{
			BrowseFolder(sender, PhotoController.GetAllPhotos());
		}
		private void OnClickCdDvd(object sender, System.EventArgs e)
		{
			// Without a disc a localized warning is shown and no snapshot is browsed.
			if (!LogicalDrive.IsCdInserted())
			{
				SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("WARN_CD_NOT_AVAILABLE"), MessageBoxIconType.Warning);
				return;
			}
			BrowseFolder(sender, PhotoController.GetSnapshotOfRemovableItems());
		}

		#region Designer generated code
		private void InitializeComponent()
		{
		}
		#endregion
	}
	#endregion PmcPhotoList

	/// <summary>
	/// Photo List.  The parent class ThumbnailList handles creating the DIB
	/// and handling standard operations.  This list adds the render specific
	/// portion namely the render item.
	/// </summary>
	public class PhotoList : ThumbnailList, IListItemRenderer
	{
		#region FolderAndUplinkTextColor (prop)
		/// <summary>
		/// Used for every caption whose item is not a File; RenderCaption draws captions only for
		/// Folder and File items.
		/// </summary>
		Color folderAndUplinkTextColor = Color.Aquamarine;

		[System.ComponentModel.DefaultValue(typeof(Color), "Aquamarine")]
		public Color FolderAndUplinkTextColor
		{
			set { folderAndUplinkTextColor = value; }
			get { return folderAndUplinkTextColor; }
		}

		#endregion // FolderAndUplinkTextColor (prop)
		#region TextColor (prop)
		Color textColor = Color.AliceBlue;

		[System.ComponentModel.DefaultValue(typeof(Color), "AliceBlue")]
		public Color TextColor
		{
			set { textColor = value; }
			get { return textColor; }
		}

		#endregion // TextColor (prop)
		#region CaptionAntiAlias (prop)
		/// <summary>
		/// Shared by every caption paint; holds the caption anti-alias setting and the vertical
		/// alignment that RenderCaption sets.
		/// </summary>
		TextManager tm = new TextManager();

		[System.ComponentModel.DefaultValue(GalrozaTextAntiAlias.Video)]
		public GalrozaTextAntiAlias CaptionAntiAlias
		{
			set { tm.CaptionAntiAlias = value; }
			get { return tm.CaptionAntiAlias; }
		}

		#endregion // CaptionAntiAlias (prop)
		#region UseTwoLineForText (prop)
		/// <summary>
		/// When true, the caption rectangle is two font heights tall instead of one.
		/// </summary>
		bool useTwoLinesForText = false;

		public bool UseTwoLinesForText
		{
			get { return useTwoLinesForText; }
			set { useTwoLinesForText = value; }
		}

		#endregion // UseTwoLineForText (prop)
		#region ReferenceRows(prop)
		/// <summary>
		/// -1 means unset, in which case GetItemSize falls back to 60% of the column width.
		/// </summary>
		float referenceRows = -1.0F; // set to 2.5 for high def

		public void SetReferenceRows()
		{
			// Captures how many column-width rows fit the current height, e.g. Height 500 and
			// ColumnWidth 200 give 2.5; GetItemSize then yields 500/2.5 = 200, and 240 if Height
			// later grows to 600.
			referenceRows = ((float)this.Height)/((float)this.ColumnWidth);
		}
		#endregion ReferenceRows (prop)
		#region ImageItemBounds (prop)
		private Rectangle imageBounds = new Rectangle(8, 9, 191, 147);

		[System.ComponentModel.DefaultValue(typeof(Rectangle), "8,9,191,147")]
		public Rectangle ImageItemBounds
		{
			get { return imageBounds; }
			set { imageBounds = value; }
		}

		#endregion // ImageItemBounds (prop)
		#region ImageScaleFactor (prop)
		private PointF ImageScaleFactor
		{
			get 
			{ 
				// With the defaults this is 191/207 ≈ 0.923 by 147/165 ≈ 0.891, the share of the
				// outline taken by the image.
				return new PointF(
					(float)ImageItemBounds.Width/(float)OutlineItemSize.Width,
					(float)ImageItemBounds.Height/(float)OutlineItemSize.Height); 
			}
		}

		#endregion // ImageScaleFactor (prop)
		#region TopLeftScaleFactor (prop)
		private PointF TopLeftScaleFactor
		{
			get 
			{ 
				// With the defaults this is 8/207 ≈ 0.039 by 9/165 ≈ 0.055, the image's top-left
				// offset as a share of the outline.
				return new PointF(
					(float)ImageItemBounds.X/(float)OutlineItemSize.Width,
					(float)ImageItemBounds.Y/(float)OutlineItemSize.Height); 
			}
		}

		#endregion // TopLeftScaleFactor (prop)
		#region OutlineItemSize (prop)
		private Size outlineSize = new Size(207, 165);

		[System.ComponentModel.DefaultValue(typeof(Size), "207,165")]
		public Size OutlineItemSize
		{
			get { return outlineSize; }
			set { outlineSize = value; }
		}

		#endregion // OutlineItemSize (prop)
		#region ImageRatio (prop)
		private float ImageRatio
		{
			// Height over width of the image bounds, 147/191 ≈ 0.77 by default; RenderItem uses it
			// to size the outline height.
			get { return ((float)ImageItemBounds.Height)/((float)ImageItemBounds.Width); }
		}

		#endregion // ImageRatio (prop)
		#region FolderImagePath (prop)
		string folderImagePath;
		public string FolderImagePath
		{
			set 
			{
				// All six path setters follow this pattern: store the path, dispose the previous
				// bitmap, then load a new one when the path is non-null. A file that cannot be
				// loaded makes the Bitmap constructor throw from the setter.
				folderImagePath = value;
				if (folderImage != null)
				{
					folderImage.Dispose();
				}
				if (folderImagePath != null)
				{
					folderImage = new Bitmap(folderImagePath);
				}
			}
			get { return folderImagePath; }
		}

		#endregion // FolderImagePath (prop)
		#region FolderUpImagePath (prop)
		string folderUpImagePath;
		public string FolderUpImagePath
		{
			set 
			{
				folderUpImagePath = value;
				if (folderUpImage != null)
				{
					folderUpImage.Dispose();
				}
				if (folderUpImagePath != null)
				{
					folderUpImage = new Bitmap(folderUpImagePath);
				}
			}
			get { return folderUpImagePath; }
		}

		#endregion // FolderUpImagePath (prop)
		#region FolderSelectedImage (prop)
		string folderSelectedImgPath;
		public string FolderSelectedImage
		{
			set 
			{
				folderSelectedImgPath = value;
				if (folderSelectedImage != null)
				{
					folderSelectedImage.Dispose();
				}
				if (folderSelectedImgPath != null)
				{
					folderSelectedImage = new Bitmap(folderSelectedImgPath);
				}
			}
			get { return folderSelectedImgPath; }
		}

		#endregion // FolderSelectedImage (prop)
		#region FolderUpSelectedImage (prop)
		string folderUpSelectedImgPath;
		public string FolderUpSelectedImage
		{
			set 
			{
				folderUpSelectedImgPath = value;
				if (folderUpSelectedImage != null)
				{
					folderUpSelectedImage.Dispose();
				}
				if (folderUpSelectedImgPath != null)
				{
					folderUpSelectedImage = new Bitmap(folderUpSelectedImgPath);
				}
			}
			get { return folderUpSelectedImgPath; }
		}

		#endregion // FolderUpSelectedImage (prop)
		#region ThumbnailBgImage (prop)
		string thumbBgImgPath;
		public string ThumbnailBgImage
		{
			set 
			{
				thumbBgImgPath = value;
				if (thumbBgImage != null)
				{
					thumbBgImage.Dispose();
				}
				if (thumbBgImgPath != null)
				{
					thumbBgImage = new Bitmap(thumbBgImgPath);
				}
			}
			get { return thumbBgImgPath; }
		}

		#endregion // ThumbnailBgImage (prop)
		#region ThumbnailBgSelectedImage (prop)
		string thumbBgSelectedImgPath;
		public string ThumbnailBgSelectedImage
		{
			set 
			{
				thumbBgSelectedImgPath = value;
				if (thumbBgSelectedImage != null)
				{
					thumbBgSelectedImage.Dispose();
				}
				if (thumbBgSelectedImgPath != null)
				{
					thumbBgSelectedImage = new Bitmap(thumbBgSelectedImgPath);
				}
			}
			get { return thumbBgSelectedImgPath; }
		}

		#endregion // ThumbnailBgSelectedImage (prop)
		#region fields for images
		/// <summary>
		/// Bitmaps owned by this list, created by the path setters and released in Dispose.
		/// </summary>
		Image folderImage;
		Image folderUpImage;
		Image folderSelectedImage;
		Image folderUpSelectedImage;
		Image thumbBgImage;
		Image thumbBgSelectedImage;
		#endregion // fields for images
		#region publics for images
		public Image GetFolderImage() { return folderImage; }
		public Image GetFolderUpImage() { return folderUpImage; }
		public Image GetFolderSelectedImage() { return folderSelectedImage; }
		public Image GetFolderUpSelectedImage() { return folderUpSelectedImage; }
		public Image GetThumbnailBgImage() { return thumbBgImage;	}
		public Image GetThumbnailBgSelectedImage() { return thumbBgSelectedImage; }
		#endregion // publics for images
		#region Display Captions
		private bool displayCaptions;
		public bool DisplayCaptions
		{
			get {return displayCaptions;}
			set {displayCaptions = value;}
		}
		#endregion
		#region IDisposable Members
		protected override void Dispose(bool disposing)
		{
			// Bitmaps are released and nulled only on the disposing path; the base is disposed
			// last.
			if (disposing)
			{
				// Dispose of the wrapped images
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
			base.Dispose (disposing);
		}
		#endregion // IDisposable Members
		#region RenderItem
		/// <summary>Render the item</summary>
		public void RenderItem(Object list, RenderItemArgs args)
		{
			try
			{
				// Any failure here, including a model entry that is not a PhotoListItem, is logged
				// and the item is left undrawn.
				PhotoListItem item = (PhotoListItem)this.Model[args.Index];
				// compute thumbnail position which must maintain aspect ratio
				Rectangle theOutlineRectangle = args.Bounds;

				// We scale the column width to have more thumbnails fitting.
				int size = Math.Min(args.Bounds.Width, args.Bounds.Height);
				// The outline keeps the cell's location but is 4/5 of its shorter side wide, e.g.
				// a 200x120 cell gives 96, and 96 × 0.77 truncates to a height of 73.
				size = size * 4 / 5;
				theOutlineRectangle.Size = new Size(size, (int)((float)size*ImageRatio));

				// Offsets are relative to the outline, not the cell. For the 96x73 outline this
				// gives X ceil(3.71) = 4, Y ceil(3.98) = 4, width ceil(88.58) = 89 and height
				// ceil(65.04) = 66.
				Rectangle theImageRectangle = new Rectangle(
					(int)Math.Ceiling(((float)theOutlineRectangle.Width)*TopLeftScaleFactor.X),
					(int)Math.Ceiling(TopLeftScaleFactor.Y*(float)theOutlineRectangle.Height),
					(int)Math.Ceiling(((float)theOutlineRectangle.Width)*ImageScaleFactor.X),
					(int)Math.Ceiling(((float)theOutlineRectangle.Height)*ImageScaleFactor.Y));

				// draw image
				RenderThumbnail (item, theOutlineRectangle, theImageRectangle, args);
				// draw caption for all items in the current directory
				RenderCaption (item, args, theOutlineRectangle);
				// highlight selected item
				if (args.Index == this.SelectedIndex)
				{
					RenderSelection(item, args, theOutlineRectangle);
				}
			} 
			catch (Exception e)
			{
				BraviVia.QUASL.PTrace.WriteLine(
					"PhotoList::RenderItem an exception was thrown: " + e.ToString());
			}
		}

		/// <summary>
		/// Determine the size of the item rendered
		/// </summary>
		public Size GetItemSize(Object sender, ItemSizeArgs args)
		{
			// Width is always the column width; only the height depends on referenceRows.
			int width = this.ColumnWidth;
			int height = 0;
			// do not allow for client area !
			if (referenceRows != -1.0F)
			{
				height = (int)Math.Round(this.Height/referenceRows);
			}
			else
			{
				// E.g. a column width of 200 gives a height of 120.
				height = width*6/10;
			}

			return new Size(width, height);
		}
		/// <summary>
		/// Render thumnail picture including its background.
		/// </summary>
		private void RenderThumbnail(PhotoListItem item, Rectangle theOutlineRectangle, Rectangle theImageRectangle, RenderItemArgs args)
		{
			// draw thumbnail
			if (item.ThumbType.Equals(PhotoListItem.ItemType.File))
			{
				// A file gets a freshly composed image on each render, disposed after it is drawn
				// unscaled at the outline's location. Folders and uplinks reuse the shared folder
				// bitmaps scaled into the outline, and any other type or a missing bitmap draws
				// nothing.
				using (Image image = item.CreateItemImage(theOutlineRectangle.Size, theImageRectangle, this.GetThumbnailBgImage()))
				{
					args.Graphics.DrawImageUnscaled(image, theOutlineRectangle);
				}
			}
			else
			{
				Image img = null;
				if (item.ThumbType.Equals(PhotoListItem.ItemType.Folder))
				{
					img = this.GetFolderImage();
				}
				else if (item.ThumbType.Equals(PhotoListItem.ItemType.UpLink))
				{
					img = this.GetFolderUpImage();
				}
				if (img != null)
				{
					args.Graphics.DrawImage(img, theOutlineRectangle);
				}
			}
		}
		/// <summary>
		/// highlight selected item
		/// </summary>
		private void RenderSelection(PhotoListItem item, RenderItemArgs args, Rectangle theOutlineRectangle)
		{
			// The thumbnail-selected background is the default for any type the switch does not
			// list; the overlay is drawn after the thumbnail and caption, so it sits on top.
			Image image = this.GetThumbnailBgSelectedImage();
			switch (item.ThumbType)
			{
				case PhotoListItem.ItemType.UpLink:
					image = this.GetFolderUpSelectedImage();
					break;
				case PhotoListItem.ItemType.File: 
					image = this.GetThumbnailBgSelectedImage();
					break;
				case PhotoListItem.ItemType.Folder:
					image = this.GetFolderSelectedImage();
					break;
			}
			args.Graphics.DrawImage(image, theOutlineRectangle);
		}
		///<summary>
		/// Render caption under the thumbnail.
		/// It is rendered for folders, and for files when captions are displayed
		///</summary>
		private void RenderCaption(PhotoListItem item, RenderItemArgs args, Rectangle theOutlineRectangle)
		{
			if (item.ThumbType == PhotoListItem.ItemType.Folder  ||
				(this.DisplayCaptions == true && item.ThumbType == PhotoListItem.ItemType.File))
			{
				// The font height is 1/8 of the cell height, e.g. 120 gives 15 px, and the box is
				// 30 px tall with two lines. The box starts 4 px below the outline and is 4 px
				// wider.
				int SmallPixel = args.Bounds.Height/8;
				using (Font itemFont = new Font("Arial", SmallPixel, GraphicsUnit.Pixel))
				{
					int SmallPixels = useTwoLinesForText ? 2 * SmallPixel : SmallPixel;
					Rectangle textRect = new Rectangle(
						theOutlineRectangle.Location, 
						new Size(theOutlineRectangle.Width + 4, SmallPixels));
					textRect.Offset(0, theOutlineRectangle.Height + 4);

					Color color = folderAndUplinkTextColor;
					if (item.ThumbType == PhotoListItem.ItemType.File) color = textColor;
					using (Brush brush = new SolidBrush(color))
					{
						// Set on every call because tm is shared across all captions.
						tm.CaptionVerticalAlign = StringAlignment.Near;
						tm.DoPaint(args.Graphics, brush, item.DisplayName, 
							itemFont, textRect, false);
					}
				}
			}
		}
		#endregion // RenderItem
	}
}

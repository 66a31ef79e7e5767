/*
 * Shows the saved bookmarks for one disk token as a list of thumbnails with captions, and lets the
 * user add, delete or open one. The constructor turns the token into a file search pattern.
 * Initialize and the Add handler both call FillBookmarkList, which rebuilds the list model from
 * the matching files in the capture folder's Bookmark subfolder. A double-click raises
 * SelectBookmark with the chosen file path and closes the form, while Add raises SaveBookmark and
 * leaves saving the new file to the handler. Thumbnails created here stay in the model until
 * Uninitialize disposes them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Elreno.Spezi.Controls;
using Elreno.Spezi.Controls.ListBox;
using CompoundItem = Elreno.Spezi.Controls.ListBox.CompoundItem;

using LORRETOR.UI.FX;
using LORRETOR.Logging;

using LORRETOR.Controller.Base;

using BraviVia.PMC;

namespace LORRETOR.UI.Forms
{
	public class BookmarkBrowser2ftUI : BaseForm
	{
		#region Private members attributes


		private GalrozaCompoundItemListBox bookmarkListBox;

		private GalrozaButton addButton;
		private GalrozaButton deleteButton;

		/* Required designer variable. */
		private System.ComponentModel.IContainer components;
		#endregion

		/// <summary>
		/// Raised with the full .bmk path of the double-clicked bookmark, just before the form
		/// closes.
		/// </summary>
		public event StringHandler SelectBookmark;
		/// <summary>
		/// Raised by the Add button. The handler must write the new bookmark file before returning,
		/// because the list is re-read right after.
		/// </summary>
		public event EmptyHandler SaveBookmark;

		public BookmarkBrowser2ftUI(string aDiskToken)
		{
			InitializeComponent();

			// Stores a search pattern rather than the raw token, so token "A" makes
			// FillBookmarkList look for "A_*.bmk".
			diskToken = string.Format("{0}_*.bmk", aDiskToken);

			bookmarkListBox.DoubleClickItem += OnBookmarkClicked;
		}
		

		public override void Initialize()
		{
			base.Initialize();

			FillBookmarkList();

			// SelectIndex ignores an empty list, so a disk with no bookmarks selects nothing.
			SelectIndex(0);
		}
		
		/// <summary>
		/// Each thumbnail comes from GetThumbnail and is disposed only here, so the items must
		/// still be in the model when this runs; they leave it then, as the list (its panel
		/// outlives the form) could still paint them.
		/// </summary>
		public override void Uninitialize()
		{
			for (int i=0; i<bookmarkListBox.Model.Count; i++)
			{
				BookmarkItem bookmarkItem = bookmarkListBox.Model[i] as BookmarkItem;

				if (bookmarkItem != null)
				{
					if (bookmarkItem.Thumbnail != null)
					{						
						bookmarkItem.Thumbnail.Dispose();
					}
				}
			}
			bookmarkListBox.Model.Clear();

			base.Uninitialize();
		}

		#region BaseForm protected overrides

		protected override BaseFormTopology CreateTopology()
		{
			return new FloatingFormTopology(this);
		}

		protected override void Skin()
		{			
			base.Skin();

			bookmarkListBox.ItemDescriptor.Clear();

			// Each item is the full list width and a third of its height, so three items fill the
			// visible area.
			Size itemSize = new Size(bookmarkListBox.Width, bookmarkListBox.Height / 3);

			bookmarkListBox.ItemDesignedSize = itemSize;		
		
			// Image row from 10% to 85% of the item height. For a 160-pixel list the item is 53
			// high, so the row starts at 5 and is 39 high after truncation.
			int line = bookmarkListBox.AddDescriptionLine((int)(itemSize.Height * 0.1), (int)(itemSize.Height * 0.75));

			bookmarkListBox.AddDescriptionColumn(line, 0, itemSize.Width, ColumnType.ImageColumn, "Thumbnail", null);

			// Caption row from 85% to the bottom. For a 53-pixel item it starts at 45 and is 7
			// high.
			line = bookmarkListBox.AddDescriptionLine((int)(itemSize.Height * 0.85), (int)(itemSize.Height * 0.15));
		
			CompoundItem.StringDescriptor floatingCaptionDescriptor = (CompoundItem.StringDescriptor)bookmarkListBox.AddDescriptionColumn(line, 0, itemSize.Width, ColumnType.StringColumn, "Name", null);
			floatingCaptionDescriptor.TextManager.CaptionHorizontalAlign	= StringAlignment.Center;

			bookmarkListBox.SetupLayout();
		}		
		
		protected override FormMode GetMode()
		{
			return FormMode.TwoFt;
		} 

		#endregion

		#region UI Generated Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BookmarkBrowser2ftUI));
			this.bookmarkListBox = new Elreno.Spezi.Controls.GalrozaCompoundItemListBox();
			this.addButton = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.deleteButton = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.panel.SuspendLayout();
			// 
			// panel
			// 
			this.panel.Controls.Add(this.deleteButton);
			this.panel.Controls.Add(this.addButton);
			this.panel.Controls.Add(this.bookmarkListBox);
			this.panel.Location = new System.Drawing.Point(24, 24);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(261, 349);
			// 
			// bookmarkListBox
			// 
			this.bookmarkListBox.BackColor = System.Drawing.Color.Transparent;
			this.bookmarkListBox.ButtonDownAtTop = false;
			this.bookmarkListBox.ButtonDownImage = ((System.Drawing.Image)(resources.GetObject("bookmarkListBox.ButtonDownImage")));
			this.bookmarkListBox.ButtonDownImageDisabled = ((System.Drawing.Image)(resources.GetObject("bookmarkListBox.ButtonDownImageDisabled")));
			this.bookmarkListBox.ButtonDownImageDown = ((System.Drawing.Image)(resources.GetObject("bookmarkListBox.ButtonDownImageDown")));
			this.bookmarkListBox.ButtonDownImageOver = ((System.Drawing.Image)(resources.GetObject("bookmarkListBox.ButtonDownImageOver")));
			this.bookmarkListBox.ButtonUpAtTop = false;
			this.bookmarkListBox.ButtonUpImage = ((System.Drawing.Image)(resources.GetObject("bookmarkListBox.ButtonUpImage")));
			this.bookmarkListBox.ButtonUpImageDisabled = ((System.Drawing.Image)(resources.GetObject("bookmarkListBox.ButtonUpImageDisabled")));
			this.bookmarkListBox.ButtonUpImageDown = ((System.Drawing.Image)(resources.GetObject("bookmarkListBox.ButtonUpImageDown")));
			this.bookmarkListBox.ButtonUpImageOver = ((System.Drawing.Image)(resources.GetObject("bookmarkListBox.ButtonUpImageOver")));
			this.bookmarkListBox.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.bookmarkListBox.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.bookmarkListBox.ControlID = "2";
			this.bookmarkListBox.DoubleBuffer = true;
			this.bookmarkListBox.EffectiveHeight = 160;
			this.bookmarkListBox.EffectiveWidth = 155;
			this.bookmarkListBox.ImageChecked = ((System.Drawing.Image)(resources.GetObject("bookmarkListBox.ImageChecked")));
			this.bookmarkListBox.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("bookmarkListBox.ImageCheckedDisabled")));
			this.bookmarkListBox.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("bookmarkListBox.ImageCheckedDown")));
			this.bookmarkListBox.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("bookmarkListBox.ImageCheckedMouseOver")));
			this.bookmarkListBox.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("bookmarkListBox.ImageDisabled")));
			this.bookmarkListBox.ImageDown = ((System.Drawing.Image)(resources.GetObject("bookmarkListBox.ImageDown")));
			this.bookmarkListBox.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("bookmarkListBox.ImageMouseOver")));
			this.bookmarkListBox.ImageNormal = ((System.Drawing.Image)(resources.GetObject("bookmarkListBox.ImageNormal")));
			this.bookmarkListBox.ItemDesignedSize = new System.Drawing.Size(400, 12);
			this.bookmarkListBox.LargeStepSize = 12;
			this.bookmarkListBox.Location = new System.Drawing.Point(32, 120);
			this.bookmarkListBox.MaxItems = 13;
			this.bookmarkListBox.Name = "bookmarkListBox";
			this.bookmarkListBox.Offset = new System.Drawing.Point(0, 0);
			this.bookmarkListBox.OffsetChecked = new System.Drawing.Point(0, 0);
			this.bookmarkListBox.OffsetDisabled = new System.Drawing.Point(0, 0);
			this.bookmarkListBox.OffsetDisabledChecked = new System.Drawing.Point(0, 0);
			this.bookmarkListBox.OffsetDown = new System.Drawing.Point(0, 0);
			this.bookmarkListBox.OffsetDownChecked = new System.Drawing.Point(0, 0);
			this.bookmarkListBox.OffsetOver = new System.Drawing.Point(0, 0);
			this.bookmarkListBox.OffsetOverChecked = new System.Drawing.Point(0, 0);
			this.bookmarkListBox.ScrollDownSound = "";
			this.bookmarkListBox.ScrollUpSound = "";
			this.bookmarkListBox.Selectable = true;
			this.bookmarkListBox.SelectedIndexChangedSound = "";
			this.bookmarkListBox.Size = new System.Drawing.Size(176, 160);
			this.bookmarkListBox.SmallStepSize = 1;
			this.bookmarkListBox.TabIndex = 9;
			this.bookmarkListBox.Text = "galrozaCompoundItemListBox1";
			// 
			// addButton
			// 
			this.addButton.BackColor = System.Drawing.Color.Transparent;
			this.addButton.ClickSound = "";
			this.addButton.ControlID = "3";
			this.addButton.DoubleBuffer = false;
			this.addButton.GotFocusSound = "";
			this.addButton.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("addButton.ImageDisabled")));
			this.addButton.ImageDown = ((System.Drawing.Image)(resources.GetObject("addButton.ImageDown")));
			this.addButton.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("addButton.ImageMouseOver")));
			this.addButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("addButton.ImageNormal")));
			this.addButton.ImageStretch = true;
			this.addButton.Location = new System.Drawing.Point(40, 296);
			this.addButton.LostFocusSound = "";
			this.addButton.Name = "addButton";
			this.addButton.Selectable = true;
			this.addButton.Size = new System.Drawing.Size(56, 29);
			this.addButton.TabIndex = 10;
			this.addButton.Text = "Add";
			this.addButton.Click += new System.EventHandler(this.OnClickAdd);
			// 
			// deleteButton
			// 
			this.deleteButton.BackColor = System.Drawing.Color.Transparent;
			this.deleteButton.ClickSound = "";
			this.deleteButton.ControlID = "4";
			this.deleteButton.DoubleBuffer = false;
			this.deleteButton.GotFocusSound = "";
			this.deleteButton.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("deleteButton.ImageDisabled")));
			this.deleteButton.ImageDown = ((System.Drawing.Image)(resources.GetObject("deleteButton.ImageDown")));
			this.deleteButton.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("deleteButton.ImageMouseOver")));
			this.deleteButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("deleteButton.ImageNormal")));
			this.deleteButton.ImageStretch = true;
			this.deleteButton.Location = new System.Drawing.Point(112, 296);
			this.deleteButton.LostFocusSound = "";
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Selectable = true;
			this.deleteButton.Size = new System.Drawing.Size(48, 29);
			this.deleteButton.TabIndex = 11;
			this.deleteButton.Text = "Delete";
			this.deleteButton.Click += new System.EventHandler(this.OnClickDelete);
			// 
			// BookmarkBrowser2ft
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(304, 391);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "BookmarkBrowser2ftUI";
			this.panel.ResumeLayout(false);

		}
		#endregion		
		
		private void OnClickAdd(object sender, EventArgs e)
		{
			if (SaveBookmark == null)
			{
				return;
			}

			// Re-reading the folder afterwards is how the new bookmark appears; its thumbnail
			// needs a matching .jpg, or it is skipped.
			SaveBookmark();

			FillBookmarkList();

			// Selects the last model entry, which is the new bookmark only if its file sorts last
			// in the folder listing.
			SelectIndex(bookmarkListBox.Model.Count - 1);
		}

		private void OnClickDelete(object sender, EventArgs e)
		{			
			// Read before the removal so the selection can stay at the same position afterwards.
			int index = bookmarkListBox.SelectedIndex;			

			BookmarkItem item = bookmarkListBox.SelectedItem as BookmarkItem;

			if (item == null)
			{
				return;
			}

			try
			{
				if (System.IO.File.Exists(item.FileName))
				{
					System.IO.File.Delete(item.FileName);			
				}

				// Each bookmark's thumbnail lives next to it as the same path plus ".jpg", so both
				// files go.
				if (System.IO.File.Exists(item.FileName + ".jpg"))
				{
					System.IO.File.Delete(item.FileName + ".jpg");
				}

				bookmarkListBox.Model.Remove(item);				

				//select appropriate item after item was deleted
				if (index == bookmarkListBox.Model.Count && bookmarkListBox.Model.Count > 0)
				{
					// Deleting the last item moves the selection back one: with 3 items, deleting
					// index 2 leaves a count of 2, so index 1 is chosen. When the list becomes
					// empty, SelectIndex does nothing.
					index--;
				}
				
				SelectIndex(index);
			}
			catch (Exception ex)
			{                Logger.GetLogger().Error("Error deleting bookmark", ex);			}
		}

		private void OnBookmarkClicked(object sender, EventArgs e)
		{
			if (bookmarkListBox.Model.Count <= 0)
			{
				return;
			}

			BookmarkItem item = bookmarkListBox.SelectedItem as BookmarkItem;
			
			if (item == null)
			{
				return;
			}

			if (SelectBookmark == null)
			{
				return;
			}

			SelectBookmark(item.FileName);

			// Closes only after a subscriber has been given the path; without one, the
			// double-click does nothing.
			OnClosedForm(sender, e);
		}

		private void FillBookmarkList()
		{						
			// Clears the model without disposing the old thumbnails; only Uninitialize disposes
			// them.
			bookmarkListBox.Model.Clear();

			try
			{
				string thumbnailPath = BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.GetInstance().GetProperty("Capture.Path");
				string bookmarkFolder = string.Format(@"{0}\Bookmark", thumbnailPath);

				string [] bookmarkFiles = System.IO.Directory.GetFiles(bookmarkFolder, this.diskToken);

				foreach (string file in bookmarkFiles)
				{
					string thumbnail = file + ".jpg";

					// Bookmarks whose .jpg is absent are left out of the list.
					if (System.IO.File.Exists(thumbnail))
					{
						//load picture
						System.Drawing.Image picture = null;

						using(GdipImage gdipThumbImage = new GdipImage(thumbnail))
						{				
							// The thumbnail is scaled to 160×120 and outlives the GdipImage, which
							// is disposed as soon as the block ends.
							picture = gdipThumbImage.GetThumbnail(IMAGE_SIZE);
						}
						
						//get name
						string name = GetItemName(file);
						
						bookmarkListBox.Model.Add(new BookmarkItem(picture, name, file));
					}
				}
			}
			catch (Exception ex)
			{                Logger.GetLogger().Error("Error getting bookmarks", ex);			}
		}

		private string GetItemName(string aFileName)
		{
			// Takes the 11 characters just before the 4-character ".bmk" extension. A name shorter
			// than 15 characters throws, which FillBookmarkList's catch logs, ending the fill.
			string dateTime = aFileName.Substring(aFileName.Length - 15, 11);
			
			string name = "Ch:{1} {2}:{3}:{4}";

			// For a file ending "0712_143005.bmk", the 11 characters are "0712_143005". They give
			// "Ch:12 14:30:05": the first pair is passed in but never shown, and the '_' at
			// position 4 is skipped.
			name = string.Format(name, dateTime.Substring(0,2), dateTime.Substring(2,2), dateTime.Substring(5,2), dateTime.Substring(7,2), dateTime.Substring(9,2));
						
			return name;
		}

		private void SelectIndex(int index)
		{
			if (bookmarkListBox.Model.Count == 0)
			{
				return;
			}

			// Out-of-range requests, such as -1 from an empty list, leave the current selection
			// unchanged.
			if (index < 0 || index >= bookmarkListBox.Model.Count)
			{
				return;
			}

			bookmarkListBox.SelectedIndex = index;

			// Repaints and takes focus so the new highlight shows and keys go to the list.
			bookmarkListBox.Invalidate();

			bookmarkListBox.Focus();
		}

		private static readonly Size IMAGE_SIZE = new Size(160, 120);
		private string diskToken;
	}

	/// <summary>
	/// Holds one list entry: its thumbnail, caption and .bmk path. The form disposes the thumbnail
	/// in Uninitialize.
	/// </summary>
	public class BookmarkItem
	{
		public BookmarkItem(Image aThumbnail, string aName, string aFileName)
		{
			thumbnail = aThumbnail;
			name = aName;
			fileName = aFileName;
		}

		#region Properties
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public string FileName
		{
			get
			{
				return fileName;
			}
			set
			{
				fileName = value;
			}
		}

		public Image Thumbnail
		{
			get
			{
				return thumbnail;
			}
			set
			{
				thumbnail = value;
			}
		}
		#endregion

		private Image thumbnail;
		private string name;
		private string fileName;
	}
}

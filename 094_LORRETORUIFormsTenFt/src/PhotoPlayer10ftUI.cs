namespace LORRETOR.UI.Forms.TenFt
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Resources;

	using Elreno.Spezi.Controls;
	using Elreno.Spezi.Controls.ListBox;
	using Elreno.Spezi.Controls.ListBox.TextImage;

	using BraviVia.Translation;
	using BraviVia.PMC.PMCSettingsManager;

	using LORRETOR.Controller;
	using LORRETOR.Controller.Base;
	using LORRETOR.Controller.Browser;
	using LORRETOR.Controller.Media;
	using LORRETOR.Controller.Photo;
	using LORRETOR.Controller.Settings;
	using LORRETOR.Logging;
	using LORRETOR.Typedefs;

	public class PhotoPlayer10ftUI : MediaPlayer10ftUI
	{
		#region child controls
		private UnselectableCheckBox thumbnailCheckBox;
		private GalrozaTextControl thumbnailTextControl;
		private PhotoList photoListView;
		#endregion
		
		private ThumbnailsCollection thumbCollection;
		private BaseContextMenu contextMenu;

		#region skin name
		/// <summary>
		/// name of the skin used by this form
		/// </summary>
		private readonly string SKIN_NAME = "PhotoBrowser10ftUI";
		#endregion

		private System.ComponentModel.IContainer components = null;

		public PhotoPlayer10ftUI()
		{
			InitializeComponent();

			// The thumbnail list is registered as a work area control so remote navigation can
			// reach it alongside the text list.
			Navigator.AddWorkAreaControl(this.photoListView);

			this.thumbCollection = new ThumbnailsCollection();

            SelectionDelay = 500;
		}

		public override void SetUp()
		{
			base.SetUp();

			// Sets the effective width to the list height before the reference rows are computed,
			// so those rows are derived from a square cell.
			this.photoListView.EffectiveWidth = this.photoListView.Height;
			this.photoListView.SetReferenceRows();
		}

		#region implements UI state machine
		/// <summary>
		/// called when form will be activated
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			photoListView.DisplayCaptions = PhotoPlayerController.IsCaptionDisplayed;
			this.contextMenu = BraviVia.PMC.UI.Forms.ContextMenuManager.GetInstance().GetContextMenu();
			this.contextMenu.ToggleThumbnails += new EventHandler(OnThumbnailChanged);
			// Runs after the context menu handler is attached, so the menu, the checkbox and the
			// visible list all start from the stored thumbnail setting.
			ChangeThumbnailsState();

			CurrentItemChanged();
		}

		/// <summary>
		/// called when form will be deactivated (and for all remaining forms in a form hierarchy
		/// </summary>
		public override void Uninitialize()
		{
			// Must detach from the same context menu instance that Initialize attached to, or each
			// activation would add another toggle handler.
			this.contextMenu.ToggleThumbnails -= new EventHandler(OnThumbnailChanged);
			base.Uninitialize();
		}
		#endregion

		protected override void InitializeMediaPlayerController() {
			base.InitializeMediaPlayerController();

			// When a slideshow finishes, the form goes back to the stopped state through
			// StopPressed.
			PlayerController.SlideShowFinished += new EventHandler(this.OnSlideShowFinnished);
		}
		
		protected override void UninitializeMediaPlayerController() {
			PlayerController.SlideShowFinished -= new EventHandler(this.OnSlideShowFinnished);
			
			base.UninitializeMediaPlayerController();
		}

		#region implements MediaPlayerUIBase interface
		/// <summary>
		/// reads the name of the skin to use from derived classes implementation
		/// </summary>
		protected override string GetSkinName()
		{
			return SKIN_NAME;
		}

		/// <summary>
		/// returns the concrete palette controller of the derived class
		/// </summary>
		/// <param name="aMediaPlayerController"> MediaPlayerController to be used</param>
		/// <param name="aMediaSettingsController"> MediaSettingsController to be used</param>
		/// <returns>the concrete palette controller of the derived class</returns>
		protected override MediaPlayerPaletteController CreateMediaPlayerPaletteController(MediaPlayerController aMediaPlayerController, MediaSettingsController aMediaSettingsController)
		{
			return new PhotoPlayerPaletteController(aMediaPlayerController, aMediaSettingsController);
		}

		/// <summary>
		/// returns the settings controller
		/// </summary>
		/// <returns>settings controller</returns>
		protected override MediaSettingsController CreateMediaSettingsController()
		{
			return ControllerManager.GetInstance().CreatePhotoSettingsController();
		}

		/// <summary>
		/// returns the player controller
		/// </summary>
		/// <returns>PhotoPlayerController controller</returns>
		protected override MediaPlayerController CreateMediaPlayerController()
		{
			return ControllerManager.GetInstance().CreatePhotoMusicController();
		}

		/// <summary>
		/// return filter used by browser controller
		/// </summary>
		/// <returns>an instance of IFilterItem</returns>
		protected override IFilterItem GetFilterType()
		{
			return LORRETOR.Controller.Browser.FileExtensionFilter.GetPhotoFilter();
		}

		/// <summary>
		/// Handle keydown events.
		/// </summary>
		/// <param name="sender"> The sender of the event</param>
		/// <param name="e"> The event arguments</param>
		protected override void HandleKeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.Handled)
			{
				return;
			}

			if(MappedKey.THUMBNAIL.IsEqual(e))
			{
				// Flipping the checkbox raises its CheckedChanged handler, which toggles the
				// stored setting and refreshes both lists.
				thumbnailCheckBox.Checked = !thumbnailCheckBox.Checked;
			}
			else
			{
				base.HandleKeyDown(sender, e);
			}
		}

		/// <summary>
		/// Will return the full path from the BrowserController.
		/// </summary>
		/// <returns> The path to the current image </returns>
		protected override string GetCurrentAltImage()
		{
			if (BrowserController.SelectedItem == null)
			{
				return String.Empty;
			}
			// Folders and other non-playable items yield an empty path, so no image is shown for
			// them.
			return BrowserController.SelectedItem.IsPlayable ? BrowserController.SelectedItem.FullPath : String.Empty;
		}

		/// <summary>
		/// Gets the type of icon to be displayed for internal player
		/// </summary>
		/// <returns> The type of icon </returns>
		protected override PiconType GetPiconType()
		{
			return PiconType.Photo;
		}

		/// <summary>
		/// Performs what to do when the Enter key was pressed
		/// </summary>
		protected override void EnterPressed()
		{
			IItem aItem = BrowserController.SelectedItem;
			if(aItem == null)
			{
				return;
			}

			if(aItem.IsPlayable)
			{
				// A playable photo is shown as the container background instead of starting
				// playback.
				SetContainerBackgroundImage();
			}
			else
			{
				// Entering a folder empties the playlist first, so photos from the previous folder
				// are not carried into a later slideshow.
				PlayerController.Playlist.Clear();
				base.EnterPressed();
			}
		}

		/// <summary>
		/// Starts the media playing
		/// </summary>
		/// <param name="playActionChoosed">if true a play action was choosed</param>
		/// <returns>boolean value</returns>
		protected override bool PlayMedia(bool playActionChoosed)
		{
			base.PlayMedia(playActionChoosed);
			try
			{
				// A running slideshow is stopped before the playlist is refilled from the browser.
				if (!PlayerController.Playback.IsStopped)
				{
					StopPressed();
				}

				Topology.ReadFullscreenState();

				// Background search is turned off before the playlist is filled from the browser.
				BrowserController.FindInBackground = false;
				BrowserController.FillPlaylist(PlayerController.Playlist);
				return true;
			}

			catch(EmptyPlaylistException)
			{
				// An empty folder is reported to the user, and the method returns false.
				SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("MSG_NO_PHOTOS_TO_BE_PLAYED_FOUND"), MessageBoxIconType.Information);
			}
			catch(Exception ex)
			{
				Logger.GetLogger().Error("Error while starting media playing",ex);
			}
			return false;
		}

		/// <summary>
		/// handles localization from the derived ui upwards to the base class
		/// </summary>
		protected override void Localize()
		{
			base.Localize();

			int version = PmcSettingsManager.GetInstance().GetPropertyAsInt("General.RemoteVersion", 0);
			thumbnailTextControl.Text = LanguageManager.GetInstance().GetString(version == 1 ? "thumbnailTextControl.Text" : "thumbnailTextControlOldRem.Text");
		}	

		/// <summary>
		/// skins the UI
		/// </summary>
		protected override void Skin()
		{
			base.Skin();

			this.photoListView.SetReferenceRows();
		}
		#endregion

		protected override void CurrentFolderChanged()
		{
			base.CurrentFolderChanged();

			// The thumbnail model is rebuilt from scratch on every folder change, in the same
			// order as the browser's subitems.
			this.photoListView.Model.Clear();

			if (BrowserController.CurrentFolder != null)
			{
				foreach (IItem currentItem in BrowserController.CurrentFolder.Subitems)
				{
					this.photoListView.Model.Add(CreatePhotoListItem(currentItem));
				}
			}

			if (this.photoListView.Visible)
			{
				SelectDefaultControl(null);

				// The browser index is applied only when it exists in the new model, so a stale
				// index from a larger folder is ignored. A negative index falls back to the first
				// entry.
				if (this.photoListView.Model.Count > BrowserController.SelectedIndex)
				{
					int toBeSelected = BrowserController.SelectedIndex;
					this.photoListView.SelectedIndex = toBeSelected > 0 ? toBeSelected : 0;
				}
			}
		}

		/// <summary>
		/// Dispose the member
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
				
				if (this.thumbCollection != null)
				{
					this.thumbCollection.Dispose();
					this.thumbCollection = null;
				}
			}

			base.Dispose(disposing);
		}

		protected override void OnSelectedIndexChanged()
		{
			base.OnSelectedIndexChanged ();

			if (IsPlaybackStopped())
			{
                // The playlist position follows the selection only while stopped, so browsing does
                // not interrupt a running slideshow.
                PlayerController.Playlist.SetCurrentItem(BrowserController.SelectedItem);
			}
		}

		protected override int GetSelectedIndex()
		{
			if (this.photoListView.Visible)
			{
				return this.photoListView.SelectedIndex;
			}
			else
			{
				return base.GetSelectedIndex ();
			}
		}

		/// <summary>
		/// called when the current played item has changed in the playlist in the player controller.
		/// </summary>
		protected override void OnPlaylistItemChanged()
		{
			if (this.photoListView.Visible)
			{
				if (!PaletteController.IsPlayerControllerNotNull())
				{
					return;
				}

				// Matches by display name, so with duplicate names the first match is selected.
				for (int i = 0; i < this.itemsListView.ItemCount; i++)
				{
					if ((this.photoListView.Model[i] as PhotoListItem).DisplayName == PlayerController.Playlist.CurrentItem.DisplayName)
					{
						this.photoListView.SelectedIndex = i;
						return;
					}
				}
			}
			else
			{
				base.OnPlaylistItemChanged();
			}
		}

		#region properties
		protected PhotoMusicPlayerController PlayerController
		{
			get
			{
				return base.PlayerController as PhotoMusicPlayerController;
			}
		}

		protected PhotoSettingsController SettingsController
		{
			get
			{
				return base.SettingsController as PhotoSettingsController;
			}
		}
		#endregion
		#region a lot of event handlers
		private void OnSlideShowFinnished(object sender, EventArgs e) {
			this.StopPressed();
		}
		
		/// <summary>
		/// Called when the user presses some button (should be arrow keys from the keyboard and the remote).
		/// </summary>
		/// <param name="sender">The selection eventsender. Not used.</param>
		/// <param name="e"> EventArgs with the pressed keys. </param>
		private void OnPhotoListViewKeyUp(object sender, KeyEventArgs e)
		{
			base.OnListViewKeyUp(e);
		}

		/// <summary>
		/// called when an item was double clicked
		/// </summary>
		/// <param name="sender">the defining sender</param>
		/// <param name="e">event parameters</param>
		private void OnPhotoListViewDoubleClick(object sender, EventArgs e)
		{
			EnterPressed();
		}

		/// <summary>
		/// Handles selection changes for the item list box.
		/// </summary>
		/// <param name="sender"> Who sent the event. Not used.</param>
		/// <param name="e"> Event arguments. Not used.</param>
		private void OnPhotoListViewSelectedIndexChanged(object sender, EventArgs e)
		{
			base.FireSelectedIndexChanged();
		}
		
		/// <summary>
		/// Called when the checkbox state changed.
		/// The settingscontroller switch the thumbnail flag.
		/// Change the thumbnailstate (from controller part through SettingsController.Thumbnail)
		/// </summary>
		/// <param name="newValue"> The current checkstate</param>
		private void OnThumbnailCheckedChanged(bool newValue)
		{
			SettingsController.SwitchThumbnail();
			ChangeThumbnailsState();
		}

		/// <summary>
		/// Called when the context menu entry called.
		/// The settingscontroller switch the thumbnail flag.
		/// Change the thumbnailstate (from controller part through SettingsController.Thumbnail)
		/// </summary>
		/// <param name="sender"> not used </param>
		/// <param name="e"> not used </param>
		private void OnThumbnailChanged(object sender, EventArgs e)
		{
			SettingsController.SwitchThumbnail();
			ChangeThumbnailsState();
		}

		/// <summary>
		/// Change the state and keep it consistent
		/// beetween itemlistbox and
		/// thumbnailcheckbox and
		/// context menu checkbox.
		/// </summary>
		private void ChangeThumbnailsState()
		{
			bool thumbChecked = SettingsController.Thumbnail;
			this.contextMenu.SetThumbnailsState(thumbChecked);
			// Passes false as the second argument to SetCheckedState, unlike the key handler,
			// which assigns Checked directly.
			thumbnailCheckBox.SetCheckedState(thumbChecked, false);

			// Exactly one of the two lists is visible at a time; the other lists and the selection
			// logic test Visible to decide which list is active.
			this.itemsListView.Visible = !thumbChecked;
			this.photoListView.Visible = thumbChecked;
			SelectDefaultControl(null);

			// Runs after the visibility switch, so the index is copied into the list that has just
			// become visible.
			SelectCurrentIndex();
		}

		/// <summary>
		/// Select the listbox selcted index accord to the visible one.
		/// </summary>
		private void SelectCurrentIndex()
		{
			if ((this.itemsListView.Visible))
			{
				// When switching to the text list, the thumbnail selection is copied back to the
				// browser; -1 means nothing is selected and is skipped.
				if (this.photoListView.SelectedIndex != -1)
				{
					BrowserController.SelectedIndex = this.photoListView.SelectedIndex;
				}
			}
			else
			{
				if (BrowserController.SelectedIndex != -1)
				{
					this.photoListView.SelectedIndex = BrowserController.SelectedIndex;
				}
			}
		}
		#endregion
		#region helpers
		/// <summary>
		/// creates image list for current browser controller item
		/// </summary>
		/// <param name="item">item to create list entry from</param>
		/// <returns>list for current browser controller item</returns>
		private PhotoListItem CreatePhotoListItem(IItem item)
		{
			PhotoListItem listItem = null;

			// The uplink entry has to be tested before the folder test.
			if (item is LinkToParentFolder)
			{
				listItem = new PhotoListItem(item.DisplayName, true, this.thumbCollection);
			}
			else if (item is IFolder || item is IRemovableItem)
			{
				listItem = new PhotoListItem(item.DisplayName, false, this.thumbCollection);
			}
			else
			{
				// Rotation stays 0 for files that are not database items.
				int rotation = 0;

				if (item is DbItem)
				{
					rotation = ((DbItem)item).ImageRotation;
				}
				listItem = new PhotoListItem(item.DisplayName, item.FullPath, rotation, this.thumbCollection);
			}
			return listItem;
		}
		#endregion 

		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PhotoPlayer10ftUI));
            this.photoListView = new PhotoList();
            this.thumbnailCheckBox = new UnselectableCheckBox();
            this.thumbnailTextControl = new GalrozaTextControl();
            this.panel.SuspendLayout();
            // 
            // itemsListView
            // 
            ((Elreno.Spezi.Controls.GalrozaListBox)(this.itemsListView)).EffectiveHeight = 96;
            ((Elreno.Spezi.Controls.GalrozaListBox)(this.itemsListView)).EffectiveWidth = 433;
            this.itemsListView.Location = new System.Drawing.Point(24, 72);
            ((Elreno.Spezi.Controls.GalrozaListBox)(this.itemsListView)).MaxItems = 5;
            this.itemsListView.Name = "itemsListView";
            this.itemsListView.Size = new System.Drawing.Size(480, 96);
            // 
            // panel
            // 
            this.panel.Controls.Add(this.thumbnailTextControl);
            this.panel.Controls.Add(this.thumbnailCheckBox);
            this.panel.Controls.Add(this.photoListView);
            this.panel.Name = "panel";
            this.panel.Controls.SetChildIndex(this.photoListView, 0);
            this.panel.Controls.SetChildIndex(this.itemsListView, 0);
            this.panel.Controls.SetChildIndex(this.thumbnailCheckBox, 0);
            this.panel.Controls.SetChildIndex(this.thumbnailTextControl, 0);
            // 
            // photoListView
            // 
            this.photoListView.BackColor = System.Drawing.Color.Transparent;
            this.photoListView.ButtonDownAtTop = false;
            this.photoListView.ButtonDownImage = ((System.Drawing.Image)(resources.GetObject("photoListView.ButtonDownImage")));
            this.photoListView.ButtonDownImageDisabled = ((System.Drawing.Image)(resources.GetObject("photoListView.ButtonDownImageDisabled")));
            this.photoListView.ButtonDownImageDown = ((System.Drawing.Image)(resources.GetObject("photoListView.ButtonDownImageDown")));
            this.photoListView.ButtonDownImageOver = ((System.Drawing.Image)(resources.GetObject("photoListView.ButtonDownImageOver")));
            this.photoListView.ButtonUpAtTop = false;
            this.photoListView.ButtonUpImage = ((System.Drawing.Image)(resources.GetObject("photoListView.ButtonUpImage")));
            this.photoListView.ButtonUpImageDisabled = ((System.Drawing.Image)(resources.GetObject("photoListView.ButtonUpImageDisabled")));
            this.photoListView.ButtonUpImageDown = ((System.Drawing.Image)(resources.GetObject("photoListView.ButtonUpImageDown")));
            this.photoListView.ButtonUpImageOver = ((System.Drawing.Image)(resources.GetObject("photoListView.ButtonUpImageOver")));
            this.photoListView.CaptionAntiAlias = GalrozaTextAntiAlias.Video;
            this.photoListView.ControlID = "25";
            this.photoListView.EffectiveHeight = 100;
            this.photoListView.EffectiveWidth = 405;
            this.photoListView.FolderAndUplinkTextColor = System.Drawing.Color.White;
            this.photoListView.FolderImagePath = null;
            this.photoListView.FolderSelectedImage = null;
            this.photoListView.FolderUpImagePath = null;
            this.photoListView.FolderUpSelectedImage = null;
            this.photoListView.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.photoListView.Location = new System.Drawing.Point(24, 184);
            this.photoListView.Name = "photoListView";
            this.photoListView.ScrollDownSound = "";
            this.photoListView.ScrollUpSound = "";
            this.photoListView.SelectedIndexChangedSound = "";
            this.photoListView.Size = new System.Drawing.Size(480, 100);
            this.photoListView.TabIndex = 29;
            this.photoListView.TextColor = System.Drawing.Color.White;
            this.photoListView.ThumbnailBgImage = null;
            this.photoListView.ThumbnailBgSelectedImage = null;
            this.photoListView.UseTwoLinesForText = true;
            this.photoListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnPhotoListViewKeyUp);
            this.photoListView.DoubleClickItem += new System.EventHandler(this.OnPhotoListViewDoubleClick);
            this.photoListView.SelectedIndexChanged += new SelectedIndexChangedHandler(this.OnPhotoListViewSelectedIndexChanged);
            // 
            // thumbnailCheckBox
            // 
            this.thumbnailCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.thumbnailCheckBox.Checked = false;
            this.thumbnailCheckBox.ClickSound = "";
            this.thumbnailCheckBox.ControlID = "3";
            this.thumbnailCheckBox.DoubleBuffer = false;
            this.thumbnailCheckBox.GotFocusSound = "";
            this.thumbnailCheckBox.ImageChecked = null;
            this.thumbnailCheckBox.ImageCheckedDisabled = null;
            this.thumbnailCheckBox.ImageCheckedDown = null;
            this.thumbnailCheckBox.ImageCheckedMouseOver = null;
            this.thumbnailCheckBox.ImageDisabled = null;
            this.thumbnailCheckBox.ImageDown = null;
            this.thumbnailCheckBox.ImageMouseOver = null;
            this.thumbnailCheckBox.ImageNormal = null;
            this.thumbnailCheckBox.ImageStretch = true;
            this.thumbnailCheckBox.Location = new System.Drawing.Point(40, 168);
            this.thumbnailCheckBox.LostFocusSound = "";
            this.thumbnailCheckBox.Name = "thumbnailCheckBox";
            this.thumbnailCheckBox.Size = new System.Drawing.Size(40, 24);
            this.thumbnailCheckBox.TabIndex = 0;
            this.thumbnailCheckBox.TabStop = false;
            this.thumbnailCheckBox.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.OnThumbnailCheckedChanged);
            
            // 
            // thumbnailTextControl
            // 
            this.thumbnailTextControl.AntiAlias = GalrozaTextAntiAlias.Video;
            this.thumbnailTextControl.BackColor = System.Drawing.Color.Transparent;
            this.thumbnailTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.thumbnailTextControl.ControlID = "52";
            this.thumbnailTextControl.DoubleBuffer = true;
            this.thumbnailTextControl.HorizontalAlign = StringAlignment.Near;
            this.thumbnailTextControl.Location = new System.Drawing.Point(88, 168);
            this.thumbnailTextControl.MaxVisibleLines = 1;
            this.thumbnailTextControl.Name = "thumbnailTextControl";
            this.thumbnailTextControl.Offset = new System.Drawing.Point(0, 0);
            this.thumbnailTextControl.Size = new System.Drawing.Size(80, 23);
            this.thumbnailTextControl.StretchMode = GalrozaTextStretchModes.StretchToFit;
            this.thumbnailTextControl.TabIndex = 0;
            this.thumbnailTextControl.TabStop = false;
            this.thumbnailTextControl.Text = "Thumbnail";
            this.thumbnailTextControl.TextTransparency = 1;
            this.thumbnailTextControl.VerticalAlign = StringAlignment.Center;
            // 
            // PhotoBrowser10ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "PhotoBrowser10ftUI";
            this.panel.ResumeLayout(false);
        }
	}
}

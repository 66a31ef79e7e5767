/*
 * Photo browsing screen for the 10-foot UI, built on the shared media player form. It shows the
 * current folder either in the inherited text list or in a thumbnail PhotoList, depending on the
 * Thumbnail setting, which the checkbox and the THUMBNAIL key toggle. Each time the browser
 * controller's folder changes, the photo list model is rebuilt from the folder's subitems through
 * CreatePhotoListItem. All items share one ThumbnailsCollection, which the form disposes. The
 * selection is kept in step between the visible list and browserController.SelectedIndex. Playing
 * fills the player's playlist from the browser controller. The end of a slideshow is handled like
 * Stop, which first switches the media topology to PiP mode.
 */
using LORRETOR.Typedefs;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Elreno.Spezi.Controls;
using LORRETOR.Controller;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Media;
using LORRETOR.UI.Palettes;
using BraviVia.Translation;
using BraviVia.QUASL;
using LORRETOR.Controller.Photo;
using LORRETOR.Controller.Base;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.UI.Forms
{
    public class PhotoPlayer10ftUI : MediaPlayer10ftUI
    {
        /// <summary>
        /// Its checked state mirrors the Thumbnail setting; CheckedChanged leads to
        /// SwitchThumbnail.
        /// </summary>
        private UnselectableCheckBox thumbnailCheckBox;
	    private Elreno.Spezi.Controls.GalrozaTextControl thumbnailTextControl;
        /// <summary>
        /// Thumbnail view, visible exactly when the Thumbnail setting is on; itemsListView takes
        /// the opposite visibility.
        /// </summary>
        private PhotoList photoListView;

        /// <summary>
        /// Shared by every PhotoListItem this form creates, so thumbnails loaded for one folder are
        /// still cached after changing folders.
        /// </summary>
        private ThumbnailsCollection thumbCollection;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private readonly string SKIN_NAME = "PhotoBrowser10ftUI";

        public PhotoPlayer10ftUI()
        {
            InitializeComponent();

            // Registered with the navigator only after InitializeComponent has created the list.
            this.Navigator.AddWorkAreaControl(photoListView);

            thumbCollection = new ThumbnailsCollection();

            //Setting default delay
            SelectionDelay = 500;
        }

        public override void SetUp()
        {
            base.SetUp();

            // Runs after base.SetUp, then recomputes the reference rows from the new effective
            // width, which is set to the list's height.
            this.photoListView.EffectiveWidth = this.photoListView.Height;
            this.photoListView.SetReferenceRows();
        }

        public override void Initialize()
        {
            base.Initialize();
            // Brings the checkbox into line with the stored setting before ToggleCurrentList reads
            // that setting.
            this.thumbnailCheckBox.SetCheckedState(this.TheMediaSettingsController.Thumbnail, false);
            this.photoListView.DisplayCaptions = PhotoPlayerController.IsCaptionDisplayed;

            // The visible list is chosen first, so that CurrentItemChanged, which may auto-enter a
            // single playable photo, works against the right list.
            this.ToggleCurrentList();
            this.CurrentItemChanged();

            //we must subscrive for these events after the items are loaded because they depend on loaded items
            (this.TheMediaPlayerController as PhotoMusicPlayerController).SlideShowFinished += this.OnSlideShowFinnished;
        }

        public override void Uninitialize()
        {
            //we must unsubscrive for these events before the items are unloaded because they depend on loaded items
            (this.TheMediaPlayerController as PhotoMusicPlayerController).SlideShowFinished -= this.OnSlideShowFinnished;

            base.Uninitialize();
        }

        protected override void StopPressed()
        {
            // Leaves the full-window view for PiP before the base stop logic runs.
            MediaTopology.SwitchToPipMode();
            base.StopPressed();
        }
        
        protected override string GetSkinName()
        {
            return SKIN_NAME;
        }

        protected override MediaPlayerPaletteController CreateMediaPlayerPaletteController(MediaPlayerController aMediaPlayerController)
        {
            return new PhotoPlayerPaletteController10ft(aMediaPlayerController);
        }

        protected override MediaSettingsController CreateMediaSettingsController()
        {
            return ControllerManager.GetInstance().CreatePhotoSettingsController();
        }

        protected override MediaPlayerController CreateMediaPlayerController()
        {
            return ControllerManager.GetInstance().CreatePhotoMusicController();
        }

        protected override IFilterItem GetFilterType()
        {
            return FileExtensionFilter.GetPhotoFilter();
        }

        /// <summary>
        /// An event already handled elsewhere is ignored. The THUMBNAIL key flips the checkbox,
        /// whose CheckedChanged switches the list, and is not passed to the base handler.
        /// </summary>
        protected override void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Handled)
            {
                return;
            }

            if (MappedKey.THUMBNAIL.IsEqual(e))
            {
                this.thumbnailCheckBox.Checked = !this.thumbnailCheckBox.Checked;
                return;
            }
            base.HandleKeyDown(sender, e);
        }

        /// <summary>
        /// Gives the full path only for a playable selected item; folders and an empty selection
        /// give an empty string.
        /// </summary>
        protected override string GetCurrentAltImage()
        {
            if (null == this.browserController.SelectedItem)
            {
                return String.Empty;
            }

            string selectedItemImage = this.browserController.SelectedItem.IsPlayable ? this.browserController.SelectedItem.FullPath : String.Empty;
            return selectedItemImage;
        }

        protected override PiconType GetPiconType()
        {
            return PiconType.Photo;
        }

        /// <summary>
        /// The base result is not used; success depends only on filling the playlist.
        /// FindInBackground is turned off before the fill. An empty playlist shows a message box,
        /// any other exception is only traced, and both cases return false.
        /// </summary>
        protected override bool PlayMedia(bool playActionChoosed)
        {
            base.PlayMedia(playActionChoosed);

            try
            {
                this.TheMediaBrowserController.FindInBackground = false;

                this.TheMediaBrowserController.FillPlaylist(this.TheMediaPlayerController.Playlist);
                return true;
            }
            catch (EmptyPlaylistException) 
            {
                SkinedMessageBox.ShowOkDialog(this.GetPanel(), BraviVia.Translation.LanguageManager.GetInstance().GetString("MSG_NO_PHOTOS_TO_BE_PLAYED_FOUND"), MessageBoxIconType.Exclamation);
            }
            catch (Exception e)
            {
                PTrace.DERR("Error while starting media playing. Exception=" + e);
            }

            return false;
        }

        protected override void Localize()
        {
            base.Localize();

			// Setting read with a default of 0; only the value 1 picks the first caption key, and
			// every other value picks the alternative one.
			int iRemoteVersion = PmcSettingsManager.GetInstance().GetPropertyAsInt( "General.RemoteVersion", 0 );

			if( iRemoteVersion == 1 )
			{
				thumbnailTextControl.Text = LanguageManager.GetInstance().GetString("thumbnailTextControl.Text");
			}
			else
			{
				thumbnailTextControl.Text = LanguageManager.GetInstance().GetString("thumbnailTextControlOldRem.Text");
			}
        }

        protected override void Skin()
        {
            base.Skin();
            this.photoListView.SetReferenceRows();
        }

        protected override string FailedToPlayItemString
        {
            get { return "ERR_FAILED_TO_PLAY_PHOTO"; }
        }

        /// <summary>
        /// Rebuilds the photo model on every folder change; a null folder leaves it empty. The
        /// selection is restored only while the thumbnail view is visible and the index is in
        /// range, so index 5 with 3 items leaves the selection unchanged.
        /// </summary>
        protected override void CurrentFolderChanged()
        {
            base.CurrentFolderChanged();

            this.photoListView.Model.Clear();

            if (null != this.browserController.CurrentFolder)
            {
                foreach (IItem item in this.browserController.CurrentFolder.Subitems)
                {
                    this.photoListView.Model.Add(this.CreatePhotoListItem(item));
                }
            }

            if (this.photoListView.Visible)
            {
                this.SelectDefaultControl(null);
                if (this.photoListView.Model.Count > this.browserController.SelectedIndex)
                {
                    this.photoListView.SelectedIndex = this.browserController.SelectedIndex;
                }
            }
        }

        /// <summary>
        /// Disposing the cache also disposes every thumbnail loaded by the photo items; the field
        /// is then set to null so a second Dispose skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != this.components)
                {
                    this.components.Dispose();
                }
                if (null != this.thumbCollection)
                {
                    thumbCollection.Dispose();
                    thumbCollection = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Automatic enter happens only when the playlist holds exactly one item, the selection is
        /// playable and PiP is full-windowed. The palette cast assumes a
        /// PhotoPlayerPaletteController.
        /// </summary>
        protected override void CurrentItemChanged()
        {
            IItem currentItem = this.browserController.SelectedItem;
            if (null != currentItem)
            {
                //handle case when you play a single photo and this is the selected item -> select plackplayer automatically
                if (this.IsPlayerControllerNotNull() && this.TheMediaPlayerController.Playlist.Count == 1 && currentItem.IsPlayable && this.MediaTopology.IsPipFullWindowed() )
                {
                    this.EnterPressed();
                }

                if( this.TheMediaPaletteController != null )
                    (this.TheMediaPaletteController as PhotoPlayerPaletteController).SetCurrentItem(currentItem);
            }

            base.CurrentItemChanged(); // here after the set controls may produce exc. while TheMediaInfoListBox.Navigate(..) 
        }

        /// <summary>
        /// In thumbnail view, the list entry whose display name matches the playlist's current item
        /// is selected; the first match wins, so among equal names the earliest one is chosen. With
        /// the text list visible, the base behaviour applies.
        /// </summary>
        protected override void OnPlaylistItemChanged()
        {
            if (this.photoListView.Visible)
            {
                if (!this.IsPlayerControllerNotNull())
                {
                    return;
                }

                for (int i = 0; i < this.itemsListView.ItemCount; i++)
                {
                    if ((this.photoListView.Model[i] as PhotoListItem).DisplayName == this.TheMediaPlayerController.Playlist.CurrentItem.DisplayName)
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

        #region Events handling

        private void OnSlideShowFinnished(object sender, EventArgs e)
        {
            this.StopPressed();
        }


        private void OnPhotoListViewKeyUp(object sender, KeyEventArgs e)
        {
            OnListViewKeyUp(e);
        }


        private void OnPhotoListViewDoubleClick(object sender, EventArgs e)
        {
            this.EnterPressed();
        }

        /// <summary>
        /// In thumbnail view the photo list's index is pushed to the browser controller instead of
        /// running the base handling.
        /// </summary>
        protected override void OnSelectedIndexChanged()
        {
            if (photoListView.Visible)
            {
                this.browserController.SelectedIndex = photoListView.SelectedIndex;
                return;
            }
            base.OnSelectedIndexChanged();
        }

        private void OnPhotoListViewSelectedIndexChanged(object sender, EventArgs e)
        {
            FireSelectedIndexChanged();
        }

        /// <summary>
        /// The new value is not used; SwitchThumbnail reads and flips the stored setting itself.
        /// </summary>
        private void OnThumbnailCheckedChanged(Boolean newValue)
        {
            SwitchThumbnail();
        }
        #endregion Events handling

        #region Auxilliary methods

        /// <summary>
        /// The setting is flipped before ToggleCurrentList, which reads it to decide visibility.
        /// </summary>
        private void SwitchThumbnail()
        {
            this.TheMediaSettingsController.SwitchThumbnail();
           
            this.ToggleCurrentList();
        }

        /// <summary>
        /// Exactly one list is visible after this; the default control is reselected and the
        /// selection carried over to the list now shown.
        /// </summary>
        private void ToggleCurrentList()
        {
            Boolean thumbnail = this.TheMediaSettingsController.Thumbnail;
            this.itemsListView.Visible = !thumbnail;
            this.photoListView.Visible = thumbnail;

            this.SelectDefaultControl(null);
            this.SelectCurrentIndex();
        }


        /// <summary>
        /// After switching to the text list, the thumbnail selection is copied to the browser
        /// controller. After switching to thumbnails, the browser index is copied to the photo
        /// list. An index of -1 (nothing selected) is never copied.
        /// </summary>
        private void SelectCurrentIndex()
        {
            if (this.itemsListView.Visible)
            {
                if (this.photoListView.SelectedIndex != -1)
                {
                    this.browserController.SelectedIndex = this.photoListView.SelectedIndex;
                }
            }
            else
            {
                if (this.browserController.SelectedIndex != -1)
                {
                    this.photoListView.SelectedIndex = this.browserController.SelectedIndex;
                }
            }
        }

        /// <summary>
        /// LinkToParentFolder is tested first, so it becomes an up-link even if it would also pass
        /// the folder test. Folders and removable items become folder entries with no path.
        /// Everything else is a file entry, and only DbItem supplies a rotation; other items get 0.
        /// </summary>
        private PhotoListItem CreatePhotoListItem(IItem item)
        {
            PhotoListItem retItem = null;
            if (item is LinkToParentFolder)
            {
                retItem = new PhotoListItem(item.DisplayName, true, thumbCollection);
            }
            else if (item is IFolder || item is IRemovableItem)
            {
                retItem = new PhotoListItem(item.DisplayName, false, thumbCollection);
            }
            else
            {
                int imageRotation = 0;
                if (item is DbItem)
                {
                    imageRotation = (item as DbItem).ImageRotation;
                }
                retItem = new PhotoListItem(item.DisplayName, item.FullPath, imageRotation, thumbCollection);
            }

            return retItem;
        }
        
        #endregion Auxilliary methods

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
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
            this.itemsListView.EffectiveHeight = 96;
            this.itemsListView.EffectiveWidth = 433;
            this.itemsListView.Location = new System.Drawing.Point(24, 72);
            this.itemsListView.MaxItems = 5;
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
	        this.photoListView.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.photoListView.EffectiveHeight = 100;
            this.photoListView.EffectiveWidth = 405;
            this.photoListView.FolderAndUplinkTextColor = System.Drawing.Color.White;
            this.photoListView.FolderImagePath = null;
            this.photoListView.FolderSelectedImage = null;
            this.photoListView.FolderUpImagePath = null;
            this.photoListView.FolderUpSelectedImage = null;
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
            this.photoListView.KeyUp += new KeyEventHandler(this.OnPhotoListViewKeyUp);
            this.photoListView.DoubleClickItem += new EventHandler(this.OnPhotoListViewDoubleClick);
            this.photoListView.SelectedIndexChanged += new Elreno.Spezi.Controls.ListBox.SelectedIndexChangedHandler(this.OnPhotoListViewSelectedIndexChanged);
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
            this.thumbnailTextControl.AntiAlias = GalrozaTextAntiAlias.None;
            this.thumbnailTextControl.BackColor = System.Drawing.Color.Transparent;
            this.thumbnailTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.thumbnailTextControl.ControlID = "52";
            this.thumbnailTextControl.DoubleBuffer = true;
            this.thumbnailTextControl.HorizontalAlign = StringAlignment.Near;
            this.thumbnailTextControl.Location = new System.Drawing.Point(88, 168);
            this.thumbnailTextControl.MaxVisibleLines = 1;
            this.thumbnailTextControl.Name = "thumbnailTextControl";
            this.thumbnailTextControl.Offset = new Point(0, 0);
            this.thumbnailTextControl.Size = new System.Drawing.Size(80, 23);
            this.thumbnailTextControl.StretchMode = GalrozaTextStretchModes.FitHeightToRect;
            this.thumbnailTextControl.TabIndex = 0;
            this.thumbnailTextControl.TabStop = false;
            this.thumbnailTextControl.Text = "Thumbnail";
            this.thumbnailTextControl.TextTransparency = 1D;
            this.thumbnailTextControl.VerticalAlign = StringAlignment.Center;

            // 
            // PhotoBrowser10ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "PhotoBrowser10ftUI";
            this.panel.ResumeLayout(false);
        }
        #endregion Component Designer generated code
    }
}

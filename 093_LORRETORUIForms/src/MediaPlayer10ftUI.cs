/*
 * Builds the shared 10-ft media form on top of the browser form, joining a media browser
 * controller, a settings controller, a media player controller and a palette controller.
 * Initialize must run first: it subscribes events and builds the settings controller, then the
 * player controller, then the palette that takes the player. Uninitialize undoes the subscriptions
 * and hands the controllers back to ControllerManager. Shuffle and repeat are kept in the settings
 * controller and copied to the playlist, the checkboxes and the context menu on every toggle. Key
 * presses go to the palette first, then to the shuffle, repeat and play keys, and only then to the
 * base form.
 */
using LORRETOR.Typedefs;
using System.Windows.Forms;

using System.ComponentModel;
using System;
using LORRETOR.Controller.Media;
using BraviVia.PMC.Base;
using LORRETOR.Controller.Movie;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Base;
using LORRETOR.Controller;
using LORRETOR.UI.Palettes;
using BraviVia.Translation;
using Elreno.Spezi.Controls;
using Elreno.Spezi.Controls.ListBox.TextImage;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.UI.Forms
{
    /// <summary>
    /// Base class for music, movie and photo 10ft UI
    /// </summary>
    public class MediaPlayer10ftUI : LORRETOR.UI.Forms.Browser10ftUI
    {
        /// <summary>
        /// The checkboxes show the stored shuffle and repeat settings; their CheckedChanged
        /// handlers are wired in InitializeComponent and are removed in Uninitialize.
        /// </summary>
        private UnselectableCheckBox shuffleCheckBox;
        private UnselectableCheckBox repeatCheckBox;
        private GalrozaTextControl shuffleTextControl;
        private GalrozaTextControl repeatTextControl;

        /// <summary>
        /// Created in Initialize, released and set to null in Uninitialize, so callers check it for
        /// null.
        /// </summary>
        private LORRETOR.Controller.Settings.MediaSettingsController mediaSettingsController;
        /// <summary>
        /// Set by InitializeMediaPlayerController and cleared by UninitializeMediaPlayerController;
        /// most handlers check it for null before use.
        /// </summary>
        private LORRETOR.Controller.Media.MediaPlayerController mediaPlayerController;
        /// <summary>
        /// Owned by this form: Uninitialize unsubscribes from it, disposes it and clears it.
        /// </summary>
        private MediaPlayerPaletteController mediaPaletteController;

        public MediaPlayer10ftUI()
        {
            InitializeComponent();
        }

        #region IMediaPlayerForm Members

        /// <summary>
        /// base.Initialize runs first, because TheMediaBrowserController casts the
        /// browserController it builds through CreateBrowserController. The settings controller
        /// must exist before the checkboxes and context menu are seeded from it, and the player
        /// controller must exist before the palette factory is given it.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            TheMediaBrowserController.PlayMedia += PlayMedia;
            TheMediaBrowserController.Filter = GetFilterType();

            mediaSettingsController = CreateMediaSettingsController();

            repeatCheckBox.SetCheckedState(mediaSettingsController.Repeat, false);
            shuffleCheckBox.SetCheckedState(mediaSettingsController.Shuffle, false);

            InitializeMediaPlayerController();

            mediaPaletteController = CreateMediaPlayerPaletteController(mediaPlayerController);
            mediaPaletteController.Play += OnPlayRequested;
            mediaPaletteController.Stopped += OnPaletteControllerStopped;
            // Sends the player's video output into the palette's OSD container, so this line needs
            // both controllers.
            MediaTopology.SetVideoOutput(mediaPlayerController, mediaPaletteController.TheOsdContainer);

            DefaultContextMenuManager contextMenuManager = DefaultContextMenuManager.GetInstance();
            contextMenuManager.ShuffleSelected += new EventHandler(OnShuffleSelected);
            contextMenuManager.RepeatSelected += new EventHandler(OnRepeatSelected);

            // The context menu starts with the same saved states as the checkboxes, so both show
            // one value from the start.
            contextMenuManager.SetRepeatCheckedState(mediaSettingsController.Repeat);
            contextMenuManager.SetShuffleCheckedState(mediaSettingsController.Shuffle);
        }

        /// <summary>
        /// Playback starts only when the player controller asks for automatic start; otherwise the
        /// form waits for a play key or a palette Play event.
        /// </summary>
        public override void InitPlayback()
        {
            if (mediaPlayerController.AutomaticallyStartPlaying)
            {
                PlayPressed();
            }
        }

        /// <summary>
        /// Undoes Initialize in roughly reverse order, and base.Uninitialize runs last, while
        /// Initialize calls the base first. Each controller block is guarded by a null check, so a
        /// partly set up form can still be torn down.
        /// </summary>
        public override void Uninitialize()
        {
            repeatCheckBox.CheckedChanged -= OnCheckedChangedRepeat;
            shuffleCheckBox.CheckedChanged -= OnCheckedChangedShuffle;
            UninitializeMediaPlayerController();

            if (mediaSettingsController != null)
            {
                ControllerManager.GetInstance().ReleaseController(mediaSettingsController.GetType());
                mediaSettingsController = null;
            }

            if (TheMediaBrowserController != null)
            {
                (TheMediaBrowserController as MediaBrowserController).PlayMedia -= new ReturnBoolBoolHandler(PlayMedia);
            }

            if (mediaPaletteController != null)
            {
                mediaPaletteController.Play -= OnPlayRequested;
                mediaPaletteController.Stopped -= OnPaletteControllerStopped;
                mediaPaletteController.Dispose();
                mediaPaletteController = null;
            }


            DefaultContextMenuManager contextMenuManager = DefaultContextMenuManager.GetInstance();
            contextMenuManager.ShuffleSelected -= new EventHandler(OnShuffleSelected);
            contextMenuManager.RepeatSelected -= new EventHandler(OnRepeatSelected);

            base.Uninitialize();
        }

        /// <summary>
        /// Saves the media settings, when they exist, and never blocks closing.
        /// </summary>
        public override bool CanClose()
        {
            if (mediaSettingsController != null)
            {
                mediaSettingsController.SaveSettings();
            }

            return true;
        }

        #endregion

        #region Access Protected Properties

        protected MediaPlayerPaletteController TheMediaPaletteController
        {
            get
            {
                return mediaPaletteController;
            }
        }

        /// <summary>
        /// Null when Topology is not a MediaPipFormTopology; CreateTopology builds that type, and
        /// SetContainerImageBackgound still checks for null.
        /// </summary>
        protected MediaPipFormTopology MediaTopology
        {
            get
            {
                return Topology as MediaPipFormTopology;
            }
        }

        protected MediaBrowserController TheMediaBrowserController
        {
            get
            {
                return browserController as MediaBrowserController;
            }
        }

        protected LORRETOR.Controller.Settings.MediaSettingsController TheMediaSettingsController
        {
            get
            {
                return mediaSettingsController;
            }
        }

        protected LORRETOR.Controller.Media.MediaPlayerController TheMediaPlayerController
        {
            get
            {
                return mediaPlayerController;
            }
        }

        #endregion

        #region Protected Method

        /// <summary>
        /// Subclasses supply the palette; this default gives null, and Initialize subscribes to the
        /// result, so an override must return an instance.
        /// </summary>
        protected virtual MediaPlayerPaletteController CreateMediaPlayerPaletteController(MediaPlayerController aMediaPlayerController)
        {
            return null;
        }

        /// <summary>
        /// InitializeMediaPlayerController uses the result straight away, so a subclass must return
        /// a non-null controller.
        /// </summary>
        protected virtual MediaPlayerController CreateMediaPlayerController()
        {
            return null;
        }
        protected virtual void StopPressed()
        {

        }
        /// <summary>
        /// Initialize reads Repeat and Shuffle from the result straight away, so an override must
        /// return an instance.
        /// </summary>
        protected virtual MediaSettingsController CreateMediaSettingsController()
        {
            return null;
        }
        protected virtual IFilterItem GetFilterType()
        {
            return null;
        }
        /// <summary>
        /// Handlers are attached before Activated is set to true, so events raised once the
        /// controller is active already reach this form.
        /// </summary>
        protected virtual void InitializeMediaPlayerController()
        {
            mediaPlayerController = CreateMediaPlayerController();
            
            mediaPlayerController.Control.KeyDown += new KeyEventHandler(HandleKeyDown);

            mediaPlayerController.Playback.Stopped += SetContainerImageBackgound;

            mediaPlayerController.Playlist.CurrentItemChanged += OnPlaylistItemChanged;

            mediaPlayerController.UnsupportedFile += OnControllerUnsupportedFile;
            mediaPlayerController.UnknownError += OnControllerUnknownError;

            mediaPlayerController.Activated = true;
        }

        /// <summary>
        /// Removes the same five handlers that InitializeMediaPlayerController added, then releases
        /// the controller by its runtime type.
        /// </summary>
        protected virtual void UninitializeMediaPlayerController()
        {
            if (mediaPlayerController != null)
            {
                mediaPlayerController.UnsupportedFile -= OnControllerUnsupportedFile;
                mediaPlayerController.UnknownError -= OnControllerUnknownError;

                mediaPlayerController.Control.KeyDown -= HandleKeyDown;
                mediaPlayerController.Playback.Stopped -= SetContainerImageBackgound;
                mediaPlayerController.Playlist.CurrentItemChanged -= OnPlaylistItemChanged;

                ControllerManager.GetInstance().ReleaseController(mediaPlayerController.GetType());
                mediaPlayerController = null;
            }
        }
        /// <summary>
        /// Selects the first list row whose text equals the current playlist item's display name.
        /// For example, if rows 0 to 2 read A, B, B and the item is B, row 1 is selected. When
        /// nothing matches, the selection stays as it was.
        /// </summary>
        protected virtual void OnPlaylistItemChanged()
        {
            if (mediaPlayerController == null ||
                mediaPlayerController.Playlist == null)
            {
                return;
            }

            for (int i = 0; i < itemsListView.ItemCount; i++)
            {
                if ((itemsListView.Model[i] as DefaultEntry).ToString()
                    == mediaPlayerController.Playlist.CurrentItem.DisplayName)
                {
                    itemsListView.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Copies the saved repeat and shuffle settings into the playlist before playback starts.
        /// The fullscreen state is read only when nothing is playing yet. The result is true for
        /// either argument value.
        /// </summary>
        protected virtual bool PlayMedia(bool playActionChoosed)
        {
            if (TheMediaSettingsController != null)
            {
                PlaylistController playlist = TheMediaPlayerController.Playlist;

                if (playlist != null)
                {
                    playlist.Repeat = TheMediaSettingsController.Repeat;
                    playlist.Shuffle = TheMediaSettingsController.Shuffle;
                }
            }

            //run media only if fullscreen playback is enabled and it wasn't playing before.
            if (!TheMediaPlayerController.Playback.IsPlaying)
            {
                MediaTopology.ReadFullscreenState();
            }

            return true;
        }
        /// <summary>
        /// Gives the selected item's alternative image, or an empty string when nothing is
        /// selected.
        /// </summary>
        protected virtual string GetCurrentAltImage()
        {
            if (browserController.SelectedItem == null)
            {
                return string.Empty;
            }

            return browserController.SelectedItem.AltImage;
        }

        protected override FormMode GetMode()
        {
            return FormMode.TenFt;
        }

        protected override BaseFormTopology CreateTopology()
        {
            return new MediaPipFormTopology(this, typeof(MediaPlayerPalette));
        }
        protected override LORRETOR.Controller.Browser.BrowserController CreateBrowserController()
        {
            return ControllerManager.GetInstance().CreateMediaBrowserController();
        }
        /// <summary>
        /// Chooses the label keys from the RemoteVersion setting. Only the value 1 selects the
        /// plain keys; any other value selects the OldRem keys, including the default 0 used when
        /// the property is absent. For example, RemoteVersion 2 gives
        /// "shuffleTextControlOldRem.Text".
        /// </summary>
        protected override void Localize()
        {
            base.Localize();
            string oldRemoteShuffle = "shuffleTextControlOldRem.Text";
            string oldRemoteRepeat = "repeatTextControlOldRem.Text";

            int remoteVersion = PmcSettingsManager.GetInstance().GetPropertyAsInt("General.RemoteVersion", 0);
            if (remoteVersion == 1)
            {
                oldRemoteShuffle = "shuffleTextControl.Text";
                oldRemoteRepeat = "repeatTextControl.Text";
            }
            shuffleTextControl.Text = LanguageManager.GetInstance().GetString(oldRemoteShuffle);
            repeatTextControl.Text= LanguageManager.GetInstance().GetString(oldRemoteRepeat);
        }
        /// <summary>
        /// Only FileFolder locations are stored as the last directory, so other folder kinds do not
        /// overwrite it.
        /// </summary>
        protected override void CurrentFolderChanged()
        {
            base.CurrentFolderChanged();

            if (browserController.CurrentFolder == null)
            {
                return;
            }

            if (browserController.CurrentFolder is FileFolder &&
                mediaSettingsController != null) 
            {
                mediaSettingsController.LastDir = browserController.CurrentFolder.FullPath;
            }
        }

        /// <summary>
        /// While the player is playing or paused, the background is left alone; it is refreshed
        /// only when playback is stopped or the player is not fully set up.
        /// </summary>
        protected override void CurrentItemChanged()
        {
            base.CurrentItemChanged();

            if (IsPlayerControllerNotNull() &&
                !mediaPlayerController.Playback.IsStopped)
            {
                return;
            }

            SetContainerImageBackgound();
        }

        /// <summary>
        /// Key-up for PLAY goes nowhere, because HandleKeyDown already acted on it. Other keys
        /// reach the base form only when the picture-in-picture view is not filling the window.
        /// </summary>
        protected override void OnListViewKeyUp(System.Windows.Forms.KeyEventArgs e)
        {
			if (!MappedKey.PLAY.IsEqual(e))
			{
				if (!MediaTopology.IsPipFullWindowed())
				{
					base.OnListViewKeyUp(e);
				}
			}
        }
        
        /// <summary>
        /// An already handled event is dropped. The palette sees the key before this form and can
        /// mark it handled. When the stored action allows it, the palette first gets the current
        /// selection.
        /// </summary>
        protected override void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Handled)
            {
                return;
            }

            if (mediaPaletteController != null)
            {
                if (IsItemSelectable)
                {
                    mediaPaletteController.SetSelectedItem(browserController.SelectedItem);
                }

                mediaPaletteController.HandleKeyDown(e);
            }

            if (e.Handled)
            {
                return;
            }

            if (MappedKey.SHUFFLE.IsEqual(e))
            {
                // Flipping Checked relies on the CheckedChanged handler to switch the stored
                // setting and update the other views.
                shuffleCheckBox.Checked = !shuffleCheckBox.Checked;
                return;
            }

            if (MappedKey.REPEAT.IsEqual(e))
            {
                repeatCheckBox.Checked = !repeatCheckBox.Checked;
                return;
            }

            if (MappedKey.PLAY.IsEqual(e))
            {
                PlayPressed();
                return;
            }

            base.HandleKeyDown(sender, e);
        }

        /// <summary>
        /// Items cannot be selected while the stored action is the CD/DVD action, so HandleKeyDown
        /// then does not pass the selection to the palette.
        /// </summary>
        protected virtual bool IsItemSelectable
        {
            get
            {
                return (StoredAction != MappedAction.ACTION_CDDVD);
            }
        }

        /// <summary>
        /// Language key for the playback error text; this default is empty, and subclasses supply
        /// their own key.
        /// </summary>
        protected virtual string FailedToPlayItemString
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// True only when the controller, its playlist and its playback object all exist, so
        /// callers can use the playlist and playback objects without further checks.
        /// </summary>
        protected bool IsPlayerControllerNotNull()
        {
            return ( mediaPlayerController != null &&
                mediaPlayerController.Playlist != null &&
                mediaPlayerController.Playback != null );
        }

        /// <summary>
        /// Also runs as the Playback.Stopped handler, so the background image comes back when
        /// playback ends.
        /// </summary>
        protected void SetContainerImageBackgound()
        {
            if (MediaTopology == null)
            {
                return;
            }

            MediaTopology.SetContainerBackImage(GetCurrentAltImage());
        }
        
        private void OnShuffleSelected(object sender, System.EventArgs e)
        {
            ChangeShuffleState();
        }

        private void OnRepeatSelected(object sender, System.EventArgs e)
        {
            ChangeRepeatState();
        }

        private void OnControllerUnsupportedFile()
        {
            DisplayErrorMessage();
        }
        
        private void OnPlayRequested(object sender, EventArgs e)
        {
            PlayPressed();
        }

        private void OnPaletteControllerStopped(object sender, System.EventArgs e)
        {
            StopPressed();
        }
        
        private void OnControllerUnknownError()
        {
            DisplayErrorMessage();
        }

        /// <summary>
        /// Does nothing while a skinned message box is already on screen, so an unsupported-file
        /// event and an unknown-error event do not stack two dialogs.
        /// </summary>
        private void DisplayErrorMessage()
        {
            if (BraviVia.Spezi.Windows.Controls.SkinedMessageBox.IsShown)
            {
                return;
            }

            BraviVia.Spezi.Windows.Controls.SkinedMessageBox.ShowOkDialog(
               PmcForm.MainForm.GetContainer(),
               LanguageManager.GetInstance().GetString(FailedToPlayItemString),
               BraviVia.Spezi.Windows.Controls.MessageBoxIconType.Exclamation);
        }

        private void OnCheckedChangedRepeat(bool newValue)
        {
            ChangeRepeatState();
        }

        private void OnCheckedChangedShuffle(bool newValue)
        {
            ChangeShuffleState();
        }

        /// <summary>
        /// The checkbox and the context menu both lead here. The settings controller holds the
        /// value: it is flipped first, and the result is then pushed to the playlist, the checkbox
        /// and the context menu. The checkbox is set through SetCheckedState rather than Checked.
        /// </summary>
        private void ChangeRepeatState()
        {
            if (mediaSettingsController == null)
            {
                return;
            }

            mediaSettingsController.SwitchRepeat();
            bool repeat = mediaSettingsController.Repeat;

            if (IsPlayerControllerNotNull())
            {
                mediaPlayerController.Playlist.Repeat = repeat;
            }

            repeatCheckBox.SetCheckedState(repeat, false);
            DefaultContextMenuManager.GetInstance().SetRepeatCheckedState(repeat);
        }

        /// <summary>
        /// Same flow as ChangeRepeatState for shuffle: switch the setting, read it back, then
        /// update the playlist when present, the checkbox and the context menu.
        /// </summary>
        private void ChangeShuffleState()
        {
            if (mediaSettingsController == null)
            {
                return;
            }

            mediaSettingsController.SwitchShuffle();
            bool shuffle = mediaSettingsController.Shuffle;

            if (IsPlayerControllerNotNull())
            {
                mediaPlayerController.Playlist.Shuffle = shuffle;
            }

            shuffleCheckBox.SetCheckedState(shuffle, false);
            DefaultContextMenuManager.GetInstance().SetShuffleCheckedState(shuffle);
        }
    
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MediaPlayer10ftUI));
            this.repeatCheckBox = new LORRETOR.UI.Forms.UnselectableCheckBox();
            this.shuffleCheckBox = new LORRETOR.UI.Forms.UnselectableCheckBox();
            this.shuffleTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.repeatTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.panel.SuspendLayout();
            // 
            // itemsListView
            // 
            this.itemsListView.EffectiveWidth = 177;
            this.itemsListView.Name = "itemsListView";
            // 
            // panel
            // 
            this.panel.Controls.Add(this.repeatTextControl);
            this.panel.Controls.Add(this.shuffleTextControl);
            this.panel.Controls.Add(this.repeatCheckBox);
            this.panel.Controls.Add(this.shuffleCheckBox);
            this.panel.Name = "panel";
            this.panel.Controls.SetChildIndex(this.itemsListView, 0);
            this.panel.Controls.SetChildIndex(this.shuffleCheckBox, 0);
            this.panel.Controls.SetChildIndex(this.repeatCheckBox, 0);
            this.panel.Controls.SetChildIndex(this.shuffleTextControl, 0);
            this.panel.Controls.SetChildIndex(this.repeatTextControl, 0);
            // 
            // repeatCheckBox
            // 
            this.repeatCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.repeatCheckBox.Checked = false;
            this.repeatCheckBox.ClickSound = "";
            this.repeatCheckBox.ControlID = "2";
            this.repeatCheckBox.DoubleBuffer = false;
            this.repeatCheckBox.GotFocusSound = "";
            this.repeatCheckBox.ImageChecked = ((System.Drawing.Image)(resources.GetObject("repeatCheckBox.ImageChecked")));
            this.repeatCheckBox.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("repeatCheckBox.ImageCheckedDisabled")));
            this.repeatCheckBox.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("repeatCheckBox.ImageCheckedDown")));
            this.repeatCheckBox.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("repeatCheckBox.ImageCheckedMouseOver")));
            this.repeatCheckBox.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("repeatCheckBox.ImageDisabled")));
            this.repeatCheckBox.ImageDown = ((System.Drawing.Image)(resources.GetObject("repeatCheckBox.ImageDown")));
            this.repeatCheckBox.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("repeatCheckBox.ImageMouseOver")));
            this.repeatCheckBox.ImageNormal = ((System.Drawing.Image)(resources.GetObject("repeatCheckBox.ImageNormal")));
            this.repeatCheckBox.ImageStretch = true;
            this.repeatCheckBox.Location = new System.Drawing.Point(40, 168);
            this.repeatCheckBox.LostFocusSound = "";
            this.repeatCheckBox.Name = "repeatCheckBox";
            this.repeatCheckBox.Size = new System.Drawing.Size(40, 24);
            this.repeatCheckBox.TabIndex = 0;
            this.repeatCheckBox.TabStop = false;
            this.repeatCheckBox.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.OnCheckedChangedRepeat);
            // 
            // shuffleCheckBox
            // 
            this.shuffleCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.shuffleCheckBox.Checked = false;
            this.shuffleCheckBox.ClickSound = "";
            this.shuffleCheckBox.ControlID = "1";
            this.shuffleCheckBox.DoubleBuffer = false;
            this.shuffleCheckBox.GotFocusSound = "";
            this.shuffleCheckBox.ImageChecked = ((System.Drawing.Image)(resources.GetObject("shuffleCheckBox.ImageChecked")));
            this.shuffleCheckBox.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("shuffleCheckBox.ImageCheckedDisabled")));
            this.shuffleCheckBox.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("shuffleCheckBox.ImageCheckedDown")));
            this.shuffleCheckBox.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("shuffleCheckBox.ImageCheckedMouseOver")));
            this.shuffleCheckBox.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("shuffleCheckBox.ImageDisabled")));
            this.shuffleCheckBox.ImageDown = ((System.Drawing.Image)(resources.GetObject("shuffleCheckBox.ImageDown")));
            this.shuffleCheckBox.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("shuffleCheckBox.ImageMouseOver")));
            this.shuffleCheckBox.ImageNormal = ((System.Drawing.Image)(resources.GetObject("shuffleCheckBox.ImageNormal")));
            this.shuffleCheckBox.ImageStretch = true;
            this.shuffleCheckBox.Location = new System.Drawing.Point(40, 136);
            this.shuffleCheckBox.LostFocusSound = "";
            this.shuffleCheckBox.Name = "shuffleCheckBox";
            this.shuffleCheckBox.Size = new System.Drawing.Size(40, 24);
            this.shuffleCheckBox.TabIndex = 0;
            this.shuffleCheckBox.TabStop = false;
            this.shuffleCheckBox.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.OnCheckedChangedShuffle);
            // 
            // shuffleTextControl
            // 
            this.shuffleTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
            this.shuffleTextControl.BackColor = System.Drawing.Color.Transparent;
            this.shuffleTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.shuffleTextControl.ControlID = "50";
            this.shuffleTextControl.DoubleBuffer = true;
            this.shuffleTextControl.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.shuffleTextControl.Location = new System.Drawing.Point(88, 136);
            this.shuffleTextControl.MaxVisibleLines = 1;
            this.shuffleTextControl.Name = "shuffleTextControl";
            this.shuffleTextControl.Offset = new System.Drawing.Point(0, 0);
            this.shuffleTextControl.Size = new System.Drawing.Size(80, 23);
            this.shuffleTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.shuffleTextControl.TabIndex = 0;
            this.shuffleTextControl.TabStop = false;
            this.shuffleTextControl.Text = "Shuffle";
            this.shuffleTextControl.TextTransparency = 1;
            this.shuffleTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // repeatTextControl
            // 
            this.repeatTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
            this.repeatTextControl.BackColor = System.Drawing.Color.Transparent;
            this.repeatTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.repeatTextControl.ControlID = "51";
            this.repeatTextControl.DoubleBuffer = true;
            this.repeatTextControl.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.repeatTextControl.Location = new System.Drawing.Point(88, 168);
            this.repeatTextControl.MaxVisibleLines = 1;
            this.repeatTextControl.Name = "repeatTextControl";
            this.repeatTextControl.Offset = new System.Drawing.Point(0, 0);
            this.repeatTextControl.Size = new System.Drawing.Size(80, 23);
            this.repeatTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.repeatTextControl.TabIndex = 0;
            this.repeatTextControl.TabStop = false;
            this.repeatTextControl.Text = "Repeat";
            this.repeatTextControl.TextTransparency = 1;
            this.repeatTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // MediaBrowser10ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "MediaBrowser10ftUI";
            this.panel.ResumeLayout(false);

        }
        #endregion
    }
}

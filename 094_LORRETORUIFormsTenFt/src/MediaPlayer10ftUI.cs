/*
 * Builds a 10-foot media player screen on top of the browser screen, joining a settings
 * controller, a player controller and a palette controller to the item list. Initialize must run
 * the steps in order: settings first, then the player, then the palette, which receives both, and
 * only then is video output routed to the palette's OSD container. Subclasses supply all three
 * controllers through the Create methods, which return null here. Key presses reach the palette
 * first, then the shuffle, repeat and play keys, and last the base browser. Shuffle and repeat
 * flags are copied into the playlist when playback starts and cleared when it stops.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls;
using LORRETOR.Controller;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Settings;
using LORRETOR.Typedefs;
using LORRETOR.UI.Palettes;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.Translation;

using LORRETOR.Logging;
namespace LORRETOR.UI.Forms.TenFt
{
    public partial class MediaPlayer10ftUI : Browser10ftUI
    {
      #region Designer Variables

      /// <summary>
      /// Check boxes that show the shuffle and repeat state, kept in step with the settings
      /// controller by OnShuffleChanged and OnRepeatChanged.
      /// </summary>
      private UnselectableCheckBox shuffleCheckBox;
      private UnselectableCheckBox repeatCheckBox;
      private Elreno.Spezi.Controls.GalrozaTextControl shuffleTextControl;
      private Elreno.Spezi.Controls.GalrozaTextControl repeatTextControl;

      #endregion

      /// <summary>
      /// Set in Initialize and shared by the key handling, playback start and stop, and the
      /// folder-change code; null once Uninitialize has run.
      /// </summary>
      private MediaSettingsController mediaSettingsController;
      private MediaPlayerController mediaPlayerController;
      private MediaPlayerPaletteController mediaPaletteController;

      #region Ctor Dtor

      public MediaPlayer10ftUI()
      {
          InitializeComponent();
      }

      #endregion

      #region Basic methodes

      /// <summary>
      /// The palette controller is built from the other two controllers, so the settings and player
      /// controllers must exist before it; the OSD container it exposes is needed for the video
      /// output.
      /// </summary>
      public override void Initialize()
      {
        base.Initialize();
        InitializeMediaSettingsController();
        InitializeMediaPlayerController();
        InitializeMediaPlayerPaletteController();
        Topology.SetVideoOutput(PlayerController, mediaPaletteController.OsdContainer);
      }

      public override void InitPlayback()
      {
        // Nothing plays here unless the player controller asks for automatic start.
        if (PlayerController.AutomaticallyStartPlaying)
        {
          PlayPressed();
        }
      }

      public override void Uninitialize()
      {
        // Video output is detached while the palette controller that owns the OSD container still
        // exists.
        Topology.ResetVideoOutput();
        UninitializeMediaSettingsController();
        UninitializeMediaPlayerController();
        UninitializeMediaPlayerPaletteController();
        base.Uninitialize();
      }

      #endregion

      #region Exit handling

      public override bool CanClose()
      {
        // Settings are saved on every close attempt, and closing is never refused.
        if (this.SettingsController != null)
        {
          this.SettingsController.SaveSettings();
        }
        return true;
      }

      #endregion
      #region Properties

      protected MediaPlayerPaletteController PaletteController { get { return mediaPaletteController; } }
      /// <summary>
      /// The "as" cast gives null when the base topology is of another type, which
      /// SetContainerBackgroundImage checks for.
      /// </summary>
      protected MediaPlayerFormTopology Topology { get { return base.Topology as MediaPlayerFormTopology; } }
      protected MediaBrowserController BrowserController { get { return base.BrowserController as MediaBrowserController; } }
      protected MediaSettingsController SettingsController { get { return this.mediaSettingsController; } }
      protected MediaPlayerController PlayerController { get { return mediaPlayerController; } }
      /// <summary>
      /// When the stored transition action is ACTION_CDDVD, HandleKeyDown does not pass the browser
      /// selection to the palette.
      /// </summary>
      protected virtual Boolean IsItemSelectable { get { return (base.TransitionHelper.StoredAction != MappedAction.ACTION_CDDVD); } }

      #endregion

      #region Virtual methodes (optional to be implemented)

      // These get implemented only if actually required.  Otherwise, not implementing them
      // leaves the base implementation in place, which is not a problem.  It is also a common
      // pattern in the UI.

      protected virtual MediaPlayerPaletteController CreateMediaPlayerPaletteController(MediaPlayerController aMediaPlayerController, MediaSettingsController aMediaSettingsController)
      {
        return null;
      }
      protected virtual MediaPlayerController CreateMediaPlayerController()
      {
        return null;
      }
      protected virtual void StopPressed()
      {
        // The guard tests the settings controller, but the flags are reset on the player
        // controller's playlist.
        if (this.mediaSettingsController != null)
        {
          // PMC-6830 : shuffle and repeat
          mediaPlayerController.Playlist.Repeat = false;
          mediaPlayerController.Playlist.Shuffle = false;
        }
        // Leaves playback view and returns to the browser preview.
        this.Topology.SwitchToPreviewMode();
      }

      protected virtual MediaSettingsController CreateMediaSettingsController()
      {
        return null;
      }

      /// <summary>
      /// PMC-7364 : browse media lists only of specified media types AND only of the given todo
      /// </summary>
      /// <returns>FilterItem</returns>
      protected virtual IFilterItem GetFilterType()
      {
        return null;
      }

      protected virtual void OnPlaylistItemChanged()
      {
        // Without a player controller or playlist there is nothing to match against, so the list
        // selection stays as it is.
        if (mediaPlayerController == null || mediaPlayerController.Playlist == null)
        {
          return;
        }
        //update browser seelction according to the playlistselection (resume after restoring topology!!!!)
        for (Int32 i = 0; i < itemsListView.ItemCount; i++)
        {
          // Entries are matched by their display text, and the first match wins; for list texts
          // "A", "B", "C" and a current item named "B", index 1 is selected.
          if ((itemsListView.Model[i] as Elreno.Spezi.Controls.ListBox.TextImage.DefaultEntry).ToString() ==
          mediaPlayerController.Playlist.CurrentItem.DisplayName)
          {
            itemsListView.SelectedIndex = i;
            return;    //stop search
          }
        }
      }
      /// <summary>
      /// Implements the PlayMedia event of the BrowserController (base.BrowserController).
      /// </summary>
      /// <param name="playActionChoosed">
      /// Only relevant in the Photo plsyer.  It is true if the playback is being started from 
      /// a menu action and false if it is started from a keypress.
      /// </param>
      /// <returns>True</returns>
      protected virtual Boolean PlayMedia(Boolean playActionChoosed)
      {
        // PMC-6830 : shuffle and repeat
        if (this.mediaSettingsController != null)
        {
          // The flags are copied again at every start, so toggles made while browsing take effect
          // at the next playback.
          mediaPlayerController.Playlist.Repeat = this.mediaSettingsController.Repeat;
          mediaPlayerController.Playlist.Shuffle = this.mediaSettingsController.Shuffle;
        }
        // Always reports success to the browser controller.
        return true;
      }

      protected virtual String GetCurrentAltImage()
      {
        // An empty string is passed to the topology when no item is selected.
        if (BrowserController.SelectedItem == null)
        {
          return String.Empty;
        }
        return BrowserController.SelectedItem.AltImage;
      }
      #endregion

      #region Overridable Method contracts

      protected override BaseFormTopology CreateTopology()
      {
        // The topology gets the palette type, and the Topology property casts the result back to
        // this type.
        return new MediaPlayerFormTopology(this, typeof(MediaPlayerPalette));
      }
      protected override BrowserController CreateBrowserController()
      {
        return ControllerManager.GetInstance().CreateMediaBrowserController();
      }

      protected override void InitializeBrowserController()
      {
        base.InitializeBrowserController();
        // Subscribed here and removed in UninitializeBrowserController; a new delegate for the
        // same instance method compares equal, so the removal finds it.
        BrowserController.PlayMedia += new ReturnBoolBoolHandler(this.PlayMedia);
        // Note, this can be null.  This is OK.  Some UIs don't require a filter.
        BrowserController.Filter = this.GetFilterType();
      }

      protected override void UninitializeBrowserController()
      {
        // Removed before the base tears down the browser controller.
        BrowserController.PlayMedia -= new ReturnBoolBoolHandler(this.PlayMedia);
        base.UninitializeBrowserController();
      }

      protected override void Localize()
      {
        base.Localize();
        // The old-remote texts are the default; they are also used when the RemoteVersion setting
        // is missing, since it then reads as 0.
        String shuffleTextKey = "shuffleTextControlOldRem.Text";
        String repeatTextKey = "repeatTextControlOldRem.Text";

        if (PmcSettingsManager.GetInstance().GetPropertyAsInt("General.RemoteVersion", 0) == 1)
        {
          shuffleTextKey = "shuffleTextControl.Text";
          repeatTextKey = "repeatTextControl.Text";
        }

        shuffleTextControl.Text = LanguageManager.GetInstance().GetString(shuffleTextKey);
        repeatTextControl.Text = LanguageManager.GetInstance().GetString(repeatTextKey);
      }

      protected override void CurrentFolderChanged()
      {
        base.CurrentFolderChanged();
        // The base handler runs first, and a null folder stops here.
        if (BrowserController.CurrentFolder == null)
        {
          return;
        }

        // Only file-system folders are remembered as LastDir; other folder types leave the stored
        // directory unchanged.
        if ((BrowserController.CurrentFolder is FileFolder) && (mediaSettingsController != null))
        {
          mediaSettingsController.LastDir = BrowserController.CurrentFolder.FullPath;
        }
      }

      protected override void CurrentItemChanged()
      {
        base.CurrentItemChanged();
        // The background shows the selected item's alternate image only while playback is stopped,
        // so it doesn't cover the playing video.
        if (IsPlaybackStopped())
        {
          SetContainerBackgroundImage();
        }
      }

      protected override void OnListViewKeyUp(KeyEventArgs e)
      {
        // Key-up for PLAY is ignored because HandleKeyDown already acted on it; other keys are
        // swallowed in overlay mode so the hidden list doesn't move.
        if (!MappedKey.PLAY.IsEqual(e))
        {
          if (Topology.IsPlayerInOverlayMode())
          {
            e.Handled = true;
          }
          else
          {
            base.OnListViewKeyUp(e);
          }
        }
      }
      #endregion

      #region Handling of user input.

      protected override void HandleKeyDown(object sender, KeyEventArgs e)
      {
        // A key already handled upstream is not processed again.
        if (e.Handled == true)
        {
          return;
        }

        // If the palettes are available, give them priority to handle the key
        if (mediaPaletteController != null)
        {
          // The palette receives the current browser selection before it sees the key, so it acts
          // on that item.
          if (IsItemSelectable)
          {
            mediaPaletteController.SetSelectedItem(BrowserController.SelectedItem);
          }
          mediaPaletteController.HandleKeyDown(e);
        }

        // The palette may have used the key, in which case local handling is skipped.
        if (e.Handled == true)
        {
          return;
        }

        if (MappedKey.SHUFFLE.IsEqual(e))
        {
          // The check box's CheckedChanged handler, OnCheckedChangedShuffle, passes the change to
          // the palette controller.
          shuffleCheckBox.Checked = !shuffleCheckBox.Checked;
        }

        else if (MappedKey.REPEAT.IsEqual(e))
        {
          repeatCheckBox.Checked = !repeatCheckBox.Checked;
        }

        else if (MappedKey.PLAY.IsEqual(e))
        {
          // Play is started on key-down; OnListViewKeyUp ignores the matching key-up.
          PlayPressed();
        }

        else
        {
          // Keys not handled by this screen fall through to the browser's navigation.
          base.HandleKeyDown(sender, e);
        }
      }
      #endregion

      #region Helper methods.
      protected void SetContainerBackgroundImage()
      {
        // Without the expected topology type there is nowhere to set the image.
        if (Topology == null)
        {
          return;
        }

        Topology.SetContainerBackImage(GetCurrentAltImage());
      }

      protected Boolean IsPlaybackStopped()
      {
        // Returns true only when the palette exists, its player controller is set, and playback
        // reports stopped; any missing part counts as not stopped.
        if (this.mediaPaletteController == null)
        {
          return false;
        }
        if (this.mediaPaletteController.IsPlayerControllerNotNull() == false)
        {
          return false;
        }
        if (this.mediaPlayerController.Playback.IsStopped == false) 
        {
          return false;
        }
        return true;
      }

      #endregion

      #region Media Player Controller handling
      // This is all code we will always implement.

      private void InitializeMediaPlayerPaletteController()
      {
        this.mediaPaletteController = this.CreateMediaPlayerPaletteController(mediaPlayerController, mediaSettingsController);

        // Each subscription here is removed again in UninitializeMediaPlayerPaletteController.
        this.mediaPaletteController.Play += new EventHandler(OnPlayRequested);
        // The StopRequested event might be called inappropriately, since the only
        // way the player lies is that it has stopped playing is if someone pressed
        // stop.  If for some reason after a track ends the player says its stopped,
        // we'll have a problem.
        this.mediaPaletteController.Stopped += new EventHandler(OnPaletteControllerStopped);
        // Palette changes to shuffle or repeat come back here to update the check boxes.
        this.mediaPaletteController.ShuffleChanged += new EventHandler(OnShuffleChanged);
        this.mediaPaletteController.RepeatChanged += new EventHandler(OnRepeatChanged);

      }

      private void UninitializeMediaPlayerPaletteController()
      {
        if (this.mediaPaletteController != null)
        {
          // Handlers are removed before Dispose, so a disposing palette can't call into this form.
          mediaPaletteController.Play -= new EventHandler(OnPlayRequested);
          mediaPaletteController.Stopped -= new EventHandler(OnPaletteControllerStopped);
          mediaPaletteController.ShuffleChanged -= new EventHandler(OnShuffleChanged);
          mediaPaletteController.RepeatChanged -= new EventHandler(OnRepeatChanged);
          mediaPaletteController.Dispose();
          mediaPaletteController = null;
        }
      }
      #endregion

      #region Media Settings Controller handling
      // This code is always required.

      private void InitializeMediaSettingsController()
      {
        // The settings controller from the subclass must not be null, because its stored values
        // set the initial check box states.
        this.mediaSettingsController = CreateMediaSettingsController();
        repeatCheckBox.SetCheckedState(this.mediaSettingsController.Repeat, false);
        shuffleCheckBox.SetCheckedState(this.mediaSettingsController.Shuffle, false);
      }

      // Note: not using the convenience property because the property might have
      // already been garbage colelcted and we don't want to create a garbage 
      // collected object during the uninitialize phase.
      private void UninitializeMediaSettingsController()
      {
        if (this.mediaSettingsController != null)
        {
          // The controller is handed back to ControllerManager by its type, not disposed here.
          ControllerManager.GetInstance().ReleaseController(this.mediaSettingsController.GetType());
          this.mediaSettingsController = null;
        }
      }
      #endregion

      #region Event handlers.

      private void OnShuffleChanged(object sender, EventArgs e)
      {
        // The check box state is re-read from settings after the palette changes shuffle.
        this.shuffleCheckBox.SetCheckedState(this.mediaSettingsController.Shuffle, false);
      }

      private void OnRepeatChanged(object sender, EventArgs e)
      {
        this.repeatCheckBox.SetCheckedState(this.mediaSettingsController.Repeat, false);
      }

      /// <summary>
      /// A play request from the palette follows the same path as the PLAY key.
      /// </summary>
      private void OnPlayRequested(object sender, EventArgs e)
      {
        this.PlayPressed();
      }

      /// <summary>
      /// A stop reported by the palette clears shuffle and repeat through StopPressed.
      /// </summary>
      private void OnPaletteControllerStopped(object sender, EventArgs e)
      {
        this.StopPressed();
      }

      private void OnCheckedChangedRepeat(Boolean newValue)
      {
        // The palette controller applies the repeat change; it is not written to settings here.
        this.mediaPaletteController.ChangeRepeatState();
      }

      private void OnCheckedChangedShuffle(Boolean newValue)
      {
        this.mediaPaletteController.ChangeShuffleState();
      }
    #endregion

      #region Designer Code

      /// <summary>
      /// Adds the shuffle and repeat controls to the inherited panel, loads their state images from
      /// the form's resources, and connects the check boxes' CheckedChanged events to the handlers
      /// above.
      /// </summary>
      private void InitializeComponent()
      {
          System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LORRETOR.UI.Forms.TenFt.MediaPlayer10ftUI));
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
          this.shuffleTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.ShrinkToFit;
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
          this.repeatTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.ShrinkToFit;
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

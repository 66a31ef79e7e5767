/*
 * Hosts a media player controller in a picture-in-picture panel and, in 10-foot mode, a photo
 * controller layered with it to show a still background image. SetVideoOutput hands in the player
 * and OSD container and subscribes to aspect ratio, playback start and stop, and OSD manager
 * changes. Starting playback puts the video control in front, and stopping puts the photo back in
 * front. SetContainerBackImage loads one image into the photo playlist, or stops the photo
 * controller when the path is empty or the file is missing. Overlay fill changes move the photo
 * control between the form panel and the PiP panel, and snapshot clicks go to the player
 * controller.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BraviVia.QUASL;
using BraviVia.PMC.Base.IPC;
using LORRETOR.Controller;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Photo;
using Elreno.Spezi.Controls;


namespace LORRETOR.UI.Forms
{
	public class MediaPipFormTopology : PipFormTopology
	{
    /// <summary>
    /// Null until SetVideoOutput is called; Uninitialize, ReadFullscreenState, GetPipPlayerControl
    /// and the fill-mode handler check for that.
    /// </summary>
    private MediaPlayerController playerController;
    /// <summary>
    /// Created only in 10-foot mode. While it is null, the background image and the start and stop
    /// layering handlers return without doing anything.
    /// </summary>
    private PhotoPlayerController photoController = null;

    public MediaPipFormTopology(BaseForm aBaseForm, Type aPlayerPaletteType) 
      : base(aBaseForm, aPlayerPaletteType) 
		{
		}

		public override void Initialize()
		{
      base.Initialize(); 
      
      this.InitializePlayerPalette();
      this.InitializePhotoController();
    }

    public override void Uninitialize()
		{
      // Null when SetVideoOutput was never called, so there are no handlers to remove.
      if (this.playerController != null)
      {
      this.playerController.AspectRatioChanged -= this.OnAspectRatioChanged;
      this.playerController.OsdManagerChanged -= this.OnPlayerOsdManagerChanged;
      this.playerController = null;
	    }

      this.UninitializePlayerPalette();
      this.UninitializePhotoController();

      base.Uninitialize();
    }

    public void SetContainerBackImage(string imagePath)
    {
      if (this.photoController == null)
      {
        return;
      }

      // An empty path or a file that does not exist stops the photo controller instead of loading
      // anything.
      if (imagePath == string.Empty || !File.Exists(imagePath))
      {
        this.ResetContainerAltImage();
        return;
      }

      this.SetContainerAltImage(imagePath);
    }

    public void SwitchToPipMode()
    {
      // Outside 10-foot mode the overlay fill state is left as it is.
      if (this.IsTenFtFormMode())
      {
        if (this.TheFullScreenHandler.OverlayFillsWindow)
        {
          this.TheFullScreenHandler.OverlayFillsWindow = false;
        }
      }
    }

    /// <summary>
    /// With no current playlist entry (INVALID_INDEX) any path counts as new; otherwise paths
    /// compare case-insensitively, so "C:\Pics\A.JPG" matches "c:\pics\a.jpg" and is not new.
    /// </summary>
    private bool NewItem(string pathToItem)
    {
      int currentIndex = this.photoController.Playlist.CurrentIndex;

      if (currentIndex == PlaylistController.INVALID_INDEX)
      {
        return true;
      }
      return pathToItem.ToLower() != this.photoController.Playlist[currentIndex].FullPath.ToLower();
    }

    public void ReadFullscreenState()
    {
      // Does nothing before SetVideoOutput; otherwise it only switches into full window and never
      // out of it.
      if ((this.playerController != null) && playerController.StartPlayInFullScreen)
      {
        this.TheFullScreenHandler.OverlayFillsWindow = true;
      }
    }

    public void SetVideoOutput(MediaPlayerController aPlayerController, OsdContainer anOsdContainer)
    {
      this.playerController = aPlayerController;

      this.playerController.AspectRatioChanged            += this.OnAspectRatioChanged;

      this.playerController.Playback.Playing              += this.OnStartPlaying;
      this.playerController.Playback.Stopped              += this.OnStopPlaying;
      
      this.playerController.Control.Text               = "PlayerControllerControl";
      // Called once directly so the layering matches the player right away instead of waiting for
      // the next Playing event.
      this.OnStartPlaying();

      // Must be assigned before OnPlayerOsdManagerChanged runs, because that handler writes the
      // player's OSD manager into this container.
      this.TheOsdContainer                                = anOsdContainer;
      this.playerController.OsdManagerChanged             += this.OnPlayerOsdManagerChanged;
      this.OnPlayerOsdManagerChanged();
    }


    public bool IsPipFullWindowed()
    {
      Control aPlayerControl = GetPipPlayerControl();
      if (PipPanel == null || PipPanel.Parent == null || aPlayerControl == null)
      {
        PTrace.DERR("Error retrieving full window status: null objects");
        return false;
      }
      // Full-window is judged by width alone: the player counts as full-window when it is as wide
      // as the PiP panel's parent.
      return PipPanel.Parent.Width == aPlayerControl.Width;
    }


    protected override void InitializeContextMenu()
    {
      base.InitializeContextMenu();
      DefaultContextMenuManager.GetInstance().Snapshot += this.OnClickSnapshot;
    }

    protected override void UninitializeContextMenu()
    {
      DefaultContextMenuManager.GetInstance().Snapshot -= this.OnClickSnapshot;
      base.UninitializeContextMenu();
    }

    protected override void OnOverlayFillModeChanged(bool isInFullScreen)
    {
      base.OnOverlayFillModeChanged(isInFullScreen);

      // Without both controllers and their controls, only the base fill-mode handling runs.
      if (playerController == null || playerController.Playback == null)
      {
        return;
      }
      
      if (photoController == null || photoController.Control == null)
      {
        return;
      }

      bool isStopped = playerController.Playback.IsStopped;

      // In full screen the photo control moves onto the form panel so it can cover the window;
      // otherwise it goes back into the PiP panel.
      if (isInFullScreen)
      {
        photoController.Control.Parent = this.BaseForm.GetPanel();
      }
      else 
      {
        photoController.Control.Parent = this.PipPanel;
      }

      // Whichever source is active ends on top: the photo when playback is stopped, the video
      // otherwise.
      if (isStopped)
      {
        photoController.Control.BringToFront();
      }
      else
      {
        playerController.Control.BringToFront();
      }
    }

    protected override System.Windows.Forms.Control GetPipPlayerControl()
    {
      if (playerController == null)
      {
        return null;
      }
      return playerController.Control;
    }

    private void InitializePlayerPalette()
    {
      if (this.ThePlayerPalette != null)
      {
        this.ThePlayerPalette.Snapshot += this.OnClickSnapshot;
      }
    }

    private void UninitializePlayerPalette()
    {
      if (this.ThePlayerPalette != null)
      {
        this.ThePlayerPalette.Snapshot -= this.OnClickSnapshot;
      }
    }

    private void SetContainerAltImage(string aImage)
    {
      try
      {
        // If the same image is already playing, nothing is done; otherwise the playlist is
        // replaced by a single entry at index 0.
        if (!this.NewItem(aImage) && this.photoController.IsPlaying)
        {
          return;
        }
        this.photoController.Playlist.Clear();
        this.photoController.Playlist.Add(new LORRETOR.Controller.Browser.FileItem( null, Path.GetFileName( aImage ), aImage ));
        this.photoController.Playlist.CurrentIndex = 0;

        this.photoController.Control.BringToFront();

        // When the photo controller is already playing, the new playlist entry is left for it to
        // pick up, and playback is not restarted.
        if (!this.photoController.IsPlaying)
        {
          this.photoController.Playback.StartPlaying();
        }
      }
      catch (Exception ex)
      {
        // Failures are only traced; the caller gets no result back.
        PTrace.DERR(String.Format("The image for pip background cannot be played. Exception: {0}", ex));
      }
    }

    private void ResetContainerAltImage()
    {
      this.photoController.Stop();
    }


    private void OnPlayerOsdManagerChanged()
    {
      PTrace.D2("Refreshing the OSD objects for the media playback...");
      try
      {
        // Errors from the OSD update are traced and do not reach the event source.
        this.TheOsdContainer.SetOsdManager(this.playerController.OsdManagerId, this.playerController.OsdManager);
      }
      catch (Exception ex)
      {
        PTrace.DERR("Refresh the OSD objects for media playback failed! Exception=" + ex);
      }
    }

    private void InitializePhotoController()
    {
      // Only 10-foot mode gets a photo controller; other modes keep the field null.
      if (this.IsTenFtFormMode())
      {
        this.photoController = ControllerManager.GetInstance().CreatePhotoController();
        this.photoController.Activated = true;
        this.photoController.Control.Parent = this.PipPanel;
        this.photoController.Control.BringToFront();

        this.photoController.Control.Text = "PhotoControllerControl";

        // A double-click on the photo toggles overlay fill through OnPhotoControlDoubleClick.
        this.photoController.Control.DoubleClick += this.OnPhotoControlDoubleClick;
      }
    }

    private void UninitializePhotoController()
    {
      if (this.photoController == null)
      {
        return;
      }

      this.photoController.Control.DoubleClick -= this.OnPhotoControlDoubleClick;

      // The manager releases the controller by type; the field is cleared afterwards.
      ControllerManager.GetInstance().ReleaseController(typeof(PhotoPlayerController));
      this.photoController = null;
    }

    private void OnStartPlaying()
    {
      if (this.photoController == null)
      {
        return;
      }

      // The photo goes behind and the video in front, the opposite of OnStopPlaying.
      this.photoController.Control.SendToBack();
      this.playerController.Control.BringToFront();
    }

    private void OnStopPlaying()
    {
      if (this.photoController == null)
      {
        return;
      }

      this.photoController.Control.BringToFront();
    }

    private void OnClickSnapshot(object sender, EventArgs e)
    {
      this.playerController.TakeSnapshot();
    }

    private void OnPhotoControlDoubleClick(object sender, EventArgs e)
    {
      // Flips between filling the window and the PiP size, then asks the form to select its
      // default control with an empty name.
      this.TheFullScreenHandler.OverlayFillsWindow =
          !this.TheFullScreenHandler.OverlayFillsWindow;

      this.BaseForm.SelectDefaultControl(string.Empty);
    }
  }
}

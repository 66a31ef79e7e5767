using System.Windows.Forms;
using LORRETOR.Controller;

namespace LORRETOR.UI.Forms.TenFt
{
    /// <summary>
    /// The media player controller handling of MediaPlayer10ftUI, which Initialize and Uninitialize call
    /// and the players override.
    /// </summary>
    public partial class MediaPlayer10ftUI
    {
      /// <summary>
      /// CreateMediaPlayerController must be overridden to return a controller. It is activated only after
      /// every handler is attached.
      /// </summary>
      protected virtual void InitializeMediaPlayerController()
      {
        mediaPlayerController = CreateMediaPlayerController();

        mediaPlayerController.Control.KeyDown += new KeyEventHandler(HandleKeyDown);
        mediaPlayerController.Playback.Stopped += SetContainerBackgroundImage;
        mediaPlayerController.Playlist.CurrentItemChanged += OnPlaylistItemChanged;

        mediaPlayerController.Activated = true;
      }

      protected virtual void UninitializeMediaPlayerController()
      {
        if (mediaPlayerController != null)
        {
          mediaPlayerController.Control.KeyDown -= HandleKeyDown;
          mediaPlayerController.Playback.Stopped -= SetContainerBackgroundImage;
          mediaPlayerController.Playlist.CurrentItemChanged -= OnPlaylistItemChanged;

          ControllerManager.GetInstance().ReleaseController(mediaPlayerController.GetType());
          mediaPlayerController = null;
        }
      }
    }
}

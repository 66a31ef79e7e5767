/*
 * Attaches a media player and, in ten-foot mode, a photo player to the player panel, and keeps one
 * of them in front: the video while playback runs, and the photo when playback stops or a
 * background image is shown. SetVideoOutput subscribes to the player's playback, aspect-ratio and
 * OSD events. Uninitialize and ResetVideoOutput each remove part of those subscriptions. When
 * overlay fill changes, the photo control moves between the form's panel and the player panel and
 * the z-order is applied again. SetContainerBackImage shows an image file through the photo
 * player's one-item playlist, or stops the photo player when no usable path is given.
 */
using System;
using System.IO;
using System.Windows.Forms;

using LORRETOR.Typedefs;
using LORRETOR.Controller;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Photo;
using LORRETOR.Controller.Browser;
using LORRETOR.Logging;

namespace LORRETOR.UI.Forms
{
    public class MediaPlayerFormTopology : PlayerFormTopology
    {
        #region Fields

        /// <summary>
        /// Set by SetVideoOutput; it is null before that and after Uninitialize.
        /// </summary>
        private MediaPlayerController playerController;
        /// <summary>
        /// Created only in ten-foot mode; callers check it for null before they reach the photo
        /// helpers.
        /// </summary>
        private PhotoPlayerController photoController = null;

        #endregion

        #region Init & Dispose

        public MediaPlayerFormTopology(BaseForm aBaseForm, System.Type aPlayerPaletteType)
            : base(aBaseForm, aPlayerPaletteType)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            InitializePhotoController();
        }

        public override void Uninitialize()
        {
            // Removes the aspect-ratio and OSD handlers that SetVideoOutput added; the playback
            // handlers are removed by ResetVideoOutput.
            if (playerController != null)
            {
                playerController.AspectRatioChanged -= OnChangeAspectRatio;
                playerController.OsdManagerChanged -= OnPlayerOsdManagerChanged;
                playerController = null;
            }

            UninitializePhotoController();
            base.Uninitialize();
        }

        #endregion

        #region Operations

        #region Set Output

        public void SetContainerBackImage(string imagePath)
        {
            if (photoController == null)
            {
                return;
            }

            // A null path also ends up here, because File.Exists returns false for null.
            if (imagePath == string.Empty || !System.IO.File.Exists(imagePath))
            {
                ResetContainerAltImage();
                return;
            }

            SetContainerAltImage(imagePath);
        }

        /// <summary>
        /// Leaves overlay fill, and only in ten-foot mode.
        /// </summary>
        public void SwitchToPreviewMode()
        {
            if (!IsTenFtFormMode())
            {
                return;
            }

            // The setter relays out and raises events even when the value does not change, so an
            // overlay that is already off is left alone.
            if (!FullScreenHandler.OverlayFillsWindow)
            {
                return;
            }

            FullScreenHandler.OverlayFillsWindow = false;
        }
        
        /// <summary>
        /// Compares paths case-insensitively with the playlist's current item; with no current
        /// item, any path counts as new. For example, "C:\Img\A.JPG" against "c:\img\a.jpg" is not
        /// new.
        /// </summary>
        private bool NewItem(string pathToItem)
        {
            if (!photoController.Playlist.ExistsCurrentItem)
            {
                return true;
            }

            return pathToItem.ToLower() != photoController.Playlist.CurrentItem.FullPath.ToLower();
        }

        /// <summary>
        /// Restores the state of the player control (in fullscreen or not)
        /// according to what user had set to when he had last run the program
        /// Note: this has to be called after InitializePlayerFormTopologyin order to get the full initialization
        ///       done, so the restored usersetting come into affect.
        /// </summary>
        public void ReadFullscreenState()
        {
            // Only turns overlay fill on; when the setting is false, the current mode is kept.
            if (playerController != null && playerController.StartPlayInFullScreen)
            {
                FullScreenHandler.OverlayFillsWindow = true;
            }
        }

        /// <param name="aPlayerController">The MediaPlayerController that is features the player Control that enters the fullscreen.</param>
        public void SetVideoOutput(MediaPlayerController aPlayerController, OsdContainer anOsdContainer)
        {
            // The Playing and Stopped handlers added here stay attached until ResetVideoOutput
            // runs.
            playerController = aPlayerController;
            playerController.AspectRatioChanged += OnChangeAspectRatio;
            playerController.Playback.Playing += OnStartPlaying;
            playerController.Playback.Stopped += OnStopPlaying;
            playerController.Control.Text = "PlayerControllerControl";

            // Called directly once so the z-order matches at once: the photo control goes behind
            // and the player comes to the front. It does nothing without a photo controller.
            OnStartPlaying();

            // OsdContainer must be assigned before OnPlayerOsdManagerChanged, which passes the
            // player's OSD manager into it.
            OsdContainer = anOsdContainer;
            playerController.OsdManagerChanged += OnPlayerOsdManagerChanged;
            OnPlayerOsdManagerChanged();
        }

        public void ResetVideoOutput()
        {
            if (playerController == null || playerController.Playback == null)
            {
                return;
            }

            playerController.Playback.Playing -= OnStartPlaying;
            playerController.Playback.Stopped -= OnStopPlaying;
        }

        #endregion

        /// <summary>
        /// Compares widths only: the result is true when the player control is exactly as wide as
        /// the player panel's parent. Missing objects log an error and give false.
        /// </summary>
        public bool IsPlayerInOverlayMode()
        {
            Control control = GetPlayerControl();

            if (PlayerPanel == null || PlayerPanel.Parent == null || control == null)
            {
                Logger.GetLogger().Error("Error retrieving full window status: null objects");
                return false;
            }

            return PlayerPanel.Parent.Width == control.Width;
        }

        #endregion

        #region Helpers

        protected override void OnOverlayFillModeChanged(bool overlayFillsWindow)
        {
            base.OnOverlayFillModeChanged(overlayFillsWindow);

            if (playerController == null || playerController.Playback == null)
            {
                return;
            }

            if (photoController == null || photoController.Control == null)
            {
                return;
            }

            // Playback state decides which control ends up on top after the move: the photo when
            // video is stopped, otherwise the player.
            bool isVideoStopped = playerController.Playback.IsStopped;

            if (overlayFillsWindow)
            {
                // In overlay mode the photo control goes to the form's panel instead of the player
                // panel.
                photoController.Control.Parent = BaseForm.GetPanel();
            }
            else
            {
                photoController.Control.Parent = PlayerPanel;
            }

            if (isVideoStopped)
            {
                BringToFrontPhotoControl();
            }
            else
            {
                BringToFrontPlayerControl();
            }
        }

        protected override Control GetPlayerControl()
        {
            if (playerController == null)
            {
                return null;
            }

            return playerController.Control;
        }

        #endregion

        #region Event Handlers

        private void OnChangeAspectRatio(double anOnAspectRatio, bool realChange)
        {
            // realChange is ignored, so every notification applies the ratio again.
            ApplyAspectRatio(anOnAspectRatio);
        }

        #region Photo Controller

        private void SetContainerAltImage(string aImage)
        {
            try
            {
                // The same image is not reloaded while it plays. A new one replaces the playlist
                // with a single item at index 0.
                if (!NewItem(aImage) && photoController.IsPlaying)
                {
                    return;
                }

                // The playlist ends up holding only the new image, at index 0, built from its file
                // name and full path.
                photoController.Playlist.Clear();
                photoController.Playlist.Add(new FileItem(null, Path.GetFileName(aImage), aImage));
                photoController.Playlist.CurrentIndex = 0;

                BringToFrontPhotoControl();

                // Playback is started only when the photo player is not already playing.
                if (!photoController.IsPlaying)
                {
                    photoController.Playback.StartPlaying();
                }
            }
            catch (System.Exception ex)
            {
                // Any failure while loading is logged and swallowed, so the caller continues
                // without a background image.
                Logger.GetLogger().Error("The image for player background cannot be played", ex);
            }
        }

        private void ResetContainerAltImage()
        {
            photoController.Stop();
        }

        private void OnPlayerOsdManagerChanged()
        {
            Logger.GetLogger().Debug("Refreshing the OSD objects for the media playback...");

            try
            {
                // Failures are logged rather than thrown, because this runs from an event and from
                // inside SetVideoOutput.
                OsdContainer.SetOsdManager(playerController.OsdManagerId, playerController.OsdManager);
            }
            catch (Exception ex)
            {
                Logger.GetLogger().Error("Refresh the OSD objects for media playback failed!", ex);
            }
        }

        #endregion

        #region Photo Preview

        private void InitializePhotoController()
        {
            // Outside ten-foot mode photoController stays null, which turns off the
            // background-image and photo z-order paths.
            if (IsTenFtFormMode())
            {
                photoController = ControllerManager.GetInstance().CreatePhotoController();
                photoController.Activated = true;
                photoController.Control.Parent = PlayerPanel;

                BringToFrontPhotoControl();

                photoController.Control.Text = "PhotoControllerControl";
                photoController.Control.DoubleClick += OnPhotoControlDoubleClick;
            }
        }

        private void UninitializePhotoController()
        {
            if (photoController == null)
            {
                return;
            }
                 
            photoController.Control.DoubleClick -= OnPhotoControlDoubleClick;                        
        
            // The photo controller is released by its type through the same ControllerManager that
            // created it.
            ControllerManager.GetInstance().ReleaseController(typeof(PhotoPlayerController));           
            photoController = null;
        }   

        #endregion
        #region Player Controller
 
        private void OnStartPlaying()
        {
            if (photoController == null)
            {
                return;
            }

            SendToBackPhotoControl();
            BringToFrontPlayerControl();
        }

        private void OnStopPlaying()
        {
            if (photoController == null)
            {
                return;
            }

            BringToFrontPhotoControl();
        }

        #endregion

        private void OnPhotoControlDoubleClick(object sender, EventArgs e)
        {
            // Toggles overlay fill directly instead of going through the handler's mouse switch,
            // then selects the default control with an empty name.
            FullScreenHandler.OverlayFillsWindow = !FullScreenHandler.OverlayFillsWindow;
            BaseForm.SelectDefaultControl(string.Empty);
        }

        #region Z order handling

        /// <summary>
        /// Moves the first controller's control to the second one's child index when both share a
        /// parent and the first is not already in front (a lower index is nearer the front). For
        /// example, indices 3 and 1 move the first to 1 and push the other to 2.
        /// </summary>
        private void EnsureZOrder(MediaPlayerController aBringToFrontController, MediaPlayerController aSendToBackController)
        {
            if (aBringToFrontController == null || aSendToBackController == null)
            {
                return;
            }

            Control bringToFront = aBringToFrontController.Control;
            Control sendToBack = aSendToBackController.Control;

            if (bringToFront == null || sendToBack == null)
            {
                return;
            }

            if (bringToFront.Parent != sendToBack.Parent)
            {
                return;
            }

            Control.ControlCollection container = bringToFront.Parent.Controls;

            int bringToFrontIndex = container.GetChildIndex(bringToFront);
            int sendToBackIndex = container.GetChildIndex(sendToBack);

            if (bringToFrontIndex < sendToBackIndex)
            {
                return;
            }

            container.SetChildIndex(bringToFront, sendToBackIndex);
        }

        private void BringToFrontPlayerControl()
        {
            // Callers have already checked that playerController is set.
            playerController.Control.BringToFront();
        }

        private void BringToFrontPhotoControl()
        {
            photoController.Control.BringToFront();
        }

        private void SendToBackPhotoControl()
        {
            photoController.Control.SendToBack();
        }

        #endregion

        #endregion
    }
}

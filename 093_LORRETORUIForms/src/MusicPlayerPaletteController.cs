/*
 * Adapts the media player palette controller for music playback. It adds keyboard, palette-button
 * and context-menu actions for fast backward, seeking to the end, and moving to the next or
 * previous item. Each playback-state callback runs the base behaviour first, then enables or
 * disables the music-specific buttons and the fast-backward menu entry to match that state.
 * Handlers are attached after the base initializes the palette or menu and detached before the
 * base uninitializes it, keeping the two orders mirrored. The current item's description comes
 * from the audio tags of the playing file.
 */
using System;
using System.Windows.Forms;
using Elreno.Spezi.Controls;
using LORRETOR.Controller.Browser.MediaInfo.MediaTagInfo;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Settings;
using LORRETOR.UI.Docking;

namespace LORRETOR.UI.Forms
{
    public class MusicPlayerPaletteController : MediaPlayerPaletteController
    {
        public MusicPlayerPaletteController(MediaPlayerController aPlayerController, MediaSettingsController aSettingsController)
            : base(aPlayerController, aSettingsController)
        {
        }

        public override void HandleKeyDown(KeyEventArgs e)
        {
            // The base class gets the first chance at the key, and any key it marks as handled is
            // not processed again here.
            base.HandleKeyDown(e);

            if (true == e.Handled)
                return;

            // Starts as true so each matched branch needs no assignment; only the fallback clears
            // it, leaving unmatched keys unhandled for other receivers.
            bool handled = true;
            if (MappedKey.FAST_BACKWARD.IsEqual(e))
            {
                FastBackward();
            }
            else if (MappedKey.JUMP_FORWARD.IsEqual(e))
            {
                // Jump forward means moving to the next playlist item, the same action as the
                // palette's jump-forward button.
                NextItem();
            }
            else if (MappedKey.JUMP_BACKWARD.IsEqual(e))
            {
                JumpBackward();
            }
            else
            {
                handled = false;
            }
            e.Handled = handled;
        }

        protected override string FailedToPlayItemString
        {
            get { return "ERR_FAILED_TO_PLAY_MUSIC"; }
        }


        protected override void OnControllerPlaying()
        {
            base.OnControllerPlaying();

            PlayerPalette.EnabledFastReverseButton = true;
            PlayerPalette.EnabledEndButton = true;
            PlayerPalette.EnabledJumpBackButton = true;
            // Jump forward is disabled while the last playlist item is playing.
            PlayerPalette.EnabledJumpForwardButton = !PlayerController.Playlist.IsLastItemPlaying;
            PlayerPalette.EnabledTimeshiftModeControl = true;
            
            ContextMenu.EnableFastBackward = true;
        }

        protected override void OnControllerPaused()
        {
            base.OnControllerPaused();

            PlayerPalette.EnabledFastReverseButton = false;
            PlayerPalette.EnabledEndButton = false;

            ContextMenu.EnableFastBackward = false;
        }

        protected override void OnControllerStopped()
        {
            base.OnControllerStopped();

            PlayerPalette.EnabledFastReverseButton = false;
            PlayerPalette.EnabledEndButton = false;
            // Resets the timeshift position to zero while stopped, alongside disabling the
            // timeshift control.
            PlayerPalette.TimeshiftCurrentDuration = TimeSpan.FromSeconds(0);
            PlayerPalette.EnabledTimeshiftModeControl = false;

            ContextMenu.EnableFastBackward = false;
        }

        protected override void OnControllerFastForwarding()
        {
            base.OnControllerFastForwarding();

            PlayerPalette.EnabledFastReverseButton = false;
            PlayerPalette.EnabledJumpForwardButton = true;
            PlayerPalette.EnabledJumpBackButton = true;

            ContextMenu.EnableFastBackward = false;
        }

        protected override void OnControllerFastBackward()
        {
            base.OnControllerFastBackward();

            // In fast backward, the play button is unchecked and fast forward is turned off, while
            // reverse, begin, end and both jump buttons stay available.
            CheckPlayButton(false);
            PlayerPalette.EnabledFastForwardButton = false;
            PlayerPalette.EnabledFastReverseButton = true;
            PlayerPalette.EnabledBeginButton = true;
            PlayerPalette.EnabledEndButton = true;
            PlayerPalette.EnabledJumpForwardButton = true;
            PlayerPalette.EnabledJumpBackButton = true;

            ContextMenu.EnableFastForward = false;
            ContextMenu.EnableFastBackward = true;
        }

        protected override MediaOsdContainer CreateOsdContainer()
        {
            return new MusicOsdContainer();
        }

        protected override void InitializePlayerPalette()
        {
            // The play button is checked before the base initialization and before the event
            // subscriptions below.
            PlayerPalette.PlayButtonChecked = true;

            base.InitializePlayerPalette();

            PlayerPalette.TimeshiftPositionChanged += OnPaletteTimeshiftPositionChanged;
            PlayerPalette.End += OnPaletteJumpEnd;
            PlayerPalette.JumpForward += OnPaletteJumpForward;
            PlayerPalette.JumpBack += OnPaletteJumpBackward;
            // The palette's fast-reverse button and the context menu's fast-backward entry share
            // this one handler.
            PlayerPalette.FastReverse += OnPaletteFastBackward;
        }

        protected override void UninitializePlayerPalette()
        {
            PlayerPalette.TimeshiftPositionChanged -= OnPaletteTimeshiftPositionChanged;
            PlayerPalette.End -= OnPaletteJumpEnd;
            PlayerPalette.JumpForward -= OnPaletteJumpForward;
            PlayerPalette.JumpBack -= OnPaletteJumpBackward;
            PlayerPalette.FastReverse -= OnPaletteFastBackward;

            base.UninitializePlayerPalette();
        }

        protected override void InitializeContextMenu()
        {
            base.InitializeContextMenu();

            ContextMenu.FastBackward += OnPaletteFastBackward;
        }

        protected override void UninitializeContextMenu()
        {
            ContextMenu.FastBackward -= OnPaletteFastBackward;

            base.UninitializeContextMenu();
        }

        #region ChannelPalette EventHandler

        protected override string GetCurrentItemInfo()
        {
            AudioTagParser myAudioTag = new AudioTagParser();
            // Parses the tags of the current playlist item's file on every call, so a current item
            // must exist.
            AudioTag audioTag = myAudioTag.ParseFile(PlayerController.Playlist.CurrentItem.FullPath);
            // Yields text such as "Album - Artist - info"; a null tag field becomes an empty
            // segment, and its separators stay in place.
            return audioTag.album + " - " + audioTag.artist + " - " + audioTag.information;
        }

        private void OnPaletteFastBackward(object sender, EventArgs e)
        {
            FastBackward();
        }

        private void OnPaletteTimeshiftPositionChanged(DateTime startPosition, TimeSpan maxDuration, TimeSpan currentDuration)
        {
            // The slider's current duration is taken as seconds into the track; the start position
            // and the maximum duration are ignored.
            PlayerController.Position = currentDuration.TotalSeconds;
        }

        private void OnPaletteJumpEnd(object sender, EventArgs e)
        {
            // Seeks to the track's full duration, which moves playback to its end.
            PlayerController.Position = PlayerController.Duration;
        }

        private void OnPaletteJumpForward(object sender, EventArgs e)
        {
            NextItem();
        }

        private void OnPaletteJumpBackward(object sender, EventArgs e)
        {
            JumpBackward();
        }

        #endregion ChannelPalette EventHandler
    }
}

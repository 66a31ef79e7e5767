/*
 * Drives playback of music files from a playlist, with StartPlaying playing the current item's
 * file path. When the player reports a finished file, the playlist moves to the next item and that
 * change starts playback at once. Any other change restarts a one-second timer whose tick asks the
 * playback controller to start, so quick successive selections produce a single start. Dispose
 * detaches the handlers from the shared playlist and player and releases the timer.
 */
using System;
using System.Windows.Forms;
using LORRETOR.Typedefs;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Media;
using LORRETOR.DSPC.Facade;
using LORRETOR.Logging;

namespace LORRETOR.Controller.Music
{
    /// <summary>
    /// Adapter between a media playlist and an audio player.
    /// </summary>
    internal class MusicFilePlaylistAdapter : IPlaylistAdapter, IDisposable
    {
        #region Members

        private PlaylistController playlist;
        private PlaybackController playback;
        private IAudioPlayer player;
        private Timer currentItemChangedTimer;
        /// <summary>
        /// Set only during OnPlayerFileCompleted, so the resulting item change goes straight to
        /// playback instead of through the timer.
        /// </summary>
        private bool ignoreItemChangedTimer;

        #endregion

        #region Constructors

        public MusicFilePlaylistAdapter(
            PlaylistController aPlaylist, 
            PlaybackController aPlayback, 
            IAudioPlayer anAudioPlayer)
        {
            this.playlist = aPlaylist;
            this.playlist.CurrentItemChanged += new EmptyHandler(this.OnPlaylistCurrentItemChanged);

            this.playback = aPlayback;
            this.player = anAudioPlayer;
            // FileCompleted is what advances the playlist at the end of each file.
            this.player.FileCompleted += new EventHandler(this.OnPlayerFileCompleted);

            this.currentItemChangedTimer = new Timer();
            this.currentItemChangedTimer.Interval = 1000;
            this.currentItemChangedTimer.Tick += new EventHandler(this.OnJumpTimerElapsed);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            if (null != this.playlist)
            {
                this.playlist.CurrentItemChanged -= new EmptyHandler(this.OnPlaylistCurrentItemChanged);
                this.playlist = null;
            }

            this.playback = null;

            if (null != this.player)
            {
                this.player.FileCompleted -= new EventHandler(this.OnPlayerFileCompleted);
                this.player = null;
            }

            if (null != this.currentItemChangedTimer)
            {
                this.currentItemChangedTimer.Stop();
                this.currentItemChangedTimer.Tick -= new EventHandler(this.OnJumpTimerElapsed);
                this.currentItemChangedTimer.Dispose();
                this.currentItemChangedTimer = null;
            }
        }
        #endregion

        #region IPlaylistAdapter

        public void StartPlaying()
        {
            // Without a current item nothing is played and no error is raised.
            if (false == this.playlist.ExistsCurrentItem)
            {
                Logger.GetLogger().Debug("No music file is selected for playback.");
                return;
            }

            String musicFile = this.playlist.CurrentItem.FullPath;
            Logger.GetLogger().Debug("Start playback of the music file=" + musicFile);

            this.player.Play(musicFile);
        }

        #endregion

        #region Helper Methods

        private void OnJumpTimerElapsed(Object sender, EventArgs e)
        {
            this.currentItemChangedTimer.Stop();
            this.playback.StartPlaying();
        }

        private void OnPlaylistCurrentItemChanged()
        {
            if (false == this.playlist.ExistsCurrentItem)
            {
                Logger.GetLogger().Debug("No track is selected for playback.");
                return;
            }

            if (this.ignoreItemChangedTimer)
            {
                // An automatic advance after a finished file starts the next file without the
                // one-second delay.
                this.playback.StartPlaying();
                return;
            }

            // Unlike the CD adapter, this restarts the timer even while playback is stopped.
            this.RestartCurrentItemChangedTimer();
        }

        private void RestartCurrentItemChangedTimer()
        {
            // Stopping first makes Start begin the full interval again instead of keeping the
            // earlier countdown.
            if (this.currentItemChangedTimer.Enabled)
            {
                this.currentItemChangedTimer.Stop();
            }

            this.currentItemChangedTimer.Start();
        }

        private void OnPlayerFileCompleted(Object sender, EventArgs e)
        {
            this.ignoreItemChangedTimer = true;
            // The flag is true only for the duration of NextItem, so only a change raised during
            // that call takes the immediate path.
            this.playlist.NextItem();
            this.ignoreItemChangedTimer = false;
        }

        #endregion
    }
}

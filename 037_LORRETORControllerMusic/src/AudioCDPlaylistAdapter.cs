/*
 * Keeps a playlist and an audio CD player in step while a disc plays. On the first start it hands
 * the drive path and playlist index to the player, then rebuilds the playlist with one title per
 * track. Track changes raised by the player move the playlist forward under the
 * ignorePlaylistItemChanged flag, so the playlist's own change handler skips them. Playlist-side
 * changes are debounced by a one-second timer, whose tick asks the playback controller to start.
 * Dispose must be called to detach the handlers from the shared playlist and player.
 */
using System;
using System.Windows.Forms;
using LORRETOR.Typedefs;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Media;
using LORRETOR.DSPC.Facade;
using LORRETOR.Logging;

namespace LORRETOR.Controller.Music
{
	/// <summary>
	/// Adapter between a media playlist and an audio CD player.
    /// <para>Has also the role of to prepare individual titles from an audio CD.</para>
	/// </summary>
    internal class AudioCDPlaylistAdapter : IPlaylistAdapter, IDisposable
	{
        #region Members
        /// <summary>
        /// A path that identifies the CD drive, e.g. [D:\]
        /// </summary>
        private String audioCDPath = null;
		private PlaylistController playlist = null;
		private PlaybackController playback = null;
        private IAudioPlayer player = null;
		/// <summary>
		/// Debounce timer: each playlist-side change restarts it, so several quick selections
		/// within one second lead to a single start request.
		/// </summary>
		private Timer currentItemChangedTimer = null;
        /// <summary>
        /// True only while OnAudioPlayerCurrentTrackChanged advances the playlist, so
        /// OnPlaylistCurrentItemChanged returns early for that change.
        /// </summary>
        private bool ignorePlaylistItemChanged = false;

        #endregion

		#region Constructors
		public AudioCDPlaylistAdapter(IRemovableItem aCDItem, PlaylistController aPlaylist, 
			PlaybackController aPlayback, IAudioPlayer anAudioPlayer)
		{
            // The CD item's full path is the drive root, kept for PlayCD and for the track tag
            // lookup.
            audioCDPath = aCDItem.FullPath;

			this.playlist = aPlaylist;
			this.playlist.CurrentItemChanged += new LORRETOR.Controller.Base.EmptyHandler(this.OnPlaylistCurrentItemChanged);

			this.playback = aPlayback;
			this.player = anAudioPlayer;
			this.player.CurrentTrackChanged += new EventHandler(this.OnAudioPlayerCurrentTrackChanged);
			
			this.currentItemChangedTimer = new Timer();
			// The interval is 1000 ms, and a Windows Forms timer raises Tick on the UI thread.
			this.currentItemChangedTimer.Interval = 1000;
			this.currentItemChangedTimer.Tick += new EventHandler(this.OnJumpTimerElapsed);
		}

		#endregion

		#region IDisposable

		public void Dispose()
		{
			if (null != this.player)
			{
				// A new delegate built from the same target and method compares equal, so this
				// removes the handler added in the constructor. The null checks let Dispose run
				// more than once.
				this.player.CurrentTrackChanged -= new EventHandler(this.OnAudioPlayerCurrentTrackChanged);
				this.player = null;
			}

			this.playback = null;

			if (null != this.playlist)
			{
                this.playlist.CurrentItemChanged -= new LORRETOR.Controller.Base.EmptyHandler(this.OnPlaylistCurrentItemChanged);
				this.playlist = null;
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
            // The playlist position doubles as the player's track index, so the third entry (index
            // 2) selects track index 2.
            if (false == this.player.IsPlaying)
            {
                // Tracks are loaded after PlayCD because LoadAudioCDTracks returns early while the
                // player reports zero tracks.
                player.PlayCD(this.audioCDPath, this.playlist.CurrentIndex);

                // Load information for each audio track (for the currently selected audio CD)
                this.LoadAudioCDTracks(this.audioCDPath);
            }
            else
            {
                player.CurrentTrack = this.playlist.CurrentIndex;
            }            
        }

        #endregion

        #region Helper Methods

		private void OnJumpTimerElapsed(Object sender, EventArgs e)
		{
			this.currentItemChangedTimer.Stop();
			this.playback.StartPlaying();
		}

		private void OnAudioPlayerCurrentTrackChanged(Object sender, EventArgs e)
		{
			// When the same item is to be repeated, the playlist position is left unchanged.
			if (this.playback.PlayTheSameItem)
			{
				return;
			}

			// The flag wraps NextItem so that the item change it causes returns early in
			// OnPlaylistCurrentItemChanged instead of restarting the timer.
			this.ignorePlaylistItemChanged = true;
			this.playlist.NextItem();
			this.ignorePlaylistItemChanged = false;			
		}

		private void OnPlaylistCurrentItemChanged()
		{
			if (false == this.playlist.ExistsCurrentItem)
			{
				Logger.GetLogger().Debug("No track is selected for playback.");
				return;
			}

            if (this.ignorePlaylistItemChanged)
            {
                return;
            }

            //When selecting curent track from list the audio player is not fired NexteTrackEvent , 
            //and is necessary to jump in player
            this.player.DontFireCurrentTrackChangedEvent();

            //if current is playing when jump to next track the playback should start automatically
            if (false == this.playback.IsStopped)
            {
                // Stopping before Start restarts the full one-second wait. While playback is
                // stopped no timer runs, so a selection alone does not start playing.
                if (this.currentItemChangedTimer.Enabled)
                {
                    this.currentItemChangedTimer.Stop();
                }

                this.currentItemChangedTimer.Start();
            }
		}

        // update track names
        private void LoadAudioCDTracks(string audioCDDrive)
        {
            // With zero tracks the playlist is left as it was.
            if (0 == this.player.TracksCount)
            {
                // the description for tracks cannot be obtained until the player is started.
                return;
            }

            string trackString = BraviVia.Translation.LanguageManager.GetInstance().GetString("TRACK") + " ";
            LORRETOR.Controller.Browser.MediaInfo.MediaTagInfo.AudioCd AudioCdMediaTagInfo = new LORRETOR.Controller.Browser.MediaInfo.MediaTagInfo.AudioCd();
            LORRETOR.AudioCD.CBE.AudioTrackInfo[] audioTracks = AudioCdMediaTagInfo.GetInfo(audioCDDrive);

            // The playlist is emptied, dropping the CD item it held, and refilled with one
            // TitleItem per track.
            this.playlist.Clear();
            if (audioTracks == null)
            {
                // Without tag info the titles are numbered from one. With 3 tracks and TRACK
                // translated as "Track", they read "Track 1", "Track 2" and "Track 3".
                for (int trackNumer = 0; trackNumer < this.player.TracksCount; ++trackNumer)
                {
                    this.playlist.Add(new TitleItem(string.Format("{0}{1}", trackString, trackNumer + 1)));
                }
            }
            else
            {
                // Here the count follows the tag data, not player.TracksCount.
                for (int trackIndex = 0; trackIndex < audioTracks.Length; ++trackIndex)
                {
                    this.playlist.Add(new TitleItem(audioTracks[trackIndex].Name));
                }
            }

            // Runs the player's track-change handler directly. Unless the same item is to be
            // repeated, this moves the rebuilt playlist on by one under the ignore flag.
            this.OnAudioPlayerCurrentTrackChanged(null, null);
        }

        #endregion
    }
}

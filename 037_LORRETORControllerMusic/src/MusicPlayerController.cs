/*
 * Music player controller that builds an audio player and a MusicPlaybackController and passes
 * playback on to a playlist adapter. On every playlist refresh it stops playback and replaces the
 * adapter: a CD adapter when the current item is a removable item, a file adapter otherwise. It
 * then starts playback again. StartPlayingImpl resets the speed, calls the adapter and turns
 * exceptions into unsupported-file or unknown-error events.
 */
using System;
using System.Windows.Forms;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Browser;
using LORRETOR.DSPC.Facade;

namespace LORRETOR.Controller.Music
{
	public class MusicPlayerController : LORRETOR.Controller.Media.MediaPlayerController
	{
		private IPlaylistAdapter playlistAdapter;
		/// <summary>
		/// Keeps DestroyPlaylistAdapter from running twice, while base.Dispose still runs on every
		/// call.
		/// </summary>
		private bool disposed = false;

		public MusicPlayerController() : base("Music.StartFullSize")
		{}

		public override void Dispose()
		{
			if (!this.disposed)
			{
				this.DestroyPlaylistAdapter();

				this.disposed = true;
			}

			base.Dispose();
		}

        protected override void OnDiskEjected(object sender, EventArgs e)
        {
            base.OnDiskEjected(sender, e);
            // After the base handling of an ejected disc, playback is stopped through the playback
            // controller.
            this.Playback.StopPlaying();
        }
		#region LORRETOR.Controller.Media.MediaPlayer implementation

		protected override bool StartPlayingImpl()
		{
            // There is no adapter when the playlist had no current item at the last refresh.
            if (null == this.playlistAdapter)
			{
                LORRETOR.Logging.Logger.GetLogger().Error("Cannot playback a empty playlist of musics!");

                return false;
			}
            
            try
            {
                this.Player.FastSpeed = 1.0;
                this.playlistAdapter.StartPlaying();
                return true;
            }
            catch (UnsupportedFileDspcException)
            {
                // After either event the method falls through and returns false.
                this.InvokeUnsupportedFileEvent();
            }
            catch (Exception)
            {
                this.InvokeUnknownErrorEvent();
            }

            return false;
        }

		protected override IPlayer CreatePlayer()
		{
			return PlayerFactory.Instance.CreateAudioPlayer();
		}

		protected override PlaybackController CreatePlaybackController()
		{
			return new MusicPlaybackController(this);
		}

		protected override void OnPlaylistRefreshed()
		{
            base.Playback.StopPlaying();

            // The old adapter is disposed first, so its handlers leave the shared playlist and
            // player before the new one subscribes.
            this.DestroyPlaylistAdapter();
            this.CreatePlaylistAdapter();

            base.Playback.StartPlaying();
        }

		internal IAudioPlayer Player
		{
			get { return (IAudioPlayer)base.Player; }
		}
		#endregion

		private void CreatePlaylistAdapter()
		{
			if (false == base.Playlist.ExistsCurrentItem)
			{
				return;
			}
						
			// Only the type of the current item decides which adapter is built.
			if (base.Playlist.CurrentItem is IRemovableItem)
			{
                this.playlistAdapter = new AudioCDPlaylistAdapter(
                    (IRemovableItem) base.Playlist.CurrentItem, 
                    base.Playlist, 
                    base.Playback, 
                    this.Player);
                return;
			}

            this.playlistAdapter = new MusicFilePlaylistAdapter(
                base.Playlist,
                base.Playback,
                this.Player);            
        }

		private void DestroyPlaylistAdapter()
		{
            if (null != this.playlistAdapter)
            {
                this.playlistAdapter.Dispose();
                this.playlistAdapter = null;
            }		
		}	
	}
}

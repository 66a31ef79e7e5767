/*
 * Runs a photo slideshow alongside a private music player that supplies background audio. The
 * constructor hooks the slideshow's own playing, paused and stopped events and builds the music
 * player from a playlist whose id is read from settings; each of these events is mirrored onto the
 * music player when it has a current item. Volume exposes the music player's volume controller.
 * Dispose tears down the music player first, then unhooks the events, then lets the base class
 * release its resources.
 */
using System;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Controller.Base;
using Log = LORRETOR.Logging;
using Music = LORRETOR.Controller.Music;
using Photo = LORRETOR.Controller.Photo;
using Player = LORRETOR.Controller.Media;

namespace LORRETOR.Controller
{
	/// <summary>
	/// A controller which is used to play a photo and music in the same time.
	/// </summary>
	public class PhotoMusicPlayerController : Photo.PhotoPlayerController
	{
		private Music.MusicPlayerController backgroundMusic = null;
		private bool disposed = false;

		/// <summary>
		/// Construct a photo music player controller.
		/// </summary>
		public PhotoMusicPlayerController()
		{
			this.InitializePlayback();
			this.InitializeBackgroundMusic();
		}
		#region IDisposable
		/// <summary>
		/// Release the resources used by the controller.
		/// </summary>
		public override void Dispose()
		{
			// Repeated Dispose calls do nothing after the first.
			if (!this.disposed)
			{
				this.UninitializeBackgroundMusic();
				this.UninitializePlayback();
				this.disposed = true;
				base.Dispose();
			}
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Get the volume controller.
		/// </summary>
		public override VolumeController Volume
		{
			get
			{
				// Returns null once Dispose has cleared the music player.
				if (this.backgroundMusic == null)
				{
					return null;
				}
				return this.backgroundMusic.Volume;
			}
		}
		#endregion

		private void OnControllerPlaying()
		{
			// When the playlist reports its last item playing, the handler returns before touching
			// the music player, leaving it as it was.
			if (this.Playlist.IsLastItemPlaying)
			{
				return;
			}

			this.backgroundMusic.Activated = true;
			if (this.backgroundMusic.Playlist.ExistsCurrentItem)
			{
				this.backgroundMusic.Playback.ResumePlaying();
			}
		}

		private void OnControllerPaused()
		{
			if (this.backgroundMusic.Playlist.ExistsCurrentItem)
			{
				this.backgroundMusic.Playback.Pause();
			}
		}

		private void OnControllerStopped()
		{
			if (this.backgroundMusic.Playlist.ExistsCurrentItem)
			{
				this.backgroundMusic.Playback.StopPlaying();
			}
		}

		private void InitializePlayback()
		{
			this.Playback.Playing += new EmptyHandler(this.OnControllerPlaying);
			this.Playback.Stopped += new EmptyHandler(this.OnControllerStopped);
			this.Playback.Paused += new EmptyHandler(this.OnControllerPaused);
		}

		private void UninitializePlayback()
		{
			if (this.Playback != null)
			{
				this.Playback.Playing -= new EmptyHandler(this.OnControllerPlaying);
				this.Playback.Stopped -= new EmptyHandler(this.OnControllerStopped);
				this.Playback.Paused -= new EmptyHandler(this.OnControllerPaused);
			}
		}
		private void InitializeBackgroundMusic()
		{
			this.backgroundMusic = new Music.MusicPlayerController();
			// Kept inactive until the slideshow plays; OnControllerPlaying activates it.
			this.backgroundMusic.Activated = false;
			string playlistId = PmcSettingsManager.GetInstance().GetProperty("Photo.MusicPlaylist");
			// A failing playlist load is only logged, so construction still completes; the
			// ExistsCurrentItem checks in the handlers guard against a music playlist with no
			// current item.
			try
			{
				this.backgroundMusic.Playlist.Repeat = true;
				this.backgroundMusic.Playlist.Shuffle = false;
				this.backgroundMusic.Playlist.Clear();
				this.backgroundMusic.Playlist.Add(Music.MusicController.GetPlaylist(playlistId), LORRETOR.Controller.Media.PlayMode.PlayAllFlat, true);
				this.backgroundMusic.Playlist.RefreshList(0);
			}
			catch (Exception exp)
			{
				Log.Logger.GetLogger().Error("The photo music playlist cannot be loaded from database.", exp);
			}
		}

		private void UninitializeBackgroundMusic()
		{
			if (this.backgroundMusic != null)
			{
				this.backgroundMusic.Dispose();
				this.backgroundMusic = null;
			}
		}
	}
}

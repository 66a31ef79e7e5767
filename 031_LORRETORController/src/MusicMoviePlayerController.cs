using System;
using System.Windows.Forms;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Controller.Base;
using Log = LORRETOR.Logging;
using Movie = LORRETOR.Controller.Movie;
using Music = LORRETOR.Controller.Music;
using Player = LORRETOR.Controller.Media;

namespace LORRETOR.Controller
{
	/// <summary>
	/// A controller which is used to play a music and a movie in the same time, but only the audio data of music is played.
	/// </summary>
	public class MusicMoviePlayerController : Music.MusicPlayerController
	{
		/// <summary>
		/// A separately owned movie player used only for its picture; its own audio is muted in
		/// InitializeVisualization.
		/// </summary>
		private Movie.MoviePlayerController visualization = null;
		private bool disposed = false;

		/// <summary>
		/// Construct a music movie player controller.
		/// </summary>
		public MusicMoviePlayerController()
		{
			// Handlers go on the music Playback first, so the visualization must exist before any
			// playback event fires.
			this.InitializePlayback();
			this.InitializeVisualization();
		}
		#region IDisposable
		/// <summary>
		/// Release the resources used by the controller.
		/// </summary>
		public override void Dispose()
		{
			// Guarded so a second Dispose does not dispose the visualization or detach handlers
			// again.
			if (!this.disposed)
			{
				// The visualization is disposed and set to null before the music handlers are
				// detached, so any handler running after this would hit a null visualization.
				this.UninitializeVisualization();
				this.UninitializePlayback();
				this.disposed = true;
				base.Dispose();
			}
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Set the aspect ratio to display the movie.
		/// </summary>
		public override double AspectRatio
		{
			set
			{
				this.visualization.AspectRatio = value;
			}
		}
		
		/// <summary>
		/// Get the control which is used to display the video.
		/// </summary>
		public override Control Control
		{
			get
			{
				// Null once the controller is disposed.
				if (this.visualization == null)
				{
					return null;
				}
				return this.visualization.Control;
			}
		}

		/// <summary>
		/// Get the OSD manager.
		/// </summary>
		public override object OsdManager
		{
			get
			{
				return this.visualization.OsdManager;
			}
		}

		/// <summary>
		/// Get the OSD manager identifier.
		/// </summary>
		public override int OsdManagerId
		{
			get
			{
				return this.visualization.OsdManagerId;
			}
		}
		#endregion

		/// <summary>
		/// Music playback drives the video: starting music activates the visualization and resumes
		/// its current movie if there is one.
		/// </summary>
		private void OnControllerPlaying()
		{
			this.visualization.Activated = true;
			if (this.visualization.Playlist.ExistsCurrentItem)
			{
				this.visualization.Playback.ResumePlaying();
			}
		}

		/// <summary>
		/// Pause and stop are forwarded only when the movie playlist has a current item, so an
		/// empty or failed playlist is left alone.
		/// </summary>
		private void OnControllerPaused()
		{
			if (this.visualization.Playlist.ExistsCurrentItem)
			{
				this.visualization.Playback.Pause();
			}
		}

		private void OnControllerStopped()
		{
			if (this.visualization.Playlist.ExistsCurrentItem)
			{
				this.visualization.Playback.StopPlaying();
			}
		}

		private void InitializePlayback()
		{
			// The same handler methods must be used in UninitializePlayback so the -= calls remove
			// these subscriptions.
			this.Playback.Playing += new EmptyHandler(this.OnControllerPlaying);
			this.Playback.Paused += new EmptyHandler(this.OnControllerPaused);
			this.Playback.Stopped += new EmptyHandler(this.OnControllerStopped);
		}

		private void UninitializePlayback()
		{
			if (this.Playback != null)
			{
				this.Playback.Playing -= new EmptyHandler(this.OnControllerPlaying);
				this.Playback.Paused -= new EmptyHandler(this.OnControllerPaused);
				this.Playback.Stopped -= new EmptyHandler(this.OnControllerStopped);
			}
		}

		private void InitializeVisualization()
		{
			this.visualization = new Movie.MoviePlayerController();
			this.visualization.OsdManagerChanged += new EmptyHandler(this.OnOsdManagerChanged);
			// Muted so that only the music is heard.
			this.visualization.SetAudioMovieMute();
			// Kept inactive until the music starts playing.
			this.visualization.Activated = false;
			string playlistId = PmcSettingsManager.GetInstance().GetProperty("Music.Visualization");
			// A playlist that fails to load is only logged, so the controller still works with an
			// empty visualization playlist.
			try
			{
				// Repeat keeps the video looping for as long as the music plays.
				this.visualization.Playlist.Repeat = true;
				this.visualization.Playlist.Shuffle = false;
				this.visualization.Playlist.Clear();
				this.visualization.Playlist.Add(Movie.MovieController.GetPlaylist(playlistId), LORRETOR.Controller.Media.PlayMode.PlayAllFlat, true);
				// Prepares the list to start at index 0.
				this.visualization.Playlist.RefreshList(0);
			}
			catch(Exception exp)
			{
				Log.Logger.GetLogger().Error("The music - movie playlist cannot be loaded from database.", exp);
			}
		}

		private void UninitializeVisualization()
		{
			if (this.visualization != null)
			{
				this.visualization.OsdManagerChanged -= new EmptyHandler(this.OnOsdManagerChanged);
				this.visualization.Dispose();
				this.visualization = null;
			}
		}
	}
}

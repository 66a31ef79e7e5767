using System;
using System.IO;
using System.Windows.Forms;

using LORRETOR.Logging;
using LORRETOR.DSPC.Facade.Adapter;

using Lorretor=BraviVia.PMC;
using BraviVia.PMC.Licensing;



namespace LORRETOR.DSPC.Facade.Players
{
	internal class AudioPlayer : IAudioPlayer
	{
		private static ILogger logger = LORRETOR.Logging.Logger.GetLogger(typeof(AudioPlayer));

		public AudioPlayer()
		{
			dspcObject = new DspcObject();
			dspcObject.CurrentTitleChanged += new IntValueChangedEventHandler (this.OnDspcObjectCurrentTitleChanged);
			dspcObject.DiscStateChanged += new EventHandlerDiscStateChanged (this.OnDiscStateChanged);
			dspcObject.DiscEjected += new VoidEventHandler (this.OnDiscEjected);
			dspcObject.FileCompleted += new EventHandler (this.OnFileCompleted);
			dspcObject.GraphRender = new VmrManagerRender( dspcObject );
			jumpTimer = new Timer();
		}
	
		public void Dispose()
		{
			if ( dspcObject != null )
			{
				dspcObject.CurrentTitleChanged -= new IntValueChangedEventHandler (this.OnDspcObjectCurrentTitleChanged);
				dspcObject.DiscStateChanged -= new EventHandlerDiscStateChanged (this.OnDiscStateChanged);
				dspcObject.DiscEjected -= new VoidEventHandler (this.OnDiscEjected);
				dspcObject.FileCompleted -= new EventHandler (this.OnFileCompleted);

				jumpTimer.Enabled = false;
				jumpTimer.Tick -= new EventHandler( this.OnJumpTimer );
				jumpTimer.Dispose();

				dspcObject.Dispose();
				dspcObject = null;
			}
		}
		
		/// <summary>
		/// Each access creates the underlying DSPC on demand, so a property getter can start the
		/// engine.
		/// </summary>
		private DspcObject Dspc
		{
			get
			{
				dspcObject.CreateDspc();
				return dspcObject;
			}
		}

		private Timer jumpTimer;

		private DspcObject dspcObject;
		
		public event DoubleHandler AspectRatioChanged;

		public event EventHandler PositionChanged
		{
			add
			{
				Dspc.PositionChanged += value;
			}
			remove
			{
				Dspc.PositionChanged -= value;
			}
		}

		public event EventHandler FileCompleted
		{
			add
			{
				Dspc.FileCompleted += value;
			}
			remove
			{
				Dspc.FileCompleted -= value;
			}
		}

		#region IMediaPlayer Members

		public PlaybackState2 PlaybackState
		{
			get
			{
				return this.playbackState;
			}
		}

		public double Position
		{
			get
			{
				return Dspc.Position;
			}
			set
			{
				Dspc.Position = value;
			}
		}

		public double Duration
		{
			get
			{
				return Dspc.Duration;
			}
		}

		public bool Mute
		{
			get
			{
				return Dspc.Mute;
			}
			set
			{
				Dspc.Mute = value;
			}
		}

		public int Volume
		{
			get
			{
				return Dspc.Volume;
			}
			set
			{
				Dspc.Volume = value;
			}
		}

		public bool Paused
		{
			get
			{
				return Dspc.Paused;
			}
			set
			{
				// Should not change Paused boolean if playback is not already happening.
				if( !this.IsPlaying )
					return;

				// The local state is tracked alongside the engine, because IsPlaying reads only
				// playbackState.
				Dspc.Paused = value;
				playbackState = (value ? PlaybackState2.Paused : PlaybackState2.Playing);
			}
		}

		public bool IsPlaying
		{
			get { return PlaybackState2.Stopped != this.PlaybackState; }
		}

		public double FastSpeed
		{
			get
			{
				return fastSpeed;
			}
			set
			{
				fastSpeed = value;

				// At a speed of 1 the timer stops. Any other speed re-seeks once per second by
				// fastSpeed times 2; a negative speed rewinds.
				if (1 == fastSpeed)
				{
					jumpTimer.Enabled = false;
					jumpTimer.Tick -= new EventHandler( this.OnJumpTimer );
				}
				else
				{
					jumpTimer.Interval = 1000;
					// The handler is removed before it is added so that repeated sets never stack
					// duplicate Tick handlers.
					jumpTimer.Tick	-= new EventHandler( this.OnJumpTimer );
					jumpTimer.Tick	+= new EventHandler( this.OnJumpTimer );
					jumpTimer.Enabled = true;
				}
			}
		}

		public Control Control
		{
			get		{ return Dspc.GraphRender.Window; }
		}

		public double AspectRatio
		{
			set {}
		}
		
		private PlaybackState2 playbackState = PlaybackState2.Stopped;
		private double fastSpeed = 1;
		private int currentTrack = -1;

		private NullOsdManager nullOsdManger = new NullOsdManager();
		public IOsdManager OsdManager
		{
			get { return this.nullOsdManger; }
		}            
		
		/// This is to prevent the infinite loop when doing double clicks
		private bool dontFireCurrentTrackChangedEvent = false;
        
		/// This is to prevent the infinite loop when doing double clicks
		public void DontFireCurrentTrackChangedEvent()
		{
		    this.dontFireCurrentTrackChangedEvent = true;
		}
        
		#endregion

		public void Play( string fullPath )
		{ 
			if ( !File.Exists( fullPath ) )
			{
				throw new FileNotFoundException( "", fullPath );
			}
			// Stop always leaves the state Stopped, so in practice only the first branch runs.
			this.Stop();

			if (playbackState == PlaybackState2.Stopped)
			{
				Dspc.DirectShow.Playlist.AddFile(fullPath);
				/// no log envents, no extra work.				
				Dspc.OpenSource(string.Empty, true, true);
				Dspc.DirectShow.Controls.Title = 0;
			}
			else
			{
				// a track is already playing. Replace it.
				Dspc.DirectShow.Playlist.AddFile(fullPath);
				Dspc.DirectShow.Controls.Title = 1;
				Dspc.DirectShow.Playlist.RemoveFile(0);
			}

			this.playbackState = PlaybackState2.Playing;
				
			if (null != this.AspectRatioChanged)
				this.AspectRatioChanged(1.33);
		}

		public void Stop()
		{
			try
			{
				if ( this.dspcObject.DspcCreated )
				{
					this.Dspc.DestroyDspc();
					DspcObject.DoEvents();
				}
			}
			catch( Exception e )
			{
				logger.Error( "Error, stopping playback", e );
			}
			this.playbackState = PlaybackState2.Stopped;
		}

		#region Audio CD Specific

		/// <summary>
		/// Attach it to occur when track changes IF the current track is a CD.
		/// </summary>
		public event EventHandler CurrentTrackChanged;

		/// <summary>
		/// Attach it to occur when Current CD gets ejected.
		/// </summary>
		public event EventHandler DiskEjected;

		public int CurrentTrack
		{
			get{ return currentTrack; }
			set
			{
				// The value is clamped to the range 0 to TracksCount-1. With an empty playlist the
				// result is 0.
				if ( this.TracksCount <= value )
					value = this.TracksCount - 1;
				if ( 0 > value )
					value = 0;

				currentTrack = value;
				Dspc.DirectShow.Controls.Title = currentTrack;
			}
		}
		
		public int TracksCount
		{
			get
			{
				return Dspc.DirectShow.Playlist.Count();
			}
		}

		public bool IsAudioCD
		{
			get
			{
				return MMediaItemType.AudioCD == Dspc.MediaType;
			}
		}

		// PlayCD
		public void PlayCD( string drivePath, int startTrack )
		{
			// #41461 - Codec - Audio - If no license in for audio cd, Audio controls for audio cd should be disabled.
			if ( !License.GetLicense().IsDiskPlaybackAvailable() )
			{
				return;
			}
			
			if ( !Directory.Exists( drivePath ) )
			{
				throw new FileNotFoundException( "AudioPlayer::PlayCD", drivePath );
			}
			Stop();
			try
			{
				Dspc.OpenSource(drivePath, false, true);

				if ( !this.Dspc.IsAudioAvailable || !this.IsAudioCD )
				{
					Stop();
					throw new InvalidAudioCDDspcException( drivePath );
				}

				// The CurrentTrack setter stores the track and sets the engine's Title.
				CurrentTrack = startTrack;
				Dspc.Play();
				playbackState = PlaybackState2.Playing;
				if (null != this.AspectRatioChanged)
					this.AspectRatioChanged(1.33);
			}
			catch (Exception ex)
			{
				// Stop runs again even when the audio-CD check already stopped playback; it only
				// tears down when a DSPC exists.
				Stop();
				logger.Error( "Failed to play audio cd! DrivePath=" + drivePath, ex );
				throw ex;
			}
		}

		/// <summary>
		/// This happens when the current title on the audio CD changes
		/// Mostly when skiping tracks or going back in case of double button instances
		/// </summary>
		private void OnDspcObjectCurrentTitleChanged( int newTrack )
		{
			if ( !this.IsAudioCD )
				  return;
			// The flag consumes one notification.
			if (this.dontFireCurrentTrackChangedEvent)
			{
				this.dontFireCurrentTrackChangedEvent = false;
				return;
			}
			this.currentTrack = newTrack;

			if (null != this.CurrentTrackChanged)
			    this.CurrentTrackChanged(this, EventArgs.Empty);
		}

		private void OnFileCompleted( object sender, EventArgs e )
		{
			playbackState = PlaybackState2.Stopped;
		}

		private void OnDiscStateChanged( object source, string drive, bool inserted )
		{
			if ( !inserted )
				this.OnDiscEjected();
		}

		// Implement FF and REW for audio controller

		// Control is disabled when audio CD is released from Library.
		private void OnJumpTimer( object sender, EventArgs e )
		{
			// For an audio track await to the end, the pursuit of the track can be done
			if ( PlaybackState2.Paused == this.PlaybackState )
			{
				return;
			}
			this.Position += fastSpeed * 2;
		}

		private void OnDiscEjected()
		{
			logger.Debug("A disk was ejected.");
			if ( this.IsAudioCD )
			{
				this.Stop();
				if (null != this.DiskEjected)
					this.DiskEjected(this, EventArgs.Empty);
			}
		}
		#endregion
	}
}

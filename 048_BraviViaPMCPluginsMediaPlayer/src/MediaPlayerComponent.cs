using System;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.PMC.Base.MediaItems;
using System.Windows.Forms;

namespace BraviVia.PMC.Plugins.MediaPlayer
{
	/// <summary>
	/// Hosts a Windows Media Player ActiveX control and turns its play states into host player
	/// events; channels are played only through URL descriptors.
	/// </summary>
	public class MediaPlayerComponent : Control, IPlayer, IAudioControl
	{
		private AxWMPLib.AxWindowsMediaPlayer _mediaPlayer = null;

		private EventHandler _playerStateChangedHandler = null;
		private PlayerEventHandler _playerEndingHandler = null;
		private EventHandler _playerClosedHandler = null;
		private PlayerEventHandler _playbackSkippedHandler = null;
		private EventHandler _currentObjectChanged = null;
		private EventHandler _playerPreparedHandler = null;
		private EventHandler _playerInterruptedHandler = null;

		private object _currentObject = null;
		/// <summary>
		/// Stays true until the player first reports ready (state 10); until then entering Playing
		/// also raises PlayerPrepared.
		/// </summary>
		private bool raiseInitialPlayerPrepared = true;
		/// <summary>
		/// Set by a transitioning state so that the next ready state does not call play again.
		/// </summary>
		private bool wasTransitioning = false;

		private PlayerState _playerState = PlayerState.Idle;

		public MediaPlayerComponent()
		{
			InitializeComponent();
			// The control itself never takes focus; keyboard input reaches it only through the
			// forwarded player key events.
			this.SetStyle(ControlStyles.Selectable, false);	
			// Reading MediaPlayer creates the ActiveX control, so _mediaPlayer is non-null from
			// here on and the event hookups below can use the field directly.
			this.Controls.Add(this.MediaPlayer);

			// The ActiveX control swallows mouse and keyboard input, so each event is forwarded as
			// the matching Control event to let the host react to clicks and keys on the video
			// area.
			_mediaPlayer.ClickEvent += new AxWMPLib._WMPOCXEvents_ClickEventHandler(_mediaPlayer_ClickEvent);
			_mediaPlayer.DoubleClickEvent += new AxWMPLib._WMPOCXEvents_DoubleClickEventHandler(_mediaPlayer_DoubleClickEvent);
			_mediaPlayer.MouseMoveEvent += new AxWMPLib._WMPOCXEvents_MouseMoveEventHandler(_mediaPlayer_MouseMoveEvent);
			_mediaPlayer.MouseDownEvent += new AxWMPLib._WMPOCXEvents_MouseDownEventHandler(_mediaPlayer_MouseDownEvent);
			_mediaPlayer.MouseUpEvent += new AxWMPLib._WMPOCXEvents_MouseUpEventHandler(_mediaPlayer_MouseUpEvent);
			_mediaPlayer.KeyDownEvent += new AxWMPLib._WMPOCXEvents_KeyDownEventHandler(_mediaPlayer_KeyDownEvent);
			_mediaPlayer.KeyUpEvent += new AxWMPLib._WMPOCXEvents_KeyUpEventHandler(_mediaPlayer_KeyUpEvent);
			_mediaPlayer.KeyPressEvent += new AxWMPLib._WMPOCXEvents_KeyPressEventHandler(_mediaPlayer_KeyPressEvent);
		}

		void _window_MouseLeave(object sender, EventArgs e)
		{
			this.OnMouseLeave(e);
		}

		void _window_MouseEnter(object sender, EventArgs e)
		{
			this.OnMouseEnter(e);
		}

		void _mediaPlayer_ClickEvent(object sender, AxWMPLib._WMPOCXEvents_ClickEvent e)
		{
			OnClick( EventArgs.Empty );
		}

		void _mediaPlayer_DoubleClickEvent(object sender, AxWMPLib._WMPOCXEvents_DoubleClickEvent e)
		{
			OnDoubleClick(EventArgs.Empty);
		}


		void _mediaPlayer_MouseMoveEvent(object sender, AxWMPLib._WMPOCXEvents_MouseMoveEvent e)
		{
			// The player reports coordinates as ints, so they map straight into the click count 1
			// and delta 0 arguments.
			this.OnMouseMove(new MouseEventArgs( (MouseButtons)(e.nButton << 20), 1, e.fX, e.fY, 0 ));
		}

		void _mediaPlayer_MouseDownEvent(object sender, AxWMPLib._WMPOCXEvents_MouseDownEvent e)
		{
			this.OnMouseDown(new MouseEventArgs((MouseButtons)(e.nButton << 20), 1, e.fX, e.fY, 0));
		}

		void _mediaPlayer_MouseUpEvent(object sender, AxWMPLib._WMPOCXEvents_MouseUpEvent e)
		{
			this.OnMouseUp(new MouseEventArgs((MouseButtons)(e.nButton << 20), 1, e.fX, e.fY, 0));
		}

		void _mediaPlayer_KeyDownEvent(object sender, AxWMPLib._WMPOCXEvents_KeyDownEvent e)
		{
			this.OnKeyDown(new KeyEventArgs((Keys)e.nKeyCode));
		}

		void _mediaPlayer_KeyUpEvent(object sender, AxWMPLib._WMPOCXEvents_KeyUpEvent e)
		{
			this.OnKeyUp(new KeyEventArgs((Keys)e.nKeyCode));
		}

		void _mediaPlayer_KeyPressEvent(object sender, AxWMPLib._WMPOCXEvents_KeyPressEvent e)
		{
			this.OnKeyPress(new KeyPressEventArgs((char)e.nKeyAscii));
		}



		private void InitializeComponent()
		{
			this.Dock = DockStyle.Fill;
			this.Name = this.GetType().Name;
		}

		/// <summary>
		/// Created lazily on first access, so every null check on this property finds an instance
		/// and only guards a failed creation.
		/// </summary>
		private AxWMPLib.AxWindowsMediaPlayer MediaPlayer
		{
			get
			{
				if (_mediaPlayer == null)
				{
					System.Resources.ResourceManager resources = new System.Resources.ResourceManager("BraviVia.PMC.Plugins.MediaPlayer.MediaPlayer_Video", this.GetType().Assembly);

					_mediaPlayer = new AxWMPLib.AxWindowsMediaPlayer();
					((System.ComponentModel.ISupportInitialize)(_mediaPlayer)).BeginInit();
					// MediaPlayer
					_mediaPlayer.Enabled = true;
					_mediaPlayer.Dock = DockStyle.Fill;
					_mediaPlayer.Name = "WindowsMediaPlayer";
					// The OcxState must be set between BeginInit and EndInit, or the ActiveX
					// control starts with default settings.
					_mediaPlayer.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("MediaPlayer.OcxState")));
					
					((System.ComponentModel.ISupportInitialize)(_mediaPlayer)).EndInit();

					_mediaPlayer.Buffering += new AxWMPLib._WMPOCXEvents_BufferingEventHandler(_mediaPlayer_Buffering);
					_mediaPlayer.CurrentMediaItemAvailable += new AxWMPLib._WMPOCXEvents_CurrentMediaItemAvailableEventHandler(_mediaPlayer_CurrentMediaItemAvailable);
					_mediaPlayer.EndOfStream += new AxWMPLib._WMPOCXEvents_EndOfStreamEventHandler(_mediaPlayer_EndOfStream);
					_mediaPlayer.PlayStateChange += new AxWMPLib._WMPOCXEvents_PlayStateChangeEventHandler(_mediaPlayer_PlayStateChange);
				}
				return _mediaPlayer;
			}
		}

		private void _mediaPlayer_PlayStateChange(object sender, AxWMPLib._WMPOCXEvents_PlayStateChangeEvent e)
		{
			/* play state enumeration
			 * ----------------
			 * undefined = 0,
			 * stopped = 1,
			 * paused = 2,
			 * playing = 3,
			 * scanForward = 4,
			 * scanReverse = 5,
			 * buffering = 6,
			 * waiting = 7,
			 * mediaEnded = 8,
			 * transitioning = 9,
			 * ready = 10,
			 * reconnecting = 11,
			 * last = 12
			 */

			BraviVia.QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "MediaPlayer:PlayStateChange(" + e.newState + ")");

			switch (e.newState)
			{
				case 1:	// stopped
					_playerState = PlayerState.Stopped;
					RaiseStateChangedEvent();
					break;
				case 2:	// paused
					_playerState = PlayerState.Paused;
					RaiseStateChangedEvent();
					break;
				case 3:	// playing
					// A ready state that never came, as with some streams, would leave hosts
					// without a prepared signal, so the first Playing state raises it.
					if (raiseInitialPlayerPrepared)
					{
						if (this._playerPreparedHandler != null)
						{
							try
							{
								_playerPreparedHandler(this, EventArgs.Empty);
							}
							catch { }
						}
					}

					_playerState = PlayerState.Playing;
					RaiseStateChangedEvent();
					break;
				case 8:	// media ended
					RaiseEndOfStreamEvent();
					break;
				case 9: // transitioning
					wasTransitioning = true;
					break;
				case 10:	// player has prepared
					// From now on only ready states and buffering ends raise PlayerPrepared.
					raiseInitialPlayerPrepared = false;
					if (this._playerPreparedHandler != null)
					{
						try
						{
							_playerPreparedHandler(this, EventArgs.Empty);
						}
						catch { }
					}

					// Ready right after transitioning means the player is switching items by
					// itself and keeps playing; a ready state without it means a new URL was
					// loaded and playback must be started here.
					if (wasTransitioning)
						wasTransitioning = false;
					else
						this.MediaPlayer.Ctlcontrols.play();

					break;
				default:
					// nothing to do
					break;
			}
		}

		private void _mediaPlayer_EndOfStream(object sender, AxWMPLib._WMPOCXEvents_EndOfStreamEvent e)
		{
			BraviVia.QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "MediaPlayer:EndOfStream(" + e.result + ")");

			RaiseEndOfStreamEvent();
		}

		private void _mediaPlayer_CurrentMediaItemAvailable(object sender, AxWMPLib._WMPOCXEvents_CurrentMediaItemAvailableEvent e)
		{
			BraviVia.QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "MediaPlayer:CurrentMediaItemAvailable(" + e.bstrItemName + ")");
		}

		private void _mediaPlayer_Buffering(object sender, AxWMPLib._WMPOCXEvents_BufferingEvent e)
		{
			// the end of buffering signals that the player is prepared
			BraviVia.QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "MediaPlayer:Buffering(" + e.start + ")");

			// Buffering ends with start false; each end raises PlayerPrepared again, so hosts may
			// get it several times per item.
			if (!e.start)
			{
				if (this._playerPreparedHandler != null)
				{
					try
					{
						_playerPreparedHandler(this, EventArgs.Empty);
					}
					catch { }
				}
			}
		}

		#region IPlayer Members
		/// <summary>
		/// Notification, when the state of the player is changed.
		/// 
		/// Playing/Paused/Stopped are the stable states.
		/// </summary>
		public event EventHandler PlayerStateChanged
		{
			// Synchronized locks the instance so concurrent subscribers cannot lose a delegate
			// during the combine.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				this._playerStateChangedHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				this._playerStateChangedHandler -= value;
			}
		}

		private void RaiseStateChangedEvent()
		{
			if (this._playerStateChangedHandler != null)
			{
				try
				{
					_playerStateChangedHandler(this, EventArgs.Empty);
				}
				catch
				{
					// ignore exceptions from caller
				}
			}
		}

		/// <summary>
		/// Signal, that playing of the source stream has reached the end.
		/// If using a playlist this can be caught to select the next source.
		/// </summary>
		public event PlayerEventHandler PlayerEnding
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_playerEndingHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_playerEndingHandler -= value;
			}
		}

		/// <summary>
		/// Called for both the media ended state and the EndOfStream event, so hosts may get
		/// PlayerEnding twice for one item.
		/// </summary>
		private void RaiseEndOfStreamEvent()
		{
			if (_playerEndingHandler != null)
			{
				try
				{
					_playerEndingHandler(this, new PlayerEventArgs(this.CurrentObject));
				}
				catch
				{
					// ignore exceptions from caller
				}
			}
		}

		/// <summary>
		/// Notifiaction, when player is closed, e.g. on shut down
		/// </summary>
		public event EventHandler PlayerClosed
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_playerClosedHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_playerClosedHandler -= value;
			}
		}

		/// <summary>
		/// Notifiaction, when player skips a source due to unplayable items the source.
		/// E.g. catch this event to select a replacement for an unplayerable item and stop the player.
		/// </summary>
		public event PlayerEventHandler PlaybackSkipped
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_playbackSkippedHandler += value;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_playbackSkippedHandler -= value;
			}
		}

		/// <summary>
		/// Notification, that the current object of the player has changed.
		/// </summary>
		public event System.EventHandler CurrentObjectChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_currentObjectChanged += value;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_currentObjectChanged -= value;
			}
		}

		private void RaisePlaybackSkipped(object data)
		{
			if (_playbackSkippedHandler != null)
			{
				// With no item there is nothing to skip, for example when Play is called for the
				// first time and the current object is still null.
				if (data == null)
					return;

				try
				{
					PlayerEventArgs args = new PlayerEventArgs(data);
					_playbackSkippedHandler(this, args);
				}
				catch
				{
					// ignore exceptions from caller
				}
			}
		}

		/// <summary>
		/// Event raise, when the player is prepared for play, pause, resume
		/// </summary>
		public event EventHandler PlayerPrepared
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_playerPreparedHandler += value;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_playerPreparedHandler -= value;
			}
		}

		/// <summary>
		/// Event raise, when the player is interrupted by another player/media
		/// </summary>
		public event EventHandler PlayerInterrupted
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_playerInterruptedHandler += value;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_playerInterruptedHandler -= value;
			}
		}

		/// <summary>
		/// Returns the object, that is currently played.
		/// null, if ne object is set.
		/// </summary>
		public object CurrentObject
		{
			get { return _currentObject; }
		}
		#endregion

		public PlayerCapabilities GetCapabilities(object objectToBePlayed)
		{
			// Streams cannot be paused or stopped as a host-controlled item, so channels report no
			// capabilities.
			if (objectToBePlayed is Channel || objectToBePlayed is IChannelDescriptor)
				return PlayerCapabilities.Empty;	// channels cannot be controlled
		
			return PlayerCapabilities.Start | PlayerCapabilities.Pause | PlayerCapabilities.Stop;	// supports all
		}
		#region ITimePositioning Members
		/// <summary>
		/// gets or sets position of shown source
		/// </summary>
		public BraviVia.PMC.Base.TimeCode Position
		{
			get
			{
				if (this.MediaPlayer == null)
					return new BraviVia.PMC.Base.TimeCode();

				// currentPosition is in seconds as a double.
				return new BraviVia.PMC.Base.TimeCode(this.MediaPlayer.Ctlcontrols.currentPosition);
			}
			set
			{
				if (this.MediaPlayer != null)
					this.MediaPlayer.Ctlcontrols.currentPosition = value.ToDouble();
			}
		}

		/// <summary>
		/// Gets maximum position of shown source
		/// </summary>
		public BraviVia.PMC.Base.TimeCode PositionMaximum
		{
			get
			{
				if (this.MediaPlayer != null && this.MediaPlayer.currentMedia != null)
					return new BraviVia.PMC.Base.TimeCode(this.MediaPlayer.currentMedia.duration);

				return new BraviVia.PMC.Base.TimeCode();
			}
		}

		/// <summary>
		/// Gets minimum position of shown source
		/// </summary>
		public BraviVia.PMC.Base.TimeCode PositionMinimum
		{
			get { return new BraviVia.PMC.Base.TimeCode(0); }
		}
		#endregion

		#region ILoad<TimeCode> Members
		/// <summary>
		/// Gets duration of current source player.
		/// </summary>
		public BraviVia.PMC.Base.TimeCode Duration
		{
			get { return this.DurationMaximum; }
		}

		/// <summary>
		/// Gets maximum duration of current source player.
		/// </summary>
		public BraviVia.PMC.Base.TimeCode DurationMaximum
		{
			get
			{
				if (this.MediaPlayer != null && this.MediaPlayer.currentMedia != null)
					return new BraviVia.PMC.Base.TimeCode(this.MediaPlayer.currentMedia.duration);

				return new BraviVia.PMC.Base.TimeCode();
			}
		}

		/// <summary>
		/// Gets minimum duration of current source player.
		/// </summary>
		public BraviVia.PMC.Base.TimeCode DurationMinimum
		{
			get { return new BraviVia.PMC.Base.TimeCode(0); }
		}

		/// <summary>
		/// The current state of the player.
		/// </summary>
		public BraviVia.PMC.Base.Player.PlayerState PlayerState
		{
			get { return _playerState; }
		}
		#endregion

		#region IPlayer Members
		/// <summary>
		/// Check, if the object o can be played by this player
		/// </summary>
		/// <param name="o"></param>
		/// <returns>True, if player can play this object</returns>
		public bool CanAccept(object o)
		{
			// Channels are accepted only when one of their descriptors is a URL descriptor,
			// because GetUrl can resolve nothing else.
			if (o is BaseMediaItem)
				return true;

			if (o is Channel)
			{
				Channel c = o as Channel;
				foreach (object desc in c.ChannelDescriptors)
				{
					if (desc is URLChannelDescriptor)
					{
						return true;
					}
				}
			}

			if (o is URLChannelDescriptor)
				return true;

			return false;
		}

		/// <summary>
		/// Prepare the player for the object.
		/// This may be loading the data from source or initializing the data stream.
		/// On completion the player must generate PlayerPrepared event
		/// </summary>
		/// <param name="o"></param>
		public void PreparePlayer(object o)
		{
			// prepare nothing => player is ready  => prepared event in state event
		}

		/// <summary>
		/// Play player
		/// The player must be prepared for this, since this occurs, when the model enters the "Play" state
		/// </summary>
		/// <param name="o"></param>
		public void Play(object o)
		{
			if (this.MediaPlayer == null)
				return;

			// The same object resumes from its current position instead of reloading the URL.
			if (o == _currentObject)
			{
				// continue playing current object
				try
				{
					this.MediaPlayer.BringToFront();
					this.MediaPlayer.Ctlcontrols.play();
				}
				catch (Exception ex)
				{
					BraviVia.QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
					// we have to choose a new source or stop
					RaisePlaybackSkipped(o);
				}
				return;
			}

			if (o != _currentObject)
			{
				// The source changed, therefore stop before play object o
				Stop();
				// The previous item is reported as skipped so the host can update its playlist; on
				// the first call it is null and nothing is raised.
				RaisePlaybackSkipped(_currentObject);
			}

			try
			{
				this.MediaPlayer.BringToFront();

				string url = this.GetUrl(o);
				BraviVia.QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "URL=" + url);
				// Setting URL starts loading; the ready state then calls play, so there is no
				// explicit play here.
				this.MediaPlayer.URL = url;
				// Set only after a URL was accepted, so a failing item is not kept as current.
				_currentObject = o;
			}
			catch (Exception ex)
			{
				BraviVia.QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
				// we have to choose a new source or stop
				RaisePlaybackSkipped(o);
			}
		}

		/// <summary>
		/// Stop preview - but keep preview data, sothat we can resume playing
		/// </summary>
		public void Stop()
		{
			if (this.MediaPlayer == null)
				return;

			this.MediaPlayer.Ctlcontrols.stop();
		}

		/// <summary>
		/// Pause playback
		/// </summary>
		public void Pause()
		{
			if (this.MediaPlayer == null)
				return;

			this.MediaPlayer.Ctlcontrols.pause();
		}

		public void SkipForward()
		{
			if (this.MediaPlayer == null)
				return;

			this.MediaPlayer.Ctlcontrols.next();
		}

		public void SkipBackward()
		{
			if (this.MediaPlayer == null)
				return;

			this.MediaPlayer.Ctlcontrols.previous();
		}

		private string GetUrl(object o)
		{
			if (o is BaseMediaItem)
			{
				return (o as BaseMediaItem).StoragePath;
			}

			if (o is Channel)
			{
				Channel c = o as Channel;
				foreach (object desc in c.ChannelDescriptors)
				{
					// Descriptors that are not URL descriptors become null and are skipped; the
					// first one giving a URL wins.
					string url = this.GetURLFromChannelDescriptor(desc as URLChannelDescriptor);
					if (url != null)
					{
						return url;
					}
				}
			}

			{
				// Reached for a bare descriptor, or a channel with no usable URL; for any other
				// type the cast gives null and null is returned.
				string url = this.GetURLFromChannelDescriptor(o as URLChannelDescriptor);
				if (url != null)
				{
					return url;
				}
			}

			return null;
		}

		private string GetURLFromChannelDescriptor(URLChannelDescriptor cd)
		{
			if (cd == null)
				return null;

			// update channel descriptor list
			// channel descriptor is updated with updated connection
			cd.Update();

			if (cd.Connectors.Count > 0)
			{
				// The first connector takes priority over the descriptor's own URL.
				return (cd.Connectors[0] as URLChannelDescriptor.Connector).URL;
			}

			return cd.URL;
		}

		/// <summary>
		/// Called on termination of plugin
		/// Stop playing and release all resorces
		/// </summary>
		public void ShutdownPlayer()
		{
			// Stop first so the player is silent before hosts see ShuttingDown and the closed
			// event.
			this.Stop();

			_currentObject = null;
			this._playerState = PlayerState.Idle;
			RaiseStateChangedEvent();

			if (_playerClosedHandler != null)
			{
				try
				{
					_playerClosedHandler(this, EventArgs.Empty);
				}
				catch
				{
					// ignore exceptions from caller
				}
			}
		}

		public void DeactivatePlayer()
		{
			// nothing to do
		}

		public void ActivatePlayer()
		{
			// nothing to do
		}
		#endregion

		#region IAudioControl Members

		/// <summary>
		/// gets if audio is current
		/// </summary>
		public bool IsAudioAvailable
		{
			get 	{			return true;		}
		}

		/// <summary>
		/// Gets or sets mute flag. 
		/// If audio is not available, get returns false and set is ignored
		/// </summary>
		public bool Mute
		{
			get
			{
				try
				{
					// Errors from the ActiveX control are swallowed so a broken player reads as
					// not muted.
					return this.MediaPlayer.settings.mute;
				}
				catch
				{ }
				return false;
			}
			set
			{
				try
				{
					this.MediaPlayer.settings.mute = value;
				}
				catch { }
			}
		}

		/// <summary>
		/// Gets or sets audio volume. 
		/// If audio is not available, get returns 0 and set is ignored
		/// </summary>
		public int Volume
		{
			get
			{
				try
				{
					// WMP volume is 0 to 100; any error reads as 0.
					return this.MediaPlayer.settings.volume;
				}
				catch { }

				return 0;
			}
			set
			{
				try
				{
					this.MediaPlayer.settings.volume = value;
				}
				catch { }
			}

		}

		#endregion
		string IPlayer.Name
		{
			get { return this.Name; }
		}
	}
}

namespace BraviVia.PMC.WMCEConnector.PMCScriptingObjects
{
	using System;
	using BraviVia.PMC.Base.Remote;
	using BraviVia.PMC.WMCEConnector.MCEScriptingObjects;
	using BraviVia.QUASL;

	/// <summary>
	/// The MediaCenter's player for TV: keeps what it plays, its state, position, volume and mute, shows
	/// itself in the view port it is given and reports each state change.
	/// </summary>
	public class TVPlayer : AbstractScriptingObject, IMCEPlayer
	{
		/// <summary>
		/// The media type TV pages ask for.
		/// </summary>
		public const int TVType = 1;

		/// <summary>
		/// Player states as the page sees them.
		/// </summary>
		public const int StateStopped = 1;
		public const int StatePaused = 2;
		public const int StatePlaying = 3;
		public const int StateScanForward = 4;
		public const int StateScanReverse = 5;

		private ViewPort _viewPort;
		private string _url;
		private int _state = StateStopped;
		private int _mediaPosition = 0;
		private bool _mute = false;
		private int _volume = 0;
		private bool _fullScreen = false;

		public event PlayerStateChangeEventHandler PlayerStateChange;

		public TVPlayer()
		{
		}

		private void SetState(int state)
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "TVPlayer state " + _state + " -> " + state);
			_state = state;
			if (PlayerStateChange != null)
				PlayerStateChange(this, new PlayerStateChangeEventArgs(state));
		}

		public int Type
		{
			get { return TVType; }
		}

		public bool AcceptType(int i)
		{
			return i == TVType;
		}

		public void Show(ViewPort viewPort)
		{
			_viewPort = viewPort;
			_viewPort.Visible = true;
		}

		public void Hide()
		{
			if (_viewPort != null)
				_viewPort.Visible = false;
		}

		public void Play(string url)
		{
			_url = url;
			_mediaPosition = 0;
			SetState(StatePlaying);
		}

		public void Play()
		{
			if (_url != null)
				SetState(StatePlaying);
		}

		public void Stop()
		{
			_mediaPosition = 0;
			SetState(StateStopped);
		}

		public void Pause()
		{
			if (_state == StatePlaying)
				SetState(StatePaused);
		}

		public void FastForward(int i)
		{
			if (_url != null)
				SetState(StateScanForward);
		}

		public void FastRewind(int i)
		{
			if (_url != null)
				SetState(StateScanReverse);
		}

		/// <summary>
		/// Live TV has nothing ahead of now or behind the start to skip to.
		/// </summary>
		public void SkipForward()
		{
		}

		public void SkipBackward()
		{
		}

		public bool FullScreen
		{
			get { return _fullScreen; }
			set
			{
				_fullScreen = value;
				if (_viewPort != null)
					_viewPort.FullScreen = value;
			}
		}

		/// <summary>
		/// "URL" is what plays, "State" its state; other names are not known here.
		/// </summary>
		public string GetProperty(string name)
		{
			if (name == "URL")
				return _url;
			if (name == "State")
				return _state.ToString();
			return null;
		}

		public int MediaPosition
		{
			get { return _mediaPosition; }
			set { _mediaPosition = value; }
		}

		/// <summary>
		/// While it is shown the player takes the play, pause and stop keys.
		/// </summary>
		public bool IsIRCFunctionEnabled(IRCMessage message)
		{
			return _viewPort != null && _viewPort.Visible
				&& (message == IRCMessage.Play || message == IRCMessage.Pause || message == IRCMessage.Stop);
		}

		public ViewPort ViewPort
		{
			get { return _viewPort; }
		}

		public bool Mute
		{
			get { return _mute; }
			set { _mute = value; }
		}

		public int Volume
		{
			get { return _volume; }
			set { _volume = value; }
		}
	}
}

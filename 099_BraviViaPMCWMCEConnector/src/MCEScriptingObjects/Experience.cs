using System;
using BraviVia.QUASL;

namespace BraviVia.PMC.WMCEConnector.MCEScriptingObjects
{
	/// <summary>
	/// The media experience of the MediaCenter: what its current player plays and how.
	/// </summary>
	public class Experience : AbstractScriptingObject, IExperience
	{
		private MediaCenter _mediaCenter;
		private int _playRate = 0;

		public Experience(MediaCenter mediaCenter)
		{
			_mediaCenter = mediaCenter;
		}

		private IMCEPlayer Player
		{
			get
			{
				return _mediaCenter.CurrentPlayer;
			}
		}

		#region IExperience Members

		/// <summary>
		/// The current player's media type, 0 with no player.
		/// </summary>
		public int Type
		{
			get
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Experience.Type.Get");
				return Player == null ? 0 : Player.Type;
			}
		}

		/// <summary>
		/// The state the current player last reported.
		/// </summary>
		public int PlayState
		{
			get
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Experience.PlayState.Get");
				return _mediaCenter.PlayState;
			}
		}

		public int MediaPosition
		{
			get
			{
				return Player == null ? 0 : Player.MediaPosition;
			}
			set
			{
				if (Player != null)
					Player.MediaPosition = value;
			}
		}

		/// <summary>
		/// 0 stops, 1 pauses, 2 plays; above 2 fast forward and below 0 fast rewind by that many steps.
		/// </summary>
		public int PlayRate
		{
			get
			{
				return _playRate;
			}
			set
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Experience.PlayRate.Set(" + value + ")");
				_playRate = value;
				if (Player == null)
					return;
				if (value == 0)
					Player.Stop();
				else if (value == 1)
					Player.Pause();
				else if (value == 2)
					Player.Play();
				else if (value > 2)
					Player.FastForward(value - 2);
				else
					Player.FastRewind(-value);
			}
		}

		public IMediaProperties MediaProperties
		{
			get
			{
				return Player == null ? null : new MediaProperties(Player);
			}
		}

		public void SkipForward()
		{
			if (Player != null)
				Player.SkipForward();
		}

		public void SkipBack()
		{
			if (Player != null)
				Player.SkipBackward();
		}

		public void GoToFullScreen()
		{
			if (Player != null)
				Player.FullScreen = true;
		}

		public string MediaProperty(string name)
		{
			return Player == null ? null : Player.GetProperty(name);
		}

		#endregion
	}

	/// <summary>
	/// A player's properties; each value is read from the player when the page reads it.
	/// </summary>
	public class MediaProperties : AbstractScriptingObject, IMediaProperties
	{
		private IMCEPlayer _player;

		public MediaProperties(IMCEPlayer player)
		{
			_player = player;
		}

		public IExProperty Item(string name)
		{
			return new ExProperty(name, new ExPropertyValue(_player.GetProperty));
		}
	}
}

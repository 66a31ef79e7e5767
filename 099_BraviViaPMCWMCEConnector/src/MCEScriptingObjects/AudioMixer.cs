using System;
using BraviVia.QUASL;


namespace BraviVia.PMC.WMCEConnector.MCEScriptingObjects
{
	/// <summary>
	/// Defines the methods to control the audio volume.
	/// </summary>
	public class AudioMixer : AbstractScriptingObject, IAudioMixer, BraviVia.PMC.WMCEConnector.IAudioMixer
	{
		/// <summary>
		/// Last known values, refreshed from the controller on each read; they stand alone when no
		/// controller is set.
		/// </summary>
		private bool _mute = false;
		private int _volume = 0;
		/// <summary>
		/// Volume step for both directions, on the 0 to 65535 scale; ten steps per change.
		/// </summary>
		private const int _volumeIncrement = 10;
		private IAudioController audioController;
		
		/// <summary>
		/// Default constructo
		/// </summary>
		public AudioMixer()
		{
		}

		
		public event System.EventHandler MuteChanged;
		public event System.EventHandler VolumeChanged;

		#region IAudioMixer Members

		public IAudioController AudioController
		{
			get
			{
				return audioController;
			}
			set
			{
				audioController = value;
			}
		}


		/// <summary>
		/// Get/Set the state of the audio mute.
		/// If set to true audio is muted, false mute off.
		/// </summary>
		public bool Mute
		{
			get
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "AudioMixer.Mute.Get");
				if (AudioController != null) 
				{
					_mute = AudioController.Mute;
				}
				return _mute;
			}
			set
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "AudioMixer.Mute.Set("+value+")");
				bool	oldMute	= _mute;
				_mute		= value;
				// Apply the set.
				if (AudioController != null) 
				{
					AudioController.Mute = _mute;
				}
				// Compared against the controller's read-back, not the requested value, so a set
				// the controller ignores raises no MuteChanged.
				if (oldMute != Mute && MuteChanged != null) 
				{
					try 
					{
						// Exceptions from handlers are swallowed so a failing listener cannot
						// break the mute call.
						MuteChanged(this, System.EventArgs.Empty);
					} 
					catch 
					{
						// ignore
					}
				}
			}

		}


		/// <summary>
		/// Get the current state of the audio volume - 0 to 65,535.
		/// </summary>
		public int Volume
		{
			get
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "AudioMixer.Volume.Get");
				if (AudioController != null) 
				{
					_volume = AudioController.Volume;
				}
				return _volume;
			}
		}


		/// <summary>
		/// Decrement the volume level.
		/// </summary>
		public void VolumeDown()
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "AudioMixer.VolumeDown()");

			int			oldVolume		= Volume;

			PTrace.D2(PTraceConfig.DefaultTraceModule, "CurrentVolume=" + _volume);

			// Baseline for the retry loop; the loop keeps stepping down until the controller
			// reports a value below this.
			int			oldUpdatedVolume	= _volume;
			int			newUpdatedVolume	= _volume;

			// Each pass lowers the request by another step, e.g. from 100 it asks 90, then 80,
			// until the read-back drops or the request hits 0.
			do 
			{
				 // Need this loop to check that vol. has been decremented - if it doesn't work then try another value.
				newUpdatedVolume -= _volumeIncrement;

				// Clamped so the request never goes negative; reaching 0 also ends the loop.
				if (newUpdatedVolume < 0) 
				{
					newUpdatedVolume = 0;
				}

				PTrace.D2(PTraceConfig.DefaultTraceModule, "NewVolume=" + newUpdatedVolume);

				if (AudioController != null) 
				{
					AudioController.Volume	= newUpdatedVolume;
				}

				if (AudioController != null) 
				{
					_volume		= AudioController.Volume;
				}

				PTrace.D2(PTraceConfig.DefaultTraceModule, "VolumeApplied=" + _volume);
			}
			while (_volume >= oldUpdatedVolume && newUpdatedVolume > 0);

			// Volume re-reads the controller, so the event reflects the level actually applied.
			if (oldVolume != Volume && VolumeChanged != null) 
			{
				try 
				{
					VolumeChanged(this, System.EventArgs.Empty);
				} 
				catch 
				{
					// ignore
				}
			}
		}


		/// <summary>
		/// Increment the volume.
		/// </summary>
		public void VolumeUp()
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "AudioMixer.VolumeUp()");

			int	oldVolume		= Volume;
			// Steps from the cached value set by the Volume read above, without a retry loop.
			_volume				+= _volumeIncrement;

			// Upper bound of the volume scale; e.g. 65530 plus 10 is clamped to 65535.
			if (_volume > 65535) 
			{
				_volume = 65535;
			}

			if (AudioController != null) 
			{
				AudioController.Volume = _volume;
			}
			if (oldVolume != Volume && VolumeChanged != null) 
			{
				try
				{
					VolumeChanged(this, System.EventArgs.Empty);
				} 
				catch 
				{
					// ignore
				}
			}
		}
		#endregion
	}
}

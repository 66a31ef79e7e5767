using System;
using BraviVia.PMC.WMCEConnector.MCEScriptingObjects;


namespace BraviVia.PMC.WMCEConnector
{
	/// <summary>
	/// Interface providing a COM interface for the MCE audio mixer
	/// </summary>
	public interface IAudioMixer
	{
		/// <summary>
		/// Raised only when the value read back from the controller differs from the one before the
		/// call.
		/// </summary>
		event System.EventHandler MuteChanged;
		event System.EventHandler VolumeChanged;
		IAudioController AudioController
		{
			get;
			set;
		}

		bool Mute
		{
			get;
			set;
		}

		/// <summary>
		/// Read-only; change it through VolumeUp and VolumeDown.
		/// </summary>
		int Volume
		{
			get;
		}

		void VolumeDown();

		void VolumeUp();
	}
}

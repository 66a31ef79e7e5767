using System.ComponentModel.Design;
using Interop.TaldeVel;

namespace BraviVia.PMC.Plugins.PVR.Properties
{
	/// <summary>
	/// An enum that specifies the end user's choice of power method for an active antenna.
	/// </summary>
	public enum SelfPoweredAntennaStates
	{
		/// <summary>SelfPoweredAntennaProperty is disabled</summary>
		Disabled,
		/// <summary>The Antenna is powered explicitly</summary>
		AntennaPower,
		/// <summary>The Antenna uses an integrated SignalAmplifier</summary>
		SignalAmplifier
	};
}

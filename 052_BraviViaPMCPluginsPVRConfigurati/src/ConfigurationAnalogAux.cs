/*
 * Gives generic support to auxiliary inputs whose tuner names start with "composite" or "svideo"
 * in any letter case, reusing DefaultAnalogAux; the source name plays no part.
 */
namespace BraviVia.PMC.Plugins.PVR.Configuration.Generic
{
	using System;
	
	using System.Windows.Forms;

	using BraviVia.PMC.Plugins.PVR;
	
	public class ConfigurationAnalogAux : DefaultAnalogAux, IPvrConfiguration
	{
		#region IPvrConfiguration Members

		public PvrConfigurationAcceptType CanAccept(string sourceName, string tunerName)
		{
			if (tunerName.ToLower().StartsWith("composite") ||
				tunerName.ToLower().StartsWith("svideo"))
				return PvrConfigurationAcceptType.GenericSupport;
			else
				return PvrConfigurationAcceptType.NotSupported;
		}

		#endregion
	}
}

/*
 * Gives generic support to any tuner whose lowercased name contains "fmradio", for example
 * "FMRadio 1"; the source name is ignored.
 */
namespace BraviVia.PMC.Plugins.PVR.Configuration.Generic
{
	public class ConfigurationRadio : DefaultFMRadio, IPvrConfiguration
	{
		#region IPvrConfiguration Members

		public PvrConfigurationAcceptType CanAccept(string sourceName, string tunerName)
		{
            if (tunerName.ToLower().IndexOf("fmradio") >= 0)
				return PvrConfigurationAcceptType.GenericSupport;
			else
				return PvrConfigurationAcceptType.NotSupported;
		}
		#endregion
	}
}

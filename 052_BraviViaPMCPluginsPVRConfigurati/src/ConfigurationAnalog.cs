/*
 * Gives generic support to any tuner whose lowercased name starts with "analogtv" and reuses the
 * inherited DefaultAnalog behaviour; the source name is ignored.
 */
namespace BraviVia.PMC.Plugins.PVR.Configuration.Generic
{
	public class ConfigurationAnalog : DefaultAnalog, IPvrConfiguration
	{
		#region IPvrConfiguration Members

		public PvrConfigurationAcceptType CanAccept(string sourceName, string tunerName)
		{
            tunerName = tunerName.ToLower();

            if (tunerName.ToLower().StartsWith("analogtv"))
				return PvrConfigurationAcceptType.GenericSupport;
			else
				return PvrConfigurationAcceptType.NotSupported;
		}

		#endregion
	}
}

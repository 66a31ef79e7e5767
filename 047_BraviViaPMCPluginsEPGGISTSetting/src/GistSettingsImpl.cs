/*
 * Binds the GIST settings panel type to the "GIST.Setup" settings key.
 */
using BraviVia.PMC.Settings;

namespace BraviVia.PMC.Plugins.EPG.GIST.Settings
{
	public class GISTSettingsImpl : SettingsImpl
	{
		public GISTSettingsImpl() : base("GIST.Setup", typeof(GISTSettingsPanel))
		{
		}
	}
}

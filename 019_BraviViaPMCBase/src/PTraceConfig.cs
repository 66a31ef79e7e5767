/*
 * Holds two shared static trace modules, one named for the base library and one for the plugin
 * manager.
 */
namespace BraviVia.PMC.Base
{
	public class PTraceConfig
	{
		public static BraviVia.QUASL.PTraceModule DefaultTraceModule = new BraviVia.QUASL.PTraceModule("PMC.Base");
		public static BraviVia.QUASL.PTraceModule PluginManagerTraceModule = new BraviVia.QUASL.PTraceModule("PMC.Base.PluginManager");
	}
}

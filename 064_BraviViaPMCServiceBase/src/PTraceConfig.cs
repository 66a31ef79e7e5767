/*
 * Shared static trace modules: the default one and one for the plugin manager.
 */
using BraviVia.QUASL;

namespace BraviVia.PMC.Service.Base
{
	public class PTraceConfig
	{
		public static PTraceModule DefaultTraceModule = new PTraceModule("PMCS");
		public static PTraceModule PluginManagerTraceModule = new PTraceModule("PMCS.PluginManager");
	}
}

/*
 * Defines the shared static trace modules that PVR code passes to PTrace calls: one general
 * module, plus one each for the player, channel finder, recorder and EPG.
 */
namespace BraviVia.PMC.Plugins.PVR
{
	public class PTraceConfig
	{
		public static BraviVia.QUASL.PTraceModule DefaultTraceModule = new BraviVia.QUASL.PTraceModule("PMC.PVR");
		public static BraviVia.QUASL.PTraceModule PlayerTraceModule = new BraviVia.QUASL.PTraceModule("PMC.PVR.Player");
		public static BraviVia.QUASL.PTraceModule ChannelFinderTraceModule = new BraviVia.QUASL.PTraceModule("PMC.PVR.ChannelFinder");
		public static BraviVia.QUASL.PTraceModule RecorderTraceModule = new BraviVia.QUASL.PTraceModule("PMC.PVR.Recorder");
		public static BraviVia.QUASL.PTraceModule EPGTraceModule = new BraviVia.QUASL.PTraceModule("PMC.PVR.EPG");
	}
}

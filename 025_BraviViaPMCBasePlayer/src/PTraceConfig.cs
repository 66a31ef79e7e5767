/*
 * Holds the shared trace modules: one for general player tracing and one for channel finding.
 */
namespace BraviVia.PMC.Base.Player
{
	public class PTraceConfig
	{
		public static BraviVia.QUASL.PTraceModule	DefaultTraceModule			= new BraviVia.QUASL.PTraceModule("PMC.Base.Player");
		public static BraviVia.QUASL.PTraceModule	ChannelFinderTraceModule		= new BraviVia.QUASL.PTraceModule("PMC.Base.ChannelFinder");

	}
}

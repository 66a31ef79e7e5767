/*
 * Supplies the one shared trace module the media player's log calls use.
 */
using BraviVia.QUASL;


namespace BraviVia.PMC.Plugins.MediaPlayer
{
	public class PTraceConfig
	{
		public static PTraceModule DefaultTraceModule = new PTraceModule("PMC.Base");
	}
}

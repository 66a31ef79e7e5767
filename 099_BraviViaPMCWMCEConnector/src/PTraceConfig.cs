/*
 * Shared trace module under which this connector's PTrace calls write.
 */
namespace BraviVia.PMC.WMCEConnector 
{
	using BraviVia.QUASL;

	public class PTraceConfig
	{		
		public static PTraceModule DefaultTraceModule = new PTraceModule("PMC.WMCEConnector");	
	}
}

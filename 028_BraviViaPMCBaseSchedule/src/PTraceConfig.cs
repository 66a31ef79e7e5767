using BraviVia.OOF;
using BraviVia.QUASL;

namespace BraviVia.PMC.Base.Schedule
{
	/// <summary>
	/// Domain trace configuration, tracing information
	/// </summary>
	public class PTraceConfig
	{
		/// <summary>
		/// Default trace module of this domain
		/// </summary>
		public static PTraceModule DefaultTraceModule = new PTraceModule( "PMC.Base.Scheduler" );
	}
}

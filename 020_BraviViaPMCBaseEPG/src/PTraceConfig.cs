using BraviVia.QUASL;

namespace BraviVia.PMC.Base.EPG {
	/// <summary>
	/// PTraceConfig is a central collection of PTrace constants.
	/// </summary>
	public class PTraceConfig
	{
    /// <summary>
    /// Shared trace module for all logging in the guide code.
    /// </summary>
    static public PTraceModule DefaultTraceModule = new PTraceModule("PMC.Base.EPG");
	}
}

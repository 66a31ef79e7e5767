using BraviVia.QUASL;

namespace BraviVia.OOF
{
    /// <summary>
    /// Defines the default trace module for the OOF namespace.
    /// </summary>
    public class PTraceConfig
    {
	    /// <summary>
	    /// The default trace module for the OOF namespace.
	    /// </summary>
		public static PTraceModule DefaultTraceModule 	= new PTraceModule("OOF");
    }
}

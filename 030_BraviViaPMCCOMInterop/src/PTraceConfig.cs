/*
 * Shared trace module passed to the logging calls in this code.
 */
using BraviVia.QUASL;

namespace BraviVia.PMC.COMInterop
{
    public class PTraceConfig
    {
        public static PTraceModule DefaultTraceModule =
            new PTraceModule("PMC.COMInterop");
    }
}

/*
 * Holds the shared trace module that this namespace's error traces are written to.
 */
using BraviVia.QUASL;

namespace BraviVia.PMC.Services.Config
{
    public class PTraceConfig
    {
        public static PTraceModule DefaultTraceModule = new PTraceModule("PMC.Services.Config");
    }
}

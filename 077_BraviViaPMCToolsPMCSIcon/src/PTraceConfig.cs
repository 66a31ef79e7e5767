/*
 * Holds one shared PTraceModule under "PMCS.UI.SysTray", the same name that RecordedShowMenuItem
 * passes to PTrace.DERR.
 */
using System.Windows.Forms;

using BraviVia.QUASL;


namespace BraviVia.PMC.Tools.PMCSIcon
{
    /// <summary>
    /// Summary description for PTraceConfig.
    /// </summary>
    public class PTraceConfig
    {
        public static PTraceModule DefaultTraceModule = new PTraceModule("PMCS.UI.SysTray");

        public PTraceConfig()
        {
        }
    }
}

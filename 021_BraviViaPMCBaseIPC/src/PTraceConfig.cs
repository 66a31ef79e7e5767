/*
 * Holds the shared trace module, named PMC.IPC, for this library's tracing.
 */
using BraviVia.QUASL;

namespace BraviVia.PMC.Base.IPC
{ 
  public class PTraceConfig
  {
    public static PTraceModule DefaultTraceModule = new PTraceModule("PMC.IPC");
  }
}

/*
 * Returns the parameters of the first destination whose lookup succeeds, trying four destination
 * names in a fixed order, so an earlier name always wins when several exist.
 */
using BraviVia;
using BraviVia.PMC.Base;
using BraviVia.PMC.Plugins.PVR;
using Interop.TaldeVel;
using Interop.PcleEpgDecoderLib;

namespace BraviVia.PMC.Plugins.PVR
{
  public class QualitySettingsDigital
  {
    protected static IParameters GetParameters(IPvr pvr)
    {
      try
      {
        return pvr.Destinations["FileWriter"].Parameters;
      }
      catch { }
      try
      {
        return pvr.Destinations["DvdRtDestination"].Parameters;
      }
      catch { }
      try
      {
        return pvr.Destinations["Mpeg2PsFileRenderer"].Parameters;
      }
      catch { }
      try
      {
        return pvr.Destinations["MPAFileRenderer"].Parameters;
      }
      catch { }

      // Reached only when every lookup throws; the digital Apply methods then set nothing.
      return null;
    }
  }
}

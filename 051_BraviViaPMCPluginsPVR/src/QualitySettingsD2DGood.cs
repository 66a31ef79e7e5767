using BraviVia;
using BraviVia.PMC.Base;
using BraviVia.PMC.Plugins.PVR;
using Interop.TaldeVel;
using Interop.PcleEpgDecoderLib;
using Interop.PcleDvdRtDestinationLib;

namespace BraviVia.PMC.Plugins.PVR
{
  /// <summary>
  /// Direct-to-disc good preset: it selects a DvdRtDestination mode by TV standard and does nothing
  /// else.
  /// </summary>
  public class QualitySettingsD2DGood
  {
    #region static methods

    /// <summary>
    /// Apply the video and audio settings for quality D2D:good on the given pvr control
    /// </summary>
    /// <param name="pvr">The IPvr control you want to set up</param>
    /// <param name="palmode">True if you are using a PAL TV Standard, False for NTSC</param>
    static public void Apply(IPvr pvr, bool palmode)
    {
      Log.WriteLine(@"C:\recorder.txt","Apply Quality D2D: good");
      IDvdRtDestination iDestination = pvr.Destinations["DvdRtDestination"] as IDvdRtDestination;

      // Without a DvdRtDestination this does nothing beyond the log line.
      if(iDestination!=null)
        iDestination.SetMode(palmode ? 4 : 5);
    }
    #endregion
  }
}

using BraviVia;
using BraviVia.PMC.Base;
using BraviVia.PMC.Plugins.PVR;
using Interop.TaldeVel;
using Interop.PcleEpgDecoderLib;
using Interop.PcleDvdRtDestinationLib;

namespace BraviVia.PMC.Plugins.PVR
{
  /// <summary>
  /// Direct-to-disc best preset: it only selects a mode on the DvdRtDestination; nothing is changed
  /// on the source or compressor.
  /// </summary>
  public class QualitySettingsD2DBest
  {
    #region static methods

    /// <summary>
    /// Apply the video and audio settings for quality D2D:best on the given pvr control
    /// </summary>
    /// <param name="pvr">The IPvr control you want to set up</param>
    /// <param name="palmode">True if you are using a PAL TV Standard, False for NTSC</param>
    static public void Apply(IPvr pvr, bool palmode)
    {
      Log.WriteLine(@"C:\recorder.txt","Apply Quality D2D: best");
      IDvdRtDestination iDestination = pvr.Destinations["DvdRtDestination"] as IDvdRtDestination;

      // Without a DvdRtDestination, the cast yields null and the method only logs.
      if(iDestination!=null)
        iDestination.SetMode(palmode ? 1 : 3);
    }
    #endregion
  }
}

using System;

using BraviVia;
using BraviVia.PMC.Base;
using BraviVia.PMC.Plugins.PVR;
using Interop.TaldeVel;
using Interop.PcleEpgDecoderLib;

namespace BraviVia.PMC.Plugins.PVR
{
  /// <summary>
  /// SVCD values written to a destination's parameter set, with each group failing on its own
  /// without stopping the others.
  /// </summary>
  public class QualitySettingsSVCDDigital:QualitySettingsDigital
  {
    #region static methods

    /// <summary>
    /// Apply the video and audio settings for quality SVCD on the given pvr control
    /// </summary>
    /// <param name="pvr">The IPvr control you want to set up</param>
    /// <param name="palmode">True if you are using a PAL TV Standard, False for NTSC</param>
    static public void Apply(IPvr pvr, bool palmode)
    {
      Log.WriteLine(@"C:\recorder.txt","Apply Quality SVCD");
      IParameters parms= QualitySettingsDigital.GetParameters(pvr);

      if (parms == null)
        return;

      // Video Source settings
      try
      {
        parms["Video.Width"].Value = 480;
        parms["Video.Height"].Value = palmode ? 576 : 480;
        parms["Video.FrameRate"].Value = palmode ? 25000 : 29970;
      }
      catch { }

      try
      {
        // Audio Source settings
        parms["Audio.SampleRate"].Value = 44100;
      }
      catch { }

      // Once a key in this group throws, the later video keys are not set.
      try
      {
        // Compressor settings
        int maxBitrate = 0;
        int minBitrate = 0;
        int overFlowPer = 5;
        int res = 100;

        minBitrate = maxBitrate = 2350000;

        // This gives 2350000 * 105 / 100 = 2467500 as the VBR ceiling.
        maxBitrate = maxBitrate * (overFlowPer + res) / res;

        parms["Video.Type"].Value = 2;
        parms["Video.GopSize"].Value = palmode ? 12 : 15;
        parms["Video.TopField"].Value = 1;
        parms["Video.FrameRate"].Value = palmode ? 25000 : 29970;
        parms["Video.MinQuant"].Value = 2;
        parms["Video.Quality"].Value = 1;
        parms["Video.VBR"].Value = true;
        parms["Video.GopClosed"].Value = true;
        parms["Video.Interlaced"].Value = true;
        parms["Video.AverageBitRate"].Value = minBitrate;
        parms["Video.MaximumBitRate"].Value = maxBitrate;
        parms["Video.LimiterBits"].Value = 1900000;
        parms["Video.LimiterLength"].Value = 401;
        parms["Video.IPDistance"].Value = 3;
      }
      catch { }

      try
      {
        parms["Audio.BitRate"].Value = 192000;
        parms["Audio.CRC"].Value = 1;
        parms["Audio.Quality"].Value = 0;
        parms["Audio.Mode"].Value = 2;
      }
      catch { }
    }
    #endregion
  }
}

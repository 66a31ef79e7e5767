using System;

using BraviVia;
using BraviVia.PMC.Base;
using BraviVia.PMC.Plugins.PVR;
using Interop.TaldeVel;
using Interop.PcleEpgDecoderLib;

namespace BraviVia.PMC.Plugins.PVR
{
  /// <summary>
  /// Static-only preset for SVCD: it sets source resolution and audio sampling, then compressor
  /// values, for PAL or NTSC.
  /// </summary>
  public class QualitySettingsSVCDAnalog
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
      IParameters parms;

      // Video Source settings
      parms = pvr.Source.Parameters;
      parms["Video.Width"].Value = 480;
      // SVCD width stays 480 for both standards; only the height changes.
      parms["Video.Height"].Value = palmode ? 576 : 480;
      parms["Video.FrameRate"].Value = palmode ? 25000 : 29970;
      
      // Audio Source settings
      parms["Audio.SampleRate"].Value = 44100;
      parms["Audio.BitPerSample"].Value = 16;

      // Compressor settings
      parms = pvr.Compressor.Parameters;
      int maxBitrate = 0;
      int minBitrate = 0;
      int overFlowPer = 5;
      int res = 100;

      minBitrate = maxBitrate = 2350000;

      // The maximum is the average plus a 5 percent margin, in integer math: 2350000 * 105 / 100 =
      // 2467500.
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
      // The average takes the unscaled base rate, so the VBR encoder may go above it up to the
      // maximum.
      parms["Video.AverageBitRate"].Value = minBitrate;
      parms["Video.MaximumBitRate"].Value = maxBitrate;
      parms["Video.LimiterBits"].Value = 1900000;
      parms["Video.LimiterLength"].Value = 401;
      parms["Video.IPDistance"].Value = 3;

      parms["Audio.BitRate"].Value = 192000;
      parms["Audio.CRC"].Value = 1;
      parms["Audio.Quality"].Value = 0;
      parms["Audio.Mode"].Value = 2;
    }

    #endregion
  }
}

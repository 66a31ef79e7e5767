using System;

using BraviVia;
using BraviVia.PMC.Base;
using BraviVia.PMC.Plugins.PVR;
using Interop.TaldeVel;
using Interop.PcleEpgDecoderLib;

namespace BraviVia.PMC.Plugins.PVR
{
  /// <summary>
  /// DVD values written to a destination's parameter set; a group whose keys throw is skipped
  /// silently.
  /// </summary>
  public class QualitySettingsDVDDigital:QualitySettingsDigital
  {
    #region static methods

    /// <summary>
    /// Apply the video and audio settings for quality DVDDigital on the given pvr control
    /// </summary>
    /// <param name="pvr">The IPvr control you want to set up</param>
    /// <param name="palmode">True if you are using a PAL TV Standard, False for NTSC</param>
    static public void Apply(IPvr pvr, bool palmode)
    {
      Log.WriteLine(@"C:\recorder.txt","Apply Quality DVD");
      IParameters parms = QualitySettingsDigital.GetParameters(pvr);

      if (parms == null)
        return;

      // Video Source settings
      try
      {
        parms["Video.Width"].Value = 720;
        parms["Video.Height"].Value = palmode ? 576 : 480;
        parms["Video.FrameRate"].Value = palmode ? 25000 : 29970;
      }
      catch { }

      try
      {
        // Audio Source settings
        parms["Audio.SampleRate"].Value = 48000;
      }
      catch { }

      // A failure partway through leaves the earlier video keys set and the later ones unchanged.
      try
      {
        // Compressor settings
        int maxBitrate = 0;
        int minBitrate = 0;
        int overFlowPer = 5;
        int res = 100;

        minBitrate = maxBitrate = 6000000;

        // This gives 6000000 * 105 / 100 = 6300000.
        maxBitrate = maxBitrate * (overFlowPer + res) / res;

        parms["Video.Type"].Value = 2;
        parms["Video.GopSize"].Value = palmode ? 12 : 15;
        parms["Video.TopField"].Value = 1;
        parms["Video.FrameRate"].Value = palmode ? 25000 : 29970;
        parms["Video.MinQuant"].Value = 2;
        parms["Video.Quality"].Value = 1;
        parms["Video.VBR"].Value = true;
        parms["Video.GopClosed"].Value = false;
        parms["Video.Interlaced"].Value = true;
        parms["Video.AverageBitRate"].Value = minBitrate;
        parms["Video.MaximumBitRate"].Value = maxBitrate;
        parms["Video.LimiterBits"].Value = 3729300;
        parms["Video.LimiterLength"].Value = 401;
        parms["Video.IPDistance"].Value = 3;
      }
      catch { }

      try
      {
        parms["Audio.BitRate"].Value = 256000;
        parms["Audio.CRC"].Value = 1;
        parms["Audio.Quality"].Value = 0;
        parms["Audio.Mode"].Value = 2;
      }
      catch { }
    }
    #endregion
  }
}

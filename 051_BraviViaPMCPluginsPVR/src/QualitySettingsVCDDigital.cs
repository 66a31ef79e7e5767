using System;

using BraviVia;
using BraviVia.PMC.Base;
using BraviVia.PMC.Plugins.PVR;
using Interop.TaldeVel;
using Interop.PcleEpgDecoderLib;

namespace BraviVia.PMC.Plugins.PVR
{
  /// <summary>
  /// VCD values written to one destination's parameter set. Each group sits in its own try, so a
  /// key the destination lacks skips only that group.
  /// </summary>
  public class QualitySettingsVCDDigital:QualitySettingsDigital
  {
    #region static methods

    /// <summary>
    /// Apply the video and audio settings for quality VCD on the given pvr control
    /// </summary>
    /// <param name="pvr">The IPvr control you want to set up</param>
    /// <param name="palmode">True if you are using a PAL TV Standard, False for NTSC</param>
    static public void Apply(IPvr pvr, bool palmode)
    {
      Log.WriteLine(@"C:\recorder.txt","Apply Quality VCD");
      IParameters parms = QualitySettingsDigital.GetParameters(pvr);

      // With no usable destination, nothing is applied.
      if (parms == null)
        return;

      // Video Source settings
      try
      {
        parms["Video.Width"].Value = 352;
        parms["Video.Height"].Value = palmode ? 288 : 240;
        parms["Video.FrameRate"].Value = palmode ? 25000 : 29970;
      }
      catch { }
      try
      {
        
      // Audio Source settings
        parms["Audio.SampleRate"].Value = 44100;
      }
      catch { }

      // If any video key throws, the rest of this group is skipped but audio is still attempted.
      try
      {
      // Compressor settings
        int maxBitrate = 0;
        int minBitrate = 0;

        // Constant bitrate: average and maximum are both 1150000.
        maxBitrate = minBitrate = 1150000;

        parms["Video.Type"].Value = 1;
        parms["Video.GopSize"].Value = palmode ? 12 : 15;
        parms["Video.TopField"].Value = 0;
        parms["Video.FrameRate"].Value = palmode ? 25000 : 29970;
        parms["Video.MinQuant"].Value = 4;
        parms["Video.Quality"].Value = 6;
        parms["Video.VBR"].Value = false;
        parms["Video.GopClosed"].Value = true;
        parms["Video.Interlaced"].Value = false;
        parms["Video.AverageBitRate"].Value = minBitrate;
        parms["Video.MaximumBitRate"].Value = maxBitrate;
        parms["Video.LimiterBits"].Value = 607456;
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

using System;

using BraviVia;
using BraviVia.PMC.Base;
using BraviVia.PMC.Plugins.PVR;
using Interop.TaldeVel;
using Interop.PcleEpgDecoderLib;

namespace BraviVia.PMC.Plugins.PVR
{
  /// <summary>
  /// Static-only preset: Apply writes fixed VCD values onto the source and compressor parameter
  /// sets of an IPvr, choosing PAL or NTSC variants from palmode.
  /// </summary>
  public class QualitySettingsVCDAnalog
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
      IParameters parms;

      // Video Source settings
      parms = pvr.Source.Parameters;
      parms["Video.Width"].Value = 352;
      parms["Video.Height"].Value = palmode ? 288 : 240;
      // The frame rate is given in thousandths, so 25000 is 25 fps and 29970 is 29.97 fps.
      parms["Video.FrameRate"].Value = palmode ? 25000 : 29970;
      
      // Audio Source settings
      parms["Audio.SampleRate"].Value = 44100;
      parms["Audio.BitPerSample"].Value = 16;

      // Compressor settings
      parms = pvr.Compressor.Parameters;
      int maxBitrate = 0;
      int minBitrate = 0;

      // VCD uses a constant bitrate, so average and maximum are both 1150000 and no overflow
      // margin is added.
      maxBitrate =minBitrate = 1150000;

      parms["Video.Type"].Value = 1;
      // GOP size is 12 frames for PAL and 15 for NTSC.
      parms["Video.GopSize"].Value = palmode ? 12 : 15;
      parms["Video.TopField"].Value = 0;
      parms["Video.FrameRate"].Value = palmode ? 25000 : 29970;
      parms["Video.MinQuant"].Value = 4;
      parms["Video.Quality"].Value = 6;
      // VBR off matches the equal average and maximum bitrates set below.
      parms["Video.VBR"].Value = false;
      parms["Video.GopClosed"].Value = true;
      parms["Video.Interlaced"].Value = false;
      parms["Video.AverageBitRate"].Value = minBitrate;
      parms["Video.MaximumBitRate"].Value = maxBitrate;
      parms["Video.LimiterBits"].Value = 607456;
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

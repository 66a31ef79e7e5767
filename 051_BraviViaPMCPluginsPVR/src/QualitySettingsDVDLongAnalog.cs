using System;

using BraviVia;
using BraviVia.PMC.Base;
using BraviVia.PMC.Plugins.PVR;
using Interop.TaldeVel;
using Interop.PcleEpgDecoderLib;

namespace BraviVia.PMC.Plugins.PVR
{
    /// <summary>
    /// Long-play DVD preset: half width (352) at full height, with a lower video bitrate to fit
    /// more recording time.
    /// </summary>
    public class QualitySettingsDVDLongAnalog
    {
        #region static methods

        /// <summary>
        /// Apply the video and audio settings for quality DVD_Long on the given pvr control
        /// </summary>
        /// <param name="pvr">The IPvr control you want to set up</param>
        /// <param name="palmode">True if you are using a PAL TV Standard, False for NTSC</param>
        static public void Apply(IPvr pvr, bool palmode)
        {
            Log.WriteLine(@"C:\recorder.txt", "Apply Quality DVD_LONG");
            IParameters parms;

            // Video Source settings
            parms = pvr.Source.Parameters;
            parms["Video.Width"].Value = 352;
            // The height stays at full 576 or 480 lines while the width is 352.
            parms["Video.Height"].Value = palmode ? 576 : 480;
            parms["Video.FrameRate"].Value = palmode ? 25000 : 29970;

            // Audio Source settings
            parms["Audio.SampleRate"].Value = 48000;
            parms["Audio.BitPerSample"].Value = 16;

            // Compressor settings
            parms = pvr.Compressor.Parameters;
            int maxBitrate = 0;
            int minBitrate = 0;
            int overFlowPer = 5;
            int res = 100;

            minBitrate = maxBitrate = 3500000;

            // The maximum is 3500000 * 105 / 100 = 3675000.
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
            // This limiter value differs from the plain DVD preset; the better and good
            // direct-to-disc presets use the same figure.
            parms["Video.LimiterBits"].Value = 3929800;
            parms["Video.LimiterLength"].Value = 401;
            parms["Video.IPDistance"].Value = 3;

            parms["Audio.BitRate"].Value = 256000;
            parms["Audio.CRC"].Value = 1;
            parms["Audio.Quality"].Value = 0;
            parms["Audio.Mode"].Value = 2;
        }
        #endregion
    }
}

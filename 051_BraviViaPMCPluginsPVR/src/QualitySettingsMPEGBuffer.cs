/*
 * Writes timeshift limits from the PMC settings into the parameters of an MPEGBuffer; any other
 * buffer, or none, is left alone.
 */
using System;
using Interop.TaldeVel;
using PMCSettings							= BraviVia.PMC.PMCSettingsManager;

using BraviVia.PMC.Plugins.PVR;
using BraviVia.PMC.Plugins.PVR.RecordingFormats;
using BraviVia.PMC.Base.Schedule;

using QUASL									= BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.PVR
{
	public class QualitySettingsMPEGBuffer
	{
        public static void Apply(IPvr pvr, tagAnalogVideoStandard videoStandard)
        {
            if (pvr.Buffer == null || pvr.Buffer.Name != "MPEGBuffer")
                return;

            QUASL.PTrace.D1(PTraceConfig.RecorderTraceModule, "Apply MPEGBuffer settings");

            IParameters parameters = pvr.Buffer.Parameters;
            
            string path = SettingsHelper.GetValue("Timeshift.Path").ToString();
            PMCSettings.PmcSettingsManager.GetInstance().EnsureFilePath(path);
            // 780 is the default passed for Timeshift.MaxFilesize. The value written to Size is
            // whatever GetTimeShiftFilesize derives from that number and the path.
            int size = PMCSettings.PmcSettingsManager.GetInstance().GetPropertyAsInt("Timeshift.MaxFilesize", 780);
            parameters["Directory"].Value = path;
            parameters["Size"].Value = PMCSettings.PmcSettingsManager.GetInstance().GetTimeShiftFilesize(size, path);
            // Directory and Size are already written before this block, so a failure here only
            // leaves MaxDuration unset. The default 1800 becomes 1800 × 1000 × 60 = 108,000,000.
            try
            {
                int maxDuration = PMCSettings.PmcSettingsManager.GetInstance().GetPropertyAsInt("Timeshift.MaxDuration", 1800);
                double duration = (maxDuration * 1000.0 * 60.0);
                parameters["MaxDuration"].Value = duration;
            }
            catch { }
        }
	}
}

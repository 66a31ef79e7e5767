/*
 * Fits a requested DVD recording duration to the free space on the disc. SetupDVDRecordingTask
 * picks a quality, which is either the one passed in or, for Auto, the one stored in the settings.
 * It then asks the DVD singleton how much recording time is left at that quality and clamps or
 * fills the duration with it. Cleanup disposes that same singleton, so it belongs after the last
 * recording setup.
 */
using LORRETOR.PVR.Facade;
using System;
// using LORRETOR.UI.Forms.MessageBoxSkinSpace; (no such namespace)
using BraviVia.Translation;
using BraviVia.PMC.Base;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Base.Schedule;
using LORRETOR.Logging;
using LORRETOR.Typedefs;

namespace LORRETOR.UI.Forms
{
    public class DVDRecordingUI
    {
        #region Constructors
        
        public DVDRecordingUI()
        {
        }

        #endregion

        #region Public methods

        public void Cleanup()
        {
            BraviVia.PMC.Base.DVD.Instance.Dispose();
        }
        #endregion
        #region Utility methods
        private RecordingQuality GetDVDQualityFromReg()
        {
            // The stored text is matched against the enum names; any text that is neither High nor
            // Normal gives Low.
            string strQuality = PmcSettingsManager.GetInstance().GetProperty("General.DVDBurner.Quality"); 
            if(strQuality.Equals(RecordingQuality.High.ToString()))
            
                    return RecordingQuality.High;
                
                else if(strQuality.Equals(RecordingQuality.Normal.ToString()))
                
                    return RecordingQuality.Normal;
            else
                
                return RecordingQuality.Low;
            
            
        }

        /// <summary>
        /// Maps the recording quality to the DVD layer's quality. Values with no case here, such as
        /// Auto, give Normal.
        /// </summary>
        private RecordingQuality ConvertToScheduleSetting(LORRETORRecordingQuality quality)
        {
            switch (quality)
            {
                case LORRETORRecordingQuality.High:
                   return RecordingQuality.High;

                case LORRETORRecordingQuality.Normal:
                    return RecordingQuality.Normal;

                case LORRETORRecordingQuality.Low:
                    return RecordingQuality.Low;
            }

            return RecordingQuality.Normal;
        }
        public TimeSpan SetupDVDRecordingTask(TimeSpan duration, LORRETORRecordingQuality quality) 
        {
                       
            TimeSpan totalSize = new TimeSpan(0,0,0,0,0);

            try
            {
                // For Auto the quality comes from the settings. The free space comes back as
                // recording time at that quality.
                totalSize = BraviVia.PMC.Base.DVD.Instance.GetDVDFreeSpace(true,(quality==LORRETORRecordingQuality.Auto) ? GetDVDQualityFromReg(): ConvertToScheduleSetting(quality));
                if (duration > totalSize)
                {
                    // The duration is cut to the free time whatever the user answers: asking for
                    // 90 minutes with 60 free returns 60.
                    SkinedMessageBox.ShowYesNoDialog(null,LanguageManager.GetInstance().GetString("MSG_NOERASABLE_MEDIA"), MessageBoxIconType.Exclamation);
                    duration = totalSize;
                }
                // A zero duration means fill the disc, so with 60 minutes free it becomes 60.
                if(duration == new TimeSpan(0,0,0,0,0))
                {
                    duration = totalSize;
                }
            }
            catch
            {}

            // If any step throws, the exception is swallowed and the duration comes back as it was
            // passed in.
            return duration;
        }
        #endregion
	}

    }

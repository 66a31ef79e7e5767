/*
 * Registers a settings page under the id "Channels.Calibrate_NotSupported" whose content is an
 * AntennaCalibrationIntroPanel.
 */
using BraviVia.PMC.Base;
using BraviVia.PMC.Settings;

namespace BraviVia.PMC.Settings.Channel.Scan.AntennaCalibration
{
    /// <summary>
    /// Summary description for AntennaCalibrationIntroSettingsImpl.
    /// </summary>
    public class AntennaCalibrationIntroSettingsImpl : SettingsImpl
    {
        public AntennaCalibrationIntroSettingsImpl()
            : base("Channels.Calibrate_NotSupported", typeof(AntennaCalibrationIntroPanel) )
        {
        }
    }
}

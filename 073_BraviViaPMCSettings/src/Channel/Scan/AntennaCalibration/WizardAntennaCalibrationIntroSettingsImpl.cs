using BraviVia.PMC.Base;
using BraviVia.PMC.Settings;

namespace BraviVia.PMC.Settings.Channel.Scan.AntennaCalibration
{
    /// <summary>
    /// Summary description for WizardAntennaCalibrationIntroSettingsImpl.
    /// </summary>
    public class WizardAntennaCalibrationIntroSettingsImpl : SettingsImpl
    {
        /// <summary>
        /// Same panel as AntennaCalibrationIntroSettingsImpl, but keyed under "Scan." for use
        /// inside the scan wizard.
        /// </summary>
        public WizardAntennaCalibrationIntroSettingsImpl()
            : base("Scan.Calibrate_NotSupported", typeof(AntennaCalibrationIntroPanel) )
        {
        }
    }
}

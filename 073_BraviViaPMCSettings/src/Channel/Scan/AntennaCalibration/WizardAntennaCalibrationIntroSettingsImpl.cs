using System.Windows.Forms;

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

        /// <summary>
        /// The panel lists and expands the subpages under this page's id.
        /// </summary>
        public override Control Page
        {
            get
            {
                if (m_Page == null)
                    m_Page = new AntennaCalibrationIntroPanel(Id);
                return m_Page;
            }
        }
    }
}

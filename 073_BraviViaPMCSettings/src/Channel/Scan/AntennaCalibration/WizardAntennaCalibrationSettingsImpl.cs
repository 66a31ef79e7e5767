/*
 * Works like the Channels-branch calibration page but is keyed under
 * "Scan.Calibrate_NotSupported". Its caption is the translated name, and its CalibrationPanel for
 * the target object is created once on demand.
 */
using System.Windows.Forms;

using BraviVia.PMC.Base;


namespace BraviVia.PMC.Settings.Channel.Scan.AntennaCalibration
{
    /// <summary>
    /// Summary description for WizardAntennaCalibrationSettingsImpl.
    /// </summary>
    public class WizardAntennaCalibrationSettingsImpl : SettingsImpl
    {
        private object _objectToConfigure;
        private string _name;

        public WizardAntennaCalibrationSettingsImpl(string name, object objectToConfigure)

			: base(name, typeof(CalibrationPanel)) 
        {
            _objectToConfigure = objectToConfigure;
            _name = name;
        }

        public override Control Page
        {
			 get
            {
                if (m_Page == null)
                    m_Page = new CalibrationPanel(_objectToConfigure);
                return m_Page;
            }
        }

        public override string Id
        {
			get
			{
				// Dots in the name become underscores, so "A.B" yields
				// "Scan.Calibrate_NotSupported.A_B".
				return "Scan.Calibrate_NotSupported." + _name.Replace(".","_");
			}
			// Assigned values are dropped; Id and Text are always computed from the constructor's
			// name.
			set
			{
				// make sure we don't do anything here!
			}
		}

        public override string Text
        {
			get
			{
				return Global.Translated(_name);
			}
			set
			{
				// make sure we don't do anything here!
			}
		}
    }
}

/*
 * Declares two settings entries that both show AntennaCalibrationIntroPanel, one named
 * "Channels.Calibrate_NotSupported" and the other, used by the scan wizard, named
 * "Scan.Calibrate_NotSupported".
 */
namespace BraviVia.PMC.Settings.Channel.Scan.AntennaCalibration
{
	/// <summary>
	/// Summary description for AntennaCalibrationIntroSettingsImpl.
	/// </summary>
  public class AntennaCalibrationIntroSettingsImpl: SettingsImpl
	{
		public AntennaCalibrationIntroSettingsImpl(): base("Channels.Calibrate_NotSupported",typeof(AntennaCalibrationIntroPanel)){}
	}

  public class WizardAntennaCalibrationIntroSettingsImpl: SettingsImpl
  {
    public WizardAntennaCalibrationIntroSettingsImpl() : base("Scan.Calibrate_NotSupported", typeof(AntennaCalibrationIntroPanel)) { }
	}
}

using BraviVia.PMC.Settings;

namespace BraviVia.PMC.Settings
{
	/// <summary>
	/// Summary description for SysInfoSetupImpl.
	/// </summary>
	public class SysInfoSetupImpl : SettingsImpl
	{
		/// <summary>
		/// The key "SysInfo" and the panel type are passed to the base class.
		/// </summary>
		public SysInfoSetupImpl() : base("SysInfo", typeof(SysInfoPanel)) {}
	}
}

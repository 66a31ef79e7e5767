using BraviVia.PMC.Settings;

namespace BraviVia.PMC.Settings
{
	/// <summary>
	/// Summary description for UpdateSetupImpl.
	/// </summary>
	public class UpdateSetupImpl : SettingsImpl
	{
		public UpdateSetupImpl() : base("Update", typeof(WebUpdatePanel)) {}

		/// <summary>
		/// Applying this page saves the application's settings through Global.SM.SetPMCSettings.
		/// </summary>
		public override void Apply()
			=> Global.SM.SetPMCSettings();
	}
}

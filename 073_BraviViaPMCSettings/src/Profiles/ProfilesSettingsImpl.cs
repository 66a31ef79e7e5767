/*
 * Registers a settings page named Profiles that is shown with ProfilesPanel.
 */
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Settings.Profiles
{
    public class ProfilesSettingsImpl:SettingsImpl
	{
        public ProfilesSettingsImpl()
			: base("Profiles", typeof(ProfilesPanel))
		{

		}
    }
}

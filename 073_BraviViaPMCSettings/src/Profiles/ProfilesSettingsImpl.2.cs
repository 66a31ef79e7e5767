/*
 * Registers ProfilesPanel as the settings page under the name "Profiles".
 */
namespace BraviVia.PMC.Settings.Profiles
{
	public class ProfilesSettingsImpl : SettingsImpl
	{
		public ProfilesSettingsImpl() : base("Profiles",typeof(ProfilesPanel))
		{
		}
	}
}

/*
 * A settings entry named Display, built on DisplayPanel, whose Apply delegates to
 * Global.SM.SetPMCSettings.
 */
namespace BraviVia.PMC.Settings
{
    public class DisplaySetupImpl : SettingsImpl
    {
        public DisplaySetupImpl()
            : base("Display", typeof(DisplayPanel))
        {
        }

        public override void Apply()
        {
            Global.SM.SetPMCSettings();
        }
    }
}


/*
 * Defines a "Data Service" settings entry using DataServicePanel, whose Apply calls
 * Global.SM.SetPMCSettings.
 */
namespace BraviVia.PMC.Settings
{
    public class DataServiceSetupImpl : SettingsImpl
    {
        public DataServiceSetupImpl() :base("Data Service", typeof(DataServicePanel))
        { }

        public override void Apply()
        {
            Global.SM.SetPMCSettings();
        }
    }
}

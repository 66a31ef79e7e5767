/*
 * Holds FM radio player settings, just one language property, and keeps them in step with the
 * global PMC settings: Reset and Restore reload those settings after the base step, while Apply
 * saves them after the base step.
 */
using BraviVia.PMC.Plugins.PVR;

namespace BraviVia.PMC.Plugins.PVR.Configuration
{
    public class PlayerSettingsFMRadio : PvrPropertyList
    {
        public PlayerSettingsFMRadio(PvrComponent pvrComponent)
        {
            Add(new BraviVia.PMC.Plugins.PVR.Properties.LanguageProperty(pvrComponent));
        }

        public override void Reset()
        {
            base.Reset();
            PMCSettingsManager.PmcSettingsManager.GetInstance().GetPMCSettings();
        }

        public override void Restore()
        {
            base.Restore();
            PMCSettingsManager.PmcSettingsManager.GetInstance().GetPMCSettings();
        }

        public override void Apply()
        {
            base.Apply();
            PMCSettingsManager.PmcSettingsManager.GetInstance().SetPMCSettings();
        }
    }
}

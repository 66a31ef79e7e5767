/*
 * Registers the wizard's end page with the title "Wizard End page" and WizardEndPanel as its
 * panel; Apply only calls Global.SM.SetPMCSettings.
 */
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.PMCSettingsManager;

namespace BraviVia.PMC.Settings
{
    /// <summary>
    /// Summary description for WizardEndPageImpl.
    /// </summary>
    public class WizardEndPageImpl : SettingsImpl
    {
        public WizardEndPageImpl() : base("Wizard End page", typeof(WizardEndPanel)) { }

        override public void Apply()
        {
            Global.SM.SetPMCSettings();            
        }

    }
}

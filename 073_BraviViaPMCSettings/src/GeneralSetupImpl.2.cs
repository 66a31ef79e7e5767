namespace BraviVia.PMC.Settings {
    public class GeneralSetupImpl : SettingsImpl {
        public GeneralSetupImpl() : base("General", typeof(GeneralPanel)) {
        }

        /// <summary>
        /// Apply stores nothing itself and passes all the work to Global.SM.SetPMCSettings.
        /// </summary>
        public override void Apply() {
            Global.SM.SetPMCSettings();
        }
    }
}

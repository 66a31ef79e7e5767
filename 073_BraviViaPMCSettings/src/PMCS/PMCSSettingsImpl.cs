namespace BraviVia.PMC.Settings.PMCS {
	public class PMCSSettingsImpl:SettingsImpl {
		/// <summary>
		/// Pairs the "PMCS" settings key with the PMCSPanel type.
		/// </summary>
		public PMCSSettingsImpl() : base("PMCS", typeof(PMCSPanel)) {
		}

		/// <summary>
		/// Saves the settings the page staged.
		/// </summary>
		public override void Apply() {
			Global.SM.SetPMCSettings();
		}
	}
}

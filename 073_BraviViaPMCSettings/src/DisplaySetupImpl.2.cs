using	System.Windows.Forms ;

using	BraviVia.LanguageManager ;

namespace BraviVia.PMC.Settings {
    /// <summary>
	///		Real implementation of display setup
	/// </summary>
    public class DisplaySetupImpl : SettingsImpl {

        /// <summary>
        /// Registers this page under the name "Display" and binds it to DisplayPanel as the control
        /// type shown for it.
        /// </summary>
        public	DisplaySetupImpl() : base( "Display", typeof( DisplayPanel ) ) { }
        /// <summary>
        /// Pushes all cached values at once through the shared settings manager.
        /// </summary>
        public override void	Apply() {
			// all we do is copy our settings (i.e. chached values) to the settings manager
			Global.SM.SetPMCSettings() ;
        }
    }
}

using System.Windows.Forms;
using BraviVia.PMC.Settings.Controls;

namespace BraviVia.PMC.Settings {
	public class RemoteSetupImpl : SettingsImpl {
    #region Constructors
    public RemoteSetupImpl() : base("Remote control", typeof(RemotePanel)) {
    }
    #endregion /// ####################################################

    #region Methods
    /// <summary>
    /// The remote choice is stored at click time, so Apply only calls SetPMCSettings.
    /// </summary>
    public override void Apply () {
      Global.SM.SetPMCSettings();
    }
    #endregion /// ####################################################
  }
}

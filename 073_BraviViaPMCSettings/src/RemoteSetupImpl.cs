using System.Windows.Forms;
using BraviVia.PMC.Settings.Controls;

namespace BraviVia.PMC.Settings {
	public class RemoteSetupImpl : SettingsImpl {
    #region Constructors
    public RemoteSetupImpl() : base("Remote control", typeof(RemotePanel)) {
      _instance = this;
    }

    static RemoteSetupImpl _instance;
    /// <summary>
    /// The page the settings program made (made here if it has none yet), for the wizard end page.
    /// </summary>
    public static RemoteSetupImpl Instance {
      get { return _instance != null ? _instance : new RemoteSetupImpl(); }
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

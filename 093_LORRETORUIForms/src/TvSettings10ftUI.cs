/*
 * TV settings screen. Timeshift and EPG source rows are always present; teletext rows are added
 * only when TvSettingsController.HasTeletext reports support at construction. OK and Cancel
 * follow.
 */
using System.Windows.Forms;

using Elreno.Spezi.Controls;
using BraviVia.Translation;

using LORRETOR.Controller;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Tv;

namespace LORRETOR.UI.Forms
{
    public class TvSettings10ftUI : BaseSettings10ftUI
    {
        private System.ComponentModel.IContainer components = null;

		public TvSettings10ftUI()
		{
			InitializeComponent();

            AddTextControl("TvSettingsTimeshiftStatus", "3");
            AddTextControl("TvSettingsEPGSource", "4");

            AddNavigatorControl(TvSettingsController.TIMESHIFT_ACTIVE, "TimeshiftToggle", "13");
            AddNavigatorControl(TvSettingsController.EPG_SOURCE, "EPGSource", "14");
            
            // Checked once in the constructor, so the teletext rows stay fixed for the life of the
            // form. Label 5 has no navigator, while labels 6 to 8 pair with navigators 16 to 18.
            if (TvSettingsController.HasTeletext())
            {
                AddTextControl("TvSettingsTeletext", "5");
                AddTextControl("TvSettingsHiddenText", "6");
                AddTextControl("TvSettingsAutomaticUpdate", "7");
                AddTextControl("TvSettingsTeletextLevel", "8");

                AddNavigatorControl(TvSettingsController.TELETEXT_HIDDEN_TEXT, "HiddenText", "16");
                AddNavigatorControl(TvSettingsController.TELETEXT_AUTO_UPDATE, "AutoUpdate", "17");
                AddNavigatorControl(TvSettingsController.TELETEXT_LEVEL, "TeletextLevel", "18");                
            }

            // The buttons are added after the optional rows, so they stay last in the work area
            // either way.
            AddOkCancelButtons();
        }

        #region Overrides

	
        protected override BaseSettingsController CreateSettingsController()
        {
            // The base Initialize wires this controller's LabelChanged to the navigators added
            // above.
            return ControllerManager.GetInstance().CreateTvSettingsController();
        }

        #endregion // Overrides

        #region Dispose 

        protected override void Dispose( bool disposing )
		{
            if (disposing && components != null)
            {
				components.Dispose();
            }
            
            base.Dispose( disposing );
		}

        #endregion // Dispose

        #region Private Methods

		private void InitializeComponent()
		{
            panel.SuspendLayout();
            panel.Name = "panel";
            // 
            // TvSettings10ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "TvSettings10ftUI";
            panel.ResumeLayout(false);

        }

        #endregion // Private Methods
	}
}

/*
 * Provides the TV settings form. It is built on BaseSettings10ftUI rather than the media settings
 * base, so it supplies no repeat, shuffle or full-screen keys. The constructor adds caption rows
 * and navigator controls for timeshift, EPG source, EPG enabling, DORDALIN and scheduled
 * recording. It adds three teletext rows only when TvSettingsController.HasTeletext() returns
 * true, and finishes with OK and Cancel buttons. Its controller comes from ControllerManager
 * through CreateSettingsController.
 */
#region Usings

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LORRETOR.Controller;
using LORRETOR.Controller.Settings;
#endregion

namespace LORRETOR.UI.Forms.TenFt
{
    public class TvSettings10ftUI : BaseSettings10ftUI
    {
        #region Variables

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructors

        public TvSettings10ftUI()
        {
            // Designer setup names the panel and sizes the form before any rows are added.
            InitializeComponent();


            //
            // Add TextControls
            //
            this.AddTextControl("TvSettingsTimeshiftStatus", "2");
            
            this.AddTextControl("TvSettingsEPGSource", "3");
            this.AddTextControl("TvSettingsEnableEPG", "4");
            this.AddTextControl("TvSettingsEnableDORDALIN", "5");
            this.AddTextControl("TvSettingsEnableScheduledRecording", "6");
            

            //
            // Add NavigatorControls
            //
            this.AddNavigatorControl(TvSettingsController.TIMESHIFT_ACTIVE, "TimeshiftToggle", "12");
            
            // Navigator controls follow the same order as the caption rows above, using
            // identifiers 12 to 16.
            this.AddNavigatorControl(TvSettingsController.EPG_SOURCE, "EPGSource", "13");
            this.AddNavigatorControl(TvSettingsController.ENABLE_EPG, "EnableEPG", "14");
            this.AddNavigatorControl(TvSettingsController.ENABLE_DORDALIN, "EnableDORDALIN", "15");
            this.AddNavigatorControl(TvSettingsController.ENABLE_SCHEDULED_RECORDING, "EnableScheduledRecording", "16");
            
            // HasTeletext is checked once, during construction, so the teletext rows stay present
            // or absent for the form's lifetime. When present, they take identifiers 7 to 9 and 17
            // to 19, after the fixed rows.
            if (TvSettingsController.HasTeletext())
            {
                this.AddTextControl("TvSettingsHiddenText", "7");
                this.AddTextControl("TvSettingsAutomaticUpdate", "8");
                this.AddTextControl("TvSettingsTeletextLevel", "9");
                this.AddNavigatorControl(TvSettingsController.TELETEXT_HIDDEN_TEXT, "HiddenText", "17");
                this.AddNavigatorControl(TvSettingsController.TELETEXT_AUTO_UPDATE, "AutoUpdate", "18");
                this.AddNavigatorControl(TvSettingsController.TELETEXT_LEVEL, "TeletextLevel", "19");
            }

            // The buttons are added after the optional teletext block, so they come last whether
            // or not it was added.
            this.AddOkCancelButtons();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The base class calls this to obtain a TV settings controller from ControllerManager.
        /// </summary>
        protected override BaseSettingsController CreateSettingsController()
        {
            return ControllerManager.GetInstance().CreateTvSettingsController();
        }

        /// <summary>
        /// Disposes the designer container if one exists, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Methods

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
          this.panel.SuspendLayout();
          this.panel.Name = "panel";
          // 
          // TvSettings10ftUI
          // 
          this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
          this.ClientSize = new System.Drawing.Size(568, 397);
          this.Name = "TvSettings10ftUI";
          this.panel.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}

/*
 * Capture-source settings screen with six labels and six navigators bound to
 * CaptureSettingsController keys, covering TV tuner, composite and S-Video inputs in two sets,
 * followed by OK and Cancel. In each pair the navigator ID is the label ID plus ten.
 */
using System.Windows.Forms;

using Elreno.Spezi.Controls;
using BraviVia.Translation;

using LORRETOR.Controller;
using LORRETOR.Controller.Settings;

namespace LORRETOR.UI.Forms
{
    public class CaptureSettings10ftUI : BaseSettings10ftUI
    {
        private System.ComponentModel.IContainer components = null;

        public CaptureSettings10ftUI()
        {
            InitializeComponent();

            // The base constructor has already created the tables. The order of the calls below
            // sets the work area order, with the buttons last.
            AddTextControl("CaptureTVTuner1", "2");
            AddTextControl("CaptureComposite1", "3");
            AddTextControl("CaptureSVideo1", "4");

            AddTextControl("CaptureTVTuner2", "5");
            AddTextControl("CaptureComposite2", "6");
            AddTextControl("CaptureSVideo2", "7");

            AddNavigatorControl(CaptureSettingsController.TVTUNER1, "TVTuner1", "12");
            AddNavigatorControl(CaptureSettingsController.COMPOSITE1, "Composite1", "13");
            // The SVIDEO1 and SVIDEO2 navigators use their own SVideo1 and SVideo2 control names
            // with their own IDs.
            AddNavigatorControl(CaptureSettingsController.SVIDEO1, "SVideo1", "14");

            AddNavigatorControl(CaptureSettingsController.TVTUNER2, "TVTuner2", "15");
            AddNavigatorControl(CaptureSettingsController.COMPOSITE2, "Composite2", "16");
            AddNavigatorControl(CaptureSettingsController.SVIDEO2, "SVideo2", "17");

            AddOkCancelButtons();
        }

        #region Overrides
        
        /// <summary>
        /// Called by the base Initialize to obtain the controller; the base Uninitialize later
        /// releases it by type.
        /// </summary>
        protected override BaseSettingsController CreateSettingsController()
        {
            return ControllerManager.GetInstance().CreateCaptureSettingsController();
        }	
	
        #endregion // Overrides

        #region Dispose 

        protected override void Dispose( bool disposing )
		{
            // Disposes only this class's own container; the base then disposes the navigators.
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
            panel.Name = "panel";
            // 
            // CaptureSettings10ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "CaptureSettings10ftUI";
        }


        #endregion // Private Methods
	}
}

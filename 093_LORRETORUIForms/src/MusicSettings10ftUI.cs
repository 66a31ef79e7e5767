/*
 * Music settings screen. Visualization, photo slideshow and internet radio rows follow the
 * inherited shuffle, repeat and full-screen rows, and the OK and Cancel buttons come last. The
 * inherited rows are bound to MusicSettingsController keys.
 */
using System.Drawing;
using System.Windows.Forms;

using Elreno.Spezi.Controls;
using BraviVia.Translation;

using LORRETOR.Controller;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Music;

namespace LORRETOR.UI.Forms
{
    public class MusicSettings10ftUI : MediaSettings10ftUI
    {
        private System.ComponentModel.IContainer components = null;

		public MusicSettings10ftUI()
		{
			InitializeComponent();

            // IDs continue after the base's labels 2 to 4 and navigators 12 to 14.
            AddTextControl("MusicSettingsVisualization", "5");
            AddTextControl("MusicSettingsPhotoSlideshow", "6");
            AddTextControl("MusicSettingsInternetRadio", "7");

            AddNavigatorControl(MusicSettingsController.VISUALIZATION, "Visualization", "15");
            AddNavigatorControl(MusicSettingsController.SLIDE_SHOW, "PhotoSlideShow", "16");
            AddNavigatorControl(MusicSettingsController.INTERNET_RADIO, "InternetRadio", "17");

            AddOkCancelButtons();
        }

        #region overrides
        
        protected override string RepeatKey
        {
            // Called from the base constructor, so it returns a controller constant rather than
            // instance data.
            get { return MusicSettingsController.REPEAT;}
        }

        protected override string ShuffleKey
        {
            get { return MusicSettingsController.SHUFFLE; }
        }

        protected override string FullScreenKey
        {
            get { return MusicSettingsController.FULL_SCREEN; }
        }

        protected override BaseSettingsController CreateSettingsController()
        {
            // There is no Initialize override here, so only the base label wiring runs for music
            // settings.
            return ControllerManager.GetInstance().CreateMusicSettingsController();
        }

    
    
        #endregion // Protected Methods
        #region Dispose

        protected override void Dispose( bool disposing )
		{
            // Disposes this class's own container, then hands on to the media and base cleanup.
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
            // MusicSettings10ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "MusicSettings10ftUI";
            panel.ResumeLayout(false);
        }

        #endregion // Private Methods
	}
}

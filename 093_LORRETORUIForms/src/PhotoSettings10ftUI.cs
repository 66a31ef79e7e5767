/*
 * Photo settings screen. It adds caption, transition type, slide duration and background music
 * playlist rows after the inherited shuffle, repeat and full-screen rows, then OK and Cancel. The
 * inherited rows map to PhotoSettingsController keys.
 */
using System.Drawing;
using System.Windows.Forms;

using Elreno.Spezi.Controls;
using BraviVia.Translation;

using LORRETOR.Controller;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Photo;

namespace LORRETOR.UI.Forms
{
    public class PhotoSettings10ftUI : MediaSettings10ftUI
    {
        private System.ComponentModel.IContainer components = null;

        public PhotoSettings10ftUI()
        {
            InitializeComponent();

            // Label IDs 5 to 8 pair with navigator IDs 15 to 18, continuing after the base
            // constructor's 2 to 4 and 12 to 14.
            AddTextControl("PhotoSettingsDisplayCaptions", "5");
            AddTextControl("PhotoSettingsTransitionType", "6");
            AddTextControl("PhotoSettingsSlideDuration", "7");
            AddTextControl("PhotoSettingsPlaylist", "8");

            AddNavigatorControl(PhotoSettingsController.DISPLAY_PHOTOCAPTION, "DisplayCaptions", "15");
            AddNavigatorControl(PhotoSettingsController.TRANSITION_TYPE, "TransitionType", "16");
            AddNavigatorControl(PhotoSettingsController.SLIDESHOW_DURATION, "SlideDuration", "17");
            AddNavigatorControl(PhotoSettingsController.BACKGROUND_MUSIC, "MusicPlaylist", "18");

            AddOkCancelButtons();
        }

        #region Overrides

        protected override string RepeatKey
        {
            // Called from the base constructor before this constructor body, so it returns a
            // constant only.
            get { return PhotoSettingsController.REPEAT;}
        }

        protected override string ShuffleKey
        {
            get { return PhotoSettingsController.SHUFFLE; }
        }

        protected override string FullScreenKey
        {
            get { return PhotoSettingsController.FULL_SCREEN; }
        }

        protected override BaseSettingsController CreateSettingsController()
        {
            // The base Initialize uses this controller for label updates, and Uninitialize
            // releases it.
            return ControllerManager.GetInstance().CreatePhotoSettingsController();
        }

        #endregion // Overrides
        
        #region Dispose 

        protected override void Dispose( bool disposing )
		{
            if (disposing && components != null)
            {
				// Disposes this class's own container before the inherited cleanup runs.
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
            // PhotoSettings10ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "PhotoSettings10ftUI";
            panel.ResumeLayout(false);
        }

        #endregion // Private Methods
	}
}

/*
 * Movie settings screen. It adds audio, subtitle and menu language rows and an aspect ratio row
 * after the inherited shuffle, repeat and full-screen rows, then adds the buttons. The inherited
 * rows map to MovieSettingsController keys. Aspect-ratio changes raised by the controller are
 * forwarded to the docking manager for the main window.
 */
using System;
using System.Windows.Forms;

using Elreno.Spezi.Controls;
using BraviVia.Translation;
using BraviVia.PMC.PMCSettingsManager;

using LORRETOR.Controller.Base;
using LORRETOR.Controller;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Movie;
using LORRETOR.Controller.Browser;

namespace LORRETOR.UI.Forms
{
    public class MovieSettings10ftUI : MediaSettings10ftUI
    {
        private System.ComponentModel.IContainer components = null;

        public MovieSettings10ftUI()
        {
            InitializeComponent();

            // The base constructor has already used label IDs 2 to 4 and navigator IDs 12 to 14,
            // so these continue at 5 and 15.
            AddTextControl("MovieSettingsAudioLanguage", "5");
            AddTextControl("MovieSettingsSubtitleLanguage", "6");
            AddTextControl("MovieSettingsMenuLanguage", "7");
            AddTextControl("MovieSettingsAspectRatio", "8");


            AddNavigatorControl(MovieSettingsController.AUDIOLANG, "AudioLanguage", "15");
            AddNavigatorControl(MovieSettingsController.SUBTITLELANG, "SubtitleLanguage", "16");
            AddNavigatorControl(MovieSettingsController.MENULANG, "MenuLanguage", "17");
            AddNavigatorControl(MovieSettingsController.ASPECT_RATIO, "AspectRatio", "18");

            AddOkCancelButtons();
        }

        #region Overrides

        protected override string RepeatKey
        {
            // Read during the MediaSettings10ftUI constructor, before this constructor's body
            // runs.
            get { return MovieSettingsController.REPEAT;}
        }

        protected override string ShuffleKey
        {
            get { return MovieSettingsController.SHUFFLE; }
        }

        protected override string FullScreenKey
        {
            get { return MovieSettingsController.FULL_SCREEN; }
        }

        protected override BaseSettingsController CreateSettingsController()
        {
            return ControllerManager.GetInstance().CreateMovieSettingsController();
        }
        public override void Initialize()
        {
            // Subscribes after base.Initialize creates the controller; the cast assumes it is a
            // MovieSettingsController.
            base.Initialize();

            (settingsController as MovieSettingsController).AspectRatioChanged += new DoubleHandler(OnMovieSettings10ftUIAspectRatioChanged);
        }

        public override void Uninitialize()
        {
            (settingsController as MovieSettingsController).AspectRatioChanged -= new DoubleHandler(OnMovieSettings10ftUIAspectRatioChanged);
            
            // The handler is removed first because the base then releases the controller.
            base.Uninitialize();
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

        #region EventHandler
        private void OnMovieSettings10ftUIAspectRatioChanged(double aDoubleValue)
        {
            // Applies the ratio to the main form's window handle, not to this form.
            LORRETOR.UI.Docking.DockingManager.GetInstance().SetAspectRatio(PmcForm.MainForm.Handle, aDoubleValue);
        }

        #endregion // EventHandler

        #region Private Methods

		private void InitializeComponent()
		{
            panel.SuspendLayout();
            panel.Name = "panel";
            // 
            // MovieSettings10ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "MovieSettings10ftUI";
            panel.ResumeLayout(false);
        }

        #endregion // Private Methods
	}
}

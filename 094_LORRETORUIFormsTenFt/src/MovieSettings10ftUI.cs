/*
 * Provides the movie settings form on top of MediaSettings10ftUI. The constructor builds four
 * caption rows and four navigator controls tied to MovieSettingsController keys, then adds OK and
 * Cancel buttons. The base class gets its controller from CreateSettingsController and its repeat,
 * shuffle and full-screen keys from the overridden properties. Between Initialize and Uninitialize
 * the form listens for aspect-ratio changes and passes each new ratio to DockingManager for the
 * main form's window handle.
 */
#region Usings

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LORRETOR.Typedefs;
using LORRETOR.Controller;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Movie;
using LORRETOR.Controller.Photo;
using LORRETOR.Controller.Radio;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Tv;
using LORRETOR.UI.Docking;

#endregion

namespace LORRETOR.UI.Forms.TenFt
{
    public class MovieSettings10ftUI : MediaSettings10ftUI
    {
        #region Variables

        /// <summary>
        /// Designer container. It stays null unless something assigns it, and Dispose checks for
        /// that.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructors
        
        public MovieSettings10ftUI()
        {
            InitializeComponent();

            this.AddTextControl("MovieSettingsAudioLanguage", "5");
            this.AddTextControl("MovieSettingsSubtitleLanguage", "6");
            this.AddTextControl("MovieSettingsMenuLanguage", "7");
            this.AddTextControl("MovieSettingsAspectRatio", "8");
            // Each navigator control takes a controller setting key, a name and an identifier.
            // They are listed in the same order as the four caption rows above.
            this.AddNavigatorControl(MovieSettingsController.AUDIOLANG, "AudioLanguage", "15");
            this.AddNavigatorControl(MovieSettingsController.SUBTITLELANG, "SubtitleLanguage", "16");
            this.AddNavigatorControl(MovieSettingsController.MENULANG, "MenuLanguage", "17");
            this.AddNavigatorControl(MovieSettingsController.ASPECT_RATIO, "AspectRatio", "18");
            this.AddOkCancelButtons();
        }

        #endregion

        #region Overrides
        
        public override void Initialize()
        {
          base.Initialize();
          // The handler is attached only after base initialization. Uninitialize must remove it,
          // or the controller keeps a reference to this form after teardown.
          SettingsController.AspectRatioChanged +=new DoubleHandler(OnAspectRatioChanged);
        }

        public override void Uninitialize()
        {
          // A new delegate for the same method and instance compares equal, so this removes the
          // handler added in Initialize. It runs before base.Uninitialize, which reverses the
          // setup order.
          SettingsController.AspectRatioChanged -= new DoubleHandler(OnAspectRatioChanged);
          base.Uninitialize();
        }

        /// <summary>
        /// Hides the base property with a typed view. The as cast yields null if the controller is
        /// not a MovieSettingsController, so CreateSettingsController must return one.
        /// </summary>
        protected MovieSettingsController SettingsController
        {
          get { return base.SettingsController as MovieSettingsController; }
        }

        protected override string RepeatKey
        {
            get { return MovieSettingsController.REPEAT; }
        }

        protected override string ShuffleKey
        {
            get { return MovieSettingsController.SHUFFLE; }
        }

        protected override string FullScreenKey
        {
            get { return MovieSettingsController.FULL_SCREEN; }
        }

        /// <summary>
        /// Factory hook for the base class. The controller is obtained from ControllerManager
        /// rather than built here.
        /// </summary>
        protected override BaseSettingsController CreateSettingsController()
        {
            return ControllerManager.GetInstance().CreateMovieSettingsController();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private void OnAspectRatioChanged(double aDoubleValue, bool realChange)
        {
          // Forwards the ratio unchanged, paired with the main form's window handle.
          DockingManager.GetInstance().SetAspectRatio((PmcForm.MainForm.Handle), aDoubleValue);
        }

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
          // MovieSettings10ftUI
          // 
          this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
          this.ClientSize = new System.Drawing.Size(568, 397);
          this.Name = "MovieSettings10ftUI";
          this.panel.ResumeLayout(false);
        }

        #endregion
        #endregion
    }
}

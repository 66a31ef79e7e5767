/*
 * Provides the music settings form on top of MediaSettings10ftUI. The constructor adds caption
 * rows for visualization, photo slideshow, internet radio and media browsing, each matched by a
 * navigator control bound to a MusicSettingsController key, then OK and Cancel buttons. The base
 * class obtains its controller through CreateSettingsController and reads the repeat, shuffle and
 * full-screen keys from the overrides here.
 */
#region Usings

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BraviVia.Translation;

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
using LORRETOR.UI.Palettes;

#endregion

namespace LORRETOR.UI.Forms.TenFt
{
    public class MusicSettings10ftUI : MediaSettings10ftUI
    {
        #region Variables

        /// <summary>
        /// Designer container. It is null until assigned, and Dispose skips it in that case.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructors


        public MusicSettings10ftUI()
        {
            InitializeComponent();

            this.AddTextControl("MusicSettingsVisualization", "5");
            this.AddTextControl("MusicSettingsPhotoSlideshow", "6");
            this.AddTextControl("MusicSettingsInternetRadio", "7");
            this.AddTextControl("MusicSettingsEnableMedia", "8");
            // Navigator controls bind controller keys to named rows. They are added in the same
            // order as the captions above.
            this.AddNavigatorControl(MusicSettingsController.VISUALIZATION, "Visualization", "15");
            this.AddNavigatorControl(MusicSettingsController.SLIDE_SHOW, "PhotoSlideShow", "16");
            this.AddNavigatorControl(MusicSettingsController.INTERNET_RADIO, "InternetRadio", "17");
            this.AddNavigatorControl(MusicSettingsController.ENABLE_MEDIA_BROWSING, "MediaBrowsing", "18");
            // The buttons are added last, after every setting row.
            this.AddOkCancelButtons();

        }

        #endregion

        #region Overrides

        /// <summary>
        /// The base class reads these three keys for its repeat, shuffle and full-screen options.
        /// Each media form returns its own controller's constants.
        /// </summary>
        protected override string RepeatKey
        {
            get { return MusicSettingsController.REPEAT; }
        }

        protected override string ShuffleKey
        {
            get { return MusicSettingsController.SHUFFLE; }
        }

        protected override string FullScreenKey
        {
            get { return MusicSettingsController.FULL_SCREEN; }
        }

        /// <summary>
        /// The base class calls this to get its controller, which comes from ControllerManager.
        /// </summary>
        protected override BaseSettingsController CreateSettingsController()
        {
            return ControllerManager.GetInstance().CreateMusicSettingsController();
        }

        /// <summary>
        /// When disposing is true, the designer container is released first, then the base form
        /// cleans up its own resources.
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
        // MusicSettings10ftUI
        // 
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.ClientSize = new System.Drawing.Size(568, 397);
        this.Name = "MusicSettings10ftUI";
        this.panel.ResumeLayout(false);

      }
      #endregion
      #endregion
    }
}

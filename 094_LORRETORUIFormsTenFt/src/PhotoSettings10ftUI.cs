/*
 * Provides the photo settings form on top of MediaSettings10ftUI. The constructor adds caption
 * rows for captions, transition type, slide duration and background playlist, each followed in the
 * same order by a navigator control bound to a PhotoSettingsController key, and ends with OK and
 * Cancel buttons. The base class gets its controller through CreateSettingsController and the
 * repeat, shuffle and full-screen keys from the overrides.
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
using LORRETOR.UI.Palettes;
#endregion

namespace LORRETOR.UI.Forms.TenFt
{
    public class PhotoSettings10ftUI : MediaSettings10ftUI
    {
        #region Variables

        /// <summary>
        /// Designer container. It may stay null, and Dispose checks for that before releasing it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructors

        public PhotoSettings10ftUI()
        {
            InitializeComponent();


            this.AddTextControl("PhotoSettingsDisplayCaptions", "5");
            this.AddTextControl("PhotoSettingsTransitionType", "6");
            this.AddTextControl("PhotoSettingsSlideDuration", "7");
            this.AddTextControl("PhotoSettingsPlaylist", "8");
            // The background-music setting is shown under the name MusicPlaylist. The other
            // navigator names match their captions.
            this.AddNavigatorControl(PhotoSettingsController.DISPLAY_PHOTOCAPTION, "DisplayCaptions", "15");
            this.AddNavigatorControl(PhotoSettingsController.TRANSITION_TYPE, "TransitionType", "16");
            this.AddNavigatorControl(PhotoSettingsController.SLIDESHOW_DURATION, "SlideDuration", "17");
            this.AddNavigatorControl(PhotoSettingsController.BACKGROUND_MUSIC, "MusicPlaylist", "18");
            // OK and Cancel are added after all four setting rows.
            this.AddOkCancelButtons();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// These keys let the shared media base handle repeat, shuffle and full-screen using the
        /// photo controller's constants.
        /// </summary>
        protected override string RepeatKey
        {
            get { return PhotoSettingsController.REPEAT; }
        }

        protected override string ShuffleKey
        {
            get { return PhotoSettingsController.SHUFFLE; }
        }

        protected override string FullScreenKey
        {
            get { return PhotoSettingsController.FULL_SCREEN; }
        }

        /// <summary>
        /// Supplies the base class with a photo settings controller from ControllerManager.
        /// </summary>
        protected override BaseSettingsController CreateSettingsController()
        {
            return ControllerManager.GetInstance().CreatePhotoSettingsController();
        }

        /// <summary>
        /// Releases the designer container only on an explicit dispose, then defers to the base
        /// form.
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
        // PhotoSettings10ftUI
        // 
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.ClientSize = new System.Drawing.Size(568, 397);
        this.Name = "PhotoSettings10ftUI";
        this.panel.ResumeLayout(false);

      }
      #endregion

      #endregion
    }
}

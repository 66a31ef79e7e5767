/*
 * A capture settings screen with text/navigator pairs for format, destination, quality and audio
 * profile, plus DVD quality and chapter interval only when
 * CaptureSettingsController.IsD2DAvailable() returns true. A change on the format navigator
 * refreshes the quality list and shows the quality pair only when qualities exist. A change on the
 * quality navigator shows the audio-profile pair only when the quality is DVD. Initialize runs the
 * format handler once so that visibility matches the loaded settings.
 */
namespace LORRETOR.UI.Forms.TenFt
{
    using System.ComponentModel;
    using Elreno.Elrivia.Controls;
    using System.Windows.Forms;
    using LORRETOR.Controller;
    using LORRETOR.Controller.Settings;
    using LORRETOR.Typedefs;
    using Elreno.Spezi.Controls;

    public class CaptureSettings10ftUI : BaseSettings10ftUI
    {
        /// <summary>
        /// These navigator and text fields are kept to subscribe to Navigate and to toggle
        /// visibility; the other rows are not stored.
        /// </summary>
        private GalrozaNavigator formatNavigator;
        private GalrozaNavigator qualityNavigator;
        private GalrozaNavigator audioProfilesNavigator;

        private GalrozaTextControl audioProfilesText;
        private GalrozaTextControl qualityText;

        public CaptureSettings10ftUI() : base()
        {
            InitializeComponent();
            AddTextControl("Format", "2");
            AddTextControl("Destination", "3");
            qualityText = AddTextControl("Quality", "4");
            audioProfilesText = AddTextControl("AudioProfile", "5");
            formatNavigator = AddNavigatorControl(CaptureSettingsController.FORMAT, "Format", "12");
            AddNavigatorControl(CaptureSettingsController.CAPTURE_DESTINATION, "Destination", "13");
            qualityNavigator = AddNavigatorControl(CaptureSettingsController.QUALITY, "Quality", "14");
            audioProfilesNavigator = AddNavigatorControl(CaptureSettingsController.AUDIO_PROFILE, "AudioProfile", "15");

            // The DVD rows are added in the constructor, so availability is checked once per form
            // instance.
            if (CaptureSettingsController.IsD2DAvailable())
            {
                AddTextControl("DirectDVDSettings", "7");
                AddTextControl("DVDQuality", "8");
                AddTextControl("ChapterInterval", "9");
                AddNavigatorControl(CaptureSettingsController.DVD_QUALITY, "DVDQuality", "18");
                AddNavigatorControl(CaptureSettingsController.CHAPTER_INTERVAL, "ChapterInterval", "19");
            }
            AddOkCancelButtons();

            formatNavigator.Navigate += new Elreno.Elrivia.Controls.NavigateHandler(OnFormatChanged);
            qualityNavigator.Navigate += new Elreno.Elrivia.Controls.NavigateHandler(OnQualityChanged);
        }

        public override void Initialize()
        {
            base.Initialize();

            // This runs after base.Initialize has set Initialized, so the quality list is
            // refreshed as well as the visibility.
            OnFormatChanged(this, null);
        }

        private void OnFormatChanged(object sender, object currentObject)
        {
            // The refresh is skipped until base Initialize has created and initialized the
            // controller.
            if (Initialized)
            {
                Controller.RefreshQualitiesNavigator();
            }

            // Controller is null before Initialize and after Uninitialize; in that case visibility
            // is left as it is.
            if (Controller != null)
            {
                bool hasQualities = Controller.HasQualities();
                qualityNavigator.Visible = hasQualities;
                qualityText.Visible = hasQualities;
            }
        }

        private void OnQualityChanged(object sender, object currentObject)
        {
            if (Controller != null)
            {
                // The audio-profile label and navigator are shown only while the current quality
                // is DVD.
                bool isDVD = Controller.IsDVD();
                audioProfilesNavigator.Visible = isDVD;
                audioProfilesText.Visible = isDVD;
            }
        }

        protected override BaseSettingsController CreateSettingsController()
        {
            return ControllerManager.GetInstance().CreateCaptureSettingsController();
        }
        
        protected override void Dispose(bool disposing)
        {
            // The Navigate handlers are removed before base.Dispose disposes the navigators.
            formatNavigator.Navigate -= new Elreno.Elrivia.Controls.NavigateHandler(OnFormatChanged);
            qualityNavigator.Navigate -= new Elreno.Elrivia.Controls.NavigateHandler(OnQualityChanged);
            base.Dispose(disposing);
        }
		
		#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // panel
            // 
            this.panel.Name = "panel";
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "CaptureSettings10ftUI";

        }
		#endregion

        /// <summary>
        /// The base controller cast to the capture type; it is null before Initialize or if the
        /// controller is of another type.
        /// </summary>
        private CaptureSettingsController Controller
        {
            get { return SettingsController as CaptureSettingsController; }
        }
    }
}

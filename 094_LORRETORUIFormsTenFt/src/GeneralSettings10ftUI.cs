/*
 * A general settings screen with seven text/navigator pairs (language, skin, screen saver, auto
 * start, online content, more-info auto hide, deinterlace) and OK/Cancel buttons. After base
 * Initialize creates the controller, the form subscribes to its language, skin and screen-saver
 * change events. Each change is applied to the running application at once: language text and
 * palettes are reloaded, the message box skin directory is repointed, or power management settings
 * are applied again. Uninitialize removes these handlers before the base releases the controller.
 */
namespace LORRETOR.UI.Forms.TenFt
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;
    using BraviVia.Translation;
    using BraviVia.PMC.PMCSettingsManager;
    using LORRETOR.Controller.Settings;
    using LORRETOR.Controller;

    public class GeneralSettings10ftUI : BaseSettings10ftUI
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public GeneralSettings10ftUI() : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            AddTextControl("GenSettingsLanguage", "2");
            AddTextControl("GenSettingsSkin", "3");
            AddTextControl("GenSettingScreenSaver", "4");
            AddTextControl("GenCDDVDAutoStart", "5");
            AddTextControl("GenOnlineContent", "6");
            AddTextControl("GenMoreInfoAutoHide", "7");
            AddTextControl("GenDeinterlace", "8");
            AddNavigatorControl(GeneralSettingsController.LANGUAGE, "Language", "12");
            AddNavigatorControl(GeneralSettingsController.CURRENT_SKIN, "Skin", "13");
            AddNavigatorControl(GeneralSettingsController.DISABLE_SCREEN_SAVER, "ScreenSaver", "14");
            AddNavigatorControl(GeneralSettingsController.AUTO_START, "AutoStart", "15");
            AddNavigatorControl(GeneralSettingsController.ONLINE_CONTENT, "OnlineContent", "16");
            AddNavigatorControl(GeneralSettingsController.MORE_INFO_AUTO_HIDE, "MoreInfoAutoHide", "17");
            AddNavigatorControl(GeneralSettingsController.DEINTERLACE, "Deinterlace", "18");
            AddOkCancelButtons();
        }

        public override void Initialize()
        {
            base.Initialize();

            // This must follow base.Initialize, because SettingsController is null until the base
            // has created the controller.
            SettingsController.LanguageChanged += new EventHandler(OnGeneralSettingsLanguageChanged);
            SettingsController.SkinChanged += new EventHandler(OnGeneralSettingsSkinChanged);
            SettingsController.DisableScreenSaverChanged += new EventHandler(OnGeneralSettingsDisableScreenSaverChanged);
        }

        public override void Uninitialize()
        {
            // This must come before base.Uninitialize, which releases the controller and clears
            // the reference.
            SettingsController.LanguageChanged -= new EventHandler(OnGeneralSettingsLanguageChanged);
            SettingsController.SkinChanged -= new EventHandler(OnGeneralSettingsSkinChanged);
            SettingsController.DisableScreenSaverChanged -= new EventHandler(OnGeneralSettingsDisableScreenSaverChanged);

            base.Uninitialize();
        }

        /// <summary>
        /// Hides the base property with a typed view; it is null if the controller is not a
        /// GeneralSettingsController.
        /// </summary>
        protected GeneralSettingsController SettingsController
        {
            get { return base.SettingsController as GeneralSettingsController; }
        }

        protected override BaseSettingsController CreateSettingsController()
        {
            return ControllerManager.GetInstance().CreateGeneralSettingsController();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Name = "panel";
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "GeneralSettings10ftUI";
            this.panel.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Settings Event Handling
        private void OnGeneralSettingsLanguageChanged(object sender, EventArgs e)
        {
            // The current language is loaded before this form's text is set from it. After that,
            // the palettes and the context menu are rebuilt.
            LocalizationHelper.LoadCurrentLanguage();
            LanguageManager.GetInstance().SetControlText(this);
            LORRETOR.UI.Palettes.PaletteManager.GetInstance().ReinitializePalettes();
            
            // Update context menu
            BraviVia.PMC.UI.Forms.ContextMenuManager.GetInstance().CreateContextMenu();
        }

        private void OnGeneralSettingsSkinChanged(object sender, EventArgs e)
        {
            // Used to clean up the cached resources in some static classes.
            string skinPath = Path.Combine(PmcSettingsManager.GetInstance().GetProperty("General.SkinPath"), PmcSettingsManager.GetInstance().GetProperty("General.CurrentSkin"));
            // The skin folder is General.SkinPath joined with General.CurrentSkin, and the message
            // box skins live in a subfolder named after the MessageBox type's namespace. For
            // example, SkinPath "Skins" and CurrentSkin "Dark" give Skins\Dark\LORRETOR.UI.Forms.
            SkinedMessageBox.SkinDirectory = Path.Combine(skinPath, typeof(LORRETOR.UI.Forms.MessageBox).Namespace);
            LORRETOR.UI.Palettes.PaletteManager.GetInstance().ReinitializePalettes();
        }

        private void OnGeneralSettingsDisableScreenSaverChanged(object sender, EventArgs e)
        {
            // Power management settings are applied again so that the screen-saver choice takes
            // effect right away.
            PowerManagementControl.GetInstance().ApplyPmcSettings();
        }
        #endregion
    }
}

/*
 * General settings screen with eight label and navigator pairs, including language, skin, profile
 * and autostart, plus OK and Cancel. It also listens to two events of GeneralSettingsController. A
 * language change re-texts this form, rebuilds the palettes and repopulates two context menus. A
 * skin change points the message box at the new skin folder and rebuilds the palettes. The
 * controller must be a GeneralSettingsController, since Initialize and Uninitialize cast to it.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

using Elreno.Spezi.Controls;
// using BraviVia.XmlSkinEngine; (no such namespace)
using BraviVia.Translation;
using BraviVia.PMC.PMCSettingsManager;

using LORRETOR.Controller;
using LORRETOR.Controller.Settings;

using LORRETOR.UI.Palettes;

namespace LORRETOR.UI.Forms
{
    public class GeneralSettings10ftUI : BaseSettings10ftUI
    {
        private System.ComponentModel.IContainer components = null;

        public GeneralSettings10ftUI()
        {
            InitializeComponent();

            // Label IDs 2 to 9 pair with navigator IDs 12 to 19, one pair for each general setting
            // in the same order.
            AddTextControl("GenSettingsLanguage", "2");
            AddTextControl("GenSettingsSkin", "3");
            AddTextControl("GenSwitchProfile", "4");
            AddTextControl("GenCDDVDAutoStart", "5");
            AddTextControl("GenOnlineContent", "6");
            AddTextControl("GenMoreInfoAutoHide", "7");
            AddTextControl("GenEnableAudioEffects", "8");
            AddTextControl("GenDeinterlace", "9");


            AddNavigatorControl(GeneralSettingsController.LANGUAGE, "Language", "12");
            AddNavigatorControl(GeneralSettingsController.CURRENT_SKIN, "Skin", "13");
            AddNavigatorControl(GeneralSettingsController.SWITCH_PROFILE, "SwitchProfile", "14");
			AddNavigatorControl(GeneralSettingsController.AUTO_START, "AutoStart", "15");
            AddNavigatorControl(GeneralSettingsController.ONLINE_CONTENT, "OnlineContent", "16");
			AddNavigatorControl(GeneralSettingsController.MORE_INFO_AUTO_HIDE, "MoreInfoAutoHide", "17");
            AddNavigatorControl(GeneralSettingsController.ENABLE_AUDIO_EFFECTS, "EnableAudioEffects", "18");
            AddNavigatorControl(GeneralSettingsController.DEINTERLACE, "Deinterlace", "19");
            
            AddOkCancelButtons();
        }

        #region Overrides
        
        public override void Initialize()
        {
            // The extra events are subscribed after base.Initialize, because that call creates
            // settingsController.
            base.Initialize();

            (settingsController as GeneralSettingsController).LanguageChanged += new EventHandler(OnGeneralSettingsLanguageChanged);
            (settingsController as GeneralSettingsController).SkinChanged += new EventHandler(OnGeneralSettingsSkinChanged);
        }

        public override void Uninitialize()
        {
            (settingsController as GeneralSettingsController).LanguageChanged -= new EventHandler(OnGeneralSettingsLanguageChanged);
            (settingsController as GeneralSettingsController).SkinChanged -= new EventHandler(OnGeneralSettingsSkinChanged);
            
            // The events are removed before base.Uninitialize, which releases the controller to
            // the manager.
            base.Uninitialize();
        }

        protected override BaseSettingsController CreateSettingsController()
        {
            return ControllerManager.GetInstance().CreateGeneralSettingsController();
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

        #region Private Methods

		private void InitializeComponent()
		{
            panel.SuspendLayout();
            panel.Name = "panel";
            // 
            // GeneralSettings10ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "GeneralSettings10ftUI";

            panel.ResumeLayout(false);
        }
        
        private void OnGeneralSettingsLanguageChanged(object sender,EventArgs e)
        {
            // The language is loaded first, so that SetControlText, the palettes and both context
            // menus pick up strings in the new language.
            LocalizationHelper.LoadCurrentLanguage();
            LanguageManager.GetInstance().SetControlText(this);

            PaletteManager.GetInstance().ReinitializePalettes();
            BrowseMediaHandler.GetInstance().RePopulateContextMenu();
            DefaultContextMenuManager.GetInstance().RePopulateContextMenu();
        }

        private void OnGeneralSettingsSkinChanged(object sender,EventArgs e)
        {
            // The folder is General.SkinPath joined with General.CurrentSkin, both read fresh at
            // event time. For example, a path P and a skin S give P\S.
            string skinRoot = System.IO.Path.Combine(PmcSettingsManager.GetInstance().GetProperty("General.SkinPath"), PmcSettingsManager.GetInstance().GetProperty("General.CurrentSkin"));

            SkinedMessageBox.SkinDirectory = skinRoot;
            // The palettes are rebuilt after the message box directory is updated, so both follow
            // the newly selected skin.
            PaletteManager.GetInstance().ReinitializePalettes();
        }

        #endregion // Private Methods
	}
}

/*
 * Builds the controller for general preferences. The constructor registers one KeyValueList per
 * config property, the user cycles through each list using the base class, and SaveSettings writes
 * back only the settings whose selection moved. Three of these settings have events that fire
 * after their value is written, so listeners can react to a new language, skin or screen-saver
 * choice. The base SaveSettings then flushes the whole set to disk.
 */
using System;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.Controller.Settings
{
	/// <summary>
	/// Summary description for GeneralSettingsController.
	/// </summary>
	public class GeneralSettingsController : BaseSettingsController 
	{
		
		#region Events

		/// <summary>
		/// Each of these fires only from SaveSettings, and only when the matching setting was
		/// written because its selection differs from the one loaded.
		/// </summary>
		public event EventHandler LanguageChanged;
		public event EventHandler SkinChanged;
		public event EventHandler DisableScreenSaverChanged;

		#endregion

		#region Variables
        /// <summary>
        /// Each name is both the key in the settings table and the config property written on save,
        /// so renaming a constant changes where the value is stored.
        /// </summary>
        public static readonly string LANGUAGE = "General.Language";
        public static readonly string CURRENT_SKIN = "General.CurrentSkin";
		public static readonly string AUTO_START = "General.AutoPlay";
        public static readonly string ONLINE_CONTENT = "General.OnLineContent";
        public static readonly string MORE_INFO_AUTO_HIDE = "General.MoreInfoAutoHide";
        public static readonly string ENABLE_AUDIO_EFFECTS = "General.AudioEffect";
		public static readonly string DEINTERLACE = "Video.Display.Deinterlace";
        public static readonly string DISABLE_SCREEN_SAVER = "General.DisableSaver";
		#endregion
		#region Public Methods

		/// <summary>
		/// This is the constructor of the General Settings 
		/// </summary>
		public GeneralSettingsController() 
		{ 
			AddSettings(LANGUAGE, SettingsFactory.CreateLanguageList(LANGUAGE));
			AddSettings(CURRENT_SKIN,SettingsFactory.CreateThemeList(CURRENT_SKIN));
			AddSettings(AUTO_START,SettingsFactory.CreateEnabledDisabledList(AUTO_START));
			AddSettings(ONLINE_CONTENT,SettingsFactory.CreateEnabledDisabledList(ONLINE_CONTENT));
            AddSettings(MORE_INFO_AUTO_HIDE, SettingsFactory.CreateYesNoList(MORE_INFO_AUTO_HIDE));
            AddSettings(ENABLE_AUDIO_EFFECTS, SettingsFactory.CreateEnabledDisabledList(ENABLE_AUDIO_EFFECTS));
			AddSettings(DEINTERLACE, SettingsFactory.CreateEnabledDisabledDeinterlaceList(DEINTERLACE));
            AddSettings(DISABLE_SCREEN_SAVER, SettingsFactory.CreateYesNoList(DISABLE_SCREEN_SAVER));
		}

		#endregion

		#region Overriden Methods

		/// <summary>
		/// Saves the General Settings in the settings manager. 
		/// </summary>
		public override void  SaveSettings()
		{
			// SaveSettingValue runs before the subscriber check, so the value is written even when
			// nobody listens to the event.
			if (this.SaveSettingValue(LANGUAGE) && LanguageChanged != null)
				LanguageChanged(this, new EventArgs()); 
				

			if (this.SaveSettingValue(CURRENT_SKIN) && SkinChanged != null)
				SkinChanged(this, new EventArgs());

			this.SaveSettingValue(AUTO_START);
			this.SaveSettingValue(ONLINE_CONTENT);
            this.SaveSettingValue(MORE_INFO_AUTO_HIDE);
            this.SaveSettingValue(ENABLE_AUDIO_EFFECTS);
			this.SaveSettingValue(DEINTERLACE);

			if (this.SaveSettingValue(DISABLE_SCREEN_SAVER) && DisableScreenSaverChanged != null) 
				DisableScreenSaverChanged(this, EventArgs.Empty);

			base.SaveSettings();
		}

		#endregion
	}
}

/*
 * Builds the TV settings page as keyed option lists and writes each one back on save. The
 * constructor registers a list from SettingsFactory under each key, adding the three teletext
 * lists only when TeletextFacade reports a decoder at that moment; SaveSettings then saves every
 * key by name before the base class finishes saving.
 */
using LORRETOR.PVR.Facade;

namespace LORRETOR.Controller.Settings
{
	/// <summary>
	/// Settings of the TV page: timeshift, guide source, what is enabled and, with a teletext
	/// decoder, the teletext options.
	/// </summary>
	public class TvSettingsController : BaseSettingsController
	{
		#region Variables
		/// <summary>
		/// These strings are both the registration keys here and the names the values are saved
		/// under, so changing one changes which stored setting it reads and writes.
		/// </summary>
		public static readonly string TIMESHIFT_ACTIVE = "Timeshift.Enable";
		public static readonly string EPG_SOURCE = "General.EPGSource";
		public static readonly string ENABLE_EPG = "Enable.Epg";
		public static readonly string ENABLE_DORDALIN = "Enable.DORDALIN";
		public static readonly string ENABLE_SCHEDULED_RECORDING = "Enable.ScheduleRecording";
		public static readonly string TELETEXT_HIDDEN_TEXT = "Teletext.ShowHiddenText";
		public static readonly string TELETEXT_AUTO_UPDATE = "Teletext.EnableAutoUpdate";
		public static readonly string TELETEXT_LEVEL = "Teletext.Level";
		#endregion

		public TvSettingsController()
		{
			this.AddSettings(TIMESHIFT_ACTIVE, SettingsFactory.CreateOnOffList(TIMESHIFT_ACTIVE));
			this.AddSettings(EPG_SOURCE, SettingsFactory.CreateEpgSourceList(EPG_SOURCE));
			this.AddSettings(ENABLE_EPG, SettingsFactory.CreateYesNoList(ENABLE_EPG));
			this.AddSettings(ENABLE_DORDALIN, SettingsFactory.CreateYesNoList(ENABLE_DORDALIN));
			this.AddSettings(ENABLE_SCHEDULED_RECORDING, SettingsFactory.CreateYesNoList(ENABLE_SCHEDULED_RECORDING));
			if (HasTeletext())
			{
				this.AddSettings(TELETEXT_HIDDEN_TEXT, SettingsFactory.CreateOnOffList(TELETEXT_HIDDEN_TEXT));
				this.AddSettings(TELETEXT_AUTO_UPDATE, SettingsFactory.CreateOnOffList(TELETEXT_AUTO_UPDATE));
				this.AddSettings(TELETEXT_LEVEL, SettingsFactory.CreateTeletextLevelList(TELETEXT_LEVEL));
			}
		}

		/// <summary>
		/// The teletext rows are shown only when a teletext decoder serves this country.
		/// </summary>
		public static bool HasTeletext()
		{
			return TeletextFacade.HasTeletext();
		}

		public override void SaveSettings()
		{
			// All eight keys are passed whether or not the teletext lists were added, and
			// base.SaveSettings runs last.
			this.SaveSettingValue(TIMESHIFT_ACTIVE);
			this.SaveSettingValue(EPG_SOURCE);
			this.SaveSettingValue(ENABLE_EPG);
			this.SaveSettingValue(ENABLE_DORDALIN);
			this.SaveSettingValue(ENABLE_SCHEDULED_RECORDING);
			this.SaveSettingValue(TELETEXT_HIDDEN_TEXT);
			this.SaveSettingValue(TELETEXT_AUTO_UPDATE);
			this.SaveSettingValue(TELETEXT_LEVEL);
			base.SaveSettings();
		}
	}
}

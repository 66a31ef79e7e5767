/*
 * Adds music visualization, internet radio, photo slideshow and media-browsing choices to the
 * shared media settings. It saves each changed setting, then passes the stored media-browsing flag
 * to a ServicesConfig before the base classes save and flush.
 */
using BraviVia.PMC.Services.Config;
using BraviVia.PMC.PMCSettingsManager;


namespace LORRETOR.Controller.Settings
{
	/// <summary>
	/// Summary description for MusicSettingsController.
	/// </summary>
	public class MusicSettingsController : MediaSettingsController 
	{
		#region Variables
        public static readonly string VISUALIZATION = "Music.Visualization";
        public static readonly string INTERNET_RADIO = "Music.InternetRadio";
        public static readonly string SLIDE_SHOW = "Music.PhotoSlideshow";
        public static readonly string REPEAT = "Music.Repeat";
        public static readonly string SHUFFLE = "Music.Shuffle";
        public static readonly string FULL_SCREEN = "Music.StartFullSize";
		public static readonly string ENABLE_MEDIA_BROWSING = "Enable.Media";
		#endregion
		
		#region Public Methods

		/// <summary>
		/// The base constructor adds the repeat, shuffle and full-screen lists. "Music.LastDir"
		/// gets no list and is read and set directly through the settings manager.
		/// </summary>
		public MusicSettingsController() : base(REPEAT, SHUFFLE, "Music.LastDir", FULL_SCREEN)
		{
			this.AddSettings(VISUALIZATION, SettingsFactory.CreateMovieList(VISUALIZATION));
			this.AddSettings(INTERNET_RADIO, SettingsFactory.CreateEnabledDisabledList(INTERNET_RADIO));
			this.AddSettings(SLIDE_SHOW,SettingsFactory.CreateSlideShowList(SLIDE_SHOW));
			this.AddSettings(ENABLE_MEDIA_BROWSING, SettingsFactory.CreateYesNoList(ENABLE_MEDIA_BROWSING));
		}
		
		#endregion
		#region Overriden Methods

		/// <summary>
		/// Saves the Setting valuyes into the config file
		/// </summary>
		public override void SaveSettings()
		{
			//Save the settings.
			base.SaveSettingValue(VISUALIZATION);
			base.SaveSettingValue(INTERNET_RADIO);
			this.SaveSettingValue(SLIDE_SHOW);
			this.SaveSettingValue(ENABLE_MEDIA_BROWSING);

			ServicesConfig config = new ServicesConfig();
			// ENABLE_MEDIA_BROWSING holds this same "Enable.Media" name, so this line reads back
			// the value saved just above, with true as the default. Moving it before that save
			// would pass the old value.
			config.MediaEnabled  = PmcSettingsManager.GetInstance().GetPropertyAsBool("Enable.Media", true);

			//Save the base stuff
			base.SaveSettings();
		}
		#endregion
	}
}

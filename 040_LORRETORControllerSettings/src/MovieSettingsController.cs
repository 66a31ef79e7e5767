/*
 * Extends the media controller with movie language and aspect-ratio choices. SaveSettings writes
 * these first, then lets the base classes write repeat, shuffle, full-screen and last-directory
 * and flush everything to disk.
 */
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Settings
{
	/// <summary>
	/// Summary description for MovieSettingsController.
	/// </summary>
	public class MovieSettingsController : MediaSettingsController 
	{
		#region Events
		public event DoubleHandler AspectRatioChanged;
		#endregion

		#region Variables
        /// <summary>
        /// These names serve both as keys in the settings table and as the config property names
        /// written on save.
        /// </summary>
        public static readonly string AUDIOLANG = "Movie.AudioLanguage";
        public static readonly string SUBTITLELANG = "Movie.SubtitleLanguage";
        public static readonly string MENULANG = "Movie.MenuLanguage";
        public static readonly string ASPECT_RATIO = "Video.Display.AspectRatio";
        public static readonly string REPEAT = "Movie.Repeat";
        public static readonly string SHUFFLE = "Movie.Shuffle";
		public static readonly string FULL_SCREEN = "Movie.StartFullSize";
		#endregion
		#region Public Methods

		/// <summary>
		/// The base constructor registers the repeat, shuffle and full-screen lists before the four
		/// lists added here.
		/// </summary>
		public MovieSettingsController() : base(REPEAT, SHUFFLE, "Movie.LastDir", FULL_SCREEN)
		{

			this.AddSettings(AUDIOLANG, SettingsFactory.CreateLanguageList(AUDIOLANG));
			this.AddSettings(SUBTITLELANG, SettingsFactory.CreateLanguageList(SUBTITLELANG));
			this.AddSettings(MENULANG, SettingsFactory.CreateLanguageList(MENULANG));
			this.AddSettings(ASPECT_RATIO, SettingsFactory.CreateAspectRatioList());
		}
	
		#endregion

		#region Overridden Methods
		
		/// <summary>
		/// Saves the Setting valuyes into the config file
		/// </summary>
		public override void SaveSettings()
		{

			//Save the settings.
			this.SaveSettingValue(AUDIOLANG);
			this.SaveSettingValue(SUBTITLELANG);
			this.SaveSettingValue(MENULANG);

			// This fires only if the selection changed. The ratio is read back from the property
			// just written, with 1.33 passed as the default.
			if (this.SaveSettingValue(ASPECT_RATIO) && AspectRatioChanged != null)
				AspectRatioChanged(PmcSettingsManager.GetInstance().GetPropertyAsDouble(ASPECT_RATIO, 1.33), true);

			//Save the base stuff
			base.SaveSettings();
		}

		#endregion
	}
}

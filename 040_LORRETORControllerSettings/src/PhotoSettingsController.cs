using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.Controller.Settings
{
	/// <summary>
	/// Summary description for PhotoSettingsController.
	/// </summary>
	public class PhotoSettingsController : MediaSettingsController 
	{
		#region Variables
        public static readonly string DISPLAY_PHOTOCAPTION = "Photo.DisplayCaption";
        public static readonly string TRANSITION_TYPE = "Photo.TransitionType";
        public static readonly string SLIDESHOW_DURATION = "Photo.Duration";
        public static readonly string BACKGROUND_MUSIC = "Photo.MusicPlaylist";
        public static readonly string REPEAT = "Photo.Repeat";
        public static readonly string SHUFFLE = "Photo.Shuffle";
        public static readonly string THUMBNAIL = "Photo.Thumbnail";
		public static readonly string FULL_SCREEN = "Photo.Display.StartFullSize";
		#endregion
		#region Public Methods
		public PhotoSettingsController() : base(REPEAT, SHUFFLE, "Photo.LastDir", FULL_SCREEN)
		{

			this.AddSettings(DISPLAY_PHOTOCAPTION, SettingsFactory.CreateYesNoList(DISPLAY_PHOTOCAPTION));
			this.AddSettings(SLIDESHOW_DURATION, SettingsFactory.CreatePhotoSlideDurationList(SLIDESHOW_DURATION));
			this.AddSettings(TRANSITION_TYPE, SettingsFactory.CreatePhotoTransitionTypeList(TRANSITION_TYPE));
            this.AddSettings(BACKGROUND_MUSIC, SettingsFactory.CreateBackgroundMusicList(BACKGROUND_MUSIC));
		}
		
		/// <summary>
		/// property to determine whether hten Thumbnail view is chosen or not.
		/// </summary>
		public bool Thumbnail
		{
			get
			{
				return this.GetSettingValueAsBool(THUMBNAIL);
			}
			set
			{
				// The thumbnail flag goes straight to the store as "True" or "False", with no list
				// and no label event.
				this.SetSettingValue(THUMBNAIL, value.ToString());
			}
		}
		#endregion

		#region Overriden Methods
		
		/// <summary>
		/// Saves the Setting valuyes into the config file
		/// </summary>
		public override void SaveSettings()
		{
			//Save the settings.
			SaveSettingValue(DISPLAY_PHOTOCAPTION);
			SaveSettingValue(TRANSITION_TYPE);
			SaveSettingValue(SLIDESHOW_DURATION);
            SaveSettingValue(BACKGROUND_MUSIC);

			// This only reads the value. The flag is already stored by its setter.
			this.Thumbnail.ToString();

			//Save the base stuff
			base.SaveSettings();
		}



		/// <summary>
		/// Toggles whether the photo is in thumbnail view or not. <br></br>
		/// side-effect: Changes the state of repository when called.<br></br>
		/// true when photo is thuumbnail view<br></br>
		/// false when photo is filmstrip? view<br></br>
		/// </summary>
		/// <returns>the new state of the thumbnail setting</returns>
		public bool SwitchThumbnail()
		{
			// Every toggle writes to the store immediately, before SaveSettings runs.
			this.Thumbnail = !this.Thumbnail;

			//returrn the state of thumbnail.
			return this.Thumbnail;
		}

		#endregion
	}
}

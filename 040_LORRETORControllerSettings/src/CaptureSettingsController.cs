using System;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Base;
using LORRETOR.Typedefs;
using BraviVia.PMC.Base.MediaItems;
using System.Collections;
using BraviVia.PMC.Licensing;

namespace LORRETOR.Controller.Settings
{
	/// <summary>
	/// This is the Class that controls the Capture Settings
	/// </summary>
	public class CaptureSettingsController : BaseSettingsController 
	{

		#region Variables

	    public static readonly string FORMAT = "Capture.Format";
		public static readonly string QUALITY = "Capture.Quality";
		public static readonly string AUDIO_PROFILE = "Audio.TVCapture.Profile";
		public static readonly string DVD_QUALITY = "General.DVDBurner.Quality";
        public static readonly string CHAPTER_INTERVAL = "General.DVDBurner.Chapter";
        public static readonly string CAPTURE_RECOMPRESS = "Capture.Recompress";
        public static readonly string CAPTURE_DESTINATION = "Capture.HDDDestination";

        private KeyValueList qualitiesList;
        private KeyValueList formatsList;
		#endregion

		#region Public

		/// <summary>
		/// This is the constructor for the CaptureSettingsController
		/// </summary>
	    public CaptureSettingsController()
		{
            // The format list is kept in a field because the quality list is built from its
            // current key.
            this.formatsList = SettingsFactory.CreateCaptureFormatList(FORMAT);
            this.AddSettings(FORMAT, this.formatsList);
            // The audio choices offered depend on whether a tuner plugin is installed.
            this.AddSettings(AUDIO_PROFILE, SettingsFactory.CreateAudioFormatList(AUDIO_PROFILE, this.HasDigitalPlayer()));
			this.AddSettings(DVD_QUALITY, SettingsFactory.CreateDVDQualitiesList(DVD_QUALITY));
			this.AddSettings(CHAPTER_INTERVAL, SettingsFactory.CreateChapterIntervalList(CHAPTER_INTERVAL));
			this.AddSettings(CAPTURE_RECOMPRESS, SettingsFactory.CreateYesNoList(CAPTURE_RECOMPRESS));
			this.AddSettings(CAPTURE_DESTINATION, SettingsFactory.CreateCaptureDestinationsList(CAPTURE_DESTINATION));
			this.RefreshQualitiesNavigator();
		}
		

		/// <summary>
		/// This method Refreshes the Qualities Navigator to display a list of Qualities valid for the 
		/// chosen codec
		/// </summary>
		public void RefreshQualitiesNavigator()
		{
            // The quality list is rebuilt for the current format key, and its starting position
            // comes from the new list, not the old one.
            this.qualitiesList = SettingsFactory.CreateCaptureQualitiesList(QUALITY, formatsList.Key);
			this.AddSettings(QUALITY, qualitiesList);
			// Listeners are told straight away so the quality label matches the new format.
			this.InvokeLabelChangedEvent(QUALITY, qualitiesList.Value);
		}
		
		/// <summary>
		/// Method to return whether the record quality is DVD or not
		/// </summary>
		/// <returns>true if DVD Format is Chosen</returns>
		public bool IsDVD()
		{
			KeyValueList captureSettings = GetSettings(QUALITY);
			return (captureSettings.Key == RecordingQuality.DVD_LONG.ToString() || 
				captureSettings.Key == RecordingQuality.DVD.ToString());
		}

		/// <summary>
		/// Method to return whether there are valid Qualities for the chosen codec
		/// </summary>
		/// <returns>true if at least one quality is valid</returns>
		public bool HasQualities()
		{
			if (this.qualitiesList == null)
			{
				return false;
			}
			return (this.qualitiesList.Count > 0);
		}

		public static bool IsD2DAvailable()
        {
            return License.GetLicense().IsD2DAvailable();
        }
		#endregion
		

		#region Overriden Methods

		/// <summary>
		/// Saves the Setting valuyes into the config file
		/// </summary>
		public override void SaveSettings()
		{
            SaveCapSettingValue(FORMAT);
            // When no quality fits the format, Automatic is stored in place of an empty key.
            if (qualitiesList.Count == 0)
            {
                PmcSettingsManager.Instance.SetProperty(QUALITY, Typedefs.LORRETORRecordingQuality.Auto.ToString());
            }
            else
            {
                // The quality is always written because a rebuilt list may keep the same index
                // while pointing at a different key.
                ForceSaveCapSettingValue(QUALITY);
            }
			SaveCapSettingValue(AUDIO_PROFILE);
			SaveCapSettingValue(DVD_QUALITY);
			SaveCapSettingValue(CHAPTER_INTERVAL);
			SaveCapSettingValue(CAPTURE_RECOMPRESS);
			SaveCapSettingValue(CAPTURE_DESTINATION);

			// Also, set the property that controls the Menu opening state in the Capture Process
			PmcSettingsManager.GetInstance().SetPropertyAsBool("General.DVDBurner.Menus", (GetSettings(CHAPTER_INTERVAL).Key != SettingsFactory.NO_CHAPTERS_INTERVAL));

			//Finally, save the settings to the disk
			base.SaveSettings();
		}

		bool HasDigitalPlayer()
		{
            // A tuner name containing either tuner marker, in any case, counts as a digital
            // player.
            ArrayList list = PluginManager.Instance.FindComponents(typeof(IChannelFinder));
			if (list == null || list.Count == 0) return false;
			foreach(IChannelFinder plugin in list)
			{
				if (plugin.Name.ToLower().IndexOf("dvbttuner") >= 0 ||
                    plugin.Name.ToLower().IndexOf("dvbstuner") >= 0)
					return true;
			}
			return false;
		}

		#endregion

	}
}

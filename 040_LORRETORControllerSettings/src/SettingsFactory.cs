using System;
using System.Collections;
using System.IO;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Licensing;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.Translation;

namespace LORRETOR.Controller.Settings
{
	/// <summary>
	/// Builds the choice lists of the settings pages: each key is what the store keeps, each value
	/// the translated label; the list starts at the key the store holds now.
	/// </summary>
	public class SettingsFactory
	{
		public static readonly string NO_CHAPTERS_INTERVAL = "0";

		// The members of the slide transition enum, in order: the index is what Photo.TransitionType stores.
		private static readonly string[] transitions = { "Cut", "CrossDissolve", "Push", "WipeUp", "WipeDown", "CloseVertical", "OpenVertical", "Random" };

		public static KeyValueList CreateYesNoList(string aKey) { return CreateBoolList(aKey, "LBL_YES", "LBL_NO"); }
		public static KeyValueList CreateOnOffList(string aKey) { return CreateBoolList(aKey, "LBL_ON", "LBL_OFF"); }
		public static KeyValueList CreateEnabledDisabledList(string aKey) { return CreateBoolList(aKey, "LBL_ENABLED", "LBL_DISABLED"); }
		public static KeyValueList CreateCaptureDestinationsList(string aKey) { return CreateBoolList(aKey, "LBL_HARD_DISK", "LBL_DVD_RECORDER"); }

		/// <summary>
		/// Video.Display.Deinterlace: "2" deinterlaces, "0" keeps both fields.
		/// </summary>
		public static KeyValueList CreateEnabledDisabledDeinterlaceList(string aKey)
		{
			return Select(aKey, new string[] { "2", "0" }, new string[] { Label("LBL_ENABLED"), Label("LBL_DISABLED") });
		}

		public static KeyValueList CreateLanguageList(string aKey)
		{
			return FromLabeledItems(aKey, ResourceManager.EnumerateLanguages("SettingsStringTable"));
		}

		/// <summary>
		/// The display's supported ratios, for Video.Display.AspectRatio.
		/// </summary>
		public static KeyValueList CreateAspectRatioList()
		{
			return FromLabeledItems("Video.Display.AspectRatio", ResourceManager.EnumerateAspectRatios());
		}

		/// <summary>
		/// One entry per skin folder under General.SkinPath.
		/// </summary>
		public static KeyValueList CreateThemeList(string aKey)
		{
			ArrayList names = new ArrayList();
			string skinPath = PmcSettingsManager.GetInstance().GetProperty("General.SkinPath");
			if (skinPath != null && Directory.Exists(skinPath))
				foreach (string dir in Directory.GetDirectories(skinPath))
					names.Add(Path.GetFileName(dir));
			string[] keys = (string[])names.ToArray(typeof(string));
			return Select(aKey, keys, keys);
		}

		public static KeyValueList CreateMovieList(string aKey) { return CreatePlaylistList(aKey, MediaItemType.VideoPlaylist); }
		public static KeyValueList CreateSlideShowList(string aKey) { return CreatePlaylistList(aKey, MediaItemType.ImagePlaylist); }
		public static KeyValueList CreateBackgroundMusicList(string aKey) { return CreatePlaylistList(aKey, MediaItemType.AudioPlaylist); }

		public static KeyValueList CreatePhotoSlideDurationList(string aKey)
		{
			string[] seconds = { "3", "5", "10", "15", "20", "30" };
			string[] labels = new string[seconds.Length];
			for (int i = 0; i < seconds.Length; i++)
				labels[i] = seconds[i] + " " + Label("LBL_SECONDS");
			return Select(aKey, seconds, labels);
		}

		public static KeyValueList CreatePhotoTransitionTypeList(string aKey)
		{
			string[] keys = new string[transitions.Length];
			string[] labels = new string[transitions.Length];
			for (int i = 0; i < transitions.Length; i++)
			{
				keys[i] = i.ToString();
				labels[i] = Label(transitions[i]);
			}
			return Select(aKey, keys, labels);
		}

		/// <summary>
		/// The recording formats the licence allows.
		/// </summary>
		public static KeyValueList CreateCaptureFormatList(string aKey)
		{
			ArrayList formats = new ArrayList();
			if (License.GetLicense().IsMPEG2Available()) formats.Add("MPEG2");
			if (License.GetLicense().IsMPEG4Available()) formats.Add("MPEG4");
			if (License.GetLicense().IsDivXAvailable()) formats.Add("DivX");
			string[] keys = (string[])formats.ToArray(typeof(string));
			return Select(aKey, keys, keys);
		}

		/// <summary>
		/// The qualities of a format: disc qualities for MPEG2, device profiles for the others.
		/// </summary>
		public static KeyValueList CreateCaptureQualitiesList(string aKey, string aFormat)
		{
			RecordingQuality[] qualities;
			if (aFormat == "MPEG2")
				qualities = new RecordingQuality[] { RecordingQuality.DVD, RecordingQuality.DVD_LONG, RecordingQuality.SVCD, RecordingQuality.VCD };
			else if (aFormat == null || aFormat == string.Empty)
				qualities = new RecordingQuality[0];
			else
				qualities = new RecordingQuality[] { RecordingQuality.HomeTheater, RecordingQuality.BestQuality, RecordingQuality.Normal, RecordingQuality.LongPlay, RecordingQuality.Portable, RecordingQuality.Handheld };
			return FromEnum(aKey, qualities);
		}

		public static KeyValueList CreateDVDQualitiesList(string aKey)
		{
			return FromEnum(aKey, Enum.GetValues(typeof(DVDQuality)));
		}

		/// <summary>
		/// Dolby choices only as licensed; 5.1 only with a digital tuner.
		/// </summary>
		public static KeyValueList CreateAudioFormatList(string aKey, bool hasDigitalPlayer)
		{
			ArrayList profiles = new ArrayList();
			profiles.Add(AudioProfiles.MPA);
			if (License.GetLicense().IsDolby2Available()) profiles.Add(AudioProfiles.Dolby2Channel);
			if (hasDigitalPlayer && License.GetLicense().IsDolby51Available()) profiles.Add(AudioProfiles.Dolby51Channel);
			return FromEnum(aKey, profiles);
		}

		/// <summary>
		/// Minutes between chapters; NO_CHAPTERS_INTERVAL makes a disc without menus.
		/// </summary>
		public static KeyValueList CreateChapterIntervalList(string aKey)
		{
			string[] minutes = { NO_CHAPTERS_INTERVAL, "5", "10", "15", "30" };
			string[] labels = new string[minutes.Length];
			labels[0] = Label("LBL_NONE");
			for (int i = 1; i < minutes.Length; i++)
				labels[i] = minutes[i] + " " + Label("LBL_MINUTES");
			return Select(aKey, minutes, labels);
		}

		public static KeyValueList CreateEpgSourceList(string aKey)
		{
			return FromEnum(aKey, Enum.GetValues(typeof(EPGSource)));
		}

		public static KeyValueList CreateTeletextLevelList(string aKey)
		{
			string[] levels = { "1.0", "1.5", "2.5" };
			return Select(aKey, levels, levels);
		}

		#region Helpers

		private static KeyValueList CreateBoolList(string aKey, string aTrueLabel, string aFalseLabel)
		{
			KeyValueList list = Select(null, new string[] { bool.TrueString, bool.FalseString }, new string[] { Label(aTrueLabel), Label(aFalseLabel) });
			list.IsCaseSensitive = false;
			list.Key = PmcSettingsManager.GetInstance().GetPropertyAsBool(aKey, false).ToString();
			return list;
		}

		/// <summary>
		/// "none" (stored empty) and the names of the playlists of that kind in the media database.
		/// </summary>
		private static KeyValueList CreatePlaylistList(string aKey, MediaItemType aType)
		{
			ArrayList names = new ArrayList();
			names.Add(string.Empty);
			IQueryResult result = new BaseMediaItemQuery(string.Empty, aType).Execute();
			if (result != null)
				foreach (object item in result.Items)
					if (item is Playlist)
						names.Add(((Playlist)item).Name);
			string[] keys = (string[])names.ToArray(typeof(string));
			string[] labels = (string[])keys.Clone();
			labels[0] = Label("LBL_NONE");
			return Select(aKey, keys, labels);
		}

		private static KeyValueList FromLabeledItems(string aKey, ArrayList anItems)
		{
			KeyValueList list = new KeyValueList();
			foreach (LabeledListItem item in anItems)
				list.Add(item.ID, item.Label);
			list.Key = PmcSettingsManager.GetInstance().GetProperty(aKey);
			return list;
		}

		private static KeyValueList FromEnum(string aKey, IEnumerable aValues)
		{
			ArrayList keys = new ArrayList();
			ArrayList labels = new ArrayList();
			foreach (object value in aValues)
			{
				keys.Add(value.ToString());
				labels.Add(Label(value.ToString()));
			}
			return Select(aKey, (string[])keys.ToArray(typeof(string)), (string[])labels.ToArray(typeof(string)));
		}

		/// <summary>
		/// Fills the pairs and, for a setting key, starts at the value the store holds.
		/// </summary>
		private static KeyValueList Select(string aKey, string[] keys, string[] labels)
		{
			KeyValueList list = new KeyValueList();
			for (int i = 0; i < keys.Length; i++)
				list.Add(keys[i], labels[i]);
			if (aKey != null)
				list.Key = PmcSettingsManager.GetInstance().GetProperty(aKey);
			return list;
		}

		/// <summary>
		/// The translated text, or the id itself when the string table has none.
		/// </summary>
		private static string Label(string anId)
		{
			string text = LanguageManager.GetInstance().GetString(anId);
			return (text == null || text == string.Empty) ? anId : text;
		}

		#endregion
	}
}

/*
 * Keeps the application's settings as named string values in the registry, reached through
 * RegistryAccess, with a built-in table of defaults and an in-memory cache in front. The singleton
 * is built on first use, and its constructor does three things: it builds the defaults table,
 * creates a few default folders, and loads every default key from the registry, writing back any
 * key that is missing. Reads go through GetProperty, which checks the cache, then the registry,
 * then the all-users key; the typed getters parse that string and fall back to a caller-supplied
 * default. Writes through SetProperty update the cache, set a dirty flag and raise SettingChanged,
 * and SetPMCSettings later flushes the whole cache to the registry. Lists are stored either as
 * comma-separated text or as SOAP XML, and a separate temporary cache holds values that are never
 * persisted.
 */
using System;
using System.Collections;
using System.Runtime.Serialization.Formatters.Soap;
using System.Text;
using System.IO;
using Microsoft.Win32;
using Management = System.Management;

using BraviVia.QUASL;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Licensing;
//using BraviVia.PMC.LocalRecordingCenter; // declared nowhere, and nothing in this file uses it

namespace BraviVia.PMC.PMCSettingsManager
{
	public class PmcSettingsManager
	{
		/// <summary>
		/// Handlers receive the key and the new value as a string; only the private SetProperty
		/// raises this, and only when the value actually changed.
		/// </summary>
		public delegate void SettingChangedHandler(String propertyName, String newValue);
		/// <summary>
		/// Raised synchronously after the cache or registry has been updated, so a handler that
		/// calls GetProperty already sees the new value.
		/// </summary>
		public event SettingChangedHandler SettingChanged;
        	
		/// <summary>
		/// Created lazily by Instance. Because the constructor reads and may write the registry,
		/// the first access has registry side effects.
		/// </summary>
		private static PmcSettingsManager _instance = null;
        /// <summary>
        /// A single comma, used by GetCsvListProperty to split stored text, matching the separator
        /// SerializeArrayListToCsvString writes.
        /// </summary>
        private static readonly string listdelimiters = ",";

		/// <summary>
		/// Maps each known key to its default string. Its key set decides which keys GetPMCSettings
		/// loads, and SetKey and GetKey fall back to it for empty or missing values.
		/// </summary>
		private static Hashtable PMCRegistryKeys;
		/// <summary>
		/// Key to current string value for persisted settings. It is filled by GetPMCSettings,
		/// GetKey and GetProperty, and SetPMCSettings writes it all to the registry.
		/// </summary>
		private static Hashtable settingsCache;
		/// <summary>
		/// Values held here live only in memory; SetPMCSettings never writes them out.
		/// </summary>
		private static Hashtable globalCache; 		// home cinema: config Cache_Map:Global
		private string _theStringTable; 		// This variable stores all localized TV dialog strings
		                                    // that need to be shared between multiple local and
                                            // network seats
		
		private bool _needToSave = false;
		/// <summary>
		/// When true, GetProperty serves from settingsCache and SetProperty defers writes until
		/// SetPMCSettings; when false, every read and write goes to the registry.
		/// </summary>
		private bool _enableCaching = true;

		/// <summary>
		/// Same object as Instance, kept as a method form.
		/// </summary>
		public static PmcSettingsManager GetInstance()
		{
			return Instance;
		}

		public static PmcSettingsManager Instance
		{
			get
			{
				// The instance is created here on the first call, and later calls return that same
				// object.
				if (_instance == null)
				{
					_instance = new PmcSettingsManager();
				}
				return _instance;
			}
		}
		
		/// <summary>
		/// The order matters: both hashtables must exist before GetPMCSettings runs, because it
		/// reads PMCRegistryKeys and fills settingsCache.
		/// </summary>
		private PmcSettingsManager()
		{
			SetupCache();
			SetupRegkeyTable();
            // home cinema
			SetupGlobalCache();//Home Cinema: Config Cache Map:Global
			// Loads every default key into the cache, creating any that are missing in the
			// registry.
			GetPMCSettings();
		}

        /// <summary>
        /// Stores all localized TV dialog strings that need to be shared between multiple local and
        /// network seats.
        /// </summary>
        public string STRING_TABLE
        {
          get { 
            return _theStringTable;
          }
          set {
            _theStringTable = value;          
          }
        }

		/// <summary>
		/// Returns a setting as a list. Plain text is split on commas; for example, the
		/// SupportedRatios default "Auto,4:3,16:10,16:9,14:9,1.85:1,2.35:1" yields seven entries.
		/// An empty string yields a list with one empty entry.
		/// </summary>
		public ArrayList GetCsvListProperty(string aPropertyName)
		{
			ArrayList result = new ArrayList();

			// Reads through the singleton's GetProperty, so the cache is used when caching is
			// enabled.
			string test = PmcSettingsManager.GetInstance().GetProperty(aPropertyName);
            // Text written by SetListProperty holds SOAP envelope markup, so such values are
            // handed to the XML deserializer instead of being split.
            if (test.IndexOf("SOAP") > 0)
            {
                result = GetListProperty(aPropertyName);
                return result;
            }

            string[] array = test.Split(listdelimiters.ToCharArray());

            foreach (string s in array)
			{
                result.Add(s);
			}
			return result;
		}

        /// <summary>
        /// Writes straight into settingsCache whatever EnableCaching is and raises no
        /// SettingChanged. The value reaches the registry only on the next SetPMCSettings. Entries
        /// must not contain commas, or they come back split into several entries.
        /// </summary>
        public void SetCsvListProperty(string aPropertyName, ArrayList aValuesList)
        {
              settingsCache[aPropertyName] = SerializeArrayListToCsvString(aValuesList);
              _needToSave = true;
        }

        /// <summary>
        /// Reads settingsCache directly rather than GetProperty, so the key must already be cached,
        /// for example by GetPMCSettings or SetListProperty. The text is turned back into bytes and
        /// deserialized with SoapFormatter.
        /// </summary>
        public ArrayList GetListProperty(string aPropertyName)
        {
            string prop =  settingsCache[aPropertyName] as string;
            // ASCII mirrors the encoding SerializeArrayList used to turn the SOAP stream into
            // text.
            ASCIIEncoding encoding = new ASCIIEncoding();
            byte[] data = encoding.GetBytes(prop);
            MemoryStream memStream = new MemoryStream(data);

            SoapFormatter formatter = new SoapFormatter();
            try
            {
                // A deserialized object that is not an ArrayList becomes null here and falls
                // through to the empty list without a log entry.
                ArrayList list = formatter.Deserialize(memStream) as ArrayList;
                if (list != null)
                {
                    return list;
                }
            }
            catch
            {
                // A value that cannot be deserialized is logged with its raw text, and the caller
                // gets an empty list.
                PTrace.DERR("PMC.Settings", "Couldn't read " + aPropertyName + ". Value was " + prop);
            }
            finally
            {
                // The stream is closed on both the success and the failure path.
                memStream.Close();
            }

            return new ArrayList();
        }

        /// <summary>
        /// Stores the list as SOAP XML text, which GetListProperty and GetCsvListProperty
        /// recognise. If serialization fails, an empty string is stored.
        /// </summary>
        public void SetListProperty(string aPropertyName, ArrayList aValuesList)
        {
            settingsCache[aPropertyName] = SerializeArrayList(aValuesList);
            _needToSave = true;
        }

		/// <summary>
		/// Reads the in-memory temporary cache only. A missing key gives null, because the
		/// Hashtable indexer returns null rather than throwing.
		/// </summary>
		public string GetTempProperty(string aPropertyName)
		{
            try
            {
                return globalCache[aPropertyName] as string;                
            }
            catch
            {
            }
            return null;
		}
        // Home Cinema : This needs to be used instead of GetPropertyFile when writing a persistant config variable
		public void SetTempProperty(string aPropertyName, string aValue)
		{
			// A new key is added and an existing key is overwritten. Nothing here touches the
			// registry, and exceptions are swallowed.
			try
			{
                string prop = GetTempProperty(aPropertyName);
                if (prop == null)
                {
                    globalCache.Add(aPropertyName, aValue);
                }
                else
                {
                    globalCache[aPropertyName] = aValue;
                }
			}
			catch
			{
			}
		}

		/// <summary>
		/// Flushes settings to the registry, but only if some setter has marked them dirty since
		/// the last load or flush.
		/// </summary>
		public void SetPMCSettings()
		{
			if (!_needToSave) return;

			// Every cached key is written, not only the changed ones, so a value set with a
			// SetKeyAs method and still cached is overwritten with the cached value.
			foreach (string key in settingsCache.Keys)
			{
				// SetKey replaces an empty string with the key's default before writing.
				SetKey(key, settingsCache[key] as string);
			}

			_needToSave = false;
		}

		
		/// <summary>
		/// Called by the constructor and usable again to reload. Each default key is read through
		/// GetKey, which refreshes its cache entry from the registry.
		/// </summary>
		public void GetPMCSettings()
		{

			foreach (string key in PMCRegistryKeys.Keys)
			{
				GetKey(key);
			}
			// Freshly loaded values match the registry, so there is nothing to save.
			_needToSave = false;
		}

		/// <summary>
		/// Reads one key from the registry. If it is missing, the default from PMCRegistryKeys is
		/// written back so the registry holds it from then on. Either way the value also replaces
		/// the cached entry.
		/// </summary>
		public string GetKey( string key)
		{
			string retVal = RegistryAccess.GetKey(key);
			
			if ( retVal == null ) 
			{
				// For a key not in the defaults table this is null, and that null is passed on to
				// RegistryAccess.SetKey and cached.
				retVal = PMCRegistryKeys[key] as string;
				RegistryAccess.SetKey(key, retVal);
			}

			settingsCache[key] = retVal;
			return retVal;
		}

		/// <summary>
		/// Writes one key to the registry. An empty value becomes the key's default, so
		/// SetKey("General.VolumeLevel", "") writes and returns "50". The cache is not updated
		/// here.
		/// </summary>
		public string SetKey( string key, string newValue)
		{
			string defaultValue = PMCRegistryKeys[key] as string;

			if(newValue == "")
				newValue = defaultValue;
			RegistryAccess.SetKey(key, newValue);
			return newValue;
		}

		/// <summary>
		/// Creates the folder if it is absent and returns true only if it exists afterwards. Any
		/// exception, such as a bad path or denied access, gives false.
		/// </summary>
		public bool EnsureFilePath(string aPath)
		{
			bool retVal = false;
			try
			{
				if (!Directory.Exists(aPath))
				{
					Directory.CreateDirectory(aPath);
				}
				if (Directory.Exists(aPath)) retVal = true;
			}
			catch
			{
			}
			return retVal;
		}

		/// <summary>
		/// Limit3DServer
		/// </summary>
		/// <param name="aValue">
		/// Registry key for 3D video memory and pre-cache limit
		/// </param>
		public void Limit3DServer(int aValue)
		{
			try{
				// CreateSubKey opens the key under HKEY_LOCAL_MACHINE or creates it. Writing there
				// needs sufficient rights, and any failure is swallowed silently.
				RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\Northwind Labs\3DServer");
				string cacheLimit = "MLimiterMB";
				// An int passed to SetValue is stored as a DWORD registry value.
				key.SetValue(cacheLimit,aValue);
			}catch{}
		
		}
	
		/// <summary>
		/// Get the TimeShift Filesize according to available memory
		/// </summary>
		/// <param name="size">
		/// cached file size
		/// </param>
		/// <param name="path">
		/// path on the drive whose free space is checked
		/// </param>
		/// <returns>
		/// the smaller of size and the free space in MB
		/// </returns>
		public int GetTimeShiftFilesize(int size, string path)
		{
			// The first character of the path is taken as the drive letter, so "D:\TimeShift"
			// queries drive D through WMI.
			string drive = path.Substring(0,1);
			// Stays at 100 if the WMI query fails, so a failed lookup caps the result at 100.
			int memory = 100;
			try{
  				Management.ManagementObject disk = 
				new Management.ManagementObject("win32_logicaldisk.deviceid=\"" + drive + ":\"");
				disk.Get();
				// Win32_LogicalDisk reports FreeSpace in bytes.
				UInt64 memoryInByte = Convert.ToUInt64(disk["FreeSpace"]);
                disk.Dispose();
				// Bytes are converted to whole megabytes, rounding down.
				memory = (int)(memoryInByte / 1024 / 1024); 
			}catch{}


			// Returns the smaller value. With size 2048 and 1500 MB free the result is 1500; with
			// 5000 MB free it is 2048.
			if (memory >= size) return size;
			
			return memory;
		}

		/// <summary>
		/// Builds the defaults table from three install values read from the registry, with
		/// fallbacks. Several defaults depend on these values: the country code, the install path
		/// and the language. Hashtable.Add throws on a repeated key, so each key may appear only
		/// once below.
		/// </summary>
		private void SetupRegkeyTable()
		{
			//
			// Get the PcleRootKey, it is used to store the apropriate
			// Media Center settings in the PmcSettingsManager registry
			//
			string countryCode = RegistryAccess.GetLocalMachineKey ("TVCountry");
			// Used when the registry has no country code; it also decides the TV standard defaults
			// further down.
			if( countryCode == null )
				countryCode = "049";
			// The registry root name is extended before each read, so "Main Path" is read one
			// level below the country code and "Language" two levels below. The name stays
			// extended after this method returns.
			RegistryAccess.PcleRootKeyName += "\\MediaCenter";
			string defaultPath = RegistryAccess.GetLocalMachineKey ("Main Path");
			if( defaultPath == null )
				defaultPath = System.Environment.CurrentDirectory;
			RegistryAccess.PcleRootKeyName += "\\Install";
			string defaultLanguage = RegistryAccess.GetLocalMachineKey ("Language");
			if(defaultLanguage == null)
				defaultLanguage = "DE";
			try
			{
				// Lower-case, so the language defaults share one spelling.
				defaultLanguage = defaultLanguage.ToLower();
			}
			catch{}
			// A new table is built on every call, so any earlier defaults are discarded.
			PMCRegistryKeys = new Hashtable();

			//General
			PMCRegistryKeys.Add("General.DVDBurner.Device", "");
			PMCRegistryKeys.Add("General.DVDBurner.OpenTray", true.ToString());
			PMCRegistryKeys.Add("General.DVDBurner.Chapter", "5");
			PMCRegistryKeys.Add("General.DVDBurner.Format", "MPEG");
			PMCRegistryKeys.Add("General.DVDBurner.Quality", RecordingQuality.Normal.ToString());
			PMCRegistryKeys.Add("General.DVDBurner.Menus", false.ToString());
			PMCRegistryKeys.Add("General.DVDBurner.BurnerDestination", true.ToString());
			PMCRegistryKeys.Add("PMCS.AutoDeleteMissedTasks", false.ToString());
			PMCRegistryKeys.Add("PMCS.Notifications.Enable", false.ToString());
			PMCRegistryKeys.Add("PMCS.DisableExitWarning", false.ToString());
			PMCRegistryKeys.Add("PMCS.DisableHardwareVerification", true.ToString());
			PMCRegistryKeys.Add("General.ParentalControl", "1234");
			PMCRegistryKeys.Add("General.DisableSaver", false.ToString());
			PMCRegistryKeys.Add("General.Channel.SurfMatrix", "7x7");
			PMCRegistryKeys.Add("General.ProcessPrio", "32");
			PMCRegistryKeys.Add("General.OSDDuration", "3");
			PMCRegistryKeys.Add("General.OSDTransparency", "0");
			PMCRegistryKeys.Add("General.ScreenSave", "300");
			PMCRegistryKeys.Add("General.ImportExportSettings", "-1");
			PMCRegistryKeys.Add("General.TVHardware", "");
			PMCRegistryKeys.Add("General.UseHardwareAccel", false.ToString());
			PMCRegistryKeys.Add("General.ReloadFirmware", false.ToString());
			PMCRegistryKeys.Add("General.EnableAntenna", true.ToString());
	
			//Capture
			PMCRegistryKeys.Add("Capture.Format", "MPEG");
			// The capture quality default depends on the license: DVD_LONG when MPEG2 is
			// available, otherwise VCD.
			if( License.GetLicense().IsMPEG2Available() )
			{
				PMCRegistryKeys.Add("Capture.Quality", RecordingQuality.DVD_LONG.ToString());
			}
			else
			{
				PMCRegistryKeys.Add("Capture.Quality", RecordingQuality.VCD.ToString());
			}
			PMCRegistryKeys.Add("Capture.HDDDestination", true.ToString());
			PMCRegistryKeys.Add("Capture.StartPadding", "5");
			PMCRegistryKeys.Add("Capture.EndPadding", "10");
			PMCRegistryKeys.Add("Capture.Recompress", false.ToString());
			
			//Main UI
			PMCRegistryKeys.Add("General.EnableOSD", true.ToString());
			PMCRegistryKeys.Add("General.Mute", false.ToString());
			PMCRegistryKeys.Add("General.VolumeLevel", "50");
			PMCRegistryKeys.Add("General.RemoteVersion", "0");
            PMCRegistryKeys.Add("General.TimeFormat", false.ToString());
            PMCRegistryKeys.Add("General.AudioEffect", false.ToString());
			PMCRegistryKeys.Add("General.Alias.Path", defaultPath + "\\Aliases");
			// The alias, channel logo, capture, D2D and timeshift default folders are created
			// while building defaults. The IPC, language and skin paths are only recorded.
			EnsureFilePath(defaultPath + "\\Aliases");
			PMCRegistryKeys.Add("General.IPC.Path", defaultPath + "\\IPC");
			PMCRegistryKeys.Add("General.StationLogoPath", defaultPath + "\\TV channel logos");
			EnsureFilePath(defaultPath + "\\TV channel logos");

            PMCRegistryKeys.Add("General.IsTenFeet", true.ToString());
            PMCRegistryKeys.Add("General.AutoPlay", true.ToString());
            PMCRegistryKeys.Add("General.OnLineContent", true.ToString());
            PMCRegistryKeys.Add("General.MoreInfoAutoHide", false.ToString());
			PMCRegistryKeys.Add("General.SwitchProfile", string.Empty);
			PMCRegistryKeys.Add("General.ShortEPG", "1");
			PMCRegistryKeys.Add("General.LongEPG", "24");
            PMCRegistryKeys.Add("General.EPGTimeMode", true.ToString());
			PMCRegistryKeys.Add("General.EPGTimeSmall", "30");
			PMCRegistryKeys.Add("General.EPGTimeLarge", "60");
			PMCRegistryKeys.Add("General.ConnectionString", string.Empty);
			PMCRegistryKeys.Add("General.ControlBarsDisplayType", "0");
			PMCRegistryKeys.Add("General.UsePmcs", false.ToString());
            PMCRegistryKeys.Add("General.KeepChannelDialog", false.ToString());
            PMCRegistryKeys.Add("General.ShowChannelLists", true.ToString());
            PMCRegistryKeys.Add("General.NextChannelByUpArrow", false.ToString());

			PMCRegistryKeys.Add("General.DebugWindows", false.ToString());
			PMCRegistryKeys.Add("General.ResetState", false.ToString());
            
			//Capture
			PMCRegistryKeys.Add("Capture.Path", defaultPath + @"\Capture");
			EnsureFilePath(defaultPath + @"\Capture");
			PMCRegistryKeys.Add("Movie.LastDir", defaultPath + @"\Capture");
			PMCRegistryKeys.Add("General.DVDBurner.Path", defaultPath + @"\Capture\D2D\");
			EnsureFilePath(defaultPath + @"\Capture\D2D");

			PMCRegistryKeys.Add("Capture.Indicator", true.ToString());
			PMCRegistryKeys.Add("Capture.Advanced.VCodec", "MPEG-II");
			PMCRegistryKeys.Add("Capture.Advanced.VBitrate", "6.5");
			PMCRegistryKeys.Add("Capture.Advanced.VQuality", "8");
			PMCRegistryKeys.Add("Capture.Advanced.VGOP", "15");
			PMCRegistryKeys.Add("Capture.Advanced.VideoRes", "704x576");
			PMCRegistryKeys.Add("Capture.Advanced.ACodec", "MPA");
			PMCRegistryKeys.Add("Capture.KeepFree", "340");
			PMCRegistryKeys.Add("Capture.Tuner1", string.Empty);
			PMCRegistryKeys.Add("Capture.Composite1", string.Empty);
			PMCRegistryKeys.Add("Capture.SVideo1", string.Empty);
			PMCRegistryKeys.Add("Capture.Tuner2", string.Empty);
			PMCRegistryKeys.Add("Capture.Composite2", string.Empty);
			PMCRegistryKeys.Add("Capture.SVideo2", string.Empty);
            PMCRegistryKeys.Add("DXVA", "1");

			//Audio
			PMCRegistryKeys.Add("Audio.Output.SPDIF", false.ToString());
			PMCRegistryKeys.Add("Audio.InputDeviceSelector", "");
			PMCRegistryKeys.Add("Audio.OutputDeviceSelector", "");
			PMCRegistryKeys.Add("Audio.PlaybackSelector", "Aux");
			PMCRegistryKeys.Add("Audio.PlaybackDecoderSelector", "Wave");
			PMCRegistryKeys.Add("Audio.RecordSelector", "Aux");
			PMCRegistryKeys.Add("Audio.RecordLevel", "75");
			PMCRegistryKeys.Add("Audio.LevelIndicator", "100");
			PMCRegistryKeys.Add("Audio.DefaultVolume", "85");
            PMCRegistryKeys.Add("Audio.SavePerInput", false.ToString());
			PMCRegistryKeys.Add("Audio.AnalogAudio", "Stereo");
			PMCRegistryKeys.Add("Audio.AudioSource.Device", "Line in");
			PMCRegistryKeys.Add("Audio.Mute.TV", false.ToString());
            PMCRegistryKeys.Add("Audio.PCIStreaming", false.ToString());
			PMCRegistryKeys.Add("Audio.TVCapture.Profile", AudioProfiles.MPA.ToString());
			PMCRegistryKeys.Add("Audio.Profile", AudioProfiles.MPA.ToString());
			PMCRegistryKeys.Add("Audio.Loopthrough", false.ToString());

			//Video
			PMCRegistryKeys.Add("Video.Input", "Composite");
			PMCRegistryKeys.Add("Video.Display.Hue", "0");
			PMCRegistryKeys.Add("Video.Display.Brightness", "0");
			PMCRegistryKeys.Add("Video.Display.Saturation", "5000");
			PMCRegistryKeys.Add("Video.Display.Contrast", "5000");
			PMCRegistryKeys.Add("Video.Display.Sharpness", "50");
			PMCRegistryKeys.Add("Video.Display.Noise", true.ToString());
			PMCRegistryKeys.Add("Video.Display.Deinterlace", Convert.ToString(2));

			PMCRegistryKeys.Add("Video.Display.Zoom", "0.005");

            PMCRegistryKeys.Add("General.Settings.RunOnce", false.ToString());

			// This country code selects NTSC defaults for both standards; any other code selects
			// the first TV standard and PAL.
			if (countryCode == "001")
			{
				PMCRegistryKeys.Add("Video.TVStandard", TVStandards.NTSC_M.ToString());
				PMCRegistryKeys.Add("Video.Standard", RecordingTVStandard.NTSC.ToString());
			}
			else
			{
				PMCRegistryKeys.Add("Video.TVStandard", TVStandards.FIRST_TV_STANDARD.ToString());
				PMCRegistryKeys.Add("Video.Standard", RecordingTVStandard.PAL.ToString());
			}
			PMCRegistryKeys.Add("Video.Display.DeinterlaceQuality", "5");
			
			PMCRegistryKeys.Add("Video.Display.AspectRatio", Convert.ToString(0.0));
			PMCRegistryKeys.Add("Video.Display.Cropping", true.ToString());
			PMCRegistryKeys.Add("Video.Display.StartFullSize", false.ToString());
			PMCRegistryKeys.Add("Video.Display.PreferredOutput", "0");
			// A comma-separated list, meant to be read through GetCsvListProperty.
			PMCRegistryKeys.Add("Video.Display.SupportedRatios", "Auto,4:3,16:10,16:9,14:9,1.85:1,2.35:1");
			
			//Movie
			PMCRegistryKeys.Add("Movie.AudioLanguage",defaultLanguage);
			PMCRegistryKeys.Add("Movie.MenuLanguage", defaultLanguage);
			PMCRegistryKeys.Add("Movie.SubtitleLanguage", defaultLanguage);
			PMCRegistryKeys.Add("Movie.DisplaySubtitles", true.ToString());
			PMCRegistryKeys.Add("Movie.DisplayNavigationOSD", true.ToString());
			PMCRegistryKeys.Add("Movie.Repeat", false.ToString());
			PMCRegistryKeys.Add("Movie.Shuffle", false.ToString());
			// Extension lists are plain comma-separated strings, each entry including its leading
			// dot.
			PMCRegistryKeys.Add("Movie.Extensions",".xvid,.dv,.divx,.MPEG1,.MPEG2,.dvr-ms,.mp4,.avi,.mpg,.mpeg,.mpe,.m1v,.m2v,.mov,.qt,.wmv,.ram,.rm,.rmvb,.vob,.dat,.asf,.dvrms,.mp4,.aif,.aiff");
			PMCRegistryKeys.Add("Movie.StartFullSize", false.ToString());
			PMCRegistryKeys.Add("Movie.AspectRatio", Convert.ToString(0.0));

			//Music
			PMCRegistryKeys.Add("Music.DisplayTitle", false.ToString());
			PMCRegistryKeys.Add("Music.Visualization", "None");
			PMCRegistryKeys.Add("Music.ShowTag", true.ToString());
			PMCRegistryKeys.Add("Music.Repeat", false.ToString());
			PMCRegistryKeys.Add("Music.Shuffle", false.ToString());
			PMCRegistryKeys.Add("Music.LastDir", "");
			PMCRegistryKeys.Add("Music.Extensions",".wav,.wave,.mp3,.mpa,.mp1,.mp2,.au,.wma,.snd,.mid,.midi");
			PMCRegistryKeys.Add("Music.InternetRadio", true.ToString());
			PMCRegistryKeys.Add("Music.PhotoSlideshow", string. Empty);
			PMCRegistryKeys.Add("Music.StartFullSize", false.ToString());
            PMCRegistryKeys.Add("Music.FreeDBPath", "");

			//Timeshift
			PMCRegistryKeys.Add("Timeshift.Path", defaultPath + "\\TimeShift");
			EnsureFilePath(defaultPath + "\\TimeShift");
			PMCRegistryKeys.Add("Timeshift.Enable", false.ToString());
			PMCRegistryKeys.Add("Timeshift.MaxFilesize", "2048");
			PMCRegistryKeys.Add("Timeshift.MaxDuration", "30");
			PMCRegistryKeys.Add("Timeshift.SeekOffsetBack", "10");
			PMCRegistryKeys.Add("Timeshift.SeekOffsetForward","30");
			PMCRegistryKeys.Add("Timeshift.StartMarker", "0");
			PMCRegistryKeys.Add("Timeshift.EndMarker", "1");
			PMCRegistryKeys.Add("Timeshift.StopAtBufferFull", true.ToString());
			PMCRegistryKeys.Add("Timeshift.Threshold", "90");
			PMCRegistryKeys.Add("Timeshift.InitialVisibleMinutes", "15");
			PMCRegistryKeys.Add("Timeshift.DisplaySeconds", false.ToString());

			//Photo
			PMCRegistryKeys.Add("Photo.DisplayCaption", false.ToString());
			PMCRegistryKeys.Add("Photo.Transition", true.ToString());
			PMCRegistryKeys.Add("Photo.Duration", "3");
			PMCRegistryKeys.Add("Photo.MusicPlaylist","Playlist");
			PMCRegistryKeys.Add("Photo.ColorCorrection", false.ToString());
			PMCRegistryKeys.Add("Photo.TransitionType", "0");
			PMCRegistryKeys.Add("Photo.Filters", "");
			PMCRegistryKeys.Add("Photo.Display.StartFullSize", false.ToString());
			PMCRegistryKeys.Add("Photo.Repeat", false.ToString());
			PMCRegistryKeys.Add("Photo.Shuffle", false.ToString());
			PMCRegistryKeys.Add("Photo.Thumbnail", false.ToString());
			PMCRegistryKeys.Add("Photo.LastDir", "");
			PMCRegistryKeys.Add("Photo.Extensions",".bmp,.jpg,.jpeg,.tif,.tiff,.png,.gif,.wmf");

			//TV Channels
			PMCRegistryKeys.Add( "TVChannel.SignalType", TVSignalType.cable_analog.ToString());
			PMCRegistryKeys.Add( "TVChannel.SignalStrengh", "0.7");
			PMCRegistryKeys.Add( "TVChannel.Country", countryCode);
			PMCRegistryKeys.Add( "TVChannel.CountryName", "");
			PMCRegistryKeys.Add( "TV.Teletext.EnableRenderer", true.ToString());
			PMCRegistryKeys.Add( "TVChannel.AudioLanguage", "default");
            PMCRegistryKeys.Add("TVChannel.Display", "Favorites");
			PMCRegistryKeys.Add("DORDALIN.ChannelGuide","0");
            PMCRegistryKeys.Add("TVChannel.Digital.SwitchDelay", "1500");
			PMCRegistryKeys.Add("TVChannel.LastUsed", "-1");
			PMCRegistryKeys.Add("TVChannel.ChannelList", "");
			PMCRegistryKeys.Add("TVChannel.History", string.Empty);
			PMCRegistryKeys.Add("TVChannel.HistoryLength", "5");
			PMCRegistryKeys.Add("TVChannel.EPG", string.Empty);
            PMCRegistryKeys.Add("TVChannel.Language", "deu");
			PMCRegistryKeys.Add("TVChannel.EnablePIP", false.ToString());

	
			//Radio
			PMCRegistryKeys.Add("RadioChannel.LastUsed", "-1");
			PMCRegistryKeys.Add("RadioChannel.ChannelList", string.Empty);
			
			//Teletext
			PMCRegistryKeys.Add("Teletext.ShowHiddenText",false.ToString());
			PMCRegistryKeys.Add("Teletext.EnableAutoUpdate", false.ToString());
			PMCRegistryKeys.Add("Teletext.FollowPlayer", true.ToString());
			PMCRegistryKeys.Add("Teletext.OverTv", true.ToString());
			PMCRegistryKeys.Add("Teletext.Mode", "0");
			PMCRegistryKeys.Add("Teletext.Language", "Auto");
			PMCRegistryKeys.Add("Teletext.Type", "2.5");
			PMCRegistryKeys.Add("Teletext.Level", "2.5");

			//DORDALIN
			PMCRegistryKeys.Add("DORDALIN.Account", "");
			PMCRegistryKeys.Add("DORDALIN.Password", "");
			PMCRegistryKeys.Add("DORDALIN.JobsSerial", "");
			PMCRegistryKeys.Add("DORDALIN.ChannelsSerial", "");
			PMCRegistryKeys.Add("DORDALIN.SystemID", "");
			PMCRegistryKeys.Add("DORDALIN.ProductID", "31");
			PMCRegistryKeys.Add("DORDALIN.ProductName", "Northwind MediaCenter");
			PMCRegistryKeys.Add("DORDALIN.Target", "www.dordalin.de");
			PMCRegistryKeys.Add("DORDALIN.Path", "/cgi-bin/WebObjects/TVSync.woa/wa/");
			PMCRegistryKeys.Add("DORDALIN.Port", "80");
			PMCRegistryKeys.Add("DORDALIN.AboValid", "");
			PMCRegistryKeys.Add("DORDALIN.AboExpires", "");
			PMCRegistryKeys.Add("DORDALIN.AboRenew", "");
			PMCRegistryKeys.Add("DORDALIN.ChannelList", "");
			PMCRegistryKeys.Add("DORDALIN.TargetList", "");
			PMCRegistryKeys.Add("DORDALIN.AccountHash", "");
			PMCRegistryKeys.Add("DORDALIN.ChannelsHash", "");

			//Scan
			PMCRegistryKeys.Add("Scan.QuickScan", true.ToString());
			PMCRegistryKeys.Add("Scan.NoDuplicates", true.ToString());
			PMCRegistryKeys.Add("Scan.CreateMyFavourites", true.ToString());
			PMCRegistryKeys.Add("Scan.Additive", false.ToString());
			PMCRegistryKeys.Add("Scan.NoScrambled", false.ToString());
			PMCRegistryKeys.Add("Scan.AutoAssignStationLogos", true.ToString());

			//Debug
			PMCRegistryKeys.Add("Debug.FallbackToEmulator", "no");
			PMCRegistryKeys.Add("Debug.ForceEmulator", "no");

			//General
			PMCRegistryKeys.Add("General.Language", defaultLanguage);
			PMCRegistryKeys.Add("General.LanguagePath", defaultPath + "\\Language");
			PMCRegistryKeys.Add("General.CurrentSkin", "Default");
			PMCRegistryKeys.Add("General.SkinPath", defaultPath + "\\Skins");
			PMCRegistryKeys.Add("General.TransitionMap",defaultPath +"\\TransitionMap.xml");
			// ushort.MaxValue gives the default "65535", the top of the range.
			PMCRegistryKeys.Add("General.SoundEffectsVolume", ushort.MaxValue.ToString());
			//Home Cinema additions
			PMCRegistryKeys.Add("3D.EffectSpeed", 8.ToString());
            PMCRegistryKeys.Add("3D.EffectsEnabled", false.ToString());
            // Path.Combine inserts the separator, unlike the string concatenations used for the
            // other paths.
            string pathEffects = System.IO.Path.Combine(defaultPath, "3dEffects");
            PMCRegistryKeys.Add("3D.EffectsPath",pathEffects);
			PMCRegistryKeys.Add("Debug.Logging.Enable", false.ToString());

			PMCRegistryKeys.Add("Enable.Epg", true.ToString());
			PMCRegistryKeys.Add("Enable.Media", true.ToString());
			PMCRegistryKeys.Add("Enable.ScheduleRecording", true.ToString());
			PMCRegistryKeys.Add("Enable.DORDALIN", true.ToString());
			PMCRegistryKeys.Add("General.EPGSource", EPGSource.TV.ToString());
            PMCRegistryKeys.Add("EPG.LiveStreamDecoder.Enable", true.ToString());
            PMCRegistryKeys.Add("EPG.DontShowRecordingOptions", false.ToString());
  
			PMCRegistryKeys.Add("System.HDD.ReadSpeed", (0).ToString());
			PMCRegistryKeys.Add("System.HDD.WriteSpeed", (0).ToString());
			PMCRegistryKeys.Add("OSD.WindowMode", true.ToString());
			PMCRegistryKeys.Add("OSD.UseVMR9", false.ToString());
			PMCRegistryKeys.Add("OSD.HiResolutionMode", false.ToString());
		}

		/// <summary>
		/// Replaces the static cache, so any previously cached values are dropped.
		/// </summary>
		private void SetupCache()
		{
			settingsCache = new Hashtable();
		}

        //home cinema: cache global
        private void SetupGlobalCache()
        {
            // Creates the empty temporary cache used by GetTempProperty and SetTempProperty.
            globalCache = new Hashtable();
        }


		/// <summary>
		/// Can be switched at run time. Entries already cached stay in settingsCache either way.
		/// </summary>
		public bool EnableCaching
		{
			get
			{
				return _enableCaching;
			}
			set
			{
				_enableCaching = value;
			}
		}

		/// <summary>
		/// Looks a key up in three places: the cache first when caching is on, then the
		/// current-user key, then the all-users key. A value found in the registry is cached, and
		/// null means none of them had it. Unlike GetKey, it never writes defaults.
		/// </summary>
		public string GetProperty(string aPropertyName)
		{
			if (EnableCaching && settingsCache.ContainsKey(aPropertyName))
			{
				return settingsCache[aPropertyName] as string;
			}
			
			string retVal = RegistryAccess.GetKey(aPropertyName);
			if (retVal == null) retVal = RegistryAccess.GetAllUsersKey(aPropertyName);
			
			if (retVal != null) 
			{
				// Add cannot hit a duplicate, because when caching is on and the key was already
				// cached the method returned above.
				if (EnableCaching) settingsCache.Add(aPropertyName, retVal);
				return retVal;
			}
			
			return null;
		}

		/// <summary>
		/// Get Member property as bool
		/// </summary>
		/// <param name="aPropertyName">Name of Member</param>
		/// <param name="aDefaultValue">Default Value</param>
		/// <returns></returns>
		public bool GetPropertyAsBool(string aPropertyName, bool aDefaultValue)
		{
			// Returned when the setting is missing, and also when neither conversion below
			// succeeds.
			bool retVal = aDefaultValue;
			string propType = GetProperty(aPropertyName);
			if (propType == null) 
			{
				PTrace.DERR( "PMC.Settings", aPropertyName + " not found in registry.");
				return retVal;
			}
			
			try 
			{
				// Convert.ToBoolean accepts "True" or "False" in any letter case, which matches
				// what bool.ToString writes.
				retVal = Convert.ToBoolean(propType);
			}
			catch 
			{
				PTrace.DERR( "PMC.Settings", "Could not convert " + aPropertyName + " to bool.");

				try
				{
					// Fallback for numeric text: "0" gives false and any other integer, such as
					// "1", gives true. Text like "yes" fails both conversions and leaves the
					// default.
					retVal = !(0 == Convert.ToInt32(propType));
					PTrace.DERR( "PMC.Settings", new object[] {aPropertyName  + " set to " + retVal.ToString() + " (was " + propType + " )"});
				}
				catch {}
			}

			return retVal;
		}

		/// <summary>
		/// Get Member property as int
		/// </summary>
		/// <param name="aPropertyName">Name of Member</param>
		/// <param name="aDefaultValue">Default Value</param>
		/// <returns></returns>
        public int GetPropertyAsInt(string aPropertyName, int aDefaultValue)
        {
          // Set on every path below: either parsed from the text or taken from the default.
          int retVal;
          string propType = GetProperty(aPropertyName);
          if (propType == null) 
          {
            PTrace.DERR( "PMC.Settings", aPropertyName + " not found in registry.");
            return aDefaultValue;
          }

          try
          {
            // Only whole numbers parse, so a stored "6.5" raises FormatException and the default
            // is returned.
            retVal = Convert.ToInt32(propType);
          }
          catch (OverflowException)
		  {
            PTrace.DERR( "PMC.Settings", "Out of range value for " + aPropertyName + ": " + propType );
            retVal = aDefaultValue;
		  }
          catch (System.FormatException)
          {
            PTrace.DERR( "PMC.Settings", "Could not convert " + aPropertyName + " from " + propType + " to int.");
            retVal = aDefaultValue;
          }
          return retVal;
        }

		public double GetPropertyAsDouble(string aPropertyName, double aDefaultValue)
		{
			double retVal;
			string propType = GetProperty(aPropertyName);
			if (propType == null) 
			{
				PTrace.DERR( "PMC.Settings", aPropertyName + " not found in registry.");
				return aDefaultValue;
			}

			try
			{
				// Invariant culture means "0.7" parses the same whatever the system locale is,
				// matching how SetPropertyAsDouble writes values.
				retVal = Double.Parse(propType, System.Globalization.NumberFormatInfo.InvariantInfo);
			}
			catch (OverflowException)
			{
                PTrace.DERR( "PMC.Settings", "Out of range value for " + aPropertyName + ": " + propType );
				retVal = aDefaultValue;
			}
			catch (System.FormatException)
			{
				PTrace.DERR( "PMC.Settings", "Could not convert " + aPropertyName + " from " + propType + " to double.");
				retVal = aDefaultValue;
			}
			return retVal;
		}

		/// <summary>
		/// Routes through the object overload, so change detection, caching and the SettingChanged
		/// event apply.
		/// </summary>
		public void SetProperty(string aPropertyName, string aValue)
		{
			SetProperty(aPropertyName, aValue as object);
		}

        /// <summary>
        /// Writes the registry directly, bypassing the cache, the dirty flag and SettingChanged.
        /// With caching on, GetProperty keeps returning the old cached value for that key.
        /// </summary>
        public void SetKeyAsString(string aPropertyName, string aValue)
        {
            RegistryAccess.SetKey(aPropertyName, aValue);
        }

		/// <summary>
		/// The boxed bool turns into "True" or "False", the same spelling the defaults use, so an
		/// unchanged value is detected as unchanged.
		/// </summary>
		public void SetPropertyAsBool(string aPropertyName, bool aValue)
		{
			SetProperty(aPropertyName, aValue as object);
		}

        /// <summary>
        /// Direct registry write, like SetKeyAsString; the cache is left as it was.
        /// </summary>
        public void SetKeyAsBool(string aPropertyName, bool aValue)
        {
            RegistryAccess.SetKey(aPropertyName, aValue.ToString());
        }
        
		public void SetPropertyAsDouble(string aPropertyName, double aValue)
		{
			// Formatted with invariant culture so GetPropertyAsDouble can read it back on any
			// locale.
			SetProperty(aPropertyName, aValue.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
		}

        public void SetKeyAsDouble(string aPropertyName, double aValue)
        {
            // Direct registry write in invariant format; the cache is not updated.
            RegistryAccess.SetKey(aPropertyName, aValue.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
        }

		/// <summary>
		/// The shared write path. It compares the value's string form with the current value, and
		/// only when they differ does it store, set the dirty flag and notify.
		/// </summary>
		private void SetProperty(string aPropertyName, object aValue)
		{
			string prop = GetProperty(aPropertyName);
			// A missing property gives null here, so any non-null value counts as a change.
			if (aValue.ToString() != prop)
			{
				_needToSave = true;
				// With caching on, the write waits for SetPMCSettings; with caching off, it goes
				// to the registry at once.
				if (EnableCaching)
				{
					settingsCache[aPropertyName] = aValue.ToString();
				}
				else
				{
					RegistryAccess.SetKey(aPropertyName, aValue.ToString());
				}
			
				// Raised after the store, on the caller's thread.
				if( SettingChanged != null )
					SettingChanged( aPropertyName, aValue.ToString() );

			}
		}

		/// <summary>
		/// Turns the list into SOAP XML text with SoapFormatter, decoded as ASCII for storage in a
		/// string setting. Any failure gives an empty string.
		/// </summary>
		private string SerializeArrayList(ArrayList aList)
		{
			SoapFormatter formatter = new SoapFormatter();
			MemoryStream stream = new MemoryStream();

			string serializedString = string.Empty;
			try
			{
				formatter.Serialize(stream, aList);
				ASCIIEncoding encoding = new ASCIIEncoding();
				// GetBuffer can be longer than the data written, so only the first Length bytes
				// are decoded.
				serializedString = new String(encoding.GetChars(stream.GetBuffer(), 0, (int)stream.Length));
			}
			catch
			{
				serializedString = string.Empty;
			}
			stream.Close();

			return serializedString;
		}

        /// <summary>
        /// Joins the items' string forms with commas, so ["a","b","c"] becomes "a,b,c" and an empty
        /// list becomes "".
        /// </summary>
        private string SerializeArrayListToCsvString(ArrayList aList)
        {
            string res = "";
            for (int i = 0; i < aList.Count; i++)
            {
                if (res != "")
                {
                    res += ","; 
                }
                res += aList[i];
            }
            return res;
        }

		/// <summary>
		/// Returns the recording input type that is stored in the settings manager
		/// </summary>
		static public RecordingInput GetRecordingInput()
		{
			try
			{
				// GetKey re-reads the registry and refreshes the cache rather than using a cached
				// value. Parsing ignores case, and any failure, including a value that is not a
				// member name, returns analog.
				return (RecordingInput) Enum.Parse(typeof(RecordingInput), PmcSettingsManager.Instance.GetKey("Video.Input"), true);
			}
			catch
			{
				return RecordingInput.analog;
			}
		}

		/// <summary>
		/// Returns the TV signal type that is stored in the settings manager
		/// </summary>
		static public TVSignalType GetTvSignalType()
		{
			try
			{
				// Same pattern: a fresh registry read with a case-insensitive parse, and
				// antenna_analog on any failure.
				return (TVSignalType) Enum.Parse(typeof(TVSignalType), PmcSettingsManager.Instance.GetKey("TVChannel.SignalType"), true);
			}
			catch
			{
				return TVSignalType.antenna_analog;
			}
		}

		/// <summary>
		/// Returns the display type that is selected as the prefered display method
		/// </summary>
		/// <returns></returns>
		static public DisplayTypeEnum GetDisplayType()
		{
			try
			{
				// Enum.Parse also accepts numeric text, so the default "0" maps to the member
				// whose value is 0.
				return (DisplayTypeEnum) Enum.Parse(typeof(DisplayTypeEnum), PmcSettingsManager.Instance.GetKey("Video.Display.PreferredOutput"), true);
			}
			catch
			{
				return DisplayTypeEnum.Monitor;
			}
		}

		static public AudioProfiles GetAudioCapQuality()
		{
			try
			{
				// Uses GetProperty, so the cached value is used. A null value makes Enum.Parse
				// throw, and MPA is returned.
				return (AudioProfiles) Enum.Parse(typeof(AudioProfiles), PmcSettingsManager.Instance.GetProperty("Audio.TVCapture.Profile"), true);
			}
			catch
			{
				return AudioProfiles.MPA; // default
			}
		}

		static public AudioProfiles GetAudioPlaybackQuality()
		{
			try
			{
				return (AudioProfiles) Enum.Parse(typeof(AudioProfiles), PmcSettingsManager.Instance.GetProperty("Audio.Profile"), true);
			}
			catch
			{
				return AudioProfiles.MPA; // default
			}
		}



		/// <summary>
		/// Gets the recording quality option that is stored in the settings manager
		/// </summary>
		/// <returns></returns>
        static public RecordingQuality GetRecordingQuality()
		{
			try
			{
                // Uses the cached value. An unreadable or missing value gives DVD_LONG, whatever
                // the license-based default in the table is.
                return (RecordingQuality)Enum.Parse(typeof(RecordingQuality), PmcSettingsManager.Instance.GetProperty("Capture.Quality"), true);
			}
			catch
			{
                return RecordingQuality.DVD_LONG; // default
			}
		}

		static public DVDQuality GetDVDQuality()
		{
			try
			{
				// Reads "General.DVDBurner.Quality", which the defaults table fills with a
				// RecordingQuality name. Any value that fails to parse as DVDQuality returns
				// better.
				return (DVDQuality) Enum.Parse(typeof(DVDQuality), PmcSettingsManager.Instance.GetProperty("General.DVDBurner.Quality"), true);
			}
			catch
			{
				return DVDQuality.better; // default
			}
		}

		static public RecordingTVStandard GetRecordingTVStandard()
		{
			try
			{
				// Falls back to PAL when the stored text is missing or is not a
				// RecordingTVStandard name.
				return (RecordingTVStandard) Enum.Parse(typeof(RecordingTVStandard), PmcSettingsManager.Instance.GetProperty("Video.Standard"), true);
			}
			catch
			{
				return RecordingTVStandard.PAL; // default
			}
		}

		/// <summary>
		/// Gets the Osd Transparency Setting as a float value
		/// </summary>
        public double GetOsdTransparency()
		{
            // Returned only if the code below throws before assigning a value.
            double dblOpacity = 0.5;
            try
			{
                // A missing or unparsable setting gives 0, which ends up as full opacity 1.0.
                dblOpacity = PmcSettingsManager.Instance.GetPropertyAsDouble("General.OSDTransparency", 0);
                // The stored value is a percentage: 30 becomes 0.3, which is inverted below to an
                // opacity of 0.7, and 150 is clamped to 1.0, giving 0.0.
                dblOpacity = (dblOpacity / 100.0);

                // constrain to 0.0 - 1.0 range
                if (dblOpacity < 0.0)
                    dblOpacity = 0.0;
                else if (dblOpacity > 1.0)
                    dblOpacity = 1.0;
                
                // osd transparency is reversed
                dblOpacity = 1.0 - dblOpacity;

                // return
                return dblOpacity;
            }
			catch
			{
                return dblOpacity; // default
			}
		}
	}
}

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.IO;
using BraviVia.QUASL;
using BraviVia.OOF;
using PTraceConfig = BraviVia.PMC.Base.EPG.PTraceConfig;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;

namespace BraviVia.PMC.Plugins.EPG.GIST
{
 	/// <summary>
	/// Access to the native GIST library.
	/// </summary>
	public class Gist
	{
		#region external methods

		[DllImport("GistLib.dll", EntryPoint="get_Version")]
		protected static extern string _get_Version();
		[DllImport("GistLib.dll", EntryPoint="get_DataValidDate")]
		protected static extern string _get_DataValidDate();
		[DllImport("GistLib.dll", EntryPoint="get_KeyExpiryDate")]
		protected static extern string _get_KeyExpiryDate();
		[DllImport("GistLib.dll", EntryPoint="get_KeyType")]
		protected static extern string _get_KeyType();
		[DllImport("GistLib.dll", EntryPoint="get_LastErrorCode")]
		protected static extern int _get_LastErrorCode();
		[DllImport("GistLib.dll", EntryPoint="get_LastErrorString")]
		protected static extern string _get_LastErrorString();
		[DllImport("GistLib.dll", EntryPoint="get_Path")]
		protected static extern string _get_Path();
		[DllImport("GistLib.dll", EntryPoint="get_Key")]
		protected static extern string _get_Key();
		[DllImport("GistLib.dll", EntryPoint="get_ContentLevel")]
		protected static extern string _get_ContentLevel();
		[DllImport("GistLib.dll", EntryPoint="get_ContentLanguage")]
		protected static extern string _get_ContentLanguage();
		[DllImport("GistLib.dll", EntryPoint="get_ContentPackage")]
		protected static extern string _get_ContentPackage();
		[DllImport("GistLib.dll", EntryPoint="get_ContentKeyValid")]
		protected static extern bool _get_ContentKeyValid();
		[DllImport("GistLib.dll", EntryPoint="get_DownloadProgress")]
		protected static extern int _get_DownloadProgress();

		[DllImport("GistLib.dll", EntryPoint="GetTrialKey")]
		public static extern string _GetTrialKey(string countryCode);
		[DllImport("GistLib.dll", EntryPoint="Initialize")]
		public static extern bool _Initialize(string path, string key);
		[DllImport("GistLib.dll", EntryPoint="Download")]
		public static extern bool Download(string path, string key, string locale);

		#endregion

		#region static methods and properties

		/// <summary>
		/// Gets the version of the GIST library.
		/// </summary>
		public static string Version
		{
			get
			{
				return _get_Version();
			}
		}

		/// <summary>
		/// Gets the validity date of the data set.
		/// </summary>
		public static DateTime ValidDate
		{
			get
			{
				// Throws if the library returns an unparseable or null date, unlike KeyExpiryDate.
				return DateTime.Parse(_get_DataValidDate());
			}
		}

		/// <summary>
		/// Gets the expiry date of the GIST key.
		/// </summary>
		public static DateTime KeyExpiryDate
		{
			get
			{
				try 
				{
					string dtString = _get_KeyExpiryDate();
					return DateTime.Parse(dtString);
				}
				catch
				{
					// MinValue signals an unknown or unparseable expiry date.
					return DateTime.MinValue;
				}
			}
		}

		/// <summary>
		/// Gets the type of the GIST key.
		/// </summary>
		public static GistKeyType KeyType
		{
			get
			{
				try 
				{
					// Case-insensitive, so "trial" and "Trial" both map to GistKeyType.Trial.
					return (GistKeyType)Enum.Parse(typeof(GistKeyType), _get_KeyType(), true);
				}
				catch
				{
					return GistKeyType.Invalid;
				}
			}
		}

		/// <summary>
		/// Gets the last error code.
		/// </summary>
		public static int LastErrorCode
		{
			get
			{
				return _get_LastErrorCode();
			}
		}

		/// <summary>
		/// Gets the last error string.
		/// </summary>
		public static string LastErrorString
		{
			get
			{
				return _get_LastErrorString();
			}
		}

		/// <summary>
		/// Gets the supported locales.
		/// </summary>
		public static string[] SupportedLocales
		{
			get
			{
				if (_supportedLocales == null)
				{
					// Lower-case two-letter codes; Environment.Locale compares against these.
					_supportedLocales = new string[]{"at","be","ch","de","dk","es","fr","gb","it","nl"};
				}
				return _supportedLocales;
			}
		}

		public static string Locale
		{
			get
			{
				return Environment.Locale;
			}
			set
			{
				// Values not in SupportedLocales are silently ignored, and the comparison is
				// case-sensitive.
				foreach (string locale in SupportedLocales)
				{
					if (locale == value)
					{
						Environment.Locale = value;
						break;
					}
				}
			}
		}

		private static string[] _supportedLocales=null;
		#endregion //static methods and properties

		#region static logo providers
		/// <summary>
		/// GIST logo types
		/// </summary>
		public enum GistLogoType
		{
			/// <summary>
			/// Normal 4:3 format
			/// </summary>
			Normal,

			/// <summary>
			/// 16:9 widescreen format
			/// </summary>
			WideScreen
		};

		/// <summary>
		/// Gets the provider logo path.
		/// </summary>
		/// <returns>The logo path, if currently available, null otherwise.</returns>
		public static string GetProviderLogoPath(GistLogoType type)
		{
			string path = Base.Environment.SharedFolder + "\\GIST";
			// Normal maps to "logo_43.jpg", WideScreen to "logo_169.jpg".
			string fileNameDummy = "logo_" + (type == GistLogoType.Normal ? "43" : "169") + ".jpg";

			// e.g. C:\\AppData\\Elreno Systems\\PMC\\Shared\\GIST\\de_logo_43.jpg
			string fileName = null;
			// Prefers the locale-specific copy and falls back to the generic one written by
			// CacheProviderLogo.
			string locale = Locale;
			if (locale != null)
			{
				fileName = path + "\\" + locale + "_" + fileNameDummy;
				if (File.Exists(fileName))
					return fileName;
			}

			// No matching locale, e.g. C:\\AppData\\Elreno Systems\\PMC\\Shared\\GIST\\logo_43.jpg
			fileName = path + "\\" + fileNameDummy;
			if (File.Exists(fileName))
				return fileName;
			return null;
		}

		private static void CacheProviderLogo(string filename)
		{
			try
			{
				string path = Base.Environment.SharedFolder + "\\GIST";
				if (!Directory.Exists(path))
					Directory.CreateDirectory(path);

				// e.g. C:\\AppData\\Elreno Systems\\PMC\\Shared\\GIST\\de_logo_43.jpg
				string destFileName = path + "\\" + Locale + "_" + System.IO.Path.GetFileName(filename);
				// Writes both a locale-prefixed copy and a generic copy, overwriting existing
				// files, so the newest download always wins.
				File.Copy(filename, destFileName, true);

				// C:\\AppData\\Elreno Systems\\PMC\\Shared\\GIST\\logo_43.jpg
				string fileName = path + "\\" + System.IO.Path.GetFileName(filename);
				File.Copy(filename, fileName, true);
			}
			catch(Exception exc)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, exc);
			}
		}

		#endregion //static logo provider

		#region content access
		/// <summary>
		/// Gets the current working path of GIST.
		/// To store data and receive data, this path must be provided by the client.
		/// </summary>
		public static string Path
		{
			get
			{
				return _get_Path();
			}
		}

		/// <summary>
		/// Gets the GIST key as string.
		/// </summary>
		public static string Key
		{
			get
			{
				return _get_Key();
			}
		}

		/// <summary>
		/// Gets the content package level.
		/// </summary>
		public static string ContentLevel 
		{
			get
			{
				return _get_ContentLevel();
			}
		}

		/// <summary>
		/// Gets the content package language.
		/// </summary>
		public static string ContentLanguage
		{
			get
			{
				string lang=null;
				try
				{
					lang = _get_ContentLanguage();
				}
				catch{}
				// Falls back to the configured locale when the library returns null or the call
				// throws.
				if (lang == null)
					lang = Locale;
				return lang;
			}
		}

		/// <summary>
		/// Gets the current content package.
		/// </summary>
		public static string ContentPackage
		{
			get
			{
				return _get_ContentPackage();
			}
		}

		/// <summary>
		/// Gets the validity of the content key with respect to the content dataset.
		/// </summary>
		public static bool ContentKeyValid
		{
			get
			{
				return _get_ContentKeyValid();
			}
		}

		#endregion // content access

		#region channel access
		/// <summary>
		/// Gets a collection of the stored GistChannel objects.
		/// </summary>
		public static System.Collections.ArrayList Channels
		{
			get 
			{
				// Loaded once from persistence and cached; channels stored later are not picked
				// up.
				if (_channels == null)
				{
					_channels = new ArrayList();
					IQuery query = new Query(typeof(GistChannel));
					IQueryResult result = query.Execute();
					if (result != null)
						foreach(GistChannel c in result)
							_channels.Add(c);
				}
				return _channels;
			}
		}
		#endregion // channel access

		#region internet dataset access
		private static ArrayList _channels = null;
		#endregion

		/// <summary>
		/// Gets the download progress.
		/// </summary>
		public static int DownloadProgress
		{
			get
			{
				return _get_DownloadProgress();
			}
		}

		public static string GetTrialKey(string countryCode)
		{
			return _GetTrialKey(countryCode);
		}

		public static bool Initialize(string path, string key)
		{
			// Both null and empty mean the default temp folder, the same one EPGDecoder passes.
			if (path == null || path == "")
				path = System.IO.Path.GetTempPath()+"PMC.GIST\\";
			try
			{
				// GetDirectoryName keeps the whole folder only if the path ends with a backslash;
				// "C:\\Temp\\PMC.GIST\\" gives "C:\\Temp\\PMC.GIST".
				string p = System.IO.Path.GetDirectoryName(path);
				if (!Directory.Exists(p))
					Directory.CreateDirectory(p);
			}
			catch(System.Exception )
			{
			}
			// The native call receives an empty string instead of null.
			if (key == null)
				key = "";

			return _Initialize(path, key);
		}

		public static bool DownloadDataSet(string path, string key)
		{
			return DownloadDataSet(path, key, Locale);
		}

		/// <summary>
		/// Initializes the library and downloads the data set.
		/// </summary>
		/// <param name="locale">e.g. "de"</param>
		public static bool DownloadDataSet(string path, string key, string locale)
		{
			if (path == null || path == "")
				path = System.IO.Path.GetTempPath()+"PMC.GIST\\";
			if (key == null)
				key = "";
			// Initialization must succeed before downloading into the same path with the same key.
			if (!Initialize(path, key))
				return false;
			bool Ret = Download(path, key, locale);
			if (!Ret)
				return false;

			return true;
		}

		public static bool ParseDataSet(string path)
		{
			return ParseDataSet(path, true);
		}

		public static bool ParseDataSet(string path, bool enableDescriptions)
		{
			// Stored in a field only so Stop can reach the parser while Execute runs.
			_parser = new GistDataParser();
			_parser.EnableDescriptions = enableDescriptions;
			if (!_parser.Execute(path))
			{
				_parser = null;
				return false;
			}
			_parser = null;

			// Logos are cached only after a successful parse.
			UpdateLogoCache(path);
			return true;
		}

		private static GistDataParser _parser;

		public static void Stop()
		{
			if (_parser != null)
				_parser.Stop();
		}

		private static void UpdateLogoCache(string path)
		{
			// e.g. C:\\Temp\\PMC.GIST\\logo_43.jpg
			string fileName = path + "\\" + "logo_43.jpg";
			if (File.Exists(fileName))
				CacheProviderLogo(fileName);

			// e.g. C:\\Temp\\PMC.GIST\\logo_169.jpg
			fileName = path + "\\" + "logo_169.jpg";
			if (File.Exists(fileName))
				CacheProviderLogo(fileName);
		}

		#region public types
		/// <summary>
		/// GIST Key types
		/// </summary>
		public enum GistKeyType
		{
			/// <summary>
			/// Invalid key
			/// </summary>
			Invalid = 0,

			/// <summary>
			/// Trial key
			/// </summary>
			Trial = 1,

			/// <summary>
			/// Normal key
			/// </summary>
			Normal = 2,

			/// <summary>
			/// Demo key
			/// </summary>
			Demo = 3
		}
		#endregion
	}
}

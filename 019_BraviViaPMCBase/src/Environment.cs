/*
 * Finds and caches, in static fields, the folders the application uses for data, personal data and
 * logs. Each path is computed on first access and reused after that. The data path is looked up
 * first in a registry value, then under the shared install folder, and finally in the local
 * application data folder. A data path found by either fallback is written back to the registry.
 * Registry and file-system errors are swallowed and turn into null results.
 */
namespace BraviVia.PMC.Base
{
	using System;
	using System.IO;
	using System.Windows.Forms;
	using Microsoft.Win32;

	public class Environment
	{
		public static string DataPath
		{
			get
			{
				// A registry hit returns at once without being rewritten; otherwise the first
				// fallback that yields a path is stored, so the next process start finds it in the
				// registry.
				if(_dataPath == null)
				{
					_dataPath = GetDataPathFromRegistry();
					if(_dataPath != null)
					{
						return _dataPath;
					}
					if(_dataPath == null)
						_dataPath = GetDataPathFromInstallFolder();
					if(_dataPath == null)
						_dataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + @"\PMC\";
					if(_dataPath != null)
						StoreDataPathInRegistry(_dataPath);

				}
				return _dataPath;
			}
		}

		private static string GetDataPathFromRegistry()
		{
			try
			{
				RegistryKey rk = Registry.Users.OpenSubKey(@".DEFAULT\Software\Elreno Systems\MediaCenter");
				if(rk != null)
				{
					Object o = rk.GetValue("General.DataPath");
					rk.Close();
					if( o != null)
						return o.ToString();
				}
			}
			catch{}
			return null;
		}

		private static void StoreDataPathInRegistry(string dataPath)
		{
			try
			{
				RegistryKey rk = Registry.Users.CreateSubKey(@".DEFAULT\Software\Elreno Systems\MediaCenter");
				if(rk != null)
				{
					rk.SetValue("General.DataPath", dataPath);
					rk.Close();
				}
			}
			catch{}
		}

		/// <summary>
		/// Builds the shared folder path plus \Data, creating the folder and an empty info.log when
		/// either is missing; any exception yields null so DataPath falls back further.
		/// </summary>
		private static string GetDataPathFromInstallFolder()
		{
			try
			{
				Object o = SharedFolder;
				if(o != null)
				{
					string path = o.ToString() + @"\Data";
					if (!Directory.Exists(path))
						Directory.CreateDirectory(path);
					if(!File.Exists(path + @"\info.log"))
						File.Create(path + @"\info.log").Close();
					return path;
				}
			}
			catch{}
			return null;
		}

		public static string PersonalDataPath
		{
			get
			{
				if(_personalDataPath == null)
				{
					_personalDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + @"\PMC\PersonalData";
				}
				return _personalDataPath;
			}
		}

		public static string LogPath
		{
			get
			{
				// Once the path is assigned, a failure while creating or cleaning the folder is
				// ignored and the path is still returned.
				if(_logPath == null)
				{
					try
					{
						_logPath = Path.GetTempPath() + @"PMC.Logging\";
						if(!Directory.Exists(_logPath))
							Directory.CreateDirectory(_logPath);
						CleanupFolder(_logPath);
					}
					catch{}
				}
				return _logPath;
			}
		}

		private	static void CleanupFolder(string path)
		{
			// Deletes files last written more than one hour before now; files that cannot be
			// deleted are skipped.
			long thisTime = DateTime.Now.Ticks;
			string[] files = Directory.GetFiles(LogPath);
			long fileTime;
			foreach(string file in files)
			{
				fileTime = File.GetLastWriteTime(file).Ticks;
				if(thisTime - fileTime > TimeSpan.TicksPerHour)
				{
					try
					{
						File.Delete(file);
					}
					catch{}
				}
			}
		}
   
      /// <summary>
      /// Reads the install location from the machine-wide registry value and is null when the key
      /// or value is absent or the read fails. It is not cached.
      /// </summary>
      public static string SharedFolder
      {
         get
         {
            try
            {
               RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\Elreno Systems\MediaCenter");
               if(rk != null)
               {
                  Object o = rk.GetValue("Main path");
                  rk.Close();
                  if( o != null)
                     return o.ToString();
               }
            }
            catch{}
            return null;
         }
      }
		private static string _dataPath = null;
		private static string _personalDataPath = null;
		private static string _logPath = null;
   }
}

// Stands in for the media server's media context (IPMediaContext): its settings, kept in the
// registry under HKLM\Software\Elreno Systems\MediaManager (FolderWatches\<key>: Name, Path,
// IncludeSubdirectories, Enabled, the import folders; Directories: a folder per item type;
// AccessPIN: a PIN per ParentalControls value), its media database (MediaDatabase.cs) and its one
// service, the folder watcher (FolderWatch.cs), which indexes the import folders when the context
// starts.
using System;
using System.IO;
using Microsoft.Win32;

namespace BraviVia.MediaServer
{
	public enum ItemTypes
	{
		Unknown,
		Audio,
		Video,
		Image,
		PlayLists,
		AudioTypes,
		VideoTypes,
		ImageTypes,
		AudioPlaylists,
		VideoPlaylists,
		ImagePlaylists,
		Query,
		PropertyQuery,
		Transaction
	}

	[Flags]
	public enum ParentalControls
	{
		BrowseDirectChildren = 1,
		BrowseMetadata = 2,
		SearchDirectChildren = 4
	}

	/// <summary>
	/// The service ids of the media server's plugins; of them this server has the folder watcher.
	/// </summary>
	public class PluginTypes
	{
		public static readonly Guid FolderWatcher = new Guid("6f1c2a51-3b7e-4c1d-9a0e-5d2f8b4c7e01");
		public static readonly Guid AlbumArtHandler = new Guid("6f1c2a51-3b7e-4c1d-9a0e-5d2f8b4c7e02");
		public static readonly Guid BrokenLinkWatcher = new Guid("6f1c2a51-3b7e-4c1d-9a0e-5d2f8b4c7e03");
		public static readonly Guid UPnPServerMirror = new Guid("6f1c2a51-3b7e-4c1d-9a0e-5d2f8b4c7e04");
	}

	public interface IPMediaContext
	{
		IPMediaDatabase GetDatabase();
		object CreateItem(ItemTypes type);
		IPMediaItem CreateMediaFromFile(string filename);
		object GetService(Guid serviceType);
		string GetMediaDirectory(ItemTypes type);
		void SetMediaDirectory(ItemTypes type, string path);
		string GetAccessPIN(ParentalControls controls);
		void SetAccessPIN(ParentalControls controls, string pin);
	}

	public class MediaContext : IPMediaContext
	{
		internal const string SettingsKey = @"Software\Elreno Systems\MediaManager";

		private static MediaContext _instance = null;

		private MediaDatabase _database;
		private FolderWatchManager _folderWatcher;

		/// <summary>
		/// The context of this process; made on first use, when the folder watcher indexes the
		/// enabled import folders.
		/// </summary>
		internal static MediaContext Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new MediaContext();
					_instance._folderWatcher.Run();
				}
				return _instance;
			}
		}

		private MediaContext()
		{
			_database = new MediaDatabase(Path.Combine(Path.Combine(Environment.GetFolderPath(
				Environment.SpecialFolder.LocalApplicationData), "MediaServer"), "MediaDatabase.bin"));
			_folderWatcher = new FolderWatchManager(this);
		}

		internal MediaDatabase Database
		{
			get { return _database; }
		}

		public IPMediaDatabase GetDatabase()
		{
			return _database;
		}

		/// <summary>
		/// A new, empty item of a media type (not in the database until it is stored), a query or a
		/// transaction.
		/// </summary>
		public object CreateItem(ItemTypes type)
		{
			switch (type)
			{
				case ItemTypes.AudioTypes:
				case ItemTypes.VideoTypes:
				case ItemTypes.ImageTypes:
					return MediaItem.Create(type);
				case ItemTypes.AudioPlaylists:
				case ItemTypes.VideoPlaylists:
				case ItemTypes.ImagePlaylists:
					return new MediaPlaylist(type);
				case ItemTypes.Query:
					return new MediaQuery(_database);
				case ItemTypes.PropertyQuery:
					return new MediaPropertyQuery(_database);
				case ItemTypes.Transaction:
					return new MediaDatabaseTransaction();
			}
			return null;
		}

		/// <summary>
		/// An item read from the file, not yet in the database; null for a file of no media type.
		/// </summary>
		public IPMediaItem CreateMediaFromFile(string filename)
		{
			MediaItem item = MediaItem.CreateFor(filename);
			if (item != null)
			{
				MediaItemHelper.UpdateFromFile(item, false);
			}
			return item;
		}

		/// <summary>
		/// Guid.Empty gives an enumerator over all services.
		/// </summary>
		public object GetService(Guid serviceType)
		{
			if (serviceType == Guid.Empty)
			{
				return new object[] { _folderWatcher }.GetEnumerator();
			}
			if (serviceType == PluginTypes.FolderWatcher)
			{
				return _folderWatcher;
			}
			return null;
		}

		public string GetMediaDirectory(ItemTypes type)
		{
			return Setting("Directories", type.ToString());
		}

		public void SetMediaDirectory(ItemTypes type, string path)
		{
			SetSetting("Directories", type.ToString(), path);
		}

		public string GetAccessPIN(ParentalControls controls)
		{
			return Setting("AccessPIN", ((int)controls).ToString());
		}

		public void SetAccessPIN(ParentalControls controls, string pin)
		{
			SetSetting("AccessPIN", ((int)controls).ToString(), pin);
		}

		private static string Setting(string key, string name)
		{
			RegistryKey k = Registry.LocalMachine.OpenSubKey(SettingsKey + "\\" + key);
			return (k == null) ? "" : (string)k.GetValue(name, "");
		}

		private static void SetSetting(string key, string name, string value)
		{
			RegistryKey k = Registry.LocalMachine.CreateSubKey(SettingsKey + "\\" + key);
			k.SetValue(name, value);
			k.Close();
		}
	}
}

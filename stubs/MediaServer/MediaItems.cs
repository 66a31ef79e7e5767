// Stands in for the media server's items: a record of its media database (MediaItem: an audio,
// video or image file; MediaPlaylist: a playlist file and its entries), the property interfaces
// the clients read and write it through, and MediaItemHelper, which reads a file's facts and, through
// TagLibSharp, its tags. Properties are kept by name, so GetProperty and the query conditions
// ("$IPPropertiesTags.Album", "PropertiesBase.StoragePath", "ID") reach the same values.
using System;
using System.Collections;
using System.IO;

namespace BraviVia.MediaServer
{
	[Flags]
	public enum InfoFlags
	{
		None = 0,
		RestrainedAccess = 1,
		BusyStore = 2,
		Missing = 4
	}

	public enum StorageTypes
	{
		FileName
	}

	public class DateConstants
	{
		/// <summary>
		/// The date of an item whose date is not known: the first day SQL Server's datetime holds.
		/// </summary>
		public static readonly DateTime UnknownDate = new DateTime(1753, 1, 1);
	}

	public interface IPMediaItem
	{
		int ID { get; set; }
		ItemTypes ItemType { get; }
		string DisplayName { get; set; }
		object GetProperty(string name);
		void UpdateFromDB();
		void UpdateDB(bool updateFromFile);
	}

	public interface IPPropertiesBase
	{
		string StoragePath { get; set; }
		StorageTypes StorageType { get; set; }
		InfoFlags Info { get; set; }
	}

	public interface IPPropertiesTags
	{
		string Title { get; set; }
		string Artist { get; set; }
		string AlbumArtist { get; set; }
		string Album { get; set; }
		string Genre { get; set; }
		string Comment { get; set; }
		string Description { get; set; }
		string SourceType { get; set; }
		string SourceSubtype { get; set; }
		DateTime CreationDate { get; set; }
	}

	public interface IPPropertiesPrivate
	{
		int PlayCount { get; set; }
		DateTime PlayDate { get; set; }
	}

	public interface IPPropertiesAudio
	{
		long aDuration { get; set; }
	}

	public interface IPPropertiesVideo
	{
		long vDuration { get; set; }
	}

	public interface IPPropertiesImage
	{
		int iRotation { get; set; }
	}

	[Serializable]
	public class MediaItem : IPMediaItem, IPPropertiesBase, IPPropertiesTags, IPPropertiesPrivate
	{
		private static string[] _audio = { ".mp3", ".wma", ".wav", ".ogg", ".flac", ".m4a", ".aac" };
		private static string[] _video = { ".avi", ".mpg", ".mpeg", ".wmv", ".mp4", ".mkv", ".mov", ".ts", ".dvr-ms" };
		private static string[] _image = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".tif", ".tiff" };

		internal Hashtable Properties = new Hashtable();
		private ItemTypes _type;

		internal MediaItem(ItemTypes type)
		{
			_type = type;
			ID = 0;
			Info = InfoFlags.None;
			StorageType = StorageTypes.FileName;
			CreationDate = DateConstants.UnknownDate;
			PlayCount = 0;
			PlayDate = DateConstants.UnknownDate;
			this["Duration"] = 0L;
			this["Rotation"] = 0;
		}

		internal static MediaItem Create(ItemTypes type)
		{
			switch (type)
			{
				case ItemTypes.AudioTypes:
					return new AudioItem();
				case ItemTypes.VideoTypes:
					return new VideoItem();
				case ItemTypes.ImageTypes:
					return new ImageItem();
			}
			return new MediaPlaylist(type);
		}

		/// <summary>
		/// A new item for the file, chosen by its extension (.m3u: a playlist); null for other files.
		/// </summary>
		internal static MediaItem CreateFor(string file)
		{
			string extension = System.IO.Path.GetExtension(file).ToLower();
			MediaItem item = null;
			if (Array.IndexOf(_audio, extension) >= 0)
				item = Create(ItemTypes.AudioTypes);
			else if (Array.IndexOf(_video, extension) >= 0)
				item = Create(ItemTypes.VideoTypes);
			else if (Array.IndexOf(_image, extension) >= 0)
				item = Create(ItemTypes.ImageTypes);
			else if (extension == ".m3u")
				item = Create(ItemTypes.AudioPlaylists);

			if (item != null)
			{
				item.StoragePath = file;
			}
			return item;
		}

		internal object this[string name]
		{
			get { return Properties[name]; }
			set { Properties[name] = value; }
		}

		internal MediaItem Clone()
		{
			MediaItem item = (MediaItem)MemberwiseClone();
			item.Properties = (Hashtable)Properties.Clone();
			return item;
		}

		public ItemTypes ItemType
		{
			get { return _type; }
			internal set { _type = value; }
		}

		public int ID { get { return (int)this["ID"]; } set { this["ID"] = value; } }
		public string DisplayName { get { return (string)this["DisplayName"]; } set { this["DisplayName"] = value; } }
		public string StoragePath { get { return (string)this["StoragePath"]; } set { this["StoragePath"] = value; } }
		public StorageTypes StorageType { get { return (StorageTypes)this["StorageType"]; } set { this["StorageType"] = value; } }
		public InfoFlags Info { get { return (InfoFlags)this["Info"]; } set { this["Info"] = value; } }
		public string Title { get { return (string)this["Title"]; } set { this["Title"] = value; } }
		public string Artist { get { return (string)this["Artist"]; } set { this["Artist"] = value; } }
		public string AlbumArtist { get { return (string)this["AlbumArtist"]; } set { this["AlbumArtist"] = value; } }
		public string Album { get { return (string)this["Album"]; } set { this["Album"] = value; } }
		public string Genre { get { return (string)this["Genre"]; } set { this["Genre"] = value; } }
		public string Comment { get { return (string)this["Comment"]; } set { this["Comment"] = value; } }
		public string Description { get { return (string)this["Description"]; } set { this["Description"] = value; } }
		public string SourceType { get { return (string)this["SourceType"]; } set { this["SourceType"] = value; } }
		public string SourceSubtype { get { return (string)this["SourceSubtype"]; } set { this["SourceSubtype"] = value; } }
		public DateTime CreationDate { get { return (DateTime)this["CreationDate"]; } set { this["CreationDate"] = value; } }
		public int PlayCount { get { return (int)this["PlayCount"]; } set { this["PlayCount"] = value; } }
		public DateTime PlayDate { get { return (DateTime)this["PlayDate"]; } set { this["PlayDate"] = value; } }

		public object GetProperty(string name)
		{
			return this[name];
		}

		/// <summary>
		/// Loads the item of this ID and type from the database.
		/// </summary>
		public void UpdateFromDB()
		{
			MediaItem record = MediaContext.Instance.Database.Find(ID);
			if (record == null || record.ItemType != ItemType)
			{
				throw new MediaServerException("no " + ItemType + " item with ID " + ID);
			}
			Properties = (Hashtable)record.Properties.Clone();
		}

		/// <summary>
		/// Writes the item to the database, after reading its file again if asked.
		/// </summary>
		public void UpdateDB(bool updateFromFile)
		{
			if (updateFromFile)
			{
				MediaItemHelper.UpdateFromFile(this, false);
			}
			MediaContext.Instance.Database.Store(this);
			MediaContext.Instance.Database.Save();
		}
	}

	[Serializable]
	public class AudioItem : MediaItem, IPPropertiesAudio
	{
		internal AudioItem() : base(ItemTypes.AudioTypes)
		{
		}

		public long aDuration { get { return (long)this["Duration"]; } set { this["Duration"] = value; } }
	}

	[Serializable]
	public class VideoItem : MediaItem, IPPropertiesVideo
	{
		internal VideoItem() : base(ItemTypes.VideoTypes)
		{
		}

		public long vDuration { get { return (long)this["Duration"]; } set { this["Duration"] = value; } }
	}

	[Serializable]
	public class ImageItem : MediaItem, IPPropertiesImage
	{
		internal ImageItem() : base(ItemTypes.ImageTypes)
		{
		}

		/// <summary>
		/// Degrees clockwise that the picture is turned for showing.
		/// </summary>
		public int iRotation { get { return (int)this["Rotation"]; } set { this["Rotation"] = value; } }
	}

	/// <summary>
	/// A playlist file: one track per entry that names an indexed media file.
	/// </summary>
	[Serializable]
	public class MediaPlaylist : MediaItem, IEnumerable
	{
		internal MediaPlaylist(ItemTypes type) : base(type)
		{
			this["Tracks"] = new MediaTrackItem[0];
		}

		public IEnumerator GetEnumerator()
		{
			ArrayList tracks = new ArrayList();
			foreach (MediaTrackItem item in (MediaTrackItem[])this["Tracks"])
			{
				tracks.Add(new MediaTrack(item));
			}
			return tracks.GetEnumerator();
		}

		/// <summary>
		/// Reads the entries of the M3U file: lines that are no '#' directive name a file, relative
		/// to the playlist's folder. The first entry's kind gives the kind of the playlist.
		/// </summary>
		internal void ReadEntries(MediaDatabase database)
		{
			ArrayList tracks = new ArrayList();
			foreach (string line in File.ReadAllLines(StoragePath))
			{
				string entry = line.Trim().Replace('\\', System.IO.Path.DirectorySeparatorChar);
				if (entry == "" || entry.StartsWith("#"))
					continue;
				MediaItem item = database.FindFile(System.IO.Path.GetFullPath(System.IO.Path.Combine(
					System.IO.Path.GetDirectoryName(StoragePath), entry)));
				if (item != null && !(item is MediaPlaylist))
					tracks.Add(new MediaTrackItem(item));
			}
			this["Tracks"] = (MediaTrackItem[])tracks.ToArray(typeof(MediaTrackItem));
			if (tracks.Count > 0)
			{
				ItemType = ((MediaTrackItem)tracks[0]).MediaItemType == ItemTypes.Video ? ItemTypes.VideoPlaylists
					: ((MediaTrackItem)tracks[0]).MediaItemType == ItemTypes.Image ? ItemTypes.ImagePlaylists : ItemTypes.AudioPlaylists;
			}
		}
	}

	public class MediaTrack : IEnumerable
	{
		private MediaTrackItem _item;

		internal MediaTrack(MediaTrackItem item)
		{
			_item = item;
		}

		public IEnumerator GetEnumerator()
		{
			return new object[] { _item }.GetEnumerator();
		}
	}

	/// <summary>
	/// An entry of a playlist: the kind (Audio, Video, Image) and ID of its media item.
	/// </summary>
	[Serializable]
	public class MediaTrackItem
	{
		private ItemTypes _type;
		private int _id;

		internal MediaTrackItem(MediaItem item)
		{
			_type = item is VideoItem ? ItemTypes.Video : item is ImageItem ? ItemTypes.Image : ItemTypes.Audio;
			_id = item.ID;
		}

		public ItemTypes MediaItemType
		{
			get { return _type; }
		}

		public int MediaItemID
		{
			get { return _id; }
		}
	}

	public class MediaItemHelper
	{
		/// <summary>
		/// Reads the item's file again: size and date, and the tags TagLibSharp finds (title,
		/// artists, album, genre, comment, year or the picture's date, duration, orientation). Without
		/// tags the display name is the file name and the creation date the file's date. A playlist
		/// reads its entries.
		/// </summary>
		public static void UpdateFromFile(IPMediaItem item, bool updateDB)
		{
			MediaItem m = (MediaItem)item;
			FileInfo info = new FileInfo(m.StoragePath);
			m["FileSize"] = info.Length;
			m["FileDate"] = info.LastWriteTime;
			m.DisplayName = Path.GetFileNameWithoutExtension(m.StoragePath);
			m.CreationDate = info.LastWriteTime;

			if (m is MediaPlaylist)
			{
				((MediaPlaylist)m).ReadEntries(MediaContext.Instance.Database);
			}
			else
			{
				ReadTags(m);
			}

			if (updateDB)
			{
				m.UpdateDB(false);
			}
		}

		private static void ReadTags(MediaItem m)
		{
			TagLib.File file;
			try
			{
				file = TagLib.File.Create(m.StoragePath);
			}
			catch (TagLib.UnsupportedFormatException)
			{
				return;
			}
			catch (TagLib.CorruptFileException)
			{
				return;
			}

			TagLib.Tag tag = file.Tag;
			m.Title = tag.Title;
			m.Artist = tag.FirstPerformer;
			m.AlbumArtist = tag.FirstAlbumArtist;
			m.Album = tag.Album;
			m.Genre = tag.FirstGenre;
			m.Comment = tag.Comment;
			if (tag.Title != null && tag.Title != "")
				m.DisplayName = tag.Title;
			if (tag.Year > 0)
				m.CreationDate = new DateTime((int)tag.Year, 1, 1);
			if (file.Properties != null)
				m["Duration"] = file.Properties.Duration.Ticks;

			TagLib.Image.File image = file as TagLib.Image.File;
			if (image != null)
			{
				if (image.ImageTag.DateTime != null)
					m.CreationDate = image.ImageTag.DateTime.Value;
				switch (image.ImageTag.Orientation)
				{
					case TagLib.Image.ImageOrientation.RightTop:
						m["Rotation"] = 90;
						break;
					case TagLib.Image.ImageOrientation.BottomRight:
						m["Rotation"] = 180;
						break;
					case TagLib.Image.ImageOrientation.LeftBottom:
						m["Rotation"] = 270;
						break;
				}
			}
			file.Dispose();
		}
	}
}

// Stands in for the media server's database (IPMediaDatabase) and its transactions: the index of
// the import folders, one record per media file and playlist file (MediaItems.cs), with its ID,
// file facts, tags, play count and the import that added it. It is kept in memory and saved to
// ~/.local/share/MediaServer/MediaDatabase.bin after each change, so IDs and play counts last.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace BraviVia.MediaServer
{
	[Flags]
	public enum TransactionFlags
	{
		InsertDB = 1
	}

	[Flags]
	public enum ExecuteTransactionFlags
	{
		None = 0
	}

	public enum MediaDatabaseAction
	{
		Add,
		Change,
		Delete
	}

	public interface IPMediaDatabaseSinkItem
	{
		ItemTypes ItemType { get; }
		int ItemID { get; }
		MediaDatabaseAction Action { get; }
	}

	public interface IPMediaDatabaseSink
	{
		void HasChanged(IList items);
	}

	public interface IPMediaTransaction
	{
		void AddMedia(IPMediaItem item, TransactionFlags flags);
		void RemoveMedia(IPMediaItem item, TransactionFlags flags);
	}

	public class MediaDatabaseTransaction : IPMediaTransaction
	{
		internal ArrayList Added = new ArrayList();
		internal ArrayList Removed = new ArrayList();

		public void AddMedia(IPMediaItem item, TransactionFlags flags)
		{
			if ((flags & TransactionFlags.InsertDB) != 0)
			{
				Added.Add(item);
			}
		}

		public void RemoveMedia(IPMediaItem item, TransactionFlags flags)
		{
			Removed.Add(item);
		}
	}

	public interface IPMediaDatabase
	{
		void ExecuteTransaction(IPMediaTransaction transaction, ExecuteTransactionFlags flags);
	}

	public class MediaDatabase : IPMediaDatabase
	{
		private string _file;
		private List<MediaItem> _items = new List<MediaItem>();
		private int _lastID = 0;
		private Guid _lastImport = Guid.Empty;

		internal MediaDatabase(string file)
		{
			_file = file;
			if (File.Exists(_file))
			{
				using (FileStream stream = File.OpenRead(_file))
				{
					object[] saved = (object[])new BinaryFormatter().Deserialize(stream);
					_lastID = (int)saved[0];
					_lastImport = (Guid)saved[1];
					_items = (List<MediaItem>)saved[2];
				}
			}
		}

		internal List<MediaItem> Items
		{
			get { return _items; }
		}

		/// <summary>
		/// The import (or transaction) that last added items.
		/// </summary>
		internal Guid LastImport
		{
			get { return _lastImport; }
		}

		/// <summary>
		/// Stores the added items, each as one import, and removes the removed ones.
		/// </summary>
		public void ExecuteTransaction(IPMediaTransaction transaction, ExecuteTransactionFlags flags)
		{
			MediaDatabaseTransaction t = (MediaDatabaseTransaction)transaction;
			Guid import = Guid.NewGuid();
			foreach (MediaItem item in t.Added)
			{
				Store(item, import);
			}
			foreach (MediaItem item in t.Removed)
			{
				_items.Remove(Find(item.ID));
			}
			Save();
		}

		internal void Store(MediaItem item)
		{
			Store(item, Guid.NewGuid());
		}

		/// <summary>
		/// Writes a copy of the item; a new one (ID 0) gets the next ID, the time and the import.
		/// </summary>
		private void Store(MediaItem item, Guid import)
		{
			if (item.ID == 0)
			{
				item.ID = ++_lastID;
				item["DBCreationDate"] = DateTime.Now;
				item["AddTransactionID"] = import;
				_lastImport = import;
			}
			item["DBLastModifiedDate"] = DateTime.Now;

			MediaItem record = Find(item.ID);
			if (record != null)
			{
				_items[_items.IndexOf(record)] = item.Clone();
			}
			else
			{
				_items.Add(item.Clone());
			}
		}

		internal MediaItem Find(int id)
		{
			return _items.Find(delegate(MediaItem m) { return m.ID == id; });
		}

		internal MediaItem FindFile(string path)
		{
			return _items.Find(delegate(MediaItem m) { return string.Compare(m.StoragePath, path, true) == 0; });
		}

		/// <summary>
		/// Indexes a folder as one import: its new media files are added, changed ones read again,
		/// then its playlist files, so that they find their entries; then every record whose file is
		/// gone is marked Missing (and one whose file is back, no longer).
		/// </summary>
		internal void Import(string path, bool recursive)
		{
			path = Path.GetFullPath(path);
			Guid import = Guid.NewGuid();
			if (Directory.Exists(path))
			{
				string[] files = Directory.GetFiles(path, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
				Array.Sort(files);
				foreach (string file in files)
				{
					ImportFile(file, import, false);
				}
				foreach (string file in files)
				{
					ImportFile(file, import, true);
				}
			}

			foreach (MediaItem record in _items)
			{
				record.Info = File.Exists(record.StoragePath) ? record.Info & ~InfoFlags.Missing : record.Info | InfoFlags.Missing;
			}
			Save();
		}

		private void ImportFile(string file, Guid import, bool playlists)
		{
			MediaItem item = MediaItem.CreateFor(file);
			if (item == null || (item is MediaPlaylist) != playlists)
			{
				return;
			}

			FileInfo info = new FileInfo(file);
			MediaItem record = FindFile(file);
			if (record != null)
			{
				if (Equals(record["FileSize"], info.Length) && Equals(record["FileDate"], info.LastWriteTime))
				{
					return;
				}
				item.Properties = (Hashtable)record.Properties.Clone();
			}
			MediaItemHelper.UpdateFromFile(item, false);
			Store(item, import);
		}

		internal void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(_file));
			using (FileStream stream = File.Create(_file))
			{
				new BinaryFormatter().Serialize(stream, new object[] { _lastID, _lastImport, _items });
			}
		}
	}
}

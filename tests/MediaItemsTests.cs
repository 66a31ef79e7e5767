/*
 * Checks that media files, playlists and channels written here are found again through the
 * program's queries and stores. Mp3 writes and tags a small file; Count counts only query results
 * stored under one folder, so items outside the test's folder never change a count. Each test body
 * runs through TestFiles.InOwnDomain. The folder test registers its folder as a watch in the
 * registry before it queries, and deletes the key afterwards. The channel test points the data
 * path at a fresh folder, saves through one set of persistence managers, waits for their files,
 * then reads them back through a new set.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using Microsoft.Win32;
using Xunit;

namespace MediaCenter.Tests
{
	public class MediaItemsTests
	{
		/// <summary>
		/// Writes the same 417-byte buffer 20 times with only its first four bytes set. It then
		/// opens the file with TagLib and saves the title (the file name without extension), one
		/// performer, the album, one genre and the year. File.Create overwrites any file already at
		/// path.
		/// </summary>
		internal static void Mp3(string path, string artist, string album, string genre, uint year)
		{
			byte[] frame = new byte[417];
			frame[0] = 0xFF; frame[1] = 0xFB; frame[2] = 0x90; frame[3] = 0x64;
			using (FileStream s = File.Create(path))
				for (int i = 0; i < 20; i++)
					s.Write(frame, 0, frame.Length);
			TagLib.File f = TagLib.File.Create(path);
			f.Tag.Title = Path.GetFileNameWithoutExtension(path);
			f.Tag.Performers = new[] { artist };
			f.Tag.Album = album;
			f.Tag.Genres = new[] { genre };
			f.Tag.Year = year;
			f.Save();
		}

		static int Count(IQuery query, string folder)
		{
			int n = 0;
			foreach (BaseMediaItem item in query.Execute())
				if (item.StoragePath.StartsWith(folder))
					n++;
			return n;
		}

		[Fact]
		public void MediaOfAnImportFolderFoundByTagsDatesAndPlaylists()
		{
			TestFiles.InOwnDomain(MediaOfAnImportFolderFoundByTagsDatesAndPlaylistsInItsDomain);
		}

		static void MediaOfAnImportFolderFoundByTagsDatesAndPlaylistsInItsDomain()
		{
			// Six hex characters of a fresh GUID go into every tag value and into the registry key
			// name, so the equality filters below cannot match files or watches left by other
			// runs.
			string run = Guid.NewGuid().ToString("N").Substring(0, 6);
			string folder = TestFiles.NewFolder();
			Directory.CreateDirectory(Path.Combine(folder, "sub"));
			// Album Blue covers a and c, while genre Jazz with artist Bob covers only c; that is
			// why the album query expects 2 and the next query expects c.
			Mp3(Path.Combine(folder, "a.mp3"), "Ann" + run, "Blue" + run, "Jazz" + run, 1999);
			Mp3(Path.Combine(folder, "b.mp3"), "Bob" + run, "Red" + run, "Rock" + run, 2001);
			Mp3(Path.Combine(folder, "sub", "c.mp3"), "Bob" + run, "Blue" + run, "Jazz" + run, 2001);
			using (Bitmap b = new Bitmap(8, 8))
				b.Save(Path.Combine(folder, "old.png"), ImageFormat.Png);
			// old.png is the only image in the folder, and its write time is set into 2001, the
			// year the image query filters on.
			File.SetLastWriteTime(Path.Combine(folder, "old.png"), new DateTime(2001, 2, 3, 12, 0, 0));
			// The playlist names c before a, with paths relative to the folder and a backslash
			// before c's file name; the test expects the titles back in that order.
			File.WriteAllText(Path.Combine(folder, "list.m3u"), "#EXTM3U\nsub\\c.mp3\na.mp3\n");
			string watchKey = @"Software\Elreno Systems\MediaManager\FolderWatches\Tests" + run;
			using (RegistryKey watch = Registry.LocalMachine.CreateSubKey(watchKey))
			{
				watch.SetValue("Name", "Tests");
				watch.SetValue("Path", folder);
				watch.SetValue("IncludeSubdirectories", 1);
				watch.SetValue("Enabled", 1);
			}
			// Because the key is deleted in finally, a failed assertion still leaves no watch
			// registered under HKLM.
			try
			{
				ServicePluginTests.ServicePlugins(typeof(BaseMediaItem));

				BaseMediaItemQuery query = new BaseMediaItemQuery("blue", MediaItemType.Audio);
				query.And(new QueryExpressionEqual("Album", "Blue" + run));
				Assert.Equal(2, Count(query, folder));
				query = new BaseMediaItemQuery("bob jazz", MediaItemType.Audio);
				query.And(new QueryExpressionEqual("Genre", "Jazz" + run));
				query.And(new QueryExpressionEqual("Artist", "Bob" + run));
				Assert.Equal("c", ((BaseMediaItem)query.Execute().Items[0]).Title);
				query = new BaseMediaItemQuery("2001", MediaItemType.Image);
				query.And(new QueryExpressionEqual("CreationDate.Year", "2001"));
				Assert.Equal(1, Count(query, folder));

				Query lists = new Query(typeof(Playlist));
				lists.And(new QueryExpressionEqual("MediaType", "AudioPlaylist"));
				Playlist list = null;
				// Keeps the last audio playlist whose first item lies under folder; if none does,
				// list stays null and the assertion below throws.
				foreach (Playlist p in lists.Execute())
					if (p.Count > 0 && p[0].StoragePath.StartsWith(folder))
						list = p;
				Assert.Equal(new[] { "c", "a" }, new[] { list[0].Title, list[1].Title });
			}
			finally
			{
				Registry.LocalMachine.DeleteSubKeyTree(watchKey);
			}
		}

		[Fact]
		public void GenreHoldsItsParentGenre()
		{
			TestFiles.InOwnDomain(GenreHoldsItsParentGenreInItsDomain);
		}

		static void GenreHoldsItsParentGenreInItsDomain()
		{
			// Only bebop is given a parent; jazz is expected to keep a null ParentGenre.
			Genre jazz = new Genre(), bebop = new Genre();
			jazz.Name = "Jazz";
			bebop.ParentGenre = jazz;
			Assert.Same(jazz, bebop.ParentGenre);
			Assert.Null(jazz.ParentGenre);
		}

		[Fact]
		public void ChannelsStoredAliasedAndFoundAgain()
		{
			TestFiles.InOwnDomain(StoreAliasAndFindAgain);
		}

		static void StoreAliasAndFindAgain()
		{
			// stores of their own: another test's stored channels may name descriptor types this domain doesn't load
			typeof(BraviVia.PMC.Base.Environment).GetField("_dataPath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, TestFiles.NewFolder() + "\\");
			string name = "Radio" + Guid.NewGuid().ToString("N"); // no space: the stores write it as _x0020_
			// The managers are removed, new ones are constructed, and only then does InitializeAll
			// run; the same order is repeated below to reload from the files just written.
			BasePersistenceManager.RemoveAllPersistenceManager();
			new ChannelPersistenceManager();
			new ChannelListPersistenceManager();
			new ChannelAliasPersistenceManager();
			new URLChannelDescriptorPersistenceManager();
			BasePersistenceManager.InitializeAll();
			Channel radio = new Channel();
			radio.Name = name;
			radio.MediaType = MediaItemType.Audio;
			radio.Create();
			radio.Commit();
			URLChannelDescriptor stream = new URLChannelDescriptor(name + " Stream", "FM", "http://127.0.0.1/r1", MediaItemType.Audio);
			radio.AddChannelDescriptor(stream);
			ChannelAliasManager.Instance.Add(radio, stream);
			Assert.Equal(name, ChannelAliasManager.GetString(stream));
			ChannelList list = new ChannelList();
			list.Name = name;
			list.Add(radio);
			list.Create();
			list.Commit();
			foreach (Type stored in new Type[] { typeof(Channel), typeof(ChannelList), typeof(ChannelAlias) })
			{
				string file = Path.Combine(BraviVia.PMC.Base.Environment.DataPath, stored.FullName + ".xml");
				// Waits up to 300 × 100 ms for each store's XML file to contain the unique name. A
				// timeout does not fail here; the lookups after the reload do.
				for (int i = 0; i < 300 && !(File.Exists(file) && File.ReadAllText(file).Contains(name)); i++)
					Thread.Sleep(100); // the stores write their files on a timer
			}

			// This second set has no URLChannelDescriptorPersistenceManager, yet the alias is
			// still expected to resolve from the stream's name.
			BasePersistenceManager.RemoveAllPersistenceManager();
			new ChannelPersistenceManager();
			new ChannelListPersistenceManager();
			new ChannelAliasPersistenceManager();
			BasePersistenceManager.InitializeAll();
			Query query = new Query(typeof(Channel));
			query.And(new QueryExpressionEqual("Name", name));
			Channel found = (Channel)query.Execute().Items[0];
			Assert.Equal(MediaItemType.Audio, found.MediaType);
			Assert.Equal(1, new ChannelListHelper().GetChannelList(name).IndexOf(found));
			Assert.Equal(name, ChannelAliasManager.Instance.GetAlias(null, name + " Stream", null).ChannelName);
		}
	}
}

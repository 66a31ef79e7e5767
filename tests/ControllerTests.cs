/*
 * Drives the media controllers end to end: music and photo playlists, movie and DVD playback,
 * settings pages and disc auto-play classification. Pump spins the Windows Forms message loop, so
 * the controllers' timers and posted callbacks run on the test thread while it waits. Watched
 * loads the media-items plug-in and registers a temporary folder with the media server's folder
 * watcher. That is how album and date views come to contain the test files, and Unwatched removes
 * the folder again afterwards. Each test creates a controller through the ControllerManager
 * singleton and releases it when done.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BraviVia.MediaServer;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Controller;
using LORRETOR.Controller.AutoPlay;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Movie;
using LORRETOR.Controller.Music;
using LORRETOR.Controller.Photo;
using LORRETOR.Controller.Settings;
using LORRETOR.Typedefs;
using Microsoft.Win32;
using Xunit;

namespace MediaCenter.Tests
{
	public class ControllerTests
	{
		internal static void Pump(int ms)
		{
			// Calls DoEvents every 20 ms until the given number of milliseconds has passed.
			for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; System.Threading.Thread.Sleep(20))
				Application.DoEvents();
		}

		internal static IFolder Find(IFolder folder, string name)
		{
			// Returns the first subitem whose display name matches, or null if none does. The cast
			// throws if the match is not a folder.
			foreach (IItem i in folder.Subitems)
				if (i.DisplayName == name)
					return (IFolder)i;
			return null;
		}

		/// <summary>
		/// The media items' plug-in joined as the program's start joins it (its components made, their wrappers handed to the
		/// stores by MainApplication.InitializePersistenceLayer), and the folder made an import folder of the media server,
		/// which indexes it, as its settings page does.
		/// </summary>
		internal static IPFolderWatch Watched(string folder)
		{
			BraviVia.PMC.Base.PluginManager.Instance.LoadPlugin(typeof(Album).Assembly.Location);
			BraviVia.PMC.Base.PluginManager.Instance.InitializeComponents();
			// The setup method is private and static, so it is called through reflection with no
			// target and no arguments.
			typeof(LORRETOR.UI.Main.MainApplication).GetMethod("InitializePersistenceLayer", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			IPFolderWatchManager watches = (IPFolderWatchManager)BraviVia.RALRONOR.MediaServer.GetMediaContext().GetService(PluginTypes.FolderWatcher);
			IPFolderWatch watch = watches.CreateFolderWatch();
			watch.Name = "Tests";
			watch.Path = folder;
			watch.IncludeSubdirectories = true;
			watch.Enabled = true;
			watches.Add(watch);
			((IPWorkflow)watch).Run();
			return watch;
		}

		static void Unwatched(IPFolderWatch watch)
		{
			((IPFolderWatchManager)BraviVia.RALRONOR.MediaServer.GetMediaContext().GetService(PluginTypes.FolderWatcher)).Remove(watch);
		}

		[Fact]
		public void MusicFolderAndAlbumPlayAsPlaylistsAndTheVolumeIsKept()
		{
			TestFiles.InOwnDomain(MusicFolderAndAlbumPlayAsPlaylistsAndTheVolumeIsKeptInItsDomain);
		}

		static void MusicFolderAndAlbumPlayAsPlaylistsAndTheVolumeIsKeptInItsDomain()
		{
			Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter").Close();
			MainProgramTests.Language();
			string folder = TestFiles.NewFolder(), album = "Blue " + Guid.NewGuid().ToString("N");
			// Song "b" is given the album "Other", so only "a" and "c" belong to the named album.
			// The album playlist later counts 2, while the flat folder playlist counts all 3.
			foreach (string n in new[] { "a", "b", "c" })
				MediaItemsTests.Mp3(Path.Combine(folder, n + ".mp3"), "Ann", n == "b" ? "Other" : album, "Jazz", 2001);
			MusicPlayerController music = ControllerManager.GetInstance().CreateMusicController();
			music.Activated = true;
			music.Playlist.Shuffle = false;
			music.Playlist.Add(new FileFolder(null, "music", folder, FileExtensionFilter.GetMusicFilter()), PlayMode.PlayAllFlat, false);
			music.Playlist.RefreshList(0);
			Pump(1500);
			Assert.Equal(3, music.Playlist.Count);
			Assert.False(music.Playback.IsStopped);
			string first = music.Playlist.CurrentItem.DisplayName;
			music.Playlist.NextItem();
			Assert.NotEqual(first, music.Playlist.CurrentItem.DisplayName);
			music.Playlist.PreviousItem();
			Assert.Equal(first, music.Playlist.CurrentItem.DisplayName);
			music.Playlist.Shuffle = true; // three songs: the shuffled order always moves two of them
			// With shuffle on, setting the current item or resetting to index i must still land on
			// the item at list position i, not on its shuffled position.
			for (int i = 0; i < 3; i++)
			{
				music.Playlist.SetCurrentItem(music.Playlist[i]);
				Assert.Same(music.Playlist[i], music.Playlist.CurrentItem);
				music.Playlist.ResetCurrentIndex(i);
				Assert.Same(music.Playlist[i], music.Playlist.CurrentItem);
			}
			music.Playlist.Shuffle = false;

			// The folder has to be watched before the album query, or the album would not be among
			// the indexed albums.
			IPFolderWatch watch = Watched(folder);
			try
			{
				music.Playlist.Clear();
				music.Playlist.Add(Find(MusicController.GetAllMusicAlbums(), album), PlayMode.PlayAllFlat, false);
				music.Playlist.RefreshList(0);
				Pump(1500);
				Assert.Equal(2, music.Playlist.Count);
			}
			finally
			{
				Unwatched(watch);
			}
			music.Volume.Level = 40;
			music.Volume.Mute = true;
			music.Volume.SaveChanges();
			// The volume level is checked in the registry as text, and the mute flag through the
			// settings manager.
			Assert.Equal("40", RegistryAccess.GetKey("General.VolumeLevel"));
			Assert.True(PmcSettingsManager.GetInstance().GetPropertyAsBool("General.Mute", false));
			ControllerManager.GetInstance().ReleaseController(typeof(MusicPlayerController));
		}

		[Fact]
		public void PhotosBrowseByDateAndTheSlideshowSteps()
		{
			TestFiles.InOwnDomain(PhotosBrowseByDateAndTheSlideshowStepsInItsDomain);
		}

		static void PhotosBrowseByDateAndTheSlideshowStepsInItsDomain()
		{
			string folder = TestFiles.NewFolder();
			// Gives last-write days 3, 3 and 7 of one month, so the day-"3" folder should hold two
			// of these photos.
			int[] days = { 3, 3, 7 };
			for (int i = 0; i < days.Length; i++)
			{
				string p = Path.Combine(folder, "p" + i + ".png");
				using (Bitmap b = new Bitmap(8, 8))
					b.Save(p, ImageFormat.Png);
				File.SetLastWriteTime(p, new DateTime(1990, 2, days[i], 12, 0, 0));
			}
			IPFolderWatch watch = Watched(folder);
			try
			{
				IFolder february = (IFolder)Find(PhotoController.GetPhotosByDate(), "1990").Subitems[2];
				int mine = 0;
				// Only photos whose path lies under this test's folder are counted, because the
				// date view can also list photos indexed from elsewhere.
				foreach (IItem i in Find(february, "3").Subitems)
					if (i.FullPath != null && i.FullPath.StartsWith(folder))
						mine++;
				Assert.Equal(2, mine);
			}
			finally
			{
				Unwatched(watch);
			}
			// A one-second slide duration lets the 2.5-second pump below move the slideshow on by
			// at least one photo.
			PmcSettingsManager.GetInstance().SetProperty("Photo.Duration", "1");
			PhotoPlayerController photos = ControllerManager.GetInstance().CreatePhotoController();
			photos.Activated = true;
			photos.Playlist.Shuffle = false;
			photos.Playlist.Add(new FileFolder(null, "p", folder, FileExtensionFilter.GetPhotoFilter()), PlayMode.PlayAllFlat, false);
			photos.Playlist.RefreshList(0);
			Assert.True(photos.IsSlideShow);
			Assert.Equal(0, photos.Playlist.CurrentIndex);
			Pump(2500);
			Assert.True(photos.Playlist.CurrentIndex >= 1);
			ControllerManager.GetInstance().ReleaseController(typeof(PhotoPlayerController));
		}

		/// <summary>A title set IFO: one title of 20 s in two chapters of 10 s.</summary>
		internal static byte[] Ifo()
		{
			byte[] b = new byte[8192];
			// u16 stores the low 16 bits of v high byte first; for example, v = 0x1234 at o writes
			// 0x12 then 0x34. u32 writes the upper half, then the lower half, the same way.
			Action<int, int> u16 = (o, v) => { b[o] = (byte)(v >> 8); b[o + 1] = (byte)v; };
			Action<int, int> u32 = (o, v) => { u16(o, v >> 16); u16(o + 2, v & 0xFFFF); };
			u32(0xC8, 1);
			u32(0xCC, 2);
			int ptt = 2048, pgci = 4096, pgc = pgci + 16;
			u16(ptt, 1); u32(ptt + 4, 19); u32(ptt + 8, 12);
			u16(ptt + 12, 1); u16(ptt + 14, 1); u16(ptt + 16, 1); u16(ptt + 18, 2);
			u32(pgci + 12, 16);
			b[pgc + 6] = 0x20;
			u16(pgc + 0xE6, 0xF0); b[pgc + 0xF0] = 1; b[pgc + 0xF1] = 2;
			u16(pgc + 0xE8, 0x100); b[pgc + 0x100 + 6] = 0x10; b[pgc + 0x100 + 24 + 6] = 0x10;
			return b;
		}

		[Fact]
		public void MoviesPlayAFileAndAVideoTsFolderAndResumeABookmark()
		{
			TestFiles.InOwnDomain(MoviesPlayAFileAndAVideoTsFolderAndResumeABookmarkInItsDomain);
		}

		static void MoviesPlayAFileAndAVideoTsFolderAndResumeABookmarkInItsDomain()
		{
			string folder = TestFiles.NewFolder();
			string clip = Path.Combine(folder, "clip.mp3");
			MediaItemsTests.Mp3(clip, "Ann", "Clips", "Film", 2001);
			string capture = Path.Combine(folder, "capture");
			PmcSettingsManager.GetInstance().SetProperty("Capture.Path", capture);
			MoviePlayerController movie = ControllerManager.GetInstance().CreateMoviePlayerController();
			movie.Activated = true;
			// An mp3 file is played as a movie item here, so playback runs but IsDvd stays false.
			movie.Playlist.Add(new FileItem(null, "clip", clip));
			movie.Playlist.RefreshList(0);
			Pump(1000);
			Assert.False(movie.Playback.IsStopped);
			Assert.False(movie.IsDvd);

			string disc = Path.Combine(folder, "disc");
			Directory.CreateDirectory(Path.Combine(disc, "VIDEO_TS"));
			File.WriteAllBytes(Path.Combine(disc, "VIDEO_TS", "VIDEO_TS.IFO"), new byte[4096]);
			File.WriteAllBytes(Path.Combine(disc, "VIDEO_TS", "VTS_01_0.IFO"), Ifo());
			File.WriteAllBytes(Path.Combine(disc, "VIDEO_TS", "VTS_01_1.VOB"), new byte[4096]);
			// A folder that holds a VIDEO_TS subfolder with these files has to be recognised as a
			// DVD before it is queued as one.
			Assert.Equal(RemovableItemType.itDVD, MMediaItems.GetItemType(disc));
			movie.Playlist.Clear();
			movie.Playlist.Add(new RemovableItem(null, "DISC", disc, RemovableItemType.itDVD, 1234));
			movie.Playlist.RefreshList(0);
			Pump(2500);
			Assert.True(movie.IsDvd);
			Assert.Equal(20, movie.Duration);
			bool asked = false;
			// The handler records that the player asked about a bookmark and returns true. After
			// the stop and restart, the position is expected to be past where it was.
			movie.BookmarkFound += delegate { asked = true; return true; };
			double before = movie.Position;
			movie.Playback.StopPlaying();
			movie.Playback.StartPlaying();
			Pump(1500);
			Assert.True(asked);
			Assert.True(movie.Position > before);
			ControllerManager.GetInstance().ReleaseController(typeof(MoviePlayerController));
			// A second title-set file is added before the player asks for title 99. The assertion
			// expects the player to report title 1.
			File.WriteAllBytes(Path.Combine(disc, "VIDEO_TS", "VTS_02_0.IFO"), Ifo());
			using (LORRETOR.DSPC.Facade.IMoviePlayer player = LORRETOR.DSPC.Facade.PlayerFactory.Instance.CreateMoviePlayer())
			{
				player.PlayDvd(disc, 1, 99, "DISC");
				Pump(1500);
				Assert.Equal(1, player.CurrentTitle);
			}
		}

		[Fact]
		public void SettingsControllersStageAndSave()
		{
			TestFiles.InOwnDomain(SettingsControllersStageAndSaveInItsDomain);
		}

		static void SettingsControllersStageAndSaveInItsDomain()
		{
			// Creates the program's settings key if it is missing, so the settings reads and
			// writes below have a key to work on.
			Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter").Close();
			PmcSettingsManager settings = PmcSettingsManager.GetInstance();
			settings.GetPMCSettings();
			settings.SetProperty("General.LanguagePath", TestFiles.NewFolder());
			settings.SetProperty("Photo.Duration", "5");
			settings.SetPMCSettings();
			// The list is stored as one comma-joined string, so "7" and "9" become "7,9".
			settings.SetCsvListProperty("Test.History", new System.Collections.ArrayList { "7", "9" });
			settings.SetPMCSettings();
			Assert.Equal("7,9", Registry.CurrentUser.OpenSubKey(@"Software\Elreno Systems\MediaCenter").GetValue("Test.History"));
			PhotoSettingsController photo = ControllerManager.GetInstance().CreatePhotoSettingsController();
			photo.Initialize();
			Assert.False(photo.HasChanged());
			// NextLabel only stages the change: HasChanged turns true while the stored duration
			// stays "5" until SaveSettings writes it.
			photo.NextLabel(PhotoSettingsController.SLIDESHOW_DURATION);
			Assert.True(photo.HasChanged());
			Assert.Equal("5", settings.GetProperty("Photo.Duration"));
			photo.SaveSettings();
			settings.GetPMCSettings();
			Assert.NotEqual("5", settings.GetProperty("Photo.Duration"));

			TvSettingsController tv = ControllerManager.GetInstance().CreateTvSettingsController();
			bool timeshift = settings.GetPropertyAsBool("Timeshift.Enable", false);
			// Stepping the timeshift label once, then saving, must flip the stored flag whichever
			// value it had before.
			tv.NextLabel(TvSettingsController.TIMESHIFT_ACTIVE);
			tv.SaveSettings();
			settings.GetPMCSettings();
			Assert.NotEqual(timeshift, settings.GetPropertyAsBool("Timeshift.Enable", false));

			settings.SetProperty(CaptureSettingsController.QUALITY, "Normal");
			Assert.False(ControllerManager.GetInstance().CreateCaptureSettingsController().IsDVD());
		}

		[Fact]
		public void InsertedDiscIsClassifiedForAutoPlay()
		{
			TestFiles.InOwnDomain(InsertedDiscIsClassifiedForAutoPlayInItsDomain);
		}

		static void InsertedDiscIsClassifiedForAutoPlayInItsDomain()
		{
			MainProgramTests.Language();
			string root = TestFiles.NewFolder();
			string dvd = Path.Combine(root, "MOVIE");
			Directory.CreateDirectory(Path.Combine(dvd, "VIDEO_TS"));
			File.WriteAllBytes(Path.Combine(dvd, "VIDEO_TS", "VIDEO_TS.IFO"), new byte[16]);
			string data = Path.Combine(root, "DATA");
			Directory.CreateDirectory(Path.Combine(data, "songs"));
			File.WriteAllBytes(Path.Combine(data, "songs", "a.mp3"), new byte[1000]);
			File.WriteAllBytes(Path.Combine(data, "b.jpg"), new byte[1000]);
			DiskInsertedController autoPlay = ControllerManager.GetInstance().CreateDiskInsertedController();
			// Raises the controller's private disc-change handler for a path, then waits up to 100
			// × 100 ms for DiskInserted. The handler is detached again so the next call sees only
			// its own event.
			Func<string, DiskInsertedEventArgs> insert = delegate(string drive)
			{
				DiskInsertedEventArgs got = null;
				DiskInsertedEventHandler handler = delegate(object s, DiskInsertedEventArgs e) { got = e; };
				autoPlay.DiskInserted += handler;
				// what the drive monitor reports when a disc goes in: (source, drive, inserted)
				typeof(DiskInsertedController).GetMethod("OnDiscStateChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(autoPlay, new object[] { null, drive, true });
				for (int i = 0; i < 100 && got == null; i++)
					Pump(100);
				autoPlay.DiskInserted -= handler;
				return got;
			};
			Assert.Equal(RemovableItemType.itDVD, insert(dvd).RemovableItemType);
			DiskInsertedEventArgs files = insert(data);
			Assert.Equal(RemovableItemType.itFiles, files.RemovableItemType);
			// The data folder holds an mp3 in a subfolder and a jpg at its root, so both content
			// flags are expected.
			Assert.Equal(DiskContents.Music | DiskContents.Photo, files.DiscContent);
			Assert.True(autoPlay.LoadPlaylist(DiskContents.Music));
			autoPlay.ReleaseSubControllers();
			ControllerManager.GetInstance().ReleaseController(typeof(DiskInsertedController));
		}
	}
}

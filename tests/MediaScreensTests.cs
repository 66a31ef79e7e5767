using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Controller;
using LORRETOR.Controller.AutoPlay;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Movie;
using LORRETOR.Controller.Music;
using LORRETOR.Typedefs;
using LORRETOR.UI.Forms;
using LORRETOR.UI.FormSwitching;
using LORRETOR.UI.Main;
using Xunit;

namespace MediaCenter.Tests
{
	public class MediaScreensTests
	{
		/// <summary>
		/// The program started after its map (MainProgramTests.Started), on a map made here from each action to its 2ft form
		/// (the program's own map is a hidden resource); a system box that comes up is closed, so nothing waits for an answer.
		/// </summary>
		static MainForm Started()
		{
			TransitionMap map = new TransitionMap();
			string[] actions = { MappedAction.ACTION_HOME_2FT, MappedAction.ACTION_MUSIC_2FT, MappedAction.ACTION_PHOTO_2FT, MappedAction.ACTION_MOVIE_2FT };
			Type[] forms = { typeof(Main2ftUI), typeof(MusicPlayer2ftUI), typeof(PhotoPlayer2ftUI), typeof(MoviePlayer2ftUI) };
			for (int i = 0; i < actions.Length; i++)
				map.AddTransition(null, forms[i].FullName, DestinationType.TwoFt, actions[i], null, null, null);
			System.Windows.Forms.Timer boxes = new System.Windows.Forms.Timer();
			boxes.Interval = 50;
			boxes.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f.Modal && f.GetType().DeclaringType == typeof(System.Windows.Forms.MessageBox))
					{
						f.Close();
						break;
					}
			};
			boxes.Start();
			return MainProgramTests.Started(map);
		}

		/// <summary>
		/// An album the media server indexed, listed by the music controller on the stores joined as the program's start joins
		/// them (ControllerTests.Watched; the test registers no wrapper) and put in the music player's playlist, is played by the
		/// 2ft music player; its playlist key opens the playlist browser listing the tracks (its select key with no
		/// track selected does nothing), and the track clicked there is played.
		/// </summary>
		[Fact]
		public void MusicBrowsedAndATrackPlayed()
		{
			TestFiles.InOwnDomain(MusicBrowsedAndATrackPlayedInItsDomain);
		}

		static void MusicBrowsedAndATrackPlayedInItsDomain()
		{
			string folder = TestFiles.NewFolder(), album = "Blue " + Guid.NewGuid().ToString("N");
			foreach (string n in new[] { "a", "b" })
				MediaItemsTests.Mp3(Path.Combine(folder, n + ".mp3"), "Ann", album, "Jazz", 2001);
			ControllerTests.Watched(folder);
			FormSwitchingController switching = FormSwitchingController.GetInstance();
			using (MainForm main = Started())
			{
				MediaPlayerController player = ControllerManager.GetInstance().CreateMusicMovieController();
				player.Playlist.Add(ControllerTests.Find(MusicController.GetAllMusicAlbums(), album), PlayMode.PlayAllDeep, true);
				player.Playlist.RefreshList(0);
				switching.SwitchToForm(MappedAction.ACTION_MUSIC_2FT);
				BaseForm form = Assert.IsType<MusicPlayer2ftUI>(switching.CurrentForm);
				ControllerTests.Pump(500);
				Assert.False(player.Playback.IsStopped);
				Assert.Equal("a", player.Playlist.CurrentItem.DisplayName);
				form.HandleExternalKeyDown(MappedKey.PLAYLIST.GetKeyEventArgs());
				BaseForm browser = PmcForm.MainForm.FloatingContainerManager.GetForm(typeof(PlaylistBrowser2ftUI));
				ListView list = (ListView)browser.GetPanel().Controls.Find("lstPlaylist", true)[0];
				Assert.Equal(new[] { "a", "b" }, new[] { list.Items[0].Text, list.Items[1].Text });
				list.SelectedItems.Clear(); // the select key with no row selected leaves the list open
				typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { MappedKey.SELECT.GetKeyEventArgs() });
				list.Items[1].Selected = true;
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
				ControllerTests.Pump(1500); // the player starts a picked track after a second
				Assert.Null(PmcForm.MainForm.FloatingContainerManager.GetForm(typeof(PlaylistBrowser2ftUI)));
				Assert.Equal("b", player.Playlist.CurrentItem.DisplayName);
				Assert.False(player.Playback.IsStopped);
				Assert.Null(MainProgramTests.Unhandled);
				ControllerManager.GetInstance().ReleaseController(player.GetType());
			}
		}

		/// <summary>
		/// The photos of a folder (as the folder browser hands them over) are shown by the 2ft photo player in its
		/// window docked in the main form, one after the other as a slideshow.
		/// </summary>
		[Fact]
		public void PhotosOfAFolderShownAsASlideshow()
		{
			TestFiles.InOwnDomain(PhotosOfAFolderShownAsASlideshowInItsDomain);
		}

		static void PhotosOfAFolderShownAsASlideshowInItsDomain()
		{
			string folder = TestFiles.NewFolder();
			for (int i = 0; i < 2; i++)
				using (System.Drawing.Bitmap b = new System.Drawing.Bitmap(8 + 4 * i, 6))
					b.Save(Path.Combine(folder, "p" + i + ".png"), System.Drawing.Imaging.ImageFormat.Png);
			FormSwitchingController switching = FormSwitchingController.GetInstance();
			PmcSettingsManager.GetInstance().SetProperty("Photo.Duration", "1");
			using (MainForm main = Started())
			{
				MediaPlayerController player = ControllerManager.GetInstance().CreatePhotoMusicController();
				player.Playlist.Add(new FileFolder(null, "p", folder, FileExtensionFilter.GetPhotoFilter()), PlayMode.PlayAllDeep, false);
				player.Playlist.RefreshList(0);
				switching.SwitchToForm(MappedAction.ACTION_PHOTO_2FT);
				Assert.IsType<PhotoPlayer2ftUI>(switching.CurrentForm);
				PictureBox shown = (PictureBox)player.Control; // the player's window, docked in the main form
				Assert.Same(main, shown.FindForm());
				Assert.Equal(8, shown.Image.Width);
				for (int i = 0; i < 30 && shown.Image.Width == 8; i++)
					ControllerTests.Pump(100);
				Assert.Equal(12, shown.Image.Width);
				Assert.Null(MainProgramTests.Unhandled);
				ControllerManager.GetInstance().ReleaseController(player.GetType());
			}
		}

		/// <summary>
		/// The folder picked in the dialog of the context menu's Open -> Folder... entry, whose first filter is the movies': of
		/// its files the movie filter keeps the movie, which the 2ft movie player plays in its window. The dialog opened
		/// again starts on that folder.
		/// </summary>
		[Fact]
		public void MovieOfAFolderPlayed()
		{
			TestFiles.InOwnDomain(MovieOfAFolderPlayedInItsDomain);
		}

		static void MovieOfAFolderPlayedInItsDomain()
		{
			string folder = TestFiles.NewFolder(), film = Path.Combine(folder, "film.aiff");
			using (BinaryWriter w = new BinaryWriter(File.Create(film))) // 2 s of 8 kHz mono sound: .aiff is a movie extension
			{
				w.Write("FORM".ToCharArray()); w.Write(new byte[] { 0, 0, 0x3E, 0xA6 }); w.Write("AIFFCOMM".ToCharArray());
				w.Write(new byte[] { 0, 0, 0, 18, 0, 1, 0, 0, 0x3E, 0x80, 0, 8, 0x40, 0x0B, 0xFA, 0, 0, 0, 0, 0, 0, 0 });
				w.Write("SSND".ToCharArray()); w.Write(new byte[] { 0, 0, 0x3E, 0x88, 0, 0, 0, 0, 0, 0, 0, 0 }); w.Write(new byte[16000]);
			}
			File.WriteAllText(Path.Combine(folder, "notes.txt"), "no movie");
			FormSwitchingController switching = FormSwitchingController.GetInstance();
			using (MainForm main = Started())
			{
				System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer(); // the user picks the folder and says Ok
				answer.Interval = 100;
				answer.Tick += delegate
				{
					foreach (Form f in Application.OpenForms)
						if (f is FolderSelect && f.Visible)
						{
							answer.Stop();
							((FolderSelect)f).SelectedPath = folder;
							((Button)f.Controls.Find("okBtn", true)[0]).PerformClick();
							break;
						}
				};
				answer.Start();
				ContextMenu menu = BraviVia.PMC.UI.Forms.ContextMenuManager.GetInstance().GetContextMenu();
				typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, new object[] { EventArgs.Empty }); // as it opens
				MenuItem entry = null; // Open -> Folder...
				foreach (MenuItem item in menu.MenuItems)
					foreach (MenuItem sub in item.MenuItems)
						if (sub.Text == "Folder...")
							entry = sub;
				Assert.True(entry.Enabled);
				entry.PerformClick();
				Assert.IsType<MoviePlayer2ftUI>(switching.CurrentForm);
				MediaPlayerController player = ControllerManager.GetInstance().CreateMoviePlayerController();
				Assert.Equal(1, player.Playlist.Count);
				Assert.Equal(film, player.Playlist.CurrentItem.FullPath);
				Assert.Equal(2, player.Duration);
				Assert.Same(main, player.Control.FindForm());
				ControllerTests.Pump(500);
				Assert.False(player.Playback.IsStopped);
				Assert.True(player.Position > 0);
				Assert.Null(MainProgramTests.Unhandled);
				ControllerManager.GetInstance().ReleaseController(player.GetType());
				// the next Open -> Folder... dialog opens on the folder remembered, which stays selected when its tree's
				// handle is made (as the dialog shows)
				FolderSelect again = (FolderSelect)typeof(FolderOpenDialog).GetField("openFolderDlg", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(new FolderOpenDialog(SupportedMediaForBrowse.ALL));
				Assert.NotEqual(IntPtr.Zero, again.Controls.Find("foldersTreeView", true)[0].Handle);
				Assert.Equal(folder, again.SelectedPath);
				again.Dispose();
			}
		}

		/// <summary>
		/// An audio CD put in a drive: the program's auto-play (AutoPlayHandler, whose switch requests the form
		/// topologies follow) asks whether to play it, and when the user says so the 2ft music player plays its track.
		/// Then a DVD: played by the 2ft movie player, whose context menu's Bookmarks entry opens the bookmark window,
		/// where the place saved with Add is listed.
		/// </summary>
		[Fact]
		public void InsertedAudioCdAndDvdPlayed()
		{
			TestFiles.InOwnDomain(InsertedAudioCdAndDvdPlayedInItsDomain);
		}

		static void InsertedAudioCdAndDvdPlayedInItsDomain()
		{
			string disc = TestFiles.NewFolder();
			byte[] track = new byte[44]; // RIFF CDDA, 150 sectors (2 s)
			System.Text.Encoding.ASCII.GetBytes("RIFF\0\0\0\0CDDA").CopyTo(track, 0);
			track[36] = 150;
			File.WriteAllBytes(Path.Combine(disc, "Track01.cda"), track);
			FormSwitchingController switching = FormSwitchingController.GetInstance();
			PmcSettingsManager.GetInstance().SetProperty("General.AutoPlay", "True");
			using (MainForm main = Started())
			{
				main.Mode = FormMode.TwoFt; // as the program's 2ft start sets it
				MappedActionEventHandler follow = delegate(object sender, MappedActionEventArgs e) { switching.SwitchToForm(e.MappedAction); };
				AutoPlayHandler.GetInstance().SwitchTo += follow;
				bool asked = false;
				string play = "buttonPlayAudioCD";
				System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer(); // the user plays the CD
				answer.Interval = 100;
				answer.Tick += delegate
				{
					foreach (Form f in Application.OpenForms)
						if (f is LORRETOR.UI.Forms.MessageBox && f.Visible)
						{
							asked = true;
							((Button)f.Controls.Find(play, true)[0]).PerformClick();
							break;
						}
				};
				answer.Start();
				// what the drive monitor reports when a disc goes in: (source, drive, inserted); the disc is read 5 s later
				DiskInsertedController drives = ControllerManager.GetInstance().CreateDiskInsertedController();
				typeof(DiskInsertedController).GetMethod("OnDiscStateChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(drives, new object[] { null, disc, true });
				for (int i = 0; i < 100 && !(switching.CurrentForm is MusicPlayer2ftUI); i++)
					ControllerTests.Pump(100);
				answer.Stop();
				Assert.IsType<MusicPlayer2ftUI>(switching.CurrentForm);
				Assert.True(asked);
				MediaPlayerController player = ControllerManager.GetInstance().CreateMusicMovieController();
				Assert.Equal(1, player.Playlist.Count);
				ControllerTests.Pump(500);
				Assert.False(player.Playback.IsStopped);
				Assert.True(player.Position > 0);
				Assert.Null(MainProgramTests.Unhandled);
				ControllerManager.GetInstance().ReleaseController(player.GetType());

				string dvd = TestFiles.NewFolder(), capture = TestFiles.NewFolder(); // one title of 20 s in two chapters
				Directory.CreateDirectory(Path.Combine(dvd, "VIDEO_TS"));
				File.WriteAllBytes(Path.Combine(dvd, "VIDEO_TS", "VIDEO_TS.IFO"), new byte[4096]);
				File.WriteAllBytes(Path.Combine(dvd, "VIDEO_TS", "VTS_01_0.IFO"), ControllerTests.Ifo());
				File.WriteAllBytes(Path.Combine(dvd, "VIDEO_TS", "VTS_01_1.VOB"), new byte[4096]);
				using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
					k.SetValue("Capture.Path", capture); // the user's setting: the movie player's settings read them anew
				PmcSettingsManager.GetInstance().SetProperty("Capture.Path", capture);
				AutoPlayHandler.GetInstance().SwitchTo -= follow; // the music player's topology switches (a second switch reached the form left)
				play = "buttonPlayDVD";
				answer.Start();
				typeof(DiskInsertedController).GetMethod("OnDiscStateChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(drives, new object[] { null, dvd, true });
				for (int i = 0; i < 100 && !(switching.CurrentForm is MoviePlayer2ftUI); i++)
					ControllerTests.Pump(100);
				answer.Stop();
				Assert.IsType<MoviePlayer2ftUI>(switching.CurrentForm);
				MoviePlayerController movie = ControllerManager.GetInstance().CreateMoviePlayerController();
				for (int i = 0; i < 100 && !(movie.IsDvd && movie.Position > 0); i++)
					ControllerTests.Pump(100);
				foreach (MenuItem item in BraviVia.PMC.UI.Forms.ContextMenuManager.GetInstance().GetContextMenu().MenuItems)
					if (item.Text == "Bookmarks")
						item.PerformClick();
				Control window = PmcForm.MainForm.FloatingContainerManager.GetForm(typeof(BookmarkBrowser2ftUI)).GetPanel();
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Controls.Find("addButton", true)[0], new object[] { EventArgs.Empty });
				Elreno.Spezi.Controls.GalrozaCompoundItemListBox bookmarks = (Elreno.Spezi.Controls.GalrozaCompoundItemListBox)window.Controls.Find("bookmarkListBox", true)[0];
				Assert.Equal(1, bookmarks.Model.Count);
				Assert.Equal("Ch:01 00:00:0", ((BookmarkItem)bookmarks.Model[0]).Name.Substring(0, 13));
				Assert.Null(MainProgramTests.Unhandled);
				ControllerManager.GetInstance().ReleaseController(movie.GetType());
			}
		}
	}
}

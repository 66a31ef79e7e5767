using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.IPC.WinMessages;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Controller;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Music;
using LORRETOR.UI.Forms;
using LORRETOR.UI.FormSwitching;
using LORRETOR.UI.ImageCaching;
using LORRETOR.UI.Main;
using LORRETOR.UI.Palettes;
using XmlForms.TypeConverters;
using Xunit;

namespace MediaCenter.Tests
{
	public class PaletteTests
	{
		[Fact]
		public void SkinImageFoundThroughTheReferenceTable()
		{
			string skin = TestFiles.NewFolder();
			Directory.CreateDirectory(Path.Combine(skin, "blue"));
			using (Bitmap b = new Bitmap(7, 5))
				b.Save(Path.Combine(skin, "blue", "play.png"), ImageFormat.Png);
			Hashtable table = new Hashtable();
			table["images/play.png"] = "blue/play.png";
			using (FileStream fs = File.Create(Path.Combine(skin, "ReferenceTable.dat")))
				new BinaryFormatter().Serialize(fs, table);
			PmcSettingsManager.GetInstance().SetProperty("General.SkinPath", skin);
			ImageCacheConfigurator.Configure();
			Image play = ImageCache.GetInstance().GetImage(skin + "/images/play.png");
			Assert.Equal(new Size(7, 5), play.Size);
			Assert.Same(play, ImageCache.GetInstance().GetImage(skin + "/Images/PLAY.png"));
			Assert.Null(ImageCache.GetInstance().GetImage(skin + "/images/none.png"));
		}

		static void Taskbar(PaletteMessageConverter.PaletteButton button, int value)
		{
			WinMessageReceiver receiver = WinMessageReceiver.Instance;
			Message m = Message.Create(receiver.Handle, (int)WinMappedMessages.PLAYER_BUTTON_ACTION, new IntPtr((int)button), new IntPtr(value));
			receiver.WindowTarget.OnMessage(ref m);
		}

		[Fact]
		public void TaskbarButtonsReachThePaletteThroughTheBridge()
		{
			PlayerPalette palette = new PlayerPalette(new BridgeMediaPlayerPalette());
			ArrayList got = new ArrayList();
			palette.Play += delegate { got.Add("play " + palette.PlayButtonChecked); };
			palette.Stop += delegate { got.Add("stop"); };
			palette.TaskbarMode += delegate(bool on) { got.Add("taskbar " + on); };
			Taskbar(PaletteMessageConverter.PaletteButton.PLAY_BUTTON, 1);
			Taskbar(PaletteMessageConverter.PaletteButton.STOP_BUTTON, 0);
			Taskbar(PaletteMessageConverter.PaletteButton.TASKBAR_MODE, 0);
			Assert.Equal(new object[] { "play True", "stop", "taskbar False" }, got.ToArray());

			palette.SetGlobalMode(PlayerPaletteMode.Open);
			palette.SetGlobalMode(PlayerPaletteMode.TaskbarHorizontal);
			Assert.True(PlayerPalette.IsTaskbarMode);
			palette.SetGlobalMode(PlayerPalette.GlobalPlayerState.RestoredMode);
			Assert.False(PlayerPalette.IsTaskbarMode);
			Assert.Equal(PlayerPaletteMode.Open, palette.GetCurrentMode());
		}

		/// <summary>
		/// The taskbar's media palette, told twice that the program listens to its Jump forward, posts one jump a click,
		/// and none once told that nobody listens any more.
		/// </summary>
		[Fact]
		public void TaskbarPaletteJumpsOnceAClickAfterARepeatedSubscribeAndNoneAfterAnUnsubscribe()
		{
			TestFiles.InOwnDomain(TaskbarPaletteSubscribes);
		}

		static void TaskbarPaletteSubscribes()
		{
			WinMessageReceiver receiver = WinMessageReceiver.Instance;
			LORRETOR.Taskbar.Palette.MediaTaskbarPalette taskbar = new LORRETOR.Taskbar.Palette.MediaTaskbarPalette();
			taskbar.ClientId = receiver.Handle.ToInt32(); // the program's window, where the palette posts its clicks
			int jumps = 0, button = (int)PaletteMessageConverter.PaletteButton.JUMP_FORWARD_BUTTON;
			receiver.MessageReceived += delegate(int sender, int message, int wparam, int lparam) { if (message == (int)WinMappedMessages.PLAYER_BUTTON_ACTION && wparam == button) jumps++; };
			Control jump = taskbar.Panel.Controls.Find("jumpForwardButton", true)[0];
			foreach (int listeners in new int[] { 1, 1, 0 }) // the bridge's subscribe, sent again at the palette's next show, then with nobody listening
			{
				Message m = Message.Create(receiver.Handle, (int)WinMappedMessages.SUBSCRIBE_PLAYER_BUTTON, new IntPtr(button), new IntPtr(listeners));
				receiver.WindowTarget.OnMessage(ref m);
				GistTests.Click(jump);
				ControllerTests.Pump(1000);
			}
			Assert.Equal(2, jumps); // one a click while subscribed
		}

		/// <summary>The taskbar host in another process: a program of these statements compiled beside the assemblies.</summary>
		static Process TaskbarHost(string statements)
		{
			string dir = TestFiles.NewFolder(), bin = Path.GetDirectoryName(typeof(WinMessageReceiver).Assembly.Location);
			string exe = Path.Combine(bin, "taskbar" + Guid.NewGuid().ToString("N") + ".exe"), refs = "-r:System.Windows.Forms -r:System.Drawing";
			foreach (string r in new string[] { "LORRETOR.Taskbar.exe", "Misc.IO.dll", "pmc.base.ipc.dll", "LORRETOR.UI.Palettes.dll" })
				refs += " \"-r:" + Path.Combine(bin, r) + "\"";
			File.WriteAllText(Path.Combine(dir, "host.cs"), "using System; using System.Windows.Forms; using BraviVia.Misc.Windows; using BraviVia.PMC.Base.IPC; using BraviVia.PMC.Base.IPC.WinMessages; using LORRETOR.UI.Helpers;\nclass Host { static void Main() { " + statements + " } }");
			Process.Start(new ProcessStartInfo("mcs", "-out:\"" + exe + "\" " + refs + " \"" + Path.Combine(dir, "host.cs") + "\"") { UseShellExecute = false }).WaitForExit();
			using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
				k.SetValue("General.SkinPath", Path.Combine(bin, "Skins")); // the shipped skins, which the palette reads
			return Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
		}

		/// <summary>
		/// The program started on the TV player (timeshift on), with LORRETOR.Taskbar.exe running in a process of its own: a
		/// click on the player palette's taskbar mode button makes its bridge look for the taskbar, whose palette answers the
		/// search with its window, and show it there as a channel palette with the buttons' state. A mouse press on that
		/// palette's Play then (skinned from the shipped skin: without it Play has no hit area) reaches the main
		/// window, whose palette pauses the TV (the pointer is moved onto each button first, as a user's would be); closing
		/// the taskbar takes the program out of taskbar mode. The program's palette, skinned from the shipped skin, holds
		/// each of its buttons inside its panel, and at the width Alt+Enter gives (the palettes' MinWidth) on screen. Switched
		/// then to the music player, whose track has played, the music palette's panel is the only one in the player palette
		/// container (the TV palette's, left there above it, took the mouse's clicks at its buttons), and a click on its Play
		/// plays the music again.
		/// </summary>
		[Fact]
		public void MainWindowsBridgeFindsTheTaskbarPaletteWhosePlayReachesIt()
		{
			TestFiles.InOwnDomain(BridgeToTheTaskbar);
		}

		static void BridgeToTheTaskbar()
		{
			string u = TvControllerTests.Scanned(), folder = TestFiles.NewFolder();
			LORRETOR.PVR.Facade.PlayerManager.Instance.TvFacade.ChannelList.ActiveListName = "List " + u;
			MediaItemsTests.Mp3(Path.Combine(folder, "a.mp3"), "Ann", "Blue " + u, "Jazz", 2001);
			ControllerTests.Watched(folder);
			TransitionMap map = new TransitionMap();
			map.AddTransition(null, typeof(TvPlayer2ftUI).FullName, DestinationType.TwoFt, MappedAction.ACTION_TV_2FT, null, null, null);
			map.AddTransition(null, typeof(MusicPlayer2ftUI).FullName, DestinationType.TwoFt, MappedAction.ACTION_MUSIC_2FT, null, null, null);
			System.Windows.Forms.Timer boxes = new System.Windows.Forms.Timer(); // a taskbar not found is told in a box: closed, so nothing waits
			boxes.Interval = 100;
			boxes.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f.Modal && f.Visible)
					{
						f.Close();
						break;
					}
			};
			boxes.Start();
			File.Delete(Path.Combine(Application.LocalUserAppDataPath, "DockingHistory.dat")); // the palette's mode a failed run left
			using (MainForm main = MainProgramTests.Started(map))
			{
				LORRETOR.Controller.Tv.TvController tv = LORRETOR.Controller.ControllerManager.GetInstance().CreateTvController();
				Assert.True(tv.IsPlaying(null));
				PlayerPalette palette = PaletteManager.GetInstance().GetPlayerPalette(typeof(ChannelPlayerPalette));
				main.Maximize(false); // Alt+Enter: the window grows to the palettes' MinWidth, where each button is on screen
				Rectangle shown = palette.GetPanel().RectangleToScreen(palette.GetPanel().ClientRectangle);
				ArrayList buttons = new ArrayList(palette.GetPanel().Controls);
				foreach (string name in new string[] { "leftPanel", "centeredPanel", "rightPanel" }) // the skin's widths hold the button row
					buttons.AddRange(palette.GetPanel().Controls.Find(name, false)[0].Controls);
				foreach (Control button in buttons)
					Assert.True(button.Parent.ClientRectangle.Contains(button.Bounds) && shown.Contains(button.RectangleToScreen(button.ClientRectangle)), button.Name);
				Process host = TaskbarHost("var c = STAThreadLauncher.Launch(STAThreadLauncher.TaskbarControlType); Control first = c.Controls.Find(\"playButton\", true)[0];\n" +
					"c.Shown += delegate { Console.WriteLine(\"shown\"); new System.Threading.Thread(delegate() { Console.ReadLine(); c.BeginInvoke((MethodInvoker)delegate {\n" +
					"  Control play = c.Controls.Find(\"playButton\", true)[0]; Console.WriteLine(play != first && play.Enabled && c.Visible);\n" + // the palette the bridge shows
					"  Cursor.Position = play.PointToScreen(new System.Drawing.Point(10, 10));\n" +
					"  Messages.PostMessage(play.Handle, 0x0201, (IntPtr)1, (IntPtr)0x000A000A);\n" +
					"  Messages.PostMessage(play.Handle, 0x0202, IntPtr.Zero, (IntPtr)0x000A000A);\n" +
					"  Messages.PostMessage(c.Handle, 0x0010, IntPtr.Zero, IntPtr.Zero); }); }).Start(); };\n" +
					"Application.Run(c);");
				Assert.Equal("shown", host.StandardOutput.ReadLine());
				Control taskbarMode = palette.GetPanel().Controls.Find("taskbarModeButton", true)[0];
				Cursor.Position = taskbarMode.PointToScreen(new Point(10, 10));
				BraviVia.Misc.Windows.Messages.PostMessage(taskbarMode.Handle, 0x0201, (IntPtr)1, (IntPtr)0x000A000A);
				BraviVia.Misc.Windows.Messages.PostMessage(taskbarMode.Handle, 0x0202, IntPtr.Zero, (IntPtr)0x000A000A);
				for (DateTime end = DateTime.Now.AddSeconds(30); !PlayerPalette.IsTaskbarMode && DateTime.Now < end; )
					ControllerTests.Pump(200);
				Assert.True(PlayerPalette.IsTaskbarMode); // the search found the taskbar, whose palette was shown
				host.StandardInput.WriteLine();           // the user's click on its Play
				Assert.Equal("True", host.StandardOutput.ReadLine());
				for (DateTime end = DateTime.Now.AddSeconds(30); !host.HasExited && DateTime.Now < end; )
					ControllerTests.Pump(200);
				Assert.True(host.WaitForExit(30000));
				File.Delete(host.StartInfo.Arguments.Trim('"'));
				Assert.Equal(0, host.ExitCode);
				Assert.False(tv.IsPlaying(null));          // Play on the taskbar paused the TV
				Assert.False(PlayerPalette.IsTaskbarMode); // the taskbar's close took the program out of taskbar mode
				MediaPlayerController music = ControllerManager.GetInstance().CreateMusicMovieController();
				music.Playlist.Add(ControllerTests.Find(MusicController.GetAllMusicAlbums(), "Blue " + u), PlayMode.PlayAllDeep, true);
				music.Playlist.RefreshList(0);
				FormSwitchingController.GetInstance().SwitchToForm(MappedAction.ACTION_MUSIC_2FT);
				for (DateTime end = DateTime.Now.AddSeconds(30); !music.Playback.IsStopped && DateTime.Now < end; )
					ControllerTests.Pump(200);
				Assert.True(music.Playback.IsStopped); // the half-second track played to its end
				bool played = false;
				music.Playback.Playing += delegate { played = true; };
				Control media = PaletteManager.GetInstance().GetPlayerPalette(typeof(MediaPlayerPalette)).GetPanel(), play = media.Controls.Find("playButton", true)[0];
				Assert.Equal(new object[] { media }, new ArrayList(media.Parent.Controls).ToArray());
				BraviVia.Misc.Windows.Messages.PostMessage(play.Handle, 0x0201, (IntPtr)1, (IntPtr)0x00140014);
				BraviVia.Misc.Windows.Messages.PostMessage(play.Handle, 0x0202, IntPtr.Zero, (IntPtr)0x00140014);
				for (DateTime end = DateTime.Now.AddSeconds(30); !played && DateTime.Now < end; )
					ControllerTests.Pump(200);
				Assert.True(played);
				ControllerManager.GetInstance().ReleaseController(music.GetType());
				Assert.Null(MainProgramTests.Unhandled);
			}
		}
	}
}

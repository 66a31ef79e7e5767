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
			return Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false });
		}

		/// <summary>
		/// The program started on the TV player (timeshift on): its player palette's bridge looks for the taskbar, and finds
		/// the taskbar palette of LORRETOR.Taskbar.exe in a process of its own, which learns the main window from it. A mouse
		/// press on that palette's Play (skinned from the shipped skin: without it Play has no hit area) reaches the main
		/// window, whose palette pauses the TV (the pointer moved onto Play first: the windows it enters are told so by a
		/// message of the id query's number, which is no query). The bridge sends the buttons' state only to a taskbar that answers its
		/// search at once, which one in another process does not here (its answer is a posted message), so the host enables
		/// and subscribes Play itself.
		/// </summary>
		[Fact]
		public void MainWindowsBridgeFindsTheTaskbarPaletteWhosePlayReachesIt()
		{
			TestFiles.InOwnDomain(BridgeToTheTaskbar);
		}

		static void BridgeToTheTaskbar()
		{
			string u = TvControllerTests.Scanned();
			LORRETOR.PVR.Facade.PlayerManager.Instance.TvFacade.ChannelList.ActiveListName = "List " + u;
			TransitionMap map = new TransitionMap();
			map.AddTransition(null, typeof(TvPlayer2ftUI).FullName, DestinationType.TwoFt, MappedAction.ACTION_TV_2FT, null, null, null);
			// The taskbar's close tells the main window to leave taskbar mode, which looks for the taskbar again and, not
			// answered at once, says so in a box: it is closed, so nothing waits for an answer.
			System.Windows.Forms.Timer boxes = new System.Windows.Forms.Timer();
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
			using (MainForm main = MainProgramTests.Started(map))
			{
				LORRETOR.Controller.Tv.TvController tv = LORRETOR.Controller.ControllerManager.GetInstance().CreateTvController();
				Assert.True(tv.IsPlaying(null));
				PlayerPalette palette = PaletteManager.GetInstance().GetPlayerPalette(typeof(ChannelPlayerPalette));
				Process host = TaskbarHost("var c = STAThreadLauncher.Launch(STAThreadLauncher.TaskbarControlType); c.Shown += delegate {\n" +
					"  Control play = c.Controls.Find(\"playButton\", true)[0];\n" +
					"  Environment.ExitCode = c.Visible && play.Visible ? 0 : 1;\n" +
					"  Timer t = new Timer(); t.Interval = 5000; t.Tick += delegate { t.Stop();\n" + // the bridge has found the taskbar by then
					"    Messages.PostMessage(WinMessageReceiver.Instance.Handle, (int)WinMappedMessages.ENABLE_PLAYER_BUTTON, (IntPtr)1, (IntPtr)1);\n" +
					"    Messages.PostMessage(WinMessageReceiver.Instance.Handle, (int)WinMappedMessages.SUBSCRIBE_PLAYER_BUTTON, (IntPtr)1, (IntPtr)1);\n" +
					"    Cursor.Position = play.PointToScreen(new System.Drawing.Point(10, 10));\n" + // Mono tells the windows entered by 0x401, the id query's number
					"    Messages.PostMessage(play.Handle, 0x0201, (IntPtr)1, (IntPtr)0x000A000A);\n" +
					"    Messages.PostMessage(play.Handle, 0x0202, IntPtr.Zero, (IntPtr)0x000A000A);\n" +
					"    Messages.PostMessage(c.Handle, 0x0010, IntPtr.Zero, IntPtr.Zero); }; t.Start();\n" +
					"}; Application.Run(c);");
				for (DateTime end = DateTime.Now.AddSeconds(60); tv.IsPlaying(null) && DateTime.Now < end; )
				{
					bool answeredAtOnce = palette.InstantiatedTaskbar; // the search, as the taskbar mode button makes it
					ControllerTests.Pump(500);
				}
				Assert.True(host.WaitForExit(30000));
				File.Delete(host.StartInfo.Arguments.Trim('"'));
				Assert.Equal(0, host.ExitCode);            // the palette and its Play button were shown
				Assert.False(tv.IsPlaying(null));          // Play on the taskbar paused the TV
				Assert.Null(MainProgramTests.Unhandled);
			}
		}
	}
}

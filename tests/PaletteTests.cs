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
using LORRETOR.UI.ImageCaching;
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

		class MainWindow : Form
		{
			public string Action;
			protected override void WndProc(ref Message m)
			{
				if (m.Msg == (int)WinMappedMessages.PLAYER_BUTTON_ACTION)
					Action = m.WParam + " " + m.LParam;
				base.WndProc(ref m);
			}
		}

		/// <summary>The taskbar host in another process: a program of these statements compiled beside the assemblies.</summary>
		static Process TaskbarHost(string statements)
		{
			string dir = TestFiles.NewFolder(), bin = Path.GetDirectoryName(typeof(WinMessageReceiver).Assembly.Location);
			string exe = Path.Combine(bin, "taskbar" + Guid.NewGuid().ToString("N") + ".exe"), refs = "-r:System.Windows.Forms";
			foreach (string r in new string[] { "LORRETOR.Taskbar.exe", "Misc.IO.dll", "pmc.base.ipc.dll", "LORRETOR.UI.Palettes.dll" })
				refs += " \"-r:" + Path.Combine(bin, r) + "\"";
			File.WriteAllText(Path.Combine(dir, "host.cs"), "using System; using System.Windows.Forms; using BraviVia.Misc.Windows; using BraviVia.PMC.Base.IPC; using BraviVia.PMC.Base.IPC.WinMessages; using LORRETOR.UI.Helpers;\nclass Host { static void Main() { " + statements + " } }");
			Process.Start(new ProcessStartInfo("mcs", "-out:\"" + exe + "\" " + refs + " \"" + Path.Combine(dir, "host.cs") + "\"") { UseShellExecute = false }).WaitForExit();
			using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
				k.SetValue("General.SkinPath", Path.Combine(bin, "Skins")); // the shipped skins, which the palette reads
			return Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false });
		}

		[Fact]
		public void TaskbarPaletteStartsAndAPressReachesTheMainWindow()
		{
			using (MainWindow main = new MainWindow())
			{
				main.Show();
				// As the media program does: the palette id query to the container (wparam = main window), Play enabled and
				// subscribed at the palette's receiver; then Play pressed (Enter down/up) and the container closed.
				Process host = TaskbarHost(
					"var c = STAThreadLauncher.Launch(STAThreadLauncher.TaskbarControlType);" +
					"c.Shown += delegate {" +
					"  Control play = c.Controls.Find(\"playButton\", true)[0];" +
					"  Environment.ExitCode = c.Visible && play.Visible ? 0 : 1;" +
					"  Messages.PostMessage(c.Handle, (int)WinMappedMessages.TASKBAR_PALETTE_ID, new IntPtr(" + main.Handle.ToInt64() + "), IntPtr.Zero);" +
					"  Messages.PostMessage(WinMessageReceiver.Instance.Handle, (int)WinMappedMessages.ENABLE_PLAYER_BUTTON, (IntPtr)1, (IntPtr)1);" +
					"  Messages.PostMessage(WinMessageReceiver.Instance.Handle, (int)WinMappedMessages.SUBSCRIBE_PLAYER_BUTTON, (IntPtr)1, (IntPtr)1);" +
					"  Messages.PostMessage(play.Handle, 0x0100, (IntPtr)0x0D, (IntPtr)1);" +
					"  Messages.PostMessage(play.Handle, 0x0101, (IntPtr)0x0D, (IntPtr)1);" +
					"  Messages.PostMessage(c.Handle, 0x0010, IntPtr.Zero, IntPtr.Zero);" +
					"};" +
					"Application.Run(c);");
				DateTime end = DateTime.Now.AddSeconds(60);
				while (main.Action == null && DateTime.Now < end)
					Application.DoEvents();
				Assert.True(host.WaitForExit(30000));
				File.Delete(host.StartInfo.Arguments.Trim('"'));
				Assert.Equal(0, host.ExitCode);            // the palette and its Play button were shown
				Assert.Equal("1 1", main.Action);          // PLAY_BUTTON, checked after the press
			}
		}

		/// <summary>
		/// The taskbar palette in a process of its own, skinned from the shipped skin (program folder\Skins): a mouse press
		/// on Play (button down and up) reaches the media program's main window. Without the skin Play has no hit area
		/// and the press throws in the button's hit test.
		/// </summary>
		[Fact]
		public void MousePressOnTheTaskbarPalettesPlayReachesTheMainWindow()
		{
			using (MainWindow main = new MainWindow())
			{
				main.Show();
				Process host = TaskbarHost("var c = STAThreadLauncher.Launch(STAThreadLauncher.TaskbarControlType); c.Shown += delegate {\n" +
					"  Control play = c.Controls.Find(\"playButton\", true)[0];\n" +
					"  Messages.PostMessage(c.Handle, (int)WinMappedMessages.TASKBAR_PALETTE_ID, new IntPtr(" + main.Handle.ToInt64() + "), IntPtr.Zero);\n" +
					"  Messages.PostMessage(WinMessageReceiver.Instance.Handle, (int)WinMappedMessages.ENABLE_PLAYER_BUTTON, (IntPtr)1, (IntPtr)1);\n" +
					"  Messages.PostMessage(WinMessageReceiver.Instance.Handle, (int)WinMappedMessages.SUBSCRIBE_PLAYER_BUTTON, (IntPtr)1, (IntPtr)1);\n" +
					"  Messages.PostMessage(play.Handle, 0x0201, (IntPtr)1, (IntPtr)0x000A000A);\n" +
					"  Messages.PostMessage(play.Handle, 0x0202, IntPtr.Zero, (IntPtr)0x000A000A);\n" +
					"  Messages.PostMessage(c.Handle, 0x0010, IntPtr.Zero, IntPtr.Zero);\n" +
					"}; Application.Run(c);");
				DateTime end = DateTime.Now.AddSeconds(30);
				while (main.Action == null && DateTime.Now < end)
					Application.DoEvents();
				Assert.True(host.WaitForExit(30000));
				File.Delete(host.StartInfo.Arguments.Trim('"'));
				Assert.Equal("1 1", main.Action);          // PLAY_BUTTON, checked after the press
			}
		}
	}
}

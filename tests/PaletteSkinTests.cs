using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.IPC.WinMessages;
using Xunit;

namespace MediaCenter.Tests
{
	public class PaletteSkinTests
	{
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
				string dir = TestFiles.NewFolder(), bin = Path.GetDirectoryName(typeof(WinMessageReceiver).Assembly.Location);
				string exe = Path.Combine(bin, "taskbar" + Guid.NewGuid().ToString("N") + ".exe"), refs = "-r:System.Windows.Forms";
				foreach (string r in new string[] { "LORRETOR.Taskbar.exe", "Misc.IO.dll", "pmc.base.ipc.dll", "LORRETOR.UI.Palettes.dll" })
					refs += " \"-r:" + Path.Combine(bin, r) + "\"";
				File.WriteAllText(Path.Combine(dir, "host.cs"), "using System; using System.Windows.Forms; using BraviVia.Misc.Windows; using BraviVia.PMC.Base.IPC; using BraviVia.PMC.Base.IPC.WinMessages; using LORRETOR.UI.Helpers;\n" +
					"class Host { static void Main() { var c = STAThreadLauncher.Launch(STAThreadLauncher.TaskbarControlType); c.Shown += delegate {\n" +
					"  Control play = c.Controls.Find(\"playButton\", true)[0];\n" +
					"  Messages.PostMessage(c.Handle, (int)WinMappedMessages.TASKBAR_PALETTE_ID, new IntPtr(" + main.Handle.ToInt64() + "), IntPtr.Zero);\n" +
					"  Messages.PostMessage(WinMessageReceiver.Instance.Handle, (int)WinMappedMessages.ENABLE_PLAYER_BUTTON, (IntPtr)1, (IntPtr)1);\n" +
					"  Messages.PostMessage(WinMessageReceiver.Instance.Handle, (int)WinMappedMessages.SUBSCRIBE_PLAYER_BUTTON, (IntPtr)1, (IntPtr)1);\n" +
					"  Messages.PostMessage(play.Handle, 0x0201, (IntPtr)1, (IntPtr)0x000A000A);\n" +
					"  Messages.PostMessage(play.Handle, 0x0202, IntPtr.Zero, (IntPtr)0x000A000A);\n" +
					"  Messages.PostMessage(c.Handle, 0x0010, IntPtr.Zero, IntPtr.Zero);\n" +
					"}; Application.Run(c); } }");
				Process.Start(new ProcessStartInfo("mcs", "-out:\"" + exe + "\" " + refs + " \"" + Path.Combine(dir, "host.cs") + "\"") { UseShellExecute = false }).WaitForExit();
				Process host = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, WorkingDirectory = bin });
				try
				{
					DateTime end = DateTime.Now.AddSeconds(30);
					while (main.Action == null && DateTime.Now < end)
						Application.DoEvents();
					Assert.Equal("1 1", main.Action);          // PLAY_BUTTON, checked after the press
					Assert.True(host.WaitForExit(30000));
				}
				finally
				{
					if (!host.HasExited)
						host.Kill();
					host.WaitForExit();
					File.Delete(exe);
				}
			}
		}
	}
}

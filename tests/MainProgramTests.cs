using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.UI.Forms;
using LORRETOR.UI.FormSwitching;
using LORRETOR.UI.Main;
using Xunit;

namespace MediaCenter.Tests
{
	public class MainProgramTests
	{
		/// <summary>What the program's thread-exception handler was handed (it shows it in a box and ends the program).</summary>
		internal static Exception Unhandled;

		static MethodInfo Step(string name)
		{
			return typeof(MainApplication).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);
		}

		/// <summary>
		/// The program's language step on the shipped string tables and teletext font, read from the program folder as the
		/// settings' defaults name it (with a backslash), and the skins from there too.
		/// </summary>
		internal static void Language()
		{
			string bin = Path.GetDirectoryName(typeof(MainForm).Assembly.Location);
			Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter").Close(); // the installer's settings key
			PmcSettingsManager.GetInstance().SetProperty("General.LanguagePath", bin + "\\Language");
			PmcSettingsManager.GetInstance().SetProperty("General.SkinPath", bin + "\\Skins");
			Assert.True((bool)Step("LoadLanguageManager").Invoke(null, null));
		}

		/// <summary>
		/// The program's start after its transition map, as MainApplication.Main takes it, on a map made here (the program's
		/// own is a hidden resource): its language step (Language), its thread-exception handler, the skinner, and the main
		/// form made, shown and initialized (on the TV player where there are channels, else on the main menu).
		/// </summary>
		internal static MainForm Started(TransitionMap map)
		{
			Language();
			typeof(FormSwitchingController).GetField("transitionMap", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(FormSwitchingController.GetInstance(), map);
			Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs e) { Unhandled = e.Exception; };
			Application.ThreadException += (ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(ThreadExceptionEventHandler), Step("OnUnhandledThreadException"));
			Step("LoadSkinner").Invoke(null, null);
			return (MainForm)Step("InitComponents").Invoke(null, new object[] { new SplashForm() });
		}

		/// <summary>
		/// The program started in a process of its own with settings of its own (a new HOME holds the registry): its
		/// start runs through single instance, splash, settings and language to the transition map, which it cannot
		/// load (the map is a hidden resource), and says so in its error box, which the host answers.
		/// </summary>
		[Fact]
		public void ProgramStartsUpToTheTransitionsItCannotLoad()
		{
			string dir = TestFiles.NewFolder(), bin = Path.GetDirectoryName(typeof(LORRETOR.UI.Main.SplashForm).Assembly.Location);
			string exe = Path.Combine(bin, "start" + Guid.NewGuid().ToString("N") + ".exe");
			File.WriteAllText(Path.Combine(dir, "host.cs"), "using System; using System.Reflection; using System.Windows.Forms;\n" +
				"class Host { static void Main() { string seen = null; Timer t = new Timer(); t.Interval = 200;\n" +
				"t.Tick += delegate { foreach (Form f in Application.OpenForms) if (f.Modal) { seen = (string)f.GetType().GetField(\"msgbox_text\", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f); f.Close(); break; } };\n" +
				"t.Start(); LORRETOR.UI.Main.MainApplication.Main(new string[0]); Console.WriteLine(seen); } }");
			Process.Start(new ProcessStartInfo("mcs", "-out:\"" + exe + "\" -r:System.Windows.Forms \"-r:" + typeof(LORRETOR.UI.Main.SplashForm).Assembly.Location + "\" \"" + Path.Combine(dir, "host.cs") + "\"") { UseShellExecute = false }).WaitForExit();
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = bin };
			start.EnvironmentVariables["HOME"] = dir;
			Process program = Process.Start(start);
			string said = program.StandardOutput.ReadToEnd().Trim();
			Assert.True(program.WaitForExit(60000));
			File.Delete(exe);
			XmlDocument table = new XmlDocument(); // the settings' default language is German
			table.Load(Path.Combine(bin, "Language", "StringTable_de.xml"));
			Assert.Equal(table.SelectSingleNode("//string[@id='ERR_CANNOT_LOAD_TRANSITIONS']").InnerText, said);
		}

		/// <summary>
		/// The form switching controller, on the program's main form, follows a map made here (the program's own map
		/// is a hidden resource): the start action brings the 2ft main menu, an action of it a new main menu, docked in the
		/// main form in the old one's place; an action the map lacks keeps the form.
		/// </summary>
		[Fact]
		public void SwitchingControllerFollowsItsMap()
		{
			TestFiles.InOwnDomain(SwitchBetweenForms);
		}

		static void SwitchBetweenForms()
		{
			TransitionMap map = new TransitionMap();
			map.AddTransition(null, typeof(Main2ftUI).FullName, DestinationType.TwoFt, MappedAction.ACTION_HOME_2FT, null, null, null);
			map.AddTransition(typeof(Main2ftUI).FullName, typeof(Main2ftUI).FullName, DestinationType.TwoFt, "Again", null, null, null);
			FormSwitchingController switching = FormSwitchingController.GetInstance();
			System.Windows.Forms.Timer boxes = new System.Windows.Forms.Timer(); // any box that comes up is closed, so nothing waits for an answer
			boxes.Interval = 50;
			boxes.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f.Modal)
					{
						f.Close();
						break;
					}
			};
			boxes.Start();
			using (MainForm main = Started(map)) // no channels: the start brings the main menu
			{
				BaseForm home = Assert.IsType<Main2ftUI>(switching.CurrentForm);
				switching.SwitchToForm("Again");
				BaseForm again = Assert.IsType<Main2ftUI>(switching.CurrentForm);
				Assert.NotSame(home, again);
				Assert.Same(main, again.GetPanel().Parent);
				Assert.True(home.IsDisposed);
				switching.SwitchToForm("Nowhere");
				Assert.Same(again, switching.CurrentForm);
				Assert.Null(Unhandled);
			}
		}

		/// <summary>
		/// The skinned message box over the main form asks its question with the buttons named and is answered by the
		/// one clicked (here the second, "No"); while it is open it counts as shown.
		/// </summary>
		[Fact]
		public void SkinnedMessageBoxAnswersWithTheButtonClicked()
		{
			TestFiles.InOwnDomain(AskYesNo);
		}

		static void AskYesNo()
		{
			using (MainForm main = Started(new TransitionMap()))
			{
				string asked = null;
				bool shown = false;
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Interval = 100;
				timer.Tick += delegate
				{
					foreach (Form f in Application.OpenForms)
						if (f is LORRETOR.UI.Forms.MessageBox && f.Visible)
						{
							timer.Stop();
							asked = ((LORRETOR.UI.Forms.MessageBox)f).Message;
							shown = SkinedMessageBox.IsShown;
							((Button)f.Controls.Find("buttonNo", true)[0]).PerformClick();
							break;
						}
				};
				timer.Start();
				Assert.Equal(MessageBoxResult.SecondButton, SkinedMessageBox.ShowYesNoDialog(main, "Stop?", MessageBoxIconType.Warning));
				Assert.Equal("Stop?", asked);
				Assert.True(shown);
				Assert.False(SkinedMessageBox.IsShown);
			}
		}
	}
}

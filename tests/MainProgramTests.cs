using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using LORRETOR.UI.Forms;
using LORRETOR.UI.FormSwitching;
using LORRETOR.UI.Main;
using Xunit;

namespace MediaCenter.Tests
{
	public class MainProgramTests
	{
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
			BraviVia.Translation.LanguageManager.GetInstance().ForceEmptyString = true;
			TransitionMap map = new TransitionMap();
			map.AddTransition(null, typeof(Main2ftUI).FullName, DestinationType.TwoFt, MappedAction.ACTION_HOME_2FT, null, null, null);
			map.AddTransition(typeof(Main2ftUI).FullName, typeof(Main2ftUI).FullName, DestinationType.TwoFt, "Again", null, null, null);
			BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.GetInstance().SetProperty("General.SkinPath", Path.Combine(Path.GetDirectoryName(typeof(Main2ftUI).Assembly.Location), "Skins")); // the shipped skins
			FormSwitchingController switching = FormSwitchingController.GetInstance();
			typeof(FormSwitchingController).GetField("transitionMap", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(switching, map);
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
			using (MainForm main = new MainForm())
			{
				switching.SwitchToForm(MappedAction.ACTION_HOME_2FT);
				BaseForm home = Assert.IsType<Main2ftUI>(switching.CurrentForm);
				switching.SwitchToForm("Again");
				BaseForm again = Assert.IsType<Main2ftUI>(switching.CurrentForm);
				Assert.NotSame(home, again);
				Assert.Same(main, again.GetPanel().Parent);
				Assert.True(home.IsDisposed);
				switching.SwitchToForm("Nowhere");
				Assert.Same(again, switching.CurrentForm);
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
			BraviVia.Translation.LanguageManager.GetInstance().ForceEmptyString = true;
			using (MainForm main = new MainForm())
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

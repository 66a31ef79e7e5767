using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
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
	}
}

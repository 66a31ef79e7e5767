using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Settings;
using BraviVia.RALRONOR;
using BraviVia.Translation;
using DiscSpeed;
using Microsoft.Win32;
using Xunit;
using Global = BraviVia.PMC.Settings.Global;

namespace MediaCenter.Tests
{
	public class SettingsPagesTests
	{
		static string Bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../bin"));

		/// <summary>The settings pages' string table, as the Settings program finds it.</summary>
		static void English(string languagePath)
		{
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
			{
				k.SetValue("General.Language", "en");
				k.SetValue("General.LanguagePath", languagePath);
			}
			PmcSettingsManager.GetInstance().SetProperty("General.Language", "en"); // also where the settings are cached
			PmcSettingsManager.GetInstance().SetProperty("General.LanguagePath", languagePath);
			Translator.LM = null;
		}

		[Fact]
		public void GlobalTranslatesFromTheSettingsStringTable()
		{
			TestFiles.InOwnDomain(GlobalTranslatesFromTheSettingsStringTableInItsDomain);
		}

		static void GlobalTranslatesFromTheSettingsStringTableInItsDomain()
		{
			string lang = TestFiles.NewFolder();
			File.WriteAllText(Path.Combine(lang, "SettingsStringTable_en.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><stringtable language=\"en\"><string id=\"Audio\">Audio settings</string></stringtable>");
			English(lang);
			Assert.Equal("Audio settings", Global.Translated("Audio"));
			Assert.Equal("Video", Global.Translated("Video"));
		}

		[Fact]
		public void SettingsProgramListsThePagesAndAPageSavesItsValue()
		{
			TestFiles.InOwnDomain(SettingsProgramListsThePagesAndAPageSavesItsValueInItsDomain);
		}

		static void SettingsProgramListsThePagesAndAPageSavesItsValueInItsDomain()
		{
			English(Path.Combine(Bin, "Language"));
			System.Environment.CurrentDirectory = Path.GetDirectoryName(typeof(DataServiceSetupImpl).Assembly.Location); // the Settings program looks for its plug-ins from its folder
			SettingsForm form = SettingsForm.CreateInstance("Settings");
			form.SettingsControl.LoadFile(Path.GetFileName(typeof(DataServiceSetupImpl).Assembly.Location));
			System.Collections.Generic.List<string> pages = new System.Collections.Generic.List<string>();
			foreach (TreeNode n in form.SettingsControl.TreeView.Nodes)
				pages.Add(n.Text);
			Assert.Contains("Capture", pages);
			Assert.Contains("Channels", pages);
			form.Dispose();

			PmcSettingsManager settings = PmcSettingsManager.GetInstance();
			settings.EnableCaching = true;
			try
			{
			DataServiceSetupImpl impl = new DataServiceSetupImpl();
			Control page = impl.Page;
			impl.Activate();
			ComboBox level = (ComboBox)page.Controls.Find("comboTeletextLevel", true)[0];
			string target = (string)level.Items[(level.SelectedIndex + 1) % level.Items.Count];
			level.SelectedIndex = level.Items.IndexOf(target);
			Assert.Equal(target, settings.GetProperty("Teletext.Level"));
			using (RegistryKey k = Registry.CurrentUser.OpenSubKey(@"Software\Elreno Systems\MediaCenter"))
				Assert.NotEqual(target, (string)k.GetValue("Teletext.Level"));
			impl.Apply();
			using (RegistryKey k = Registry.CurrentUser.OpenSubKey(@"Software\Elreno Systems\MediaCenter"))
				Assert.Equal(target, (string)k.GetValue("Teletext.Level"));
			}
			finally
			{
				settings.EnableCaching = false;
			}
		}

		[Fact]
		public void DiskSpeedIsMeasuredOnATestFile()
		{
			TestFiles.InOwnDomain(DiskSpeedIsMeasuredOnATestFileInItsDomain);
		}

		static void DiskSpeedIsMeasuredOnATestFileInItsDomain()
		{
			string file = Path.Combine(TestFiles.NewFolder(), "$$HddTest$$.tst");
			double write = 0, read = 0, cpu = 0;
			Assert.True(HDSpeed.Init(file, 8 * 1024 * 1024));
			Assert.True(HDSpeed.MeasureWrite(false, ref write, ref cpu));
			Assert.Equal(8 * 1024 * 1024, new FileInfo(file).Length);
			Assert.True(HDSpeed.MeasureRead(false, ref read, ref cpu));
			Assert.True(write > 0 && read > 0);
			HDSpeed.DeInit();
			Assert.False(File.Exists(file));
		}

		[Fact]
		public void MediaServerPagesShowAndApplyItsSettings()
		{
			TestFiles.InOwnDomain(MediaServerPagesShowAndApplyItsSettingsInItsDomain);
		}

		static void MediaServerPagesShowAndApplyItsSettingsInItsDomain()
		{
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\Elreno Systems\MediaManager"))
				k.SetValue("Version", "3.1.7");
			MediaServer server = new MediaServer();
			Assert.Equal("3.1.7", server.Page.Controls.Find("Version", true)[0].Text);
			RestrictedAccess access = new RestrictedAccess();
			access.Page.Controls.Find("PIN", true)[0].Text = "1234";
			access.Apply();
			Assert.Equal("1234", MediaServer.GetMediaContext().GetAccessPIN(BraviVia.MediaServer.ParentalControls.SearchDirectChildren));
		}
	}
}

/*
 * Tests the GIST guide plug-in through the wizard's update, the EPG browser, the wizard window and
 * the settings page. GistServer builds a temporary server folder holding a key file and a zipped
 * "de" data set; its path reaches the code under test through the GIST_SERVER environment
 * variable. Update runs the wizard executable under mono with -update against such a folder, and
 * GistStores then registers the stores again so Titles can query the stored entries. Click, Field
 * and Find reach non-public members and nested controls by reflection, and other test classes use
 * Click and Field too.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BraviVia.OOF;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Plugins.EPG.GIST;
using BraviVia.PMC.Plugins.EPG.GIST.Settings;
using BraviVia.PMC.Settings;
using BraviVia.RALRONOR;
using BraviVia.Translation;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using GistEnvironment = BraviVia.PMC.Plugins.EPG.GIST.Environment;

namespace MediaCenter.Tests
{
	public class GistTests
	{
		/// <summary>
		/// The build output folder, four levels above the test's base directory, which holds the
		/// wizard executable and its Language folder.
		/// </summary>
		static string Bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../bin"));

		/// <summary>A GIST server folder for the stand-in: one key, a "de" data set of two channels and four programmes.</summary>
		static string GistServer()
		{
			// Four programmes: two on channel 1, one on channel 2 and one on channel 99, which no
			// channel lists; the tests expect only three of them to be stored.
			return GistServer("<data><ch0>Das Erste</ch0><ch4>1</ch4><ch8>1DC1</ch8></data><data><ch0>ZDF</ch0><ch4>2</ch4><ch8>1DC2</ch8></data>",
				"<data><d2>1</d2><d4>2030-03-01 20:00:00</d4><d5>2030-03-01 20:15:00</d5><d19>Tagesschau</d19><d21>Nachrichten</d21></data>" +
				"<data><d2>1</d2><d4>2030-03-01 20:15:00</d4><d5>2030-03-01 21:45:00</d5><d19>Tatort</d19></data>" +
				"<data><d2>2</d2><d4>2030-03-01 19:00:00</d4><d5>2030-03-01 19:20:00</d5><d19>heute</d19></data>" +
				"<data><d2>99</d2><d4>2030-03-01 19:00:00</d4><d5>2030-03-01 19:20:00</d5><d19>no such channel</d19></data>");
		}

		/// <summary>A GIST server folder whose "de" data set holds the channel and programme elements given.</summary>
		static string GistServer(string channels, string programmes)
		{
			// The key file grants KEY-1; the data files are zipped flat, with recursion off and no
			// filter, into de/guide.zip.
			string server = TestFiles.NewFolder(), data = TestFiles.NewFolder();
			File.WriteAllText(Path.Combine(server, "keys.txt"), "KEY-1 Normal 2099-12-31\n");
			File.WriteAllText(Path.Combine(data, "channel.xml"), "<channel>" + channels + "</channel>");
			File.WriteAllText(Path.Combine(data, "p0.xml"), "<pack>" + programmes + "</pack>");
			Directory.CreateDirectory(Path.Combine(server, "de"));
			new FastZip().CreateZip(Path.Combine(server, "de/guide.zip"), data, false, null);
			return server;
		}

		/// <summary>The wizard's update from its start, as the service runs it: the guide of the server is stored.</summary>
		static void Update(string server)
		{
			// The key and locale are set before the wizard starts; the child process is told only
			// the server folder, through GIST_SERVER.
			GistEnvironment.Key = "KEY-1";
			GistEnvironment.Locale = "de";
			ProcessStartInfo start = new ProcessStartInfo("mono", "PMC.Tools.EPG.GIST.Wizard.exe -update");
			start.WorkingDirectory = Bin;
			// Shell execution has to be off to redirect output and set environment variables.
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.EnvironmentVariables["GIST_SERVER"] = server;
			Process p = Process.Start(start);
			// Output is read to the end before the wait, so a full pipe can't stall the child; the
			// wait allows two minutes, and the output has to show the decoder's parse step.
			string output = p.StandardOutput.ReadToEnd();
			Assert.True(p.WaitForExit(120000));
			Assert.Contains("@gistepgdecoder.parse", output);
		}

		/// <summary>The stores the wizard's Main sets up.</summary>
		static void GistStores()
		{
			BasePersistenceManager.RemoveAllPersistenceManager();
			new ChannelObjectID(); new ChannelPersistenceManager();
			new GistChannelObjectID(); new GistChannelPersistenceManager();
			new GistEPGEntryObjectID(); new EPGEntryPersistenceManager(); new EPGEntryDescriptionPersistenceManager();
			new GistEPGEntryPersistenceManagerInstaller().InitializePMCComponent();
		}

		static string Titles()
		{
			ArrayList titles = new ArrayList();
			// Keeps only entries in the sample data's year, each as title@channel, and sorts them
			// so the result doesn't depend on store order.
			foreach (EPGEntry e in new Query(typeof(GistEPGEntry)).Execute())
				if (e.StartTime.Year == 2030)
					titles.Add(e.Title + "@" + ((GistEPGEntry)e).GistChannel.Name);
			titles.Sort();
			return string.Join(",", (string[])titles.ToArray(typeof(string)));
		}

		internal static void Click(Control b)
		{
			// Raises the protected OnClick directly, so the Click handlers run even when the
			// control is disabled or hidden; messages are then pumped so work the handlers posted
			// gets done.
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(b, new object[] { EventArgs.Empty });
			Application.DoEvents();
		}

		/// <summary>
		/// Reads a non-public instance field of the object's runtime type; an unknown name gives a
		/// null FieldInfo and a NullReferenceException.
		/// </summary>
		internal static object Field(object o, string n) { return o.GetType().GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }

		/// <summary>
		/// Depth-first search that returns the first descendant of type t, or null; the parent
		/// itself is never tested.
		/// </summary>
		static Control Find(Control p, Type t)
		{
			foreach (Control c in p.Controls)
			{
				Control f = t.IsInstanceOfType(c) ? c : Find(c, t);
				if (f != null)
					return f;
			}
			return null;
		}

		static void Translations()
		{
			LanguageManager lm = LanguageManager.GetInstance();
			lm.ForceEmptyString = true;
			Translator.LM = lm;
			// Loads the English GistStringTable from the build folder, so the message text the
			// settings test compares comes out in English.
			lm.AddResource(Path.Combine(Bin, "Language"), "GistStringTable", new CultureInfo("en"));
		}

		[Fact]
		public void UpdateDownloadsTheGuideAndStoresItsEntries()
		{
			TestFiles.InOwnDomain(UpdateDownloadsTheGuideAndStoresItsEntriesInItsDomain);
		}

		static void UpdateDownloadsTheGuideAndStoresItsEntriesInItsDomain()
		{
			GistStores();
			Update(GistServer());
			// The stores are set up again after the separate wizard process has written the guide,
			// and only then is it queried.
			GistStores();
			Assert.Equal("heute@ZDF,Tagesschau@Das Erste,Tatort@Das Erste", Titles());
		}

		[Fact]
		public void EpgBrowserListsAGistProgrammeOnItsMappedChannelAndRecordsItThere()
		{
			TestFiles.InOwnDomain(EpgBrowserListsAGistProgrammeOnItsMappedChannelAndRecordsItThereInItsDomain);
		}

		static void EpgBrowserListsAGistProgrammeOnItsMappedChannelAndRecordsItThereInItsDomain()
		{
			// Only the channel store is registered before the channel is created; the EPG and
			// schedule stores come with the plug-ins loaded below.
			BasePersistenceManager.RemoveAllPersistenceManager();
			new ChannelObjectID(); new ChannelPersistenceManager();
			BasePersistenceManager.InitializeAll();
			string tag = Guid.NewGuid().ToString("N").Substring(0, 8), id = new Random().Next(1000, 1000000).ToString();
			Channel channel = new Channel();
			channel.Name = "Kanal " + tag;
			channel.MediaType = MediaItemType.Video;
			channel.GISTID = id; // mapped to the data set's channel
			channel.Create();
			channel.Commit();
			string day = new DateTime(2040, 1, 1).AddDays(new Random().Next(3000)).ToString("yyyy-MM-dd ");
			// The data set's channel id equals the channel's GISTID, which places both programmes
			// on this channel.
			Update(GistServer("<data><ch0>Gist " + tag + "</ch0><ch4>" + id + "</ch4></data>",
				"<data><d2>" + id + "</d2><d4>" + day + "20:00:00</d4><d5>" + day + "20:15:00</d5><d19>News " + tag + "</d19></data>" +
				"<data><d2>" + id + "</d2><d4>" + day + "20:15:00</d4><d5>" + day + "21:45:00</d5><d19>Film " + tag + "</d19></data>"));
			// the plug-ins the program's folder holds, which the browser's start joins
			foreach (Type t in new Type[] { typeof(EPGEntryPersistenceManager), typeof(SchedulerRecordTask), typeof(GistEPGEntry) })
				BraviVia.PMC.Base.PluginManager.Instance.LoadPlugin(t.Assembly.Location);

			using (BraviVia.LORRETOR.Tools.EPGBrowser.MainForm form = new BraviVia.LORRETOR.Tools.EPGBrowser.MainForm())
			{
				form.Show();
				ListView entries = (ListView)form.Controls["listView2"];
				// Selecting the channel row and pumping messages fills the entries list; its first
				// row is the earlier programme.
				ToolsTests.Row((ListView)form.Controls["listView1"], channel.Name).Selected = true;
				Application.DoEvents();
				Assert.Equal("News " + tag, entries.Items[0].Text);
				// The row's EPGEntry property is read by reflection, because the row's concrete
				// type isn't named here.
				EPGEntry news = (EPGEntry)entries.Items[0].GetType().GetProperty("EPGEntry").GetValue(entries.Items[0], null);
				Assert.Equal("Film " + tag, EPGEntryHelper.GetNextEPGEntry(news).Title); // the sample player's info window's "next"
				entries.Items[0].Selected = true;
				Application.DoEvents();
				((Button)form.Controls["buttonRecord"]).PerformClick();
			}
			Assert.Equal("News " + tag, ((SchedulerRecordTask)Assert.Single(ToolsTests.Tasks(channel))).Title);
		}

		[Fact]
		public void WizardWindowWalksItsPages()
		{
			TestFiles.InOwnDomain(WizardWindowWalksItsPagesInItsDomain);
		}

		static void WizardWindowWalksItsPagesInItsDomain()
		{
			System.Environment.SetEnvironmentVariable("GIST_SERVER", GistServer());
			GistStores();
			GistEnvironment.Key = "KEY-1";
			GistEnvironment.Locale = "de";
			Translations();
			WizardForm form = (WizardForm)Activator.CreateInstance(Assembly.LoadFrom(Path.Combine(Bin, "PMC.Tools.EPG.GIST.Wizard.exe")).GetType("BraviVia.PMC.Tools.EPG.GIST.Wizard.Form1"));
			form.Show();
			Application.DoEvents();
			Assert.IsType<GistWizardIntro>(form.CurrentPage);
			Click(form.NextButton);
			Assert.IsType<GistWizardSetup>(form.CurrentPage); // the start page is skipped: a key is stored
			Click(form.NextButton);
			Assert.IsType<GistWizardSetupSummary>(form.CurrentPage);
			Click(form.NextButton);
			// The download page moves on only after its download button is pressed; the loop then
			// waits up to 30 seconds for the page to change.
			Click((Control)Field(form.CurrentPage, "galrozaButtonDownload"));
			for (int i = 0; i < 300 && form.CurrentPage is GistWizardDownload; i++)
			{
				Thread.Sleep(100);
				Application.DoEvents();
			}
			Assert.IsType<GistWizardMapping>(form.CurrentPage);
			Click(form.NextButton);
			Assert.IsType<GistWizardSummary>(form.CurrentPage);
			TextBox summary = (TextBox)Field(form.CurrentPage, "textBox1");
			// The summary text fills in later; up to five seconds are allowed for it.
			for (int i = 0; i < 50 && !summary.Text.Contains("entries"); i++)
			{
				Thread.Sleep(100);
				Application.DoEvents();
			}
			// Three entries: the programme on the unlisted channel 99 isn't counted.
			Assert.Contains("Program guide entries: 3", summary.Text);
			Click(form.CloseButton);
			Assert.True(form.IsDisposed);
		}

		[Fact]
		public void SettingsPageRefusesABadKeyAndKeepsAGoodOne()
		{
			TestFiles.InOwnDomain(SettingsPageRefusesABadKeyAndKeepsAGoodOneInItsDomain);
		}

		static void SettingsPageRefusesABadKeyAndKeepsAGoodOneInItsDomain()
		{
			System.Environment.SetEnvironmentVariable("GIST_SERVER", GistServer());
			// Starting with no key means that an empty key after the first check shows the bad key
			// was refused rather than stored.
			GistEnvironment.Key = "";
			// Initialize accepts the key the server's key file lists and refuses an empty one.
			Assert.True(Gist.Initialize(null, "KEY-1"));
			Assert.False(Gist.Initialize(null, ""));
			Translations();
			ArrayList messages = new ArrayList();
			// Modal message boxes would block the UI thread; a WinForms timer ticking on that
			// thread records each visible box's message and closes it with OK.
			System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer();
			answer.Interval = 200;
			answer.Tick += delegate
			{
				// Iterates over a copy of OpenForms, because closing a form changes the
				// collection.
				foreach (Form f in new ArrayList(Application.OpenForms))
					if (f is BraviVia.PMC.Settings.Base.Controls.MessageBoxWindow && f.Visible)
					{
						messages.Add(((BraviVia.PMC.Settings.Base.Controls.MessageBoxWindow)f).Message);
						f.DialogResult = DialogResult.OK;
					}
			};
			answer.Start();
			System.Environment.CurrentDirectory = Path.GetDirectoryName(typeof(GISTSettingsImpl).Assembly.Location); // the Settings program looks for its plug-ins from its folder
			SettingsForm form = SettingsForm.CreateInstance("Settings");
			SettingsControl control = form.SettingsControl;
			control.LoadFile(Path.GetFileName(typeof(GISTSettingsImpl).Assembly.Location));
			form.Show();
			// The tree comes from the loaded plug-in: its first node is GIST, and the node's
			// second child shows the key page.
			TreeNode gist = control.TreeView.Nodes[0];
			Assert.Equal("GIST", gist.Text);
			control.TreeView.SelectedNode = gist.Nodes[1];
			Application.DoEvents();
			GISTSettingsPanel page = (GISTSettingsPanel)Find(control, typeof(GISTSettingsPanel));
			TextBox key = (TextBox)Field(page, "textBoxKey");
			Control check = (Control)Field(page, "buttonValidateKey");
			key.Text = "NOPE";
			Click(check);
			// A refused key leaves GistEnvironment.Key empty; an accepted one is stored, and its
			// type shows on the page.
			Assert.Equal("The key is not valid.", messages[messages.Count - 1]);
			Assert.Equal("", GistEnvironment.Key);
			key.Text = "KEY-1";
			Click(check);
			Assert.Equal("KEY-1", GistEnvironment.Key);
			Assert.Equal("subscription", ((Label)Field(page, "labelKeyTypeValue")).Text);
			answer.Stop();
			form.Close();
		}
	}
}

/*
 * Drives the settings program's pages in-process, through their Windows Forms controls, and checks
 * where each value ends up: the registry, the PmcSettingsManager singleton, the channel store, a
 * tuner property or a file. Each public test hands a static body to TestFiles.InOwnDomain. The
 * bodies share process-wide state: registry keys, the settings manager, an environment variable
 * and the current directory. English must run before pages are built so their text comes from the
 * intended string table. TunerAndSettingsWindow and Scan prepare the tuners and channels that the
 * editor, matching and finder tests work on. Answer and Confirm must be armed before the click
 * that opens a modal window, because that click blocks until the window closes.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Plugins.PVR;
using BraviVia.PMC.Plugins.PVR.Configuration;
using BraviVia.PMC.Plugins.PVR.Properties;
using BraviVia.PMC.Settings;
using BraviVia.PMC.Settings.Base.Controls;
using BraviVia.PMC.Settings.Channel.Scan;
using BraviVia.PMC.Settings.Controls;
using BraviVia.RALRONOR;
using BraviVia.Translation;
using DiscSpeed;
using Elreno.Spezi.Controls;
using Microsoft.Win32;
using Xunit;
using Global = BraviVia.PMC.Settings.Global;

namespace MediaCenter.Tests
{
	/// <summary>
	/// Analog tuner configuration that the scan tests load as a plug-in; only CanAccept differs
	/// from its base.
	/// </summary>
	public class TestAnalog : DefaultAnalog, IPvrConfiguration
	{
		/// <summary>
		/// The source argument is ignored. ToLower makes the match case-insensitive, so the
		/// "AnalogTV" tuner in devices.txt is accepted and "DVBT" is not; a null tuner throws
		/// NullReferenceException.
		/// </summary>
		public PvrConfigurationAcceptType CanAccept(string source, string tuner)
		{
			return tuner.ToLower().StartsWith("analogtv") ? PvrConfigurationAcceptType.GenericSupport : PvrConfigurationAcceptType.NotSupported;
		}
	}

	/// <summary>
	/// DVB-S counterpart of TestAnalog, loaded the same way.
	/// </summary>
	public class TestDVBS : DefaultDVBS, IPvrConfiguration
	{
		/// <summary>
		/// "DVBSTuner" lowercases to "dvbstuner", which starts with "dvbs" and gets GenericSupport;
		/// the other two tuners in devices.txt get NotSupported.
		/// </summary>
		public PvrConfigurationAcceptType CanAccept(string source, string tuner)
		{
			return tuner.ToLower().StartsWith("dvbs") ? PvrConfigurationAcceptType.GenericSupport : PvrConfigurationAcceptType.NotSupported;
		}
	}

	public class SettingsPagesTests
	{
		/// <summary>
		/// GetFullPath collapses the four ".." segments against the test's base directory, giving
		/// an absolute folder that holds the shipped Language files and tuning tables.
		/// </summary>
		static string Bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../bin"));

		/// <summary>The settings pages' string table, as the Settings program finds it.</summary>
		static void English(string languagePath)
		{
			// Writes the language to the registry and to the settings manager so both readers
			// agree, then resets the translator so the next lookup reloads from languagePath.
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
			// Each test body is handed to TestFiles.InOwnDomain; the bodies are static and take no
			// arguments so they can be passed as delegates.
			TestFiles.InOwnDomain(GlobalTranslatesFromTheSettingsStringTableInItsDomain);
		}

		static void GlobalTranslatesFromTheSettingsStringTableInItsDomain()
		{
			string lang = TestFiles.NewFolder();
			// A one-entry table: only "Audio" has a translation.
			File.WriteAllText(Path.Combine(lang, "SettingsStringTable_en.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><stringtable language=\"en\"><string id=\"Audio\">Audio settings</string></stringtable>");
			English(lang);
			Assert.Equal("Audio settings", Global.Translated("Audio"));
			// "Video" has no entry, so Translated returns the id unchanged rather than failing.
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
			// Only top-level tree nodes are collected, so the asserted names must be root pages.
			foreach (TreeNode n in form.SettingsControl.TreeView.Nodes)
				pages.Add(n.Text);
			Assert.Contains("Capture", pages);
			Assert.Contains("Channels", pages);
			GalrozaCheckBox readme = (GalrozaCheckBox)Select(form, "Wizard End page").Page.Controls.Find("checkReadme", true)[0]; // the page the setup wizard ends on
			// Click toggles through OnClick, so the check box's own handlers run as for a user
			// click.
			Click(readme);
			Assert.False(readme.Checked);
			form.Dispose();

			PmcSettingsManager settings = PmcSettingsManager.GetInstance();
			// With caching on, a page's changes stay in the settings manager until Apply; the
			// finally block turns it off again so later code in this domain reads through.
			settings.EnableCaching = true;
			try
			{
			DataServiceSetupImpl impl = new DataServiceSetupImpl();
			Control page = impl.Page;
			impl.Activate();
			ComboBox level = (ComboBox)page.Controls.Find("comboTeletextLevel", true)[0];
			// Steps to the next item and wraps, so the target always differs from the current one
			// when there are at least two items. With 3 items at index 2: (2 + 1) % 3 = 0; an
			// unselected box at -1 also gives 0.
			string target = (string)level.Items[(level.SelectedIndex + 1) % level.Items.Count];
			level.SelectedIndex = level.Items.IndexOf(target);
			// The settings manager already has the new value while the registry does not; Apply is
			// the step that writes it.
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

		/// <summary>The Settings program's window with the PMC settings pages, as it loads them.</summary>
		static SettingsForm SettingsWindow()
		{
			// Same setup as the page-listing test; Show is added so the tree and pages handle
			// selection and painting like a visible window.
			English(Path.Combine(Bin, "Language"));
			System.Environment.CurrentDirectory = Path.GetDirectoryName(typeof(DataServiceSetupImpl).Assembly.Location);
			SettingsForm form = SettingsForm.CreateInstance("Settings");
			form.SettingsControl.LoadFile(Path.GetFileName(typeof(DataServiceSetupImpl).Assembly.Location));
			form.Show();
			return form;
		}

		/// <summary>Selects the page of that id in the window, as a click in its tree does.</summary>
		static ISettings Select(SettingsForm form, string id)
		{
			// Linear search over the manager's entries by Id. Setting SelectedIndex and pumping
			// messages lets the page load as it would after a tree click. An unknown id throws
			// ArgumentException carrying the id.
			ISettingsManager sm = form.SettingsControl.SettingsManager;
			for (int i = 0; i < sm.Count; i++)
				if (((ISettings)sm[i]).Id == id)
				{
					sm.SelectedIndex = i;
					Application.DoEvents();
					return (ISettings)sm[i];
				}
			throw new ArgumentException(id);
		}

		[Fact]
		public void ScanWizardConfiguresTheLnbAndScansTheTuners()
		{
			TestFiles.InOwnDomain(ScanWizardConfiguresTheLnbAndScansTheTunersInItsDomain);
		}

		/// <summary>The tuner stand-in with a card of analog, DVB-T and DVB-S tuners and a station each, and the Settings window.</summary>
		static SettingsForm TunerAndSettingsWindow(string tag)
		{
			// Each run writes fresh files into a new folder, and tag makes the card, station names
			// and channels unique.
			string data = TestFiles.NewFolder(), card = "Scan Card " + tag;
			// One card with three tuners; the tuner names are what TestAnalog and TestDVBS match
			// on, and what page ids and component names are built from.
			File.WriteAllText(Path.Combine(data, "devices.txt"), card + ";AnalogTV;DVBT;DVBSTuner\n");
			File.WriteAllText(Path.Combine(data, "frequencies.txt"), "analog;175250;Drei " + tag + "\ndvbt;506000;Vier " + tag + ";sid=28106;tsid=1101;onid=8468\ndvbs;11836000;Fuenf " + tag + ";sid=28006;tsid=1079;onid=1;sat=130;pol=1;sr=27500\n");
			// The second value is random, between 100 and 999999, so each run's list differs.
			File.WriteAllText(Path.Combine(data, "channellists.xml"), "<channellists><list><p id=\"4097\" t=\"i\">2</p><p id=\"4096\" t=\"i\">" + new Random().Next(100, 1000000) + "</p></list></channellists>");
			// The data folder is found through this environment variable, so it must be set before
			// any tuner code starts.
			System.Environment.SetEnvironmentVariable("TALDEVEL_DATA", data);
			// Both vendor keys point SharedPath at the same bin folder.
			foreach (string vendor in new[] { "Elreno Systems", "Northwind Media" }) // the tuning tables shipped beside the programs, as the README's setup points at them
				using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\" + vendor))
					k.SetValue("SharedPath", Bin);
			// Loads this test assembly as a plug-in so TestAnalog and TestDVBS become available as
			// tuner configurations.
			PluginManager.Instance.LoadPlugin(typeof(TestDVBS).Assembly.Location); // the tuners' configurations
			return SettingsWindow();
		}

		/// <summary>Starts the scan on the scan page and waits until the wizard has gone on to the favourites.</summary>
		static void Scan(SettingsForm form)
		{
			ISettings scan = Select(form, "Scan.");
			// If the scan hangs, the Windows Forms timer fires on the UI thread inside the modal
			// loop after 30 s and closes every modal form. OpenForms is copied first because
			// closing forms changes the collection being enumerated.
			System.Windows.Forms.Timer guard = new System.Windows.Forms.Timer(); // a scan that never ends must not leave its modal window open
			guard.Interval = 30000;
			guard.Tick += delegate { guard.Stop(); foreach (Form f in new ArrayList(Application.OpenForms)) if (f.Modal) f.Close(); };
			guard.Start();
			ScanSetupPanel setup = (ScanSetupPanel)scan.Page.Controls.Find("scanSetupPanel1", true)[0];
			// Also checks that the shipped string table was loaded, since the label is translated
			// text.
			Assert.Equal("Start", setup.buttonStart.Text); // from the shipped string table
			// The click handler is called directly with a null sender.
			setup.buttonStart_Click(null, EventArgs.Empty);
			ISettingsManager sm = form.SettingsControl.SettingsManager;
			// Polls for at most 300 × 50 ms, about 15 s of sleep plus message pumping, well inside
			// the guard's 30 s. DoEvents lets the wizard advance while the test thread waits.
			for (int i = 0; i < 300 && ((ISettings)sm[sm.SelectedIndex]).Id != "Channels.Favourites"; i++) // the wizard goes on to the favourites
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
			// The guard stops itself when it fires, so still being enabled proves the scan
			// finished without it.
			Assert.True(guard.Enabled);
			guard.Stop();
			Assert.Equal("Channels.Favourites", ((ISettings)sm[sm.SelectedIndex]).Id);
		}

		static System.Collections.Generic.List<string> ChannelNames()
		{
			System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
			// Reads every stored channel, so names from earlier runs are included; the tests look
			// only for tag-specific names.
			foreach (Channel c in new Query(typeof(Channel)).Execute())
				names.Add(c.Name);
			return names;
		}

		static void ScanWizardConfiguresTheLnbAndScansTheTunersInItsDomain()
		{
			// "N" formats the Guid as 32 hex digits, and the first 8 make the tag.
			string tag = Guid.NewGuid().ToString("N").Substring(0, 8), card = "Scan Card " + tag; // the store keeps earlier runs' channels
			SettingsForm form = TunerAndSettingsWindow(tag);

			// the antenna calibration intro: a button for each calibration page under it, which opens that page (the DVB-T tuner's)
			Control intro = Select(form, "Channels.Calibrate_NotSupported").Page;
			// The control name joins the page id and the tuner. Find can return more than one
			// control by that name, so Array.Find keeps the first GalrozaButton.
			Control calibrate = Array.Find(intro.Controls.Find("Channel.Calibrate.buttonChannels.Calibrate_NotSupported." + card.Replace(".", "_") + ":DVBT", true), c => c is GalrozaButton);
			Click(calibrate);
			Assert.Equal("Channels.Calibrate_NotSupported." + card + ":DVBT", ((ISettings)form.SettingsControl.SettingsManager[form.SettingsControl.SettingsManager.SelectedIndex]).Id);

			// the DVB-S tuner's LNB configuration: another satellite for the first LNB
			ISettings lnb = Select(form, "Scan." + card + ":DVBSTuner");
			ComboBox satellite = (ComboBox)lnb.Page.Controls.Find("comboBoxSatellite", true)[0];
			PvrComponent dvbs = PvrComponent.GetPvrComponent(card + ":DVBSTuner");
			// Reads the first LNB's stored satellite before the page changes it.
			string before = (string)new LNBSettings(dvbs, DiSEqCType.PosAOptA).SatelliteCodeProperty.Value;
			// Picks whichever of the first two satellites differs from the stored one. This
			// assumes at least two distinct entries: if item 0 equals before, item 1 is taken.
			satellite.SelectedIndex = satellite.Items[0].ToString() == before ? 1 : 0;
			string chosen = satellite.SelectedItem.ToString();
			Assert.NotEqual(before, chosen);
			GalrozaCheckBox enable = (GalrozaCheckBox)lnb.Page.Controls.Find("pcleCheckBoxEnable", true)[0];
			// The LNB must be enabled for Apply to store its configuration.
			enable.Checked = true;
			lnb.Apply();
			// A new LNBSettings reads the stored value, so this checks persistence rather than the
			// page's own state.
			Assert.Equal(chosen, (string)new LNBSettings(dvbs, DiSEqCType.PosAOptA).SatelliteCodeProperty.Value);

			// the scan page: the tuners scanned, their channels stored, then on to the favourites
			Scan(form);
			Assert.Contains("Drei " + tag, ChannelNames());
			Assert.Contains("Vier " + tag, ChannelNames());
			Assert.Contains("Fuenf " + tag, ChannelNames());
			// Assert.Single requires exactly one LNB in the DVB-S tuner's channel list.
			LNB stored = (LNB)Assert.Single(((PvrLNBList)PvrChannelManager.Instance.GetChannelList(dvbs)).GetLNBs()); // the DVB-S channel went into the list of the LNB configured, made once
			// The stored LNB holds a satellite code; Satellite.Get resolves it to the name shown
			// in the combo box.
			Assert.Equal(chosen, BraviVia.PMC.Plugins.PVR.Properties.Satellite.Get(stored.SatelliteCode).Name);
			Assert.Equal("Fuenf " + tag, ((IPvrChannelDescriptor)Assert.Single(stored.GetChannelList().GetChannels(null))).Name);

			// the TV player on the DVB-S channel: its channel info (the info window's) holds the channel's satellite, symbol rate and polarisation
			PluginManager.Instance.LoadPlugin(typeof(PlayerFactory).Assembly.Location);
			Query fuenf = new Query(typeof(Channel));
			fuenf.And(new QueryExpressionEqual("Name", "Fuenf " + tag));
			LORRETOR.PVR.Facade.TvFacade tv = LORRETOR.PVR.Facade.PlayerManager.Instance.TvFacade;
			Assert.True(tv.SwitchToChannel((Channel)Assert.Single(fuenf.Execute().Items)));
			LORRETOR.Typedefs.IChannelInfo info = tv.GetChannelInfo(null);
			Assert.Equal(chosen, info.SatelliteName);
			// Equals the sr field written to frequencies.txt.
			Assert.Equal(27500, info.SymbolRate.Value);
			Assert.Equal((int)Polarisation.BDA_POLARISATION_LINEAR_H, info.Polarisation.Value);
			form.Dispose();
		}

		/// <summary>Answers the modal input box the page opens next with that text, as the user would.</summary>
		static void Answer(string text)
		{
			// A UI-thread timer checks every 100 ms for a modal TextInputBox. Setting DialogResult
			// closes it, which ends the ShowDialog call blocking the click, so it must start
			// before that click.
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
			t.Interval = 100;
			t.Tick += delegate
			{
				foreach (Form f in new ArrayList(Application.OpenForms))
					if (f is TextInputBox && f.Modal)
					{
						t.Stop();
						((TextInputBox)f).Value = text;
						f.DialogResult = DialogResult.OK;
					}
			};
			t.Start();
		}

		/// <summary>
		/// Reads a private instance field by name. A misspelled or missing field makes GetField
		/// return null, so the call throws NullReferenceException.
		/// </summary>
		static object Field(object o, string n) { return o.GetType().GetField(n, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o); }

		/// <summary>
		/// Depth-first search: a node matches when it is a ChannelTreeNode whose channel has that
		/// name; otherwise its children are searched. The first match in pre-order wins, and null
		/// means none.
		/// </summary>
		static ChannelTreeView.ChannelTreeNode NodeOf(TreeNodeCollection nodes, string name)
		{
			foreach (TreeNode n in nodes)
			{
				ChannelTreeView.ChannelTreeNode c = n as ChannelTreeView.ChannelTreeNode;
				if (c == null || c.Channel == null || c.Channel.Name != name)
					c = NodeOf(n.Nodes, name);
				if (c != null)
					return c;
			}
			return null;
		}

		[Fact]
		public void ChannelEditorRenamesAChannelAndFavouritesMakeAList()
		{
			TestFiles.InOwnDomain(ChannelEditorRenamesAChannelAndFavouritesMakeAListInItsDomain);
		}

		static void ChannelEditorRenamesAChannelAndFavouritesMakeAListInItsDomain()
		{
			string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
			SettingsForm form = TunerAndSettingsWindow(tag);
			Scan(form);
			ISettings editor = Select(form, "Channels.Editor");
			ChannelTreeView channels = (ChannelTreeView)Field(editor.Page, "listView20051");
			channels.SelectedItem = NodeOf(channels.Nodes, "Drei " + tag);
			// Queued before the click because the rename button opens the input box modally.
			Answer("Neu " + tag);
			Click((Control)Field(editor.Page, "pcleButtonChannelName"));
			Assert.Contains("Neu " + tag, ChannelNames());
			Assert.DoesNotContain("Drei " + tag, ChannelNames());

			ISettings favourites = Select(form, "Channels.Favourites");
			Answer("Liste " + tag);
			Click((Control)Field(favourites.Page, "galrozaButtonNewList"));
			Query q = new Query(typeof(ChannelList));
			q.And(new QueryExpressionEqual("Name", "Liste " + tag));
			// The name includes the tag, so exactly one list is expected.
			Assert.Equal(1, q.Execute().Count);
			ChannelList list = (ChannelList)q.Execute().Items[0]; // an auxiliary input in it stays there while the page hides it
			Channel vier = NodeOf(channels.Nodes, "Vier " + tag).Channel;
			// The rename only changes the in-memory channel object that is added to the list next.
			vier.Name = "Composite " + tag;
			list.Add(vier);
			((ChannelPageControl)Field(favourites.Page, "destinationList")).UpdateChannelListContent(list);
			Assert.Single(list.Channels);
			form.Dispose();
		}

		[Fact]
		public void ChannelMatchingJoinsTwoChannelsAndSplitsThemAgain()
		{
			TestFiles.InOwnDomain(ChannelMatchingJoinsTwoChannelsAndSplitsThemAgainInItsDomain);
		}

		/// <summary>Opens the node's group and clicks the node, as the user does.</summary>
		static void Pick(TreeView tree, TreeNode node)
		{
			// Expands the parent first, as a user would have to before clicking a child node.
			if (node.Parent != null)
				node.Parent.Expand();
			tree.SelectedNode = node;
		}

		/// <summary>The stored channel's descriptors' names, after the channel scan each program start runs.</summary>
		static System.Collections.Generic.List<string> DescriptorsAfterAStart(string name)
		{
			// Runs the channel scan each program start performs, so the result shows what survives
			// a restart, not just the page's state.
			BraviVia.PMC.Base.Player.ChannelFinderProcess.InitializeChannels(true, false);
			Query q = new Query(typeof(Channel));
			q.And(new QueryExpressionEqual("Name", name));
			System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
			foreach (IChannelDescriptor cd in ((Channel)Assert.Single(q.Execute().Items)).ChannelDescriptors)
				names.Add(cd.Name);
			// Sorted so the comparison does not depend on descriptor order; "Drei …" sorts before
			// "Vier …".
			names.Sort();
			return names;
		}

		static void ChannelMatchingJoinsTwoChannelsAndSplitsThemAgainInItsDomain()
		{
			string tag = Guid.NewGuid().ToString("N").Substring(0, 8), drei = "Drei " + tag, vier = "Vier " + tag;
			SettingsForm form = TunerAndSettingsWindow(tag);
			Scan(form);
			ISettings matching = Select(form, "Channels.Matching");
			ChannelTreeView source = (ChannelTreeView)Field(matching.Page, "sourceList"), dest = (ChannelTreeView)Field(matching.Page, "destList");
			Control join = (Control)Field(matching.Page, "pcleButtonJoin"), split = (Control)Field(matching.Page, "pcleButtonSplit");
			source.SelectedNode = source.Nodes[0]; // the tree takes no notice of its first selection
			Pick(source, NodeOf(source.Nodes, drei));
			Pick(dest, NodeOf(dest.Nodes, vier));
			Assert.True(join.Enabled);
			Click(join);
			// Joining removes the source channel by name; its descriptor moves under the
			// destination channel.
			Assert.DoesNotContain(drei, ChannelNames());
			int shown = 0;
			foreach (TreeNode n in dest.Nodes)
				shown += n.Text.EndsWith(tag) ? 1 : 0;
			Assert.Equal(1, shown); // the page's channels, the joined one once
			Assert.Equal(new[] { drei, vier }, DescriptorsAfterAStart(vier));

			// Selects the child descriptor node that came from the source channel, which is the
			// one Split separates out.
			foreach (ChannelTreeView.ChannelTreeNode n in NodeOf(dest.Nodes, vier).Nodes)
				if (n.ChannelDescriptor.Name == drei)
					Pick(dest, n);
			Assert.True(split.Enabled);
			Click(split);
			// After Split, each name again has its own stored channel with its own single
			// descriptor.
			Assert.Equal(new[] { drei }, DescriptorsAfterAStart(drei));
			Assert.Equal(new[] { vier }, DescriptorsAfterAStart(vier));
			form.Dispose();
		}

		[Fact]
		public void WinampBookmarksAndFavouritesBecomeChannelsInAFullScanWithTheirFinderEnabled()
		{
			TestFiles.InOwnDomain(WinampBookmarksAndFavouritesBecomeChannelsInItsDomain);
		}

		static void WinampBookmarksAndFavouritesBecomeChannelsInItsDomain()
		{
			string tag = Guid.NewGuid().ToString("N").Substring(0, 8), favourites = TestFiles.NewFolder(), bookmarks = TestFiles.NewFolder();
			// An internet shortcut file in a fresh folder, registered below as the user's
			// Favorites shell folder.
			File.WriteAllText(Path.Combine(favourites, "Fav " + tag + ".url"), "[InternetShortcut]\r\nURL=http://127.0.0.1/" + tag + "/fav.pls\r\n");
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders"))
				k.SetValue("Favorites", favourites);
			// Bookmark file: a stream address on one line, then the name the channel should get.
			File.WriteAllText(Path.Combine(bookmarks, "Winamp.bm"), "mms://127.0.0.1/" + tag + "/wa\nWA " + tag + "\n");
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\Winamp\Bookmark Manager"))
				k.SetValue(null, bookmarks);
			try
			{
				SettingsForm form = TunerAndSettingsWindow(tag);
				ISettings scan = Select(form, "Scan.");
				foreach (ListViewItem finder in ((ListView)scan.Page.Controls.Find("listViewChannelFinders", true)[0]).Items)
					if (finder.Text == "URLChannelFinderHost") // the finder of the internet channels, enabled on the scan page
						finder.Checked = true;
				Scan(form);
				Assert.Contains("Fav " + tag, ChannelNames());
				Assert.Contains("WA " + tag, ChannelNames());
				form.Dispose();
			}
			finally
			{
				// The key is removed in finally, even when the test fails, so other tests don't
				// find the bookmark folder.
				Registry.LocalMachine.DeleteSubKeyTree(@"Software\Winamp");
			}
		}

		[Fact]
		public void ProfilesPageCreatesChoosesAndDeletesAProfile()
		{
			TestFiles.InOwnDomain(ProfilesPageCreatesChoosesAndDeletesAProfileInItsDomain);
		}

		/// <summary>Confirms the message box the page opens next, as the user would.</summary>
		static void Confirm()
		{
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
			t.Interval = 100;
			// Unlike Answer, this accepts any modal form open when it ticks, whatever its type.
			t.Tick += delegate
			{
				foreach (Form f in new ArrayList(Application.OpenForms))
					if (f.Modal)
					{
						t.Stop();
						f.DialogResult = DialogResult.OK;
					}
			};
			t.Start();
		}

		static void ProfilesPageCreatesChoosesAndDeletesAProfileInItsDomain()
		{
			string name = "Profile " + Guid.NewGuid().ToString("N").Substring(0, 8);
			SettingsForm form = SettingsWindow();
			Control page = Select(form, "Profiles").Page;
			ListView profiles = (ListView)page.Controls.Find("listViewProfiles", true)[0];
			Answer(name);
			Click(page.Controls.Find("galrozaButtonNewProfile", true)[0]);
			// The new profile is taken to be the last item in the list.
			profiles.Items[profiles.Items.Count - 1].Selected = true;
			Confirm();
			Click(page.Controls.Find("galrozaButtonSelectProfile", true)[0]);
			Assert.Equal(name, BraviVia.PMC.Base.Profiling.ProfileManager.Instance.Profile);
			// The profile's name must also reach SettingsHelper so plug-in settings read from that
			// profile.
			Assert.Equal(name, SettingsHelper.ProfileName); // the PVR plug-in's settings are read from the profile's key
			Assert.Equal("Profile in use: " + name, ((Label)Field(page, "labelSelectedProfile")).Text);
			profiles.Items[profiles.Items.Count - 1].Selected = true;
			Confirm();
			Click(page.Controls.Find("galrozaButtonDeleteProfile", true)[0]);
			// Deleting the profile that is in use leaves no profile selected.
			Assert.Null(BraviVia.PMC.Base.Profiling.ProfileManager.Instance.Profile);
			Assert.Null(SettingsHelper.ProfileName);
			Assert.DoesNotContain(name, BraviVia.PMC.Base.Profiling.ProfileManager.Instance.GetAvailableProfileNames());
			form.Dispose();
		}

		[Fact]
		public void ServicePageSavesASettingWhereTheServiceReadsIt()
		{
			TestFiles.InOwnDomain(ServicePageSavesASettingWhereTheServiceReadsItInItsDomain);
		}

		static void ServicePageSavesASettingWhereTheServiceReadsItInItsDomain()
		{
			SettingsForm form = SettingsWindow();
			ISettings page = Select(form, "PMCS");
			CheckBox notifications = (CheckBox)page.Page.Controls.Find("PMCS.Notifications.Enable", true)[0];
			// bool.ToString gives "True" or "False", the form the page stores in the registry.
			string chosen = (!notifications.Checked).ToString();
			notifications.Checked = !notifications.Checked;
			using (RegistryKey k = Registry.CurrentUser.OpenSubKey(@"Software\Elreno Systems\MediaCenter"))
				Assert.NotEqual(chosen, (string)k.GetValue("PMCS.Notifications.Enable")); // staged until the page is applied
			page.Apply();
			using (RegistryKey k = Registry.CurrentUser.OpenSubKey(@"Software\Elreno Systems\MediaCenter")) // where the service's notifications read it
				Assert.Equal(chosen, (string)k.GetValue("PMCS.Notifications.Enable"));
			form.Dispose();
		}

		[Fact]
		public void AudioPageSavesTheTunersAudioSourceAndReadsItBack()
		{
			TestFiles.InOwnDomain(AudioPageSavesTheTunersAudioSourceAndReadsItBackInItsDomain);
		}

		static void AudioPageSavesTheTunersAudioSourceAndReadsItBackInItsDomain()
		{
			string tag = Guid.NewGuid().ToString("N").Substring(0, 8), card = "Scan Card " + tag;
			SettingsForm form = TunerAndSettingsWindow(tag);
			ISettings audio = Select(form, "Audio." + card + ":AnalogTV"); // the tuner's own audio page
			// The page's control is a composite; the combo box is found inside it by its own name.
			ComboBox source = (ComboBox)audio.Page.Controls.Find("Device.Audio.Source", true)[0].Controls.Find("pcleComboBox1", true)[0];
			// Moves to the next source with wrap-around, as in the page-listing test.
			source.SelectedIndex = (source.SelectedIndex + 1) % source.Items.Count;
			string chosen = source.SelectedItem.ToString();
			audio.Apply();
			Assert.Equal(chosen, new AudioSourceProperty(PvrComponent.GetPvrComponent(card + ":AnalogTV")).Value); // as the tuner reads it when it starts
			form.Dispose();
		}

		[Fact]
		public void SettingsPagesSaveTheirValuesAndReadThemBack()
		{
			TestFiles.InOwnDomain(SettingsPagesSaveTheirValuesAndReadThemBackInItsDomain);
		}

		static void SettingsPagesSaveTheirValuesAndReadThemBackInItsDomain()
		{
			English(Path.Combine(Bin, "Language"));
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
				{
				// Sets a fresh folder for the timeshift buffer before any page is created.
				k.SetValue("Timeshift.Path", TestFiles.NewFolder() + "/"); // a disk too full for the timeshift buffer opens a warning box
				k.SetValue("General.DVDBurner.Menus", "False");
			}
			PmcSettingsManager settings = PmcSettingsManager.GetInstance();
			// Flat triples: page type, check box name, setting key. 15 entries give five
			// iterations at i = 0, 3, 6, 9, 12.
			object[] pages = { // page, what is clicked on it, the setting: display, playback, slideshow, timeshift, capture
				typeof(DisplaySetupImpl), "checkCropping", "Video.Display.Cropping",
				typeof(PlaybackSetupImpl), "checkMusicShuffle", "Music.Shuffle",
				typeof(PlaybackSetupImpl), "checkPhotoRepeat", "Photo.Repeat",
				typeof(GeneralSetupImpl), "checkEnableTimeshifting", "Timeshift.Enable",
				typeof(CaptureSetupImpl), "radioMenu", "General.DVDBurner.Menus" };
			for (int i = 0; i < pages.Length; i += 3)
			{
				// Caching is turned on only while the page is open and applied, so the GetProperty
				// below reads after caching is off.
				settings.EnableCaching = true;
				SettingsImpl impl = (SettingsImpl)Activator.CreateInstance((Type)pages[i]);
				// Looked up before Activate; Activate then loads the saved value into the box.
				GalrozaCheckable box = (GalrozaCheckable)impl.Page.Controls.Find((string)pages[i + 1], true)[0];
				impl.Activate();
				bool value = !box.Checked;
				Click(box);
				impl.Apply();
				settings.EnableCaching = false;
				// Compares with value.ToString(), so the setting must be stored as "True" or
				// "False".
				Assert.Equal(value.ToString(), settings.GetProperty((string)pages[i + 2]));
				// A new instance proves the value is read back from storage, not kept in the old
				// page. The control name is the failure message.
				impl = (SettingsImpl)Activator.CreateInstance((Type)pages[i]);
				box = (GalrozaCheckable)impl.Page.Controls.Find((string)pages[i + 1], true)[0];
				impl.Activate();
				Assert.True(value == box.Checked, (string)pages[i + 1]);
			}
		}

		[Fact]
		public void RemoteControlPageWritesTheRemotesProfile()
		{
			TestFiles.InOwnDomain(RemoteControlPageWritesTheRemotesProfileInItsDomain);
		}

		static void RemoteControlPageWritesTheRemotesProfileInItsDomain()
		{
			English(Path.Combine(Bin, "Language"));
			string shared = TestFiles.NewFolder(), ini = Path.Combine(shared, "Programs", "Remote", "profiles.ini");
			Directory.CreateDirectory(Path.GetDirectoryName(ini));
			// Two sections so the test can check that only [default] is rewritten and [other]
			// stays byte-for-byte unchanged.
			File.WriteAllText(ini, "[other]\nkeymap=x\n[default]\nprotocol=galroza_rc6\nkeymap=galroza_rc6\n");
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\Contoso Labs"))
				k.SetValue("SharedPath", shared);
			SettingsImpl remote = new RemoteSetupImpl();
			remote.Activate();
			Click(remote.Page.Controls.Find("pictureBox3", true)[0]); // the Deltron remote
			Assert.Equal("[other]\nkeymap=x\n[default]\nprotocol=galroza_rc5\nkeymap=t003_rc5\n", File.ReadAllText(ini));
			// The remote choice is also stored as a version number in the settings manager.
			Assert.Equal("2", PmcSettingsManager.GetInstance().GetProperty("General.RemoteVersion"));
		}

		static void Click(Control c)
		{
			// OnClick is protected on Control, so reflection calls it to raise Click with all
			// handlers. DoEvents then runs any posted messages before the caller asserts.
			typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
			Application.DoEvents();
		}

		[Fact]
		public void DiskSpeedIsMeasuredOnATestFile()
		{
			TestFiles.InOwnDomain(DiskSpeedIsMeasuredOnATestFileInItsDomain);
		}

		static void DiskSpeedIsMeasuredOnATestFileInItsDomain()
		{
			// The measurement file lives in a fresh folder.
			string file = Path.Combine(TestFiles.NewFolder(), "$$HddTest$$.tst");
			double write = 0, read = 0, cpu = 0;
			// 8 × 1024 × 1024 = 8,388,608 bytes, the size the write test must leave on disk.
			Assert.True(HDSpeed.Init(file, 8 * 1024 * 1024));
			// false is passed for the first argument of both measure calls; write and cpu receive
			// the results through ref.
			Assert.True(HDSpeed.MeasureWrite(false, ref write, ref cpu));
			Assert.Equal(8 * 1024 * 1024, new FileInfo(file).Length);
			Assert.True(HDSpeed.MeasureRead(false, ref read, ref cpu));
			Assert.True(write > 0 && read > 0);
			HDSpeed.DeInit();
			// DeInit deletes the measurement file.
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
			// Apply stores the PIN, which is read back through the media context.
			access.Apply();
			Assert.Equal("1234", MediaServer.GetMediaContext().GetAccessPIN(BraviVia.MediaServer.ParentalControls.SearchDirectChildren));
		}
	}
}

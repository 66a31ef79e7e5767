/*
 * Drives the sample player's windows and the plug-in hosts under them from xUnit tests, each body
 * run through TestFiles.InOwnDomain. Tests reach private controls and fields by name through
 * Field, click them with PerformClick, and wait on the message loop with PumpUntil. Answer handles
 * modal dialogs; it must be called before the click that opens the dialog, because that click
 * blocks until the dialog closes. Tuner builds the setup shared by the player, scan and recordings
 * tests: data files, registry values, settings, persistence managers and loaded plug-ins, in that
 * order, before the card is scanned. QuietPlayer, Allocator, TestProperty and Editable supply the
 * objects that the player process and the property page are tested against.
 */
using System;
using System.Collections;
using System.IO;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.PropertyAttributes;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.Teletext;
using BraviVia.PMC.Plugins.PVR;
using BraviVia.PMC.Plugins.PVR.Teletext;
using BraviVia.PMC.Tools.SamplePlayer.EPGBrowser;
using BraviVia.PMC.Tools.SamplePlayer.PropertyEditor;
using BraviVia.PMC.Tools.SamplePlayer.Recording;
using BraviVia.PMC.Tools.PMCSIcon;
using BraviVia.PMC.Tools.SamplePlayer;
using BraviVia.PMC.WMCEConnector;
using BraviVia.PMC.WMCEConnector.MCEScriptingObjects;
using BraviVia.LORRETOR.Tools.SamplePlayer;
using BraviVia.LORRETOR.Tools.SamplePlayer.Channels;
using BraviVia.LORRETOR.Tools.SamplePlayer.EPGBrowser;
using Xunit;

namespace MediaCenter.Tests
{
	public class SamplePlayerTests
	{
		/// <summary>
		/// Reads a private instance field by its exact name through reflection; this is how the
		/// tests reach the controls and state a form keeps to itself.
		/// </summary>
		static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }

		static bool PumpUntil(Func<bool> done)
		{
			// Pumps the message loop every 20 ms until done holds or 20 seconds pass, so timers,
			// events and invokes queued on this UI thread can run. The last call of done decides
			// the result, so a condition met right at the deadline still counts.
			for (DateTime end = DateTime.Now.AddSeconds(20); !done() && DateTime.Now < end; System.Threading.Thread.Sleep(20))
				Application.DoEvents();
			return done();
		}

		/// <summary>
		/// Returns the first visible open form of type T, or null; hidden forms of that type are
		/// skipped.
		/// </summary>
		static T Open<T>() where T : Form
		{
			foreach (Form f in Application.OpenForms)
				if (f is T && f.Visible)
					return (T)f;
			return null;
		}

		/// <summary>Answers the next modal dialog of type T as its user would, from a timer of the dialog's message loop.</summary>
		internal static void Answer<T>(Action<T> answer) where T : Form
		{
			Timer timer = new Timer();
			timer.Interval = 100;
			// A Windows Forms timer ticks on this thread's message loop, and a modal ShowDialog
			// keeps that loop running, so the tick reaches the dialog while the call that opened
			// it is still blocked.
			timer.Tick += delegate
			{
				T dialog = Open<T>();
				// No dialog yet: the timer keeps ticking until one appears.
				if (dialog == null)
					return;
				// Stopped first, so each call answers exactly one dialog.
				timer.Stop();
				// If answer leaves the dialog open or throws, setting DialogResult closes the
				// modal dialog; the blocked click then returns and the test does not hang.
				try { answer(dialog); }
				finally { if (dialog.Visible) dialog.DialogResult = DialogResult.Cancel; }
			};
			timer.Start();
		}

		/// <summary>
		/// The tuner stand-in as PvrTests sets it up, one DVB-T card whose station sends teletext page 100 and its now and next, with
		/// the PVR plug-ins and their player loaded and the card scanned: the station's descriptor is stored.
		/// </summary>
		internal static PvrComponent Tuner(out string station)
		{
			// Six hex characters of a new GUID keep this run's station and card names apart from
			// those stored by other runs.
			string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
			station = "Erste " + tag;
			string card = "Sample Card " + tag;
			string data = TestFiles.NewFolder();
			// The files go into a fresh folder whose path is put into TALDEVEL_DATA below.
			File.WriteAllText(Path.Combine(data, "devices.txt"), card + ";DVBT\n");
			File.WriteAllText(Path.Combine(data, "frequencies.txt"), "dvbt;506000;" + station + ";sid=28106;tsid=1101;onid=8468\n");
			// The second entry's value is random, from 100 to 999999, on each run.
			File.WriteAllText(Path.Combine(data, "channellists.xml"), "<channellists><list><p id=\"4097\" t=\"i\">2</p><p id=\"4096\" t=\"i\">" + new Random().Next(100, 1000000) + "</p></list></channellists>");
			byte[] rows = new TestTeletext().NewPage(0x100);
			// The page text starts at offset 40, so the teletext check later finds 'H' at index
			// 41, one past the first character.
			TestTeletext.Text(rows, 40, "\x01Hello");
			Directory.CreateDirectory(Path.Combine(data, "teletext", station));
			File.WriteAllBytes(Path.Combine(data, "teletext", station, "100.bin"), rows);
			Directory.CreateDirectory(Path.Combine(data, "epg"));
			// Times are written in UTC with minute precision. Now runs from ten minutes ago to
			// twenty minutes ahead and Next covers the half hour after that, so the current time
			// always falls in Now.
			Func<int, string> at = delegate(int minutes) { return DateTime.UtcNow.AddMinutes(minutes).ToString("yyyy-MM-dd HH:mm"); }; // the store's times are UTC
			File.WriteAllText(Path.Combine(data, "epg", station + ".txt"), at(-10) + ";" + at(20) + ";Now\n" + at(20) + ";" + at(50) + ";Next\n");
			System.Environment.SetEnvironmentVariable("TALDEVEL_DATA", data);
			string shared = TestFiles.NewFolder();
			Directory.CreateDirectory(Path.Combine(shared, "Programs/PclePvr/TuningTables/AnalogTV"));
			File.WriteAllText(Path.Combine(shared, "Programs/PclePvr/TuningTables/AnalogTV/index.xml"), "<AnalogTvCountries><Country Name=\"Germany\" CountryCode=\"49\" DefaultVideoStandard=\"PAL_B\" /></AnalogTvCountries>");
			// The shared path points at a folder holding an analog tuning index with one country.
			using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\Elreno Systems"))
				k.SetValue("SharedPath", shared);
			using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
			{
				k.SetValue("Capture.Path", TestFiles.NewFolder());
				k.SetValue("Timeshift.Enable", "True");
				k.SetValue("EPG.LiveStreamDecoder.Enable", "True"); // the info window waits for the live guide decoder
			}
			// Both switches are also set on the settings manager instance itself, not only in the
			// registry.
			BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.GetInstance().SetProperty("Timeshift.Enable", "True");
			BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.GetInstance().SetProperty("EPG.LiveStreamDecoder.Enable", "True");
			PluginManager pm = PluginManager.Instance;
			// Registrations are cleared and made again, so each manager exists before
			// InitializeAll; the record task ID type is added before any plug-in loads.
			BasePersistenceManager.RemoveAllPersistenceManager();
			new ChannelPersistenceManager();
			new ChannelListPersistenceManager();
			new BaseMediaItemPersistenceManager();
			new EPGEntryPersistenceManager();
			new SchedulerTaskPersistenceManager();
			ObjectIDManager.Instance.AddType(typeof(SchedulerRecordTaskObjectID));
			// The PVR, player factory and DVB-T test assemblies are all loaded before
			// InitializeComponents runs.
			pm.LoadPlugin(typeof(PvrComponent).Assembly.Location);
			pm.LoadPlugin(typeof(PlayerFactory).Assembly.Location);
			pm.LoadPlugin(typeof(TestDVBT).Assembly.Location);
			pm.InitializeComponents();
			BasePersistenceManager.InitializeAll();
			// PvrTests.Scanned scans the named card; callers read the station from index 0 of the
			// returned component's ChannelDescriptors.
			return PvrTests.Scanned(pm.FindComponents(typeof(PvrComponent)), card, "DVBT");
		}

		[Fact]
		public void MainMenuOpensTheWindowsAndTheBrowserListsChannelLists()
		{
			// Runs the body through TestFiles.InOwnDomain, as every test of this class does.
			TestFiles.InOwnDomain(MainMenuOpensTheWindowsAndTheBrowserListsChannelListsInItsDomain);
		}

		static void MainMenuOpensTheWindowsAndTheBrowserListsChannelListsInItsDomain()
		{
			// Persistence managers are registered and initialised before the plug-in loads and the
			// app starts.
			BasePersistenceManager.RemoveAllPersistenceManager();
			new ChannelPersistenceManager();
			new ChannelListPersistenceManager();
			new BaseMediaItemPersistenceManager();
			new BraviVia.PMC.Base.EPG.EPGEntryPersistenceManager();
			new SchedulerTaskPersistenceManager();
			ObjectIDManager.Instance.AddType(typeof(SchedulerRecordTaskObjectID));
			BasePersistenceManager.InitializeAll();
			PluginManager pm = PluginManager.Instance;
			pm.LoadPlugin(typeof(BraviVia.LORRETOR.Service.Plugin.SamplePlayer.EPGBrowserPlugin).Assembly.Location);
			MainAppEntry.Start(); // the channel and the list come while it runs
			string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
			Channel channel = new Channel();
			channel.Name = "Chan " + tag;
			channel.MediaType = MediaItemType.Video;
			// Create and then Commit stores the channel before the list that holds it is stored.
			channel.Create();
			channel.Commit();
			ChannelList list = new ChannelList();
			list.Name = "List " + tag;
			list.Add(channel);
			list.Create();
			list.Commit();

			// Lets queued store events reach the running windows before the menu buttons are
			// clicked.
			Application.DoEvents();
			MainMenuWindow menu = MainAppEntry.MainMenuWindow;
			((Button)Field(menu, "buttonPlayerControls")).PerformClick();
			((Button)Field(menu, "buttonEPG")).PerformClick();
			((Button)Field(menu, "buttonScheduledRecordings")).PerformClick();
			Application.DoEvents();
			Assert.True(MainAppEntry.PlayerControlWindow.Visible);
			Assert.True(MainAppEntry.EPGBrowserWindow.Visible);
			Assert.True(MainAppEntry.ScheduledRecordingsWindow.Visible);

			// The tree is rebuilt so that it includes the list stored above. The list is then
			// found by its unique name under the top-level node titled Channel lists.
			MainAppEntry.BrowserWindow.UpdateTreeView();
			TreeNode mine = null;
			foreach (TreeNode n in ((TreeView)Field(MainAppEntry.BrowserWindow, "treeView1")).Nodes)
				if (n.Text == "Channel lists")
					foreach (TreeNode l in n.Nodes)
						if (l.Text == list.Name)
							mine = l;
			// The list node must hold exactly one child: a ChannelTreeNode for the channel added
			// above.
			Assert.Equal(channel.Name, ((ChannelTreeNode)Assert.Single(mine.Nodes)).Channel.Name);

			// the tray menu's sample-player entries, found as the tray UI finds its plug-ins
			Assert.NotEmpty(pm.FindComponents(typeof(IPMCSIconPlugin)));
		}

		[Fact]
		public void WmcePluginsAreReadAndAPageGetsItsScriptingObjects()
		{
			TestFiles.InOwnDomain(WmcePluginsAreReadAndAPageGetsItsScriptingObjectsInItsDomain);
		}

		static void WmcePluginsAreReadAndAPageGetsItsScriptingObjectsInItsDomain()
		{
			// Three application files: one complete, one whose tag is never closed, and later a
			// third with a hex colour and no name.
			string dir = TestFiles.NewFolder();
			File.WriteAllText(Path.Combine(dir, "demo.mcl"), "<application Name=\"Demo\" URL=\"page.htm\" BGColor=\"navy\"/>");
			File.WriteAllText(Path.Combine(dir, "page.htm"), "<html><body>Demo</body></html>");
			File.WriteAllText(Path.Combine(dir, "broken.mcl"), "<application URL=\"x.htm\"");
			// Only the well-formed file yields a plug-in, and its URL is resolved against the
			// folder of its .mcl file.
			Plugin plugin = (Plugin)Assert.Single(PluginLoader.LoadPluginInformation(dir));
			Assert.Equal("Demo", plugin.Name);
			Assert.Equal(Path.Combine(dir, "page.htm"), plugin.URL);

			using (Form form = new Form())
			{
				Browser browser = new Browser();
				browser.Dock = DockStyle.Fill;
				form.Controls.Add(browser);
				form.Show();
				browser.ActivatePluginHost();
				// Setting Plugin navigates to the plug-in's URL, as LocationURL shows.
				browser.Plugin = plugin;
				Assert.Equal(plugin.URL, browser.LocationURL);
				object external;
				((mshtml.HTMLDocumentClass)browser.Document).UIHandler.GetExternal(out external); // the page's window.external
				// The page's external object is the plug-in host, which gives the page its data,
				// settings and media center objects.
				IPluginHost host = (IPluginHost)external;
				// A value set through the data manager is read back through the settings manager
				// under the same key.
				host.DataManager.SetValue("WMCE.Test", "42");
				Assert.Equal("42", host.SettingsManager.GetValue("WMCE.Test"));
				IMediaCenter center = host.MediaCenter;
				// PlayMedia succeeds and moves Experience.PlayState to 3; setting PlayRate to 1
				// then moves it to 2.
				Assert.True(center.PlayMedia(1, "tv://ard"));
				Assert.Equal(3, center.Experience.PlayState);
				center.Experience.PlayRate = 1;
				Assert.Equal(2, center.Experience.PlayState);
				// Clearing Plugin navigates to about:blank. A plug-in built from a file with a hex
				// background colour and no name still navigates to its page.
				browser.Plugin = null;
				Assert.Equal("about:blank", browser.LocationURL);
				File.WriteAllText(Path.Combine(dir, "hex.mcl"), "<application URL=\"page.htm\" BGColor=\"#102030\"/>");
				browser.Plugin = new Plugin(Path.Combine(dir, "hex.mcl"));
				Assert.Equal(plugin.URL, browser.LocationURL);
			}
		}
	

		[Fact]
		public void PlayerWindowPicksTheTunersPlayerWhichPlaysPausesStopsSetsTheVolumeAndSnaps()
		{
			TestFiles.InOwnDomain(PlayerWindowPicksTheTunersPlayerInItsDomain);
		}

		static void PlayerWindowPicksTheTunersPlayerInItsDomain()
		{
			string station;
			PvrComponent dvbt = Tuner(out station);
			Channel channel = new Channel();
			channel.Name = station;
			channel.MediaType = MediaItemType.Video;
			// The channel carries the tuner's scanned descriptor, so the player process picks the
			// tuner's player for it, as asserted below.
			channel.AddChannelDescriptor((IChannelDescriptor)dvbt.ChannelDescriptors[0]);
			channel.Create();
			channel.Commit();

			MainAppEntry.Start();
			PlayerMain controls = MainAppEntry.PlayerControlWindow;
			controls.Show();
			PlayerProcess.Instance.AddPlaybackObject(channel); // as the browser's double click does
			PlayerProcess.Instance.StartPlayback();
			IPlayer player = PlayerProcess.Instance.Player;
			// The chosen player is the tuner's own, and it is hosted in the player window.
			Assert.Same(dvbt.Player, player);
			Assert.Same(MainAppEntry.PlayerWindow, ((Control)player).Parent);
			Assert.Equal(PlayerState.Playing, player.PlayerState);
			((PlayerEventHandler)Field(player, "PlaybackSkipped"))(player, new PlayerEventArgs(new Channel())); // as the player reports a channel it skipped that no item holds
			// A skip report for a channel that no playback item holds leaves the current object
			// unchanged.
			Assert.Same(channel, PlayerProcess.Instance.CurrentObject);
			PlayerProcess.Instance.RemovePlaybackObject(channel); // as a failed channel switch does; added again, the player is followed again
			PlayerProcess.Instance.AddPlaybackObject(channel);
			// Counts PlayerStateChanged events, so the pause click can be shown to reach the
			// process's subscribers.
			int changes = 0;
			PlayerProcess.Instance.PlayerStateChanged += delegate { changes++; };
			((Button)Field(controls, "buttonPause")).PerformClick();
			Assert.Equal(PlayerState.Paused, player.PlayerState);
			Assert.NotEqual(0, changes);
			((Button)Field(controls, "buttonPlay")).PerformClick();
			Assert.Equal(PlayerState.Playing, player.PlayerState);
			((Button)Field(controls, "buttonStop")).PerformClick();
			Assert.Equal(PlayerCapabilities.Stop, player.GetCapabilities(channel)); // back to live: no timeshift to pause

			((TrackBar)Field(controls, "trackBarAudioVolume")).Value = 30;
			// The track bar's value goes to the player's volume and is mirrored in the text box.
			Assert.Equal(30, ((IAudioControl)player).Volume);
			Assert.Equal("30", ((TextBox)Field(controls, "textBoxVolume")).Text);

			((Button)Field(controls, "buttonSnapshot")).PerformClick();
			// Tuner set Capture.Path to a fresh folder, so the snapshot must be the only .jpg
			// anywhere under it.
			string capture = (string)Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Elreno Systems\MediaCenter").GetValue("Capture.Path");
			Assert.Single(Directory.GetFiles(capture, "*.jpg", SearchOption.AllDirectories));
			MainAppEntry.PlayerWindow.Close();
		}

		/// <summary>A player that does nothing, or whose named step fails, as one whose display cannot be shown or whose file cannot be played.</summary>
		class QuietPlayer : System.Runtime.Remoting.Proxies.RealProxy
		{
			/// <summary>
			/// Name of the method that fails. Null means no call fails, since every call has a
			/// name.
			/// </summary>
			readonly string _failingStep;
			/// <summary>
			/// Proxies IPlayer, so GetTransparentProxy returns an object that can be cast to
			/// IPlayer.
			/// </summary>
			public QuietPlayer(string failingStep) : base(typeof(IPlayer)) { _failingStep = failingStep; }
			public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage message)
			{
				System.Runtime.Remoting.Messaging.IMethodCallMessage call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)message;
				// The failing step returns an InvalidOperationException, which the proxy throws to
				// the caller.
				if (call.MethodName == _failingStep)
					return new System.Runtime.Remoting.Messaging.ReturnMessage(new InvalidOperationException(_failingStep + " fails"), call);
				// Other calls return the default of a value type, such as 0 or false, and null for
				// reference types and void; void is excluded because Activator cannot create it.
				Type type = ((MethodInfo)call.MethodBase).ReturnType;
				return new System.Runtime.Remoting.Messaging.ReturnMessage(type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null, null, 0, call.LogicalCallContext, call);
			}
		}

		/// <summary>
		/// Offers the same fixed players, in array order, for any object.
		/// </summary>
		class Allocator : IPlayerAllocator
		{
			public IPlayer[] Players;
			public IPlayer[] AllocatePlayer(object o) { return Players; }
		}

		[Fact]
		public void PlayerWhoseActivationFailsLeavesNoItemAndTheNextPlayerTakesTheObject()
		{
			TestFiles.InOwnDomain(PlayerWhoseActivationFailsLeavesNoItemInItsDomain);
		}

		static void PlayerWhoseActivationFailsLeavesNoItemInItsDomain()
		{
			// The first player fails in ActivatePlayer; the second fails nowhere.
			IPlayer fails = (IPlayer)new QuietPlayer("ActivatePlayer").GetTransparentProxy();
			IPlayer next = (IPlayer)new QuietPlayer(null).GetTransparentProxy();
			PlayerProcess.Instance.PlayerAllocator = new Allocator { Players = new IPlayer[] { fails, next } };
			PlayerProcess.Instance.AddPlaybackObject("movie.mpg");
			// The failing player is dropped, and the object is held by the next player alone.
			Assert.Same(next, Assert.Single(PlayerProcess.Instance.Players));
			// an add whose autoplay fails to start fails, and the player in front before is active again
			PlayerProcess.Instance.PlayerAllocator = new Allocator { Players = new IPlayer[] { (IPlayer)new QuietPlayer("Play").GetTransparentProxy() } };
			// The Play failure comes out of the autoplay add as
			// PlayerProcessNoPlayerFoundException.
			Assert.Throws<PlayerProcessNoPlayerFoundException>(() => PlayerProcess.Instance.AddPlaybackObject("other.mpg", true));
			Assert.Same(next, Assert.Single(PlayerProcess.Instance.Players));
			// The process's private last-activated player is set back to next.
			Assert.Same(next, Field(PlayerProcess.Instance, "_lastPlayerActivated"));
		}

		/// <summary>
		/// Collects EPG titles depth first, in control order: first the items of any ListView, each
		/// of which must be an EPGEntryListViewItem, then the entry of each short info view, then
		/// the titles found in the children.
		/// </summary>
		static ArrayList Titles(Control control)
		{
			ArrayList titles = new ArrayList();
			foreach (Control c in control.Controls)
			{
				if (c is ListView)
					foreach (EPGEntryListViewItem item in ((ListView)c).Items)
						titles.Add(item.EPGEntry.Title);
				if (c is EPGEntryShortInfoView)
					titles.Add(((EPGEntryShortInfoView)c).EPGEntry.Title);
				titles.AddRange(Titles(c));
			}
			return titles;
		}

		[Fact]
		public void ScanWindowScansTeletextShowsAPageInfoShowsNowNextAndEpgBrowserListsAndDecodes()
		{
			TestFiles.InOwnDomain(ScanTeletextInfoAndEpgInItsDomain);
		}

		static void ScanTeletextInfoAndEpgInItsDomain()
		{
			string station;
			Tuner(out station);
			MainAppEntry.Start();
			MainAppEntry.BrowserWindow.Show();
			ChannelScanWindow scan = new ChannelScanWindow();
			scan.Show();
			((Button)Field(scan, "buttonScan")).PerformClick();
			// The dialog is taken while the scan runs. The window clears its field when the scan
			// ends, but this kept reference still shows the final progress.
			ProgressDialog progress = (ProgressDialog)Field(scan, "_progressDialog");
			Assert.True(progress.Visible);
			Assert.True(PumpUntil(() => Field(scan, "_progressDialog") == null));
			Assert.True(progress.Value > 0);
			Query query = new Query(typeof(Channel));
			query.And(new QueryExpressionEqual("Name", station));
			// The scan stored exactly one channel named after the station.
			Channel channel = (Channel)Assert.Single(query.Execute().Items);

			MainMenuWindow menu = MainAppEntry.MainMenuWindow;
			((Button)Field(menu, "buttonInfo")).PerformClick();
			// The info window is opened first; after playback starts it fills with Now and Next
			// for the tuned channel, in that order.
			PlayerProcess.Instance.AddPlaybackObject(channel);
			PlayerProcess.Instance.StartPlayback();
			Assert.True(PumpUntil(() => Titles(MainAppEntry.PlayerInfoWindow).Count == 2)); // decoded from the tuned station's guide
			Assert.Equal(new ArrayList { "Now", "Next" }, Titles(MainAppEntry.PlayerInfoWindow));

			((Button)Field(menu, "buttonTeletext")).PerformClick();
			TeletextWindow teletext = Open<TeletextWindow>();
			// Index 41 holds the 'H' that Tuner wrote after the first character at 40.
			ArrayList characters = ((TeletextPage)((TeletextPageView)Field(teletext, "panelContent")).TeletextPage).Characters;
			Assert.Equal('H', ((TeletextChar)characters[41]).WideChar);

			EPGBrowserWindow epg = new EPGBrowserWindow(); // lists the channels known when it opens
			epg.Show();
			// Sorted, because the browser's order of the two entries is not asserted.
			ArrayList listed = Titles(epg);
			listed.Sort();
			Assert.Equal(new ArrayList { "Next", "Now" }, listed);
			// decoding the channel again finds the same two entries
			((MenuItem)Field(epg, "menuItemDecodeSelected")).PerformClick();
			// The window clears _process when decoding ends. The count stays at two, so entries
			// already stored are not added again.
			Assert.True(PumpUntil(() => Field(epg, "_process") == null));
			Assert.Equal(2, Titles(epg).Count);
			MainAppEntry.PlayerWindow.Close();
		}

		[Fact]
		public void ScheduledRecordingsWindowListsCreatesAndEditsATask()
		{
			TestFiles.InOwnDomain(ScheduledRecordingsInItsDomain);
		}

		static void ScheduledRecordingsInItsDomain()
		{
			string station;
			PvrComponent dvbt = Tuner(out station); // its recorder takes the tasks
			Channel channel = new Channel();
			channel.Name = station;
			channel.MediaType = MediaItemType.Video;
			channel.AddChannelDescriptor((IChannelDescriptor)dvbt.ChannelDescriptors[0]);
			channel.Create();
			channel.Commit();
			ScheduledRecordingsWindow window = new ScheduledRecordingsWindow();
			window.Show();
			ListView list = (ListView)Field(window, "listView1");
			// Finds the row whose task records this test's channel, or returns null.
			Func<SchedulerRecordTaskListViewItem> mine = delegate
			{
				foreach (SchedulerRecordTaskListViewItem item in list.Items)
					if (item.Task.Channel != null && item.Task.Channel.Name == channel.Name)
						return item;
				return null;
			};

			// Registered before the click, because the click opens the editor modally and returns
			// only once the editor closes.
			Answer<ScheduledRecordTaskEditor>(delegate(ScheduledRecordTaskEditor editor)
			{
				((ComboBox)Field(editor, "comboBoxChannel")).SelectedItem = channel;
				((DateTimePicker)Field(editor, "dateTimePickerStart")).Value = DateTime.Today.AddDays(new Random().Next(1000, 100000)); // clear of the tasks of other runs
				((NumericUpDown)Field(editor, "numericUpDownDuration")).Value = 42;
				((Button)Field(editor, "buttonOK")).PerformClick();
			});
			((MenuItem)Field(window, "menuItemNewTask")).PerformClick();
			SchedulerRecordTaskListViewItem row = null;
			Assert.True(PumpUntil(() => (row = mine()) != null)); // the list reloads on each store event
			// The 42 entered in the editor's duration box is stored as minutes.
			Assert.Equal(TimeSpan.FromMinutes(42), row.Task.Duration);

			// Selecting the row shows the task view for that row's task.
			row.Selected = true;
			ScheduledRecordTaskView view = (ScheduledRecordTaskView)Field(window, "_taskView");
			Assert.True(view.Visible);
			Assert.Same(row.Task, view.CurrentTask);
			// The edit dialog is answered the same way; only the duration changes.
			Answer<ScheduledRecordTaskEditor>(delegate(ScheduledRecordTaskEditor editor)
			{
				((NumericUpDown)Field(editor, "numericUpDownDuration")).Value = 50;
				((Button)Field(editor, "buttonOK")).PerformClick();
			});
			((Button)Field(view, "buttonEdit")).PerformClick();
			// The row is looked up again because the list reloads. Column 2 shows the duration as
			// TimeSpan text, 00:50:00 here.
			Assert.True(PumpUntil(() => (row = mine()) != null && row.SubItems[2].Text == TimeSpan.FromMinutes(50).ToString()));
			window.Close();
		}

		[Fact]
		public void RecordTaskEditorRefusesATaskThatConflicts()
		{
			TestFiles.InOwnDomain(RecordTaskEditorRefusesATaskThatConflictsInItsDomain);
		}

		static void RecordTaskEditorRefusesATaskThatConflictsInItsDomain()
		{
			BasePersistenceManager.RemoveAllPersistenceManager();
			// Only channels and record tasks get stores here, both in memory.
			new BasePersistenceManager(typeof(Channel)).AddWrapper(new MemoryWrapper(typeof(Channel), typeof(ChannelObjectID)));
			new BasePersistenceManager(typeof(SchedulerRecordTask)).AddWrapper(new MemoryWrapper(typeof(SchedulerRecordTask), typeof(SchedulerRecordTaskObjectID)));
			Channel channel = new Channel();
			channel.Name = "News";
			channel.MediaType = MediaItemType.Video;
			channel.Create();
			channel.Commit();
			// An existing one-hour task; the editor's start, half an hour into it, overlaps it.
			DateTime start = DateTime.Today.AddDays(1000);
			BraviVia.PMC.Base.Record.RecorderHelper.CreateRecordTask(channel, start, TimeSpan.FromHours(1));
			string said = null;
			// The conflict message box is modal, so a timer on the same message loop reads its
			// text and closes it with OK.
			Timer message = new Timer();
			message.Interval = 100;
			message.Tick += delegate
			{
				// Closing a form changes Application.OpenForms, so the timer iterates over a copy.
				foreach (Form f in new ArrayList(Application.OpenForms))
					if (f.GetType().Name == "MessageBoxForm" && f.Visible)
					{
						// The text is read from the message box form's private field, by name.
						said = (string)Field(f, "msgbox_text");
						f.DialogResult = DialogResult.OK;
					}
			};
			message.Start();
			using (ScheduledRecordTaskEditor editor = new ScheduledRecordTaskEditor())
			{
				editor.Show();
				((DateTimePicker)Field(editor, "dateTimePickerStart")).Value = start.AddMinutes(30);
				((Button)Field(editor, "buttonOK")).PerformClick();
				// PerformClick returns only after the message box has closed, so its text is known
				// here.
				message.Stop();
				Assert.Equal("conflict detected. task not created", said);
				Assert.True(editor.Visible); // the editor stays open for another time
			}
			// The refused task was not stored: only the first task remains.
			Assert.Single(new Query(typeof(SchedulerRecordTask)).Execute().Items);
		}

		/// <summary>
		/// An IProperty whose category is fixed as Tuner, whose description is its name and which
		/// has no default; its value type is taken from the current value.
		/// </summary>
		public class TestProperty : IProperty
		{
			object _value;
			public TestProperty(string name, object value, object[] possible, bool readOnly) { Name = name; _value = value; PossibleValues = possible; ReadOnly = readOnly; }
			public string Name { get; private set; }
			public string Category { get { return "Tuner"; } }
			public string Description { get { return Name; } }
			public Type ValueType { get { return _value.GetType(); } }
			/// <summary>
			/// The setter raises ValueChanged, so an editor showing the property can follow it, as
			/// the Signal bar does below.
			/// </summary>
			public object Value { get { return _value; } set { _value = value; if (ValueChanged != null) ValueChanged(this, EventArgs.Empty); } }
			public object Default { get { return null; } }
			public object[] PossibleValues { get; private set; }
			public object ValueStepping { get { return 1; } }
			public bool ReadOnly { get; private set; }
			public bool Available { get { return true; } }
			public bool Enabled { get { return true; } }
			public event EventHandler ValueChanged;
		}

		/// <summary>
		/// One public property of each kind the page edits, plus Settings, a list of IProperty
		/// items that get editors of their own.
		/// </summary>
		public class Editable
		{
			[Category("Kinds")] public bool Flag { get; set; }
			[Category("Kinds")] public int Count { get; set; }
			[Category("Kinds")] public DayOfWeek Day { get; set; }
			[Category("Kinds")] public string Title { get; set; }
			/// <summary>
			/// StringContent marks Folder as a directory path and File as a file name.
			/// </summary>
			[Category("Kinds"), StringContent(StringContentType.Directory)] public string Folder { get; set; }
			[Category("Kinds"), StringContent(StringContentType.Filename)] public string File { get; set; }
			/// <summary>
			/// Quality offers two choices, Level is editable and Signal is read-only.
			/// </summary>
			ArrayList _settings = new ArrayList {
				new TestProperty("Quality", "Normal", new object[] { "Normal", "High" }, false),
				new TestProperty("Level", 2, new object[] { 0, 10 }, false),
				new TestProperty("Signal", 20, new object[] { 0, 100 }, true) };
			public ArrayList Settings { get { return _settings; } }
		}

		[Fact]
		public void PropertyPageEditsEachPropertyKind()
		{
			TestFiles.InOwnDomain(PropertyPageEditsEachPropertyKindInItsDomain);
		}

		static void PropertyPageEditsEachPropertyKindInItsDomain()
		{
			// The property page's assembly is loaded as a plug-in before the page is built.
			PluginManager.Instance.LoadPlugin(typeof(PropertyPage).Assembly.Location);
			Editable o = new Editable { Title = "a", Folder = "/a", File = "/a.mpg" };
			using (Form form = new Form())
			{
				PropertyPage page = new PropertyPage();
				page.CurrentObject = o;
				form.Controls.Add(page);
				form.Show();
				// Each editor is the first control named property_ plus the member or setting
				// name, searched through all nested controls.
				Func<string, Control> editor = delegate(string name) { return page.Controls.Find("property_" + name, true)[0]; };
				((CheckBox)editor("Flag")).Checked = true;
				((NumericUpDown)editor("Count")).Value = 7;
				((ComboBox)editor("Day")).SelectedItem = "Friday";
				editor("Title").Text = "b";
				editor("Folder").Text = "/b";
				editor("File").Text = "/b.mpg";
				((ComboBox)editor("Quality")).SelectedItem = "High";
				((TrackBar)editor("Level")).Value = 8;
				((IProperty)o.Settings[2]).Value = 60;
				// Each editor writes back to the object as soon as it changes; there is no
				// separate apply step.
				Assert.True(o.Flag);
				Assert.Equal(7, o.Count);
				Assert.Equal(DayOfWeek.Friday, o.Day);
				Assert.Equal(new[] { "b", "/b", "/b.mpg" }, new[] { o.Title, o.Folder, o.File });
				Assert.Equal("High", ((IProperty)o.Settings[0]).Value);
				Assert.Equal(8, ((IProperty)o.Settings[1]).Value);
				Assert.Equal(60, ((ProgressBar)editor("Signal")).Value);
			}
		}
	}
}

/*
 * Runs the service's plug-ins end to end. Each Fact hands a static ...InItsDomain method to
 * TestFiles.InOwnDomain, which writes the registry values the plug-ins read and loads plug-in
 * assemblies through ServicePlugins. The body then starts the plug-in under test and checks what
 * it stored or showed. Plug-ins are picked with Plugin<T>, and persisted objects are read back
 * with Query. Other processes are built with mcs and run under mono, either through Other or
 * directly in the tray test, and judged by their exit code. Registry values go in before the
 * plug-in that reads them is initialised, and Init comes before Start.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BraviVia.BaseControls.Themes;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Plugins.PVR;
using BraviVia.PMC.Service.Base;
using BraviVia.PMC.Service.Notification;
using BraviVia.PMC.Service.Plugin.EPG.Sync;
using BraviVia.PMC.Service.Plugin.EPG.TitanTV;
using BraviVia.PMC.Service.Plugin.Scheduler;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.Record;
using BraviVia.Translation;
using Microsoft.Win32;
using Xunit;

namespace MediaCenter.Tests
{
	/// <summary>
	/// The statics used below, such as PluginManager.Instance and ObjectIDManager.Instance, belong
	/// to one application domain, so each domain builds its own set.
	/// </summary>
	public class ServicePluginTests
	{
		/// <summary>As the service's plug-in manager does: load, make the components, register their object ids, hand the stores their wrappers, start the stores.</summary>
		internal static PluginManager ServicePlugins(params Type[] fromAssemblies)
		{
			// The manager is a singleton, so a second call in the same domain adds to the
			// components already loaded.
			PluginManager pm = PluginManager.Instance;
			// A type only serves to locate its assembly; the assembly itself is loaded from that
			// file path.
			foreach (Type t in fromAssemblies)
				pm.LoadPlugin(t.Assembly.Location);
			// Components are made after every listed assembly is loaded, so the lookups below see
			// the components of all of them.
			pm.InitializeComponents();
			// Every IObjectID component's type is registered before any store starts, as the
			// summary's order gives.
			foreach (IObjectID oid in pm.FindComponents(typeof(IObjectID)))
				ObjectIDManager.Instance.AddType(oid.GetType());
			// The wrappers are handed over before InitializeAll starts the stores.
			BasePersistenceManager.AddWrappers(pm.FindComponents(typeof(IWrapper)));
			BasePersistenceManager.InitializeAll();
			return pm;
		}

		/// <summary>
		/// Returns the first IServicePlugin component that is a T, or null when none is. The cast
		/// goes through object.
		/// </summary>
		static T Plugin<T>(PluginManager pm) where T : class
		{
			foreach (IServicePlugin p in pm.FindComponents(typeof(IServicePlugin)))
				if (p is T)
					return (T)(object)p;
			return null;
		}

		/// <summary>Another process: a one-statement program compiled beside the test's assemblies and run; its exit code.</summary>
		internal static int Other(string statement, params string[] references)
		{
			// Example: Other("X();", "pmc.base.ipc.dll") writes class Other { static void Main() {
			// X(); } } to a new folder and compiles it with "-r:<bin>/pmc.base.ipc.dll".
			string dir = TestFiles.NewFolder(), bin = Path.GetDirectoryName(typeof(IPCMessageManager).Assembly.Location);
			// The exe goes into the folder of the referenced assemblies so they resolve at run
			// time. The N-format GUID keeps repeated runs from sharing a file name.
			string exe = Path.Combine(bin, "other" + Guid.NewGuid().ToString("N") + ".exe");
			// The statement is pasted in as it stands, so it must be complete C# including its
			// semicolon.
			File.WriteAllText(Path.Combine(dir, "other.cs"), "class Other { static void Main() { " + statement + " } }");
			string refs = "";
			foreach (string r in references)
				refs += " \"-r:" + Path.Combine(bin, r) + "\"";
			// The compile is awaited without a time limit before the program is started.
			Process.Start(new ProcessStartInfo("mcs", "-out:\"" + exe + "\"" + refs + " \"" + Path.Combine(dir, "other.cs") + "\"") { UseShellExecute = false }).WaitForExit();
			Process other = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false });
			// The other process gets 30 seconds. ExitCode is 0 when Main returns normally and
			// non-zero after an unhandled exception.
			Assert.True(other.WaitForExit(30000));
			File.Delete(exe);
			return other.ExitCode;
		}

		[Fact]
		public void EpgSyncAndCleanupJobsAreMadeAtTheConfiguredTimes()
		{
			TestFiles.InOwnDomain(EpgSyncAndCleanupJobsAreMadeAtTheConfiguredTimesInItsDomain);
		}

		static void EpgSyncAndCleanupJobsAreMadeAtTheConfiguredTimesInItsDomain()
		{
			// Written to HKLM before the plug-ins load, so Init below reads these start times.
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
			{
				k.SetValue("PMCS.EPGSync.StartTime", "03:15:00");
				k.SetValue("PMCS.EPGCleanup.StartTime", "04:45:00");
			}
			// The assemblies of the PVR component, the test tuner, the channels, the scheduler
			// tasks and the EPG sync plug-in. The sync job needs the tuner's decoders, which the
			// next line checks.
			PluginManager pm = ServicePlugins(typeof(PvrComponent), typeof(TestDVBT), typeof(Channel), typeof(AbstractSchedulerTask), typeof(EPGSyncPlugin));
			Assert.NotEmpty(pm.FindComponents(typeof(IEPGDecoder))); // the tuner stand-in's decoders, which the sync job runs
			// Only the sync and cleanup plug-ins are initialised and started. Any other service
			// plug-in loaded here stays idle.
			foreach (IServicePlugin p in pm.FindComponents(typeof(IServicePlugin)))
				if (p is EPGSyncPlugin || p is EPGCleanupPlugin)
				{
					p.Init(new string[0]);
					p.Start();
				}
			SchedulerProcessExecutorTask sync = null, cleanup = null;
			// Tasks are told apart by ProcessClassName, a full type name string. If no task
			// matches, sync or cleanup stays null and the assertions below throw.
			foreach (SchedulerProcessExecutorTask t in new Query(typeof(SchedulerProcessExecutorTask)).Execute())
			{
				if (t.ProcessClassName == typeof(EPGSyncFullProcess).FullName)
					sync = t;
				if (t.ProcessClassName == typeof(EPGSyncCleanupProcess).FullName)
					cleanup = t;
			}
			// Only the time of day is compared, so the date the plug-in picks for the first run
			// does not matter: "03:15:00" must become 03:15.
			Assert.Equal(new TimeSpan(3, 15, 0), sync.StartTime.TimeOfDay);
			Assert.Equal(new TimeSpan(4, 45, 0), cleanup.StartTime.TimeOfDay);
			Assert.Equal(SchedulerTaskType.Daily, sync.Type);
			Assert.IsType<EPGSyncFullProcess>(sync.Process); // the worker is found among the plug-in components
		}

		/// <summary>
		/// The plug-in named TitanTVPlugin watches a folder for .tvpi files and turns each into a
		/// SchedulerRecordTask.
		/// </summary>
		[Fact]
		public void TitanTvFileBecomesAScheduledRecordingAndIsDeleted()
		{
			TestFiles.InOwnDomain(TitanTvFileBecomesAScheduledRecordingAndIsDeletedInItsDomain);
		}

		static void TitanTvFileBecomesAScheduledRecordingAndIsDeletedInItsDomain()
		{
			PluginManager pm = ServicePlugins(typeof(Channel), typeof(AbstractSchedulerTask), typeof(TitanTVPlugin));
			// The random suffix makes the station name and the title unique, so the query below
			// finds this run's task among any others in the store.
			string station = "WTST" + new Random().Next(1000, 9999);
			Channel channel = new Channel();
			channel.Name = station;
			channel.MediaType = MediaItemType.Video;
			// Create followed by Commit persists the channel. The task's channel is later checked
			// by this name.
			channel.Create();
			channel.Commit();
			string folder = TestFiles.NewFolder();
			// The watch folder is set before Init, which is where the plug-in can read it.
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
				k.SetValue("PMCS.TVPIPath", folder);
			TitanTVPlugin titan = Plugin<TitanTVPlugin>(pm);
			titan.Init(new string[0]);
			titan.Start();
			try
			{
				string title = "Evening news " + station, file = Path.Combine(folder, "record.tvpi");
				// The program starts on 2031-05-01 at 23:30 and lasts 01:15, which the assertions
				// expect as new DateTime(2031, 5, 1, 23, 30, 0) and 1 h 15 min.
				File.WriteAllText(file, "<?xml version=\"1.0\"?><tvpi version=\"1.0\"><program><station>" + station + "</station><tv-mode>digital</tv-mode><program-title>" + title
					+ "</program-title><program-description>Headlines</program-description><rf-channel>47</rf-channel>"
					+ "<start-date>20310501</start-date><start-time>23:30</start-time><duration>01:15</duration></program></tvpi>");
				// The file's disappearance marks that the plug-in consumed it. The loop polls up
				// to 200 × 100 ms = 20 s.
				for (int i = 0; i < 200 && File.Exists(file); i++)
					Thread.Sleep(100);
				Assert.False(File.Exists(file));
				SchedulerRecordTask task = null;
				// If several tasks had this title, the last one returned would win.
				foreach (SchedulerRecordTask t in new Query(typeof(SchedulerRecordTask)).Execute())
					if (t.Title == title)
						task = t;
				Assert.Equal(new DateTime(2031, 5, 1, 23, 30, 0), task.StartTime);
				Assert.Equal(new TimeSpan(1, 15, 0), task.Duration);
				Assert.Equal(station, task.Channel.Name);
			}
			finally
			{
				// Stop runs even when an assertion fails, so the watcher does not outlive the
				// test.
				titan.Stop();
			}
		}

		[Fact]
		public void NotificationFromAnotherProcessPopsUp()
		{
			TestFiles.InOwnDomain(NotificationFromAnotherProcessPopsUpInItsDomain);
		}

		static void NotificationFromAnotherProcessPopsUpInItsDomain()
		{
			// Notifications are switched on in the current user's hive, unlike the HKLM values the
			// other tests use.
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
				k.SetValue("PMCS.Notifications.Enable", "True");
			StringTranslator.LanguageManager = LanguageManager.GetInstance(); // what the service sets before
			NotificationManager notifications = new NotificationManager();
			IPCMessageManager ipc = IPCMessageManager.Instance;
			// The manager is connected to IPC before receiving begins, and it is enabled last.
			notifications.ConnectToIPC(ipc);
			ipc.BeginReceive();
			notifications.Enable = true;
			try
			{
				string text = "Hello " + Guid.NewGuid().ToString("N").Substring(0, 6);
				// The other process calls the static Show with "Information:" plus the text. The
				// window found below must carry only the text, so the part up to the colon is not
				// shown as the message.
				Assert.Equal(0, Other("BraviVia.PMC.Service.Notification.NotificationManager.Show(\"Information:" + text + "\");", "pmc.base.ipc.dll", "PMC.Service.Notification.dll"));
				NotificationMessageWindow shown = null;
				// Polls every 50 ms for up to 20 s. DoEvents lets this thread handle the window
				// messages, since no message loop runs here.
				for (DateTime end = DateTime.Now.AddSeconds(20); shown == null && DateTime.Now < end; Thread.Sleep(50))
				{
					Application.DoEvents();
					foreach (Form f in Application.OpenForms)
						if (f is NotificationMessageWindow && f.Visible && ((NotificationMessageWindow)f).Message == text)
							shown = (NotificationMessageWindow)f;
				}
				Assert.NotNull(shown);
				// The popup must be TopMost.
				Assert.True(shown.TopMost);
			}
			finally
			{
				notifications.DisconnectFromIPC(ipc);
			}
		}

		[Fact]
		public void TrayUiIsLoadedByNameAndReadsItsTheme()
		{
			TestFiles.InOwnDomain(TrayUiIsLoadedByNameAndReadsItsThemeInItsDomain);
		}

		static void TrayUiIsLoadedByNameAndReadsItsThemeInItsDomain()
		{
			PluginManager pm = PluginManager.Instance;
			// The tray UI is loaded by file name from the folder of the assembly that defines
			// IServiceUI.
			pm.LoadPlugin(Path.Combine(Path.GetDirectoryName(typeof(IServiceUI).Assembly.Location), "PMC.Tools.PMCSIcon.dll"));
			IServiceUI ui = null;
			foreach (object o in pm.FindComponents(typeof(IServiceUI)))
				if (o.GetType().FullName == "BraviVia.PMC.Tools.PMCSIcon.ServiceUI")
					ui = (IServiceUI)o;
			Assert.NotNull(ui);
			string dir = TestFiles.NewFolder();
			File.WriteAllText(Path.Combine(dir, "App.xml"), "<Theme><Tables><Table type=\"Color\"><Entry id=\"TrayTest\" value=\"Navy\"/></Table></Tables></Theme>");
			XmlThemeManager.Load(Theme.GlobalInstance, Path.Combine(dir, "App.xml"), true);
			// The theme entry "TrayTest" with value "Navy" must come back from the global theme as
			// Color.Navy.
			Assert.Equal(Color.Navy, Theme.GlobalInstance.GetObject(typeof(Color), "TrayTest"));
		}

		[Fact]
		public void TrayMessageBoxPutsItsButtonsBelowALongMessage()
		{
			TestFiles.InOwnDomain(TrayMessageBoxPutsItsButtonsBelowALongMessageInItsDomain);
		}

		static void TrayMessageBoxPutsItsButtonsBelowALongMessageInItsDomain()
		{
			BraviVia.PMC.Tools.PMCSIcon.MessageBox mb = new BraviVia.PMC.Tools.PMCSIcon.MessageBox(); // as Show makes it: no check box
			// The message is long enough to need several lines at the box's width.
			mb.MessageText = "The recording could not be deleted, because the file is still open in another program. Close the program that plays or copies it, wait until the recorder has finished writing to the disk, and then try to delete the recorded show once more from this menu."; // four lines
			mb.ShowCheckBox = false;
			mb.Show();
			Application.DoEvents();
			Control message = mb.Controls.Find("labelMessage", true)[0];
			// The label must grow past three lines of 13 px, 39 px in all.
			Assert.True(message.Height > 3 * 13);
			// The Yes button must start at or below the label's bottom edge, so the text never
			// runs under the buttons.
			Assert.True(mb.Controls.Find("buttonYes", true)[0].Top >= message.Bottom);
			mb.Dispose();
		}
		[Fact]
		public void TrayMessageBoxWithOkButtonsAnswersOk()
		{
			TestFiles.InOwnDomain(TrayMessageBoxWithOkButtonsAnswersOkInItsDomain);
		}

		static void TrayMessageBoxWithOkButtonsAnswersOkInItsDomain()
		{
			// A Windows Forms timer ticks on this thread inside the message loop that the modal
			// Show runs, so the click lands while Show blocks. It stops before clicking so it
			// fires only once.
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer(); // the user's click on the first button
			t.Interval = 200;
			t.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f is BraviVia.PMC.Tools.PMCSIcon.MessageBox && f.Visible)
					{
						t.Stop();
						GistTests.Click(f.Controls.Find("buttonYes", true)[0]);
						break;
					}
			};
			t.Start();
			// With OKCancel, the first button, named buttonYes, must answer DialogResult.OK.
			Assert.Equal(DialogResult.OK, BraviVia.PMC.Tools.PMCSIcon.MessageBox.Show("Save the changes?", "Service", MessageBoxButtons.OKCancel, MessageBoxIcon.Question));
		}

		[Fact]
		public void TrayMenuListsUpcomingAndMissedTasksAndRecordedShows()
		{
			// the tray form reads its icons from the folder of the service's command line: run as PMC.Service.Main.exe there
			string dir = TestFiles.NewFolder(), bin = Path.GetDirectoryName(typeof(IServiceUI).Assembly.Location);
			foreach (string icon in new[] { "App.ico", "Record.ico", "NoServer.ico" })
				File.Copy(Path.Combine(bin, icon), Path.Combine(dir, icon));
			// The program calls the public static TrayMenuInTheServiceProcess and exits with 0. An
			// exception there ends the process with a non-zero code instead.
			File.WriteAllText(Path.Combine(dir, "main.cs"), "class Service { static void Main() { MediaCenter.Tests.ServicePluginTests.TrayMenuInTheServiceProcess(); System.Environment.Exit(0); } }");
			Process.Start(new ProcessStartInfo("mcs", "-out:\"" + Path.Combine(dir, "PMC.Service.Main.exe") + "\" \"-r:" + typeof(ServicePluginTests).Assembly.Location + "\" \"" + Path.Combine(dir, "main.cs") + "\"") { UseShellExecute = false }).WaitForExit();
			// Working directory and MONO_PATH both point at the build folder, so the test assembly
			// and the plug-ins loaded by bare file name resolve from there.
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "PMC.Service.Main.exe") + "\"") { UseShellExecute = false, WorkingDirectory = bin };
			start.EnvironmentVariables["MONO_PATH"] = bin;
			Process service = Process.Start(start);
			// The whole tray run, including the settings program, gets 60 seconds.
			Assert.True(service.WaitForExit(60000));
			Assert.Equal(0, service.ExitCode);
		}

		/// <summary>
		/// Returns the first item whose text starts with the given text, or null if none does.
		/// Nested calls such as Entry(Entry(menu, "MissedItems"), ...) throw when the outer entry
		/// is absent.
		/// </summary>
		static MenuItem Entry(Menu menu, string text)
		{
			foreach (MenuItem m in menu.MenuItems)
				if (m.Text.StartsWith(text))
					return m;
			return null;
		}

		/// <summary>
		/// Public because the program compiled above calls it from another assembly.
		/// </summary>
		public static void TrayMenuInTheServiceProcess()
		{
			// Loads the channel and scheduler task assemblies and starts their stores before
			// anything is written.
			ServicePlugins(typeof(Channel), typeof(AbstractSchedulerTask)); // the media items' store too: 024's wrapper is one of its components
			// Eight hex characters tag every name this run writes, so the menu checks ignore older
			// entries.
			string run = Guid.NewGuid().ToString("N").Substring(0, 8);
			Channel channel = new Channel();
			channel.Name = "Tray " + run;
			channel.MediaType = MediaItemType.Video;
			channel.Create();
			channel.Commit();
			foreach (string title in new[] { "Upcoming " + run, "Missed " + run })
			{
				SchedulerRecordTask t = new SchedulerRecordTask();
				t.Channel = channel;
				t.Type = SchedulerTaskType.RunOnce;
				// UTC times: the missed task began 2 hours ago, the upcoming one is 20 years
				// ahead.
				t.StartTime = title.StartsWith("Missed") ? DateTime.UtcNow.AddHours(-2) : DateTime.UtcNow.AddYears(20); // no later run's scheduler reaches it
				t.Duration = TimeSpan.FromMinutes(30);
				t.Title = title;
				// Only the past task is given the missed status.
				if (title.StartsWith("Missed"))
					t.Status = SchedulerTaskStatus.missed;
				t.Create();
				t.Commit();
			}
			BaseMediaItem show = new BaseMediaItem(); // as the recorder enters a recording
			show.MediaType = MediaItemType.Video;
			show.StoragePath = Path.Combine(TestFiles.NewFolder(), "Show " + run + ".mpg");
			// The recording's file is written so that its StoragePath exists on disk.
			File.WriteAllText(show.StoragePath, "mpeg");
			show.Title = "Show " + run;
			show.SourceType = "TV";
			show.CreationDate = DateTime.Now;
			show.Create();
			show.Commit();

			// Bare file names, resolved against the working directory set by the caller.
			PluginManager.Instance.LoadPlugin("PMC.Tools.PMCSIcon.dll"); // as the service loads its tray UI
			PluginManager.Instance.LoadPlugin("LORRETOR.Service.Plugin.SamplePlayer.dll");
			PluginManager.Instance.InitializeComponents();
			// The programs' folder: four levels up from the test assembly's folder, then bin.
			string program = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(ServicePluginTests).Assembly.Location), "../../../../bin"));
			// The value exists only while the tray form's constructor runs, and is deleted right
			// after.
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
				k.SetValue("Main path", program); // the installer's key: the programs' folder, PSST.exe's
			BraviVia.PMC.Tools.PMCSIcon.MainForm tray = new BraviVia.PMC.Tools.PMCSIcon.MainForm(false); // as ServiceUI.Loop makes it
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
				k.DeleteValue("Main path"); // given back once the tray has read it: later tests' data path stays theirs
			// The context menu is reached through the form's private notifyIcon field.
			Menu menu = ((NotifyIcon)typeof(BraviVia.PMC.Tools.PMCSIcon.MainForm).GetField("notifyIcon", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(tray)).ContextMenu;
			Assert.NotNull(Entry(menu, "Upcoming " + run));
			// The missed task must not sit on the top level; it belongs under the MissedItems
			// submenu.
			Assert.Null(Entry(menu, "Missed " + run));
			Assert.NotNull(Entry(Entry(menu, "MissedItems"), "Missed " + run));
			Assert.NotNull(Entry(Entry(menu, "RecordedShows"), "Show " + run));
			Assert.NotNull(Entry(menu, "Schedule Browser")); // 069's tray plug-in
			Assert.NotNull(Entry(menu, "Settings"));

			// the settings program as the entry starts it: in its folder, with its arguments; its window (or a message box) is closed once shown
			System.Environment.CurrentDirectory = program;
			// The private _settingsArguments string has its quotes removed and is split on spaces
			// into Main's args.
			string[] args = ((string)typeof(BraviVia.PMC.Tools.PMCSIcon.MainForm).GetField("_settingsArguments", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(tray)).Replace("\"", "").Split(' ');
			int pages = -1;
			// Every 500 ms the timer closes the first visible form other than the tray. When that
			// form is the SettingsForm, it first records how many top-level pages its tree shows.
			System.Windows.Forms.Timer look = new System.Windows.Forms.Timer();
			look.Interval = 500;
			look.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f != tray && f.Visible)
					{
						if (f is BraviVia.RALRONOR.SettingsForm)
							pages = ((BraviVia.RALRONOR.SettingsForm)f).SettingsControl.TreeView.Nodes.Count;
						f.Close();
						break;
					}
			};
			look.Start();
			// Invoking the non-public static Main blocks until its window is closed by the timer.
			typeof(BraviVia.RALRONOR.SettingsApplication).GetMethod("Main", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { args });
			// pages stays -1 unless a SettingsForm was seen, so a message box alone fails the
			// test.
			Assert.True(pages > 0);
		}

		[Fact]
		public void SchedulerRecordsATaskAtItsTimeMarksAMissedOneAndVetoesShutdownMeanwhile()
		{
			TestFiles.InOwnDomain(SchedulerRecordsATaskAtItsTimeMarksAMissedOneAndVetoesShutdownMeanwhileInItsDomain);
		}

		/// <summary>
		/// Scans every stored task and compares ObjectID.IDToString with id. Returns null when none
		/// matches or the query returns null.
		/// </summary>
		static SchedulerRecordTask Stored(string id)
		{
			IQueryResult r = new Query(typeof(SchedulerRecordTask)).Execute();
			if (r != null)
				foreach (SchedulerRecordTask t in r)
					if (t.ObjectID.IDToString() == id)
						return t;
			return null;
		}

		/// <summary>
		/// Makes and persists a RunOnce task titled "Scheduled" with PreloadTime zero, and returns
		/// its id string for Stored.
		/// </summary>
		static string NewTask(Channel channel, DateTime startUtc, TimeSpan duration)
		{
			SchedulerRecordTask t = new SchedulerRecordTask();
			t.Channel = channel;
			t.Type = SchedulerTaskType.RunOnce;
			t.StartTime = startUtc;
			t.Duration = duration;
			t.Title = "Scheduled";
			t.PreloadTime = TimeSpan.Zero;
			t.Create();
			t.Commit();
			return t.ObjectID.IDToString();
		}

		static void SchedulerRecordsATaskAtItsTimeMarksAMissedOneAndVetoesShutdownMeanwhileInItsDomain()
		{
			// The card name is unique per run. devices.txt gives "<card>;DVBT", which the
			// component exposes as FullName "<card>:DVBT".
			string data = TestFiles.NewFolder(), card = "Tests Card " + Guid.NewGuid().ToString("N");
			File.WriteAllText(Path.Combine(data, "devices.txt"), card + ";DVBT\n");
			File.WriteAllText(Path.Combine(data, "frequencies.txt"), "dvbt;506000;Das Erste;sid=28106;tsid=1101;onid=8468\n");
			// One list entry gets a random value from 100 to 999999.
			File.WriteAllText(Path.Combine(data, "channellists.xml"), "<channellists><list><p id=\"4097\" t=\"i\">2</p><p id=\"4096\" t=\"i\">" + new Random().Next(100, 1000000) + "</p></list></channellists>");
			// TALDEVEL_DATA is set for the whole process, so the tuner reads these files when its
			// assembly is loaded below.
			System.Environment.SetEnvironmentVariable("TALDEVEL_DATA", data);
			string shared = TestFiles.NewFolder();
			// The analog tuning index is written under the SharedPath registered next.
			Directory.CreateDirectory(Path.Combine(shared, "Programs/PclePvr/TuningTables/AnalogTV"));
			File.WriteAllText(Path.Combine(shared, "Programs/PclePvr/TuningTables/AnalogTV/index.xml"), "<AnalogTvCountries><Country Name=\"Germany\" CountryCode=\"49\" DefaultVideoStandard=\"PAL_B\" /></AnalogTvCountries>");
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\Elreno Systems"))
				k.SetValue("SharedPath", shared);
			string capture = TestFiles.NewFolder();
			// The capture folder is set in the registry and in the settings manager, so either
			// reader finds it.
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
				k.SetValue("Capture.Path", capture);
			BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.GetInstance().SetProperty("Capture.Path", capture);
			PluginManager pm = ServicePlugins(typeof(PvrComponent), typeof(TestDVBT), typeof(Channel), typeof(AbstractSchedulerTask), typeof(SchedulerPlugin));
			PvrComponent dvbt = null;
			foreach (PvrComponent c in pm.FindComponents(typeof(PvrComponent)))
				if (c.FullName == card + ":DVBT")
					dvbt = c;
			// Runs a full scan on the tuner's first finder, waits up to 20 s for it to finish,
			// commits the result and cleans up.
			IChannelFinder finder = dvbt.GetChannelFinder(0);
			ManualResetEvent done = new ManualResetEvent(false);
			finder.ChannelFound += delegate { };
			finder.ChannelFindingDone += delegate { done.Set(); };
			finder.Start(ChannelFinderScanMode.Full);
			Assert.True(done.WaitOne(20000));
			((ITransactionObject)finder).Commit();
			finder.Cleanup();
			ChannelFinderProcess.InitializeChannels(); // the smart scan makes the station a channel
			Channel channel = null;
			// The last channel with a PVR descriptor for this device wins.
			foreach (Channel c in new Query(typeof(Channel)).Execute())
				foreach (object d in c.ChannelDescriptors)
					if (d is IPvrChannelDescriptor && ((IPvrChannelDescriptor)d).DeviceName == dvbt.FullName)
						channel = c;

			// Due in 8 s and lasting 6 s. The missed task began 2 h ago, and the third task has no
			// channel and began 3 h ago.
			string due = NewTask(channel, DateTime.UtcNow.AddSeconds(8), TimeSpan.FromSeconds(6));
			string missed = NewTask(channel, DateTime.UtcNow.AddHours(-2), TimeSpan.FromMinutes(30));
			SchedulerRecordTask orphan = Stored(NewTask(null, DateTime.UtcNow.AddHours(-3), TimeSpan.FromMinutes(30)));
			// The orphan is stored as missed and suspended, so Start must load the other tasks
			// past it.
			orphan.Status = SchedulerTaskStatus.missed; // an earlier run marked it, and it was suspended: the start still loads the rest
			orphan.Suspended = true;
			orphan.Commit();
			SchedulerPlugin scheduler = Plugin<SchedulerPlugin>(pm);
			scheduler.Init(new string[0]);
			scheduler.Start();
			try
			{
				// Checked right after Start returns, so Start itself must mark the past task
				// missed.
				Assert.Equal(SchedulerTaskStatus.missed, Stored(missed).Status);
				// Polls up to 300 × 100 ms = 30 s for the recorder to begin.
				for (int i = 0; i < 300 && !((IRecorder)dvbt.Recorder).IsRecording(); i++)
					Thread.Sleep(100);
				Assert.True(((IRecorder)dvbt.Recorder).IsRecording());
				// AllowShutdown must be false while the task records. The next loop waits up to 60
				// s for it to turn true.
				Assert.False(((IServicePlugin2)scheduler).AllowShutdown()); // vetoed while the task runs
				for (int i = 0; i < 600 && !((IServicePlugin2)scheduler).AllowShutdown(); i++)
					Thread.Sleep(100);
				// Exactly one non-empty .mpg file must exist anywhere under the capture folder.
				Assert.True(new FileInfo(Assert.Single(Directory.GetFiles(capture, "*.mpg", SearchOption.AllDirectories))).Length > 0);
			}
			finally
			{
				scheduler.Stop();
			}
		}
		[Fact]
		public void IpcRelayPluginPassesAMessageFromAnotherProcess()
		{
			TestFiles.InOwnDomain(IpcRelayPluginPassesAMessageFromAnotherProcessInItsDomain);
		}

		static void IpcRelayPluginPassesAMessageFromAnotherProcessInItsDomain()
		{
			// Set before ServicePlugins loads the relay, so this domain's IPC uses TCP.
			IPCMessageManager.PreferedModuleName = "TCP"; // the relay's transport, chosen before the domain's first message
			PluginManager pm = ServicePlugins(typeof(BraviVia.PMC.Service.Plugin.IPCRelay.IPCRelayPlugin));
			IServicePlugin relay = Plugin<BraviVia.PMC.Service.Plugin.IPCRelay.IPCRelayPlugin>(pm);
			relay.Init(new string[0]);
			relay.Start();
			try
			{
				string data = Guid.NewGuid().ToString("N"), received = null;
				ManualResetEvent arrived = new ManualResetEvent(false);
				// The filter catches messages named "Test.Relay" and hands their data to this
				// thread through the event.
				IPCMessageManager.Instance.AddFilter(new IPCMessageFilter("Test.Relay", delegate(object s, IPCMessage m) { received = m.Data; arrived.Set(); }));
				IPCMessageManager.Instance.BeginReceive();
				// Receiving is set up 1.5 s before the other process sends.
				Thread.Sleep(1500);
				// The sender also picks TCP before its first message, so both sides share the
				// transport.
				Assert.Equal(0, Other("BraviVia.PMC.Base.IPC.IPCMessageManager.PreferedModuleName = \"TCP\"; BraviVia.PMC.Base.IPC.IPCMessageManager.Instance.SendMessage(\"Test.Relay\", \"" + data + "\");", "pmc.base.ipc.dll"));
				Assert.True(arrived.WaitOne(10000));
				Assert.Equal(data, received);
			}
			finally
			{
				relay.Stop();
			}
		}
	}
}

/*
 * Drives the media center's tools against a scanned test radio station: the EPG browser scheduling
 * a recording and detecting a conflict, the command-line recorder capturing into a file and
 * reporting an unknown task, and the scheduler manager creating tasks and showing IPC messages.
 * OnAScannedStation writes a private device list with a uniquely named station, scans and stores
 * it in one application domain, then runs the test body in another, so both work through the
 * stores' files. The stores write on a timer, so the tests poll with bounded sleeps. Tasks whose
 * time has come are deleted afterwards so that later tests' schedulers do not record them.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Plugins.PVR;
using BraviVia.PMC.Tools.SchedulerManager;
using Microsoft.Win32;
using Xunit;

namespace MediaCenter.Tests
{
	public class ToolsTests
	{
		/// <summary>
		/// Four levels up from the test's base directory: the folder holding the built programs,
		/// used as the recorder's working directory and as the shared path.
		/// </summary>
		static readonly string Bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../bin"));

		/// <summary>
		/// Starts the recorder under mono for one task ID and returns the running process; callers
		/// must wait for it or kill it.
		/// </summary>
		public static Process Recorder(string taskID)
		{
			ProcessStartInfo start = new ProcessStartInfo("mono", "PMC.Tools.Recorder.exe -task=" + taskID);
			start.WorkingDirectory = Bin;
			start.UseShellExecute = false;
			return Process.Start(start);
		}

		internal static ArrayList Tasks(Channel channel)
		{
			Query query = new Query(typeof(SchedulerRecordTask));
			query.And(new QueryExpressionEqual("ChannelID", channel.ObjectID));
			return query.Execute().Items;
		}

		/// <summary>
		/// IDs of every stored record task as strings; a null query result gives an empty list, so
		/// callers can diff before and after.
		/// </summary>
		static ArrayList TaskIDs()
		{
			ArrayList ids = new ArrayList();
			IQueryResult r = new Query(typeof(SchedulerRecordTask)).Execute();
			if (r != null)
				foreach (SchedulerRecordTask t in r)
					ids.Add(t.ObjectID.IDToString());
			return ids;
		}

		/// <summary>
		/// First item whose Text matches exactly, or null when none does.
		/// </summary>
		internal static ListViewItem Row(ListView list, string text)
		{
			foreach (ListViewItem item in list.Items)
				if (item.Text == text)
					return item;
			return null;
		}

		static Channel NewChannel(string name, MediaItemType type)
		{
			Channel channel = new Channel();
			// An eight-character suffix from a new Guid keeps the name distinct from channels that
			// earlier runs left in the stores.
			channel.Name = name + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
			channel.MediaType = type;
			return channel;
		}

		[Fact]
		public void EpgBrowserListsAChannelsProgrammesAndRecordsOne()
		{
			OnAScannedStation(EpgBrowserListsAChannelsProgrammesAndRecordsOneInItsDomain);
		}

		static void EpgBrowserListsAChannelsProgrammesAndRecordsOneInItsDomain()
		{
			// the plug-ins the program's folder holds, which the browser's start joins: the tuner's configuration, the tuner, the record plug-in
			foreach (Type t in new Type[] { typeof(TestFM), typeof(PvrComponent), typeof(BraviVia.PMC.Plugins.Record.RecordConflictValidators) })
				PluginManager.Instance.LoadPlugin(t.Assembly.Location);
			BraviVia.LORRETOR.Tools.EPGBrowser.MainForm browser = new BraviVia.LORRETOR.Tools.EPGBrowser.MainForm(); // it sets up its stores
			Query ours = new Query(typeof(Channel));
			ours.And(new QueryExpressionEqual("Name", Station()));
			Channel channel = (Channel)Assert.Single(ours.Execute().Items);
			// A fixed evening plus 0 to 2999 random days, so repeated runs against the same stores
			// schedule at different times.
			DateTime evening = new DateTime(2040, 1, 1, 20, 0, 0, DateTimeKind.Utc).AddDays(new Random().Next(3000));
			// Two programmes back to back: i = 0 starts at the evening and lasts 60 minutes, i = 1
			// starts one hour later and lasts 90 minutes.
			for (int i = 0; i < 2; i++)
			{
				DefaultEPGEntry entry = new DefaultEPGEntry();
				entry.Channel = channel;
				entry.StartTime = evening.AddHours(i);
				entry.Duration = TimeSpan.FromMinutes(60 + 30 * i);
				entry.Title = channel.Name + " " + i;
				entry.Create();
				entry.Commit();
			}

			using (BraviVia.LORRETOR.Tools.EPGBrowser.MainForm form = browser)
			{
				string said = null;
				// The record button reports failure in a modal message box that would block the
				// test. This timer, driven by the message loop inside that box, reads the box's
				// text by reflection and closes it with OK.
				System.Windows.Forms.Timer message = new System.Windows.Forms.Timer();
				message.Interval = 100;
				message.Tick += delegate
				{
					// Copied first, since closing the box changes OpenForms while it is being
					// enumerated.
					foreach (Form f in new ArrayList(Application.OpenForms))
						if (f.GetType().Name == "MessageBoxForm" && f.Visible)
						{
							said = (string)f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(f);
							f.DialogResult = DialogResult.OK;
						}
				};
				message.Start();
				form.Show();
				ListView entries = (ListView)form.Controls["listView2"];
				Button record = (Button)form.Controls["buttonRecord"];
				ListViewItem row = Row((ListView)form.Controls["listView1"], channel.Name);
				Assert.Equal("Audio", row.SubItems[1].Text);
				// Selecting the channel fills the programme list only once pending events are
				// processed.
				row.Selected = true;
				Application.DoEvents();
				Assert.Equal(2, entries.Items.Count);
				Assert.False(record.Enabled);
				// The second programme, the 90-minute one, is the one the final asserts expect as
				// the single task.
				entries.Items[1].Selected = true;
				Application.DoEvents();
				record.PerformClick();
				Assert.Null(said);
				record.PerformClick(); // the same programme again: its recorder is taken
				message.Stop();
				Assert.Equal("conflict detected. task not created", said);
			}
			// Only the first click created a task, and it holds the second programme's start and
			// duration.
			SchedulerRecordTask task = (SchedulerRecordTask)Assert.Single(Tasks(channel));
			Assert.Equal(evening.AddHours(1), task.StartTime);
			Assert.Equal(TimeSpan.FromMinutes(90), task.Duration);
		}

		[Fact]
		public void RecorderRecordsItsTaskThroughTheTunerIntoAFile()
		{
			TestFiles.InOwnDomain(RecorderRecordsItsTaskThroughTheTunerIntoAFileInItsDomain);
		}

		static void RecorderRecordsItsTaskThroughTheTunerIntoAFileInItsDomain()
		{
			// A capture folder for the recorder's output, a data folder for the device files, and
			// a card name unique to this run.
			string capture = TestFiles.NewFolder(), data = TestFiles.NewFolder(), card = "Tests PCTV 110i " + Guid.NewGuid().ToString("N");
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
				k.SetValue("Capture.Path", capture);
			File.WriteAllText(Path.Combine(data, "devices.txt"), card + ";FMRadio\n");
			File.WriteAllText(Path.Combine(data, "frequencies.txt"), "fm;88800;Radio Eins\n");
			File.WriteAllText(Path.Combine(data, "channellists.xml"), "<channellists><list><p id=\"4097\" t=\"i\">2</p><p id=\"4096\" t=\"i\">" + new Random().Next(100, 1000000) + "</p></list></channellists>");
			string devices = System.Environment.GetEnvironmentVariable("TALDEVEL_DATA");
			System.Environment.SetEnvironmentVariable("TALDEVEL_DATA", data); // the recorder's tuner stand-in reads the same devices
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\Elreno Systems"))
				k.SetValue("SharedPath", Bin); // the tuning tables shipped beside the programs, without which no tuner registers
			PluginManager pm = ServicePluginTests.ServicePlugins(typeof(PvrComponent), typeof(TestFM), typeof(Channel), typeof(AbstractSchedulerTask));
			PvrComponent fm = PvrTests.Scanned(pm.FindComponents(typeof(PvrComponent)), card, "FMRadio");
			Channel channel = NewChannel("Recorder", MediaItemType.Audio);
			channel.AddChannelDescriptor((IChannelDescriptor)fm.ChannelDescriptors[0]);
			channel.Create();
			channel.Commit();
			string store = Path.Combine(BraviVia.PMC.Base.Environment.DataPath, typeof(Channel).FullName + ".xml");
			// Waits up to 300 × 100 ms, 30 seconds, for the channel to reach the store file.
			for (int i = 0; i < 300 && !File.ReadAllText(store).Contains(channel.ObjectID.IDToString()); i++)
				Thread.Sleep(100); // the store writes its file on a timer, and the recorder reads the file
			SchedulerRecordTask task = new SchedulerRecordTask();
			task.Channel = channel;
			task.Type = SchedulerTaskType.RunOnce;
			task.StartTime = DateTime.UtcNow;
			task.Duration = TimeSpan.FromMinutes(5);
			task.Title = channel.Name;
			task.Create();
			task.Commit();
			Process recorder = Recorder(task.ObjectID.IDToString());
			// Returns the capture's size when exactly one file exists anywhere under the folder,
			// else 0, so an empty or ambiguous folder counts as nothing recorded.
			Func<long> recorded = delegate
			{
				string[] files = Directory.GetFiles(capture, "*", SearchOption.AllDirectories);
				return files.Length == 1 ? new FileInfo(files[0]).Length : 0;
			};
			try
			{
				// Polls up to 1200 × 100 ms, two minutes, for bytes to appear.
				for (int i = 0; i < 1200 && recorded() == 0; i++)
					Thread.Sleep(100);
				Assert.True(recorded() > 0);
				IPCMessageManager.Instance.SendMessage("Command.Recorder.Stop", task.ObjectID.IDToString()); // as the scheduler manager stops it
				Assert.True(recorder.WaitForExit(60000));
			}
			finally
			{
				// Kills the recorder only if the stop message or the wait failed, so no process
				// outlives the test.
				if (!recorder.HasExited)
					recorder.Kill();
				task.Delete(); // its time has begun: a later test's scheduler would record it beside its own task
				task.Commit();
				System.Environment.SetEnvironmentVariable("TALDEVEL_DATA", devices); // the process's other tests' devices
			}
		}

		/// <summary>
		/// Depth-first search of a menu and its submenus for the first item with exactly this text;
		/// returns null when none matches.
		/// </summary>
		static MenuItem Item(Menu menu, string text)
		{
			foreach (MenuItem m in menu.MenuItems)
			{
				MenuItem found = m.Text == text ? m : Item(m, text);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>Picks a menu entry as the user does and, once its modal dialog shows, fills and confirms it.</summary>
		static void InDialog(MenuItem menu, Action<Form> fill)
		{
			// The click below opens a modal dialog and does not return until it closes, so the
			// filling runs from Application.Idle inside the dialog's loop. The handler
			// unsubscribes before anything else so it acts only once.
			EventHandler idle = null;
			idle = delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f.Modal && f.Visible)
					{
						Application.Idle -= idle;
						fill(f);
						((Button)f.Controls.Find("buttonCreate", true)[0]).PerformClick();
						return;
					}
			};
			Application.Idle += idle;
			menu.PerformClick();
		}

		[Fact]
		public void SchedulerManagerCreatesFixedAndRandomTasksListsThemAndShowsIpcMessages()
		{
			OnAScannedStation(SchedulerManagerCreatesFixedAndRandomTasksListsThemAndShowsIpcMessagesInItsDomain);
		}

		/// <summary>A station of the tuner stand-in scanned and stored, then the program in its own domain.</summary>
		static void OnAScannedStation(CrossAppDomainDelegate program)
		{
			// A fresh data folder for each call, with a unique card and a station named Manager
			// plus eight hex characters. The variable's previous value is kept for restoring.
			string data = TestFiles.NewFolder(), devices = System.Environment.GetEnvironmentVariable("TALDEVEL_DATA");
			File.WriteAllText(Path.Combine(data, "devices.txt"), "Tests Card " + Guid.NewGuid().ToString("N") + ";FMRadio\n");
			File.WriteAllText(Path.Combine(data, "frequencies.txt"), "fm;88800;Manager" + Guid.NewGuid().ToString("N").Substring(0, 8) + "\n");
			File.WriteAllText(Path.Combine(data, "channellists.xml"), "<channellists><list><p id=\"4097\" t=\"i\">2</p><p id=\"4096\" t=\"i\">" + new Random().Next(100, 1000000) + "</p></list></channellists>");
			System.Environment.SetEnvironmentVariable("TALDEVEL_DATA", data); // the tuner stand-in of the scan and of the program
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\Elreno Systems"))
				k.SetValue("SharedPath", Bin); // the tuning tables shipped beside the programs, without which no tuner registers
			try
			{
				// Each runs in a separate domain, so the program starts with nothing of the scan
				// loaded and reads the station back from the stores' files.
				TestFiles.InOwnDomain(StationScannedAndStored); // as the Settings program's scan stores it, in another process
				TestFiles.InOwnDomain(program);
			}
			finally
			{
				System.Environment.SetEnvironmentVariable("TALDEVEL_DATA", devices);
			}
		}

		static string Station()
		{
			// Third ';'-separated field of the single frequencies line, the station name, with its
			// trailing newline trimmed.
			return File.ReadAllText(Path.Combine(System.Environment.GetEnvironmentVariable("TALDEVEL_DATA"), "frequencies.txt")).Split(';')[2].Trim(); // one word: the stores write it as it is
		}

		static void StationScannedAndStored()
		{
			PluginManager pm = ServicePluginTests.ServicePlugins(typeof(PvrComponent), typeof(TestFM), typeof(Channel), typeof(AbstractSchedulerTask));
			string card = File.ReadAllText(Path.Combine(System.Environment.GetEnvironmentVariable("TALDEVEL_DATA"), "devices.txt")).Split(';')[0];
			Assert.NotNull(PvrTests.Scanned(pm.FindComponents(typeof(PvrComponent)), card, "FMRadio"));
			BraviVia.PMC.Base.Player.ChannelFinderProcess.InitializeChannels(); // the station becomes a channel
			Query ours = new Query(typeof(Channel));
			ours.And(new QueryExpressionEqual("Name", Station()));
			// Exactly one channel must carry the station's name; its ID is what the wait below
			// looks for.
			string id = ((Channel)Assert.Single(ours.Execute().Items)).ObjectID.IDToString();
			string channels = Path.Combine(BraviVia.PMC.Base.Environment.DataPath, typeof(Channel).FullName + ".xml");
			string descriptors = Path.Combine(BraviVia.PMC.Base.Environment.DataPath, typeof(FMRadioPvrChannelDescriptor).FullName + ".xml");
			// Up to 30 seconds, until the descriptor file exists and names the station and the
			// channel file holds the channel's ID.
			for (int i = 0; i < 300 && !(File.Exists(descriptors) && File.ReadAllText(descriptors).Contains(Station()) && File.ReadAllText(channels).Contains(id)); i++)
				Thread.Sleep(100); // the stores write their files on a timer
		}

		static void SchedulerManagerCreatesFixedAndRandomTasksListsThemAndShowsIpcMessagesInItsDomain()
		{
			Directory.CreateDirectory("C:\\"); // it watches C:\ for its logs: here a folder of that name
			PluginManager.Instance.LoadPlugin(typeof(TestFM).Assembly.Location); // the tuner's configuration
			MainForm form = new MainForm(); // it sets up its stores
			form.Show();
			Query ours = new Query(typeof(Channel));
			ours.And(new QueryExpressionEqual("Name", Station()));
			Channel channel = (Channel)Assert.Single(ours.Execute().Items);
			Assert.True(channel.Active); // its stored descriptor joined: else the random tasks find no channel
			ArrayList before = TaskIDs();
			InDialog(Item(form.Menu, "Add Record Task ..."), delegate(Form f)
			{
				ComboBox channels = (ComboBox)f.Controls.Find("comboBoxChannels", true)[0];
				foreach (ChannelMenuItem c in channels.Items)
					if (c.Channel.Name == channel.Name)
						channels.SelectedItem = c;
			});
			InDialog(Item(form.Menu, "Add Random Record Tasks ..."), delegate(Form f) { ((NumericUpDown)f.Controls.Find("numericUpDownNumberOfTasks", true)[0]).Value = 2; });
			// Task IDs now minus those from before leaves exactly the ones the two dialogs
			// created.
			ArrayList made = TaskIDs();
			foreach (string id in before)
				made.Remove(id);
			Assert.Equal(3, made.Count); // one fixed, two random
			Assert.NotEmpty(Tasks(channel));
			Assert.NotNull(Row((ListView)form.Controls.Find("ListView1", true)[0], channel.DisplayName));

			string data = Guid.NewGuid().ToString("N");
			// Another process sends the message; its exit code of 0 is checked before the list is
			// polled.
			Assert.Equal(0, ServicePluginTests.Other("BraviVia.PMC.Base.IPC.IPCMessageManager.Instance.SendMessage(\"Test.Manager\", \"" + data + "\");", "pmc.base.ipc.dll"));
			ListView messages = (ListView)form.Controls.Find("ListView2", true)[0];
			bool shown = false;
			// Processes events every 50 ms for up to 20 seconds, until a row's second column shows
			// the topic followed by the data in parentheses.
			for (DateTime end = DateTime.Now.AddSeconds(20); !shown && DateTime.Now < end; Thread.Sleep(50))
			{
				Application.DoEvents();
				foreach (ListViewItem row in messages.Items)
					shown |= row.SubItems[1].Text == "Test.Manager (" + data + ")";
			}
			Assert.True(shown);
			foreach (SchedulerRecordTask t in new Query(typeof(SchedulerRecordTask)).Execute())
				if (made.Contains(t.ObjectID.IDToString()))
				{
					t.Delete(); // they start within minutes: a later test's scheduler would record them beside its own task
					t.Commit();
				}
			form.Hide();
		}

		[Fact]
		public void RecorderReportsAnUnknownTask()
		{
			// Synchronized, as the filter adds from the receiving side while this thread reads.
			ArrayList seen = ArrayList.Synchronized(new ArrayList());
			IPCMessageManager ipc = IPCMessageManager.Instance;
			ipc.AddFilter(new IPCMessageFilter("SchedulerTask.Error", delegate(object s, IPCMessage m) { seen.Add(m.Data); }));
			ipc.BeginReceive();
			try
			{
				// A random Guid matches no stored task; the recorder must exit on its own within
				// two minutes.
				Assert.True(Recorder(Guid.NewGuid().ToString()).WaitForExit(120000));
				// The report may arrive after the exit, so this waits up to 5 more seconds.
				for (int i = 0; i < 50 && !seen.Contains("No task to process"); i++)
					Thread.Sleep(100);
				Assert.True(seen.Contains("No task to process"));
			}
			finally
			{
				// Stops receiving even when an assert fails.
				ipc.EndReceive();
			}
		}

	}
}

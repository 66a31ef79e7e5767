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
using BraviVia.PMC.Tools.SchedulerManager;
using Xunit;

namespace MediaCenter.Tests
{
	public class ToolsTests
	{
		static readonly string Bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../bin"));

		public static Process Recorder(string taskID)
		{
			ProcessStartInfo start = new ProcessStartInfo("mono", "PMC.Tools.Recorder.exe -task=" + taskID);
			start.WorkingDirectory = Bin;
			start.UseShellExecute = false;
			return Process.Start(start);
		}

		static ArrayList Tasks(Channel channel)
		{
			Query query = new Query(typeof(SchedulerRecordTask));
			query.And(new QueryExpressionEqual("ChannelID", channel.ObjectID));
			return query.Execute().Items;
		}

		static ListViewItem Row(ListView list, string text)
		{
			foreach (ListViewItem item in list.Items)
				if (item.Text == text)
					return item;
			return null;
		}

		static MenuItem Item(Menu menu, string text)
		{
			foreach (MenuItem item in menu.MenuItems)
			{
				MenuItem found = item.Text == text ? item : Item(item, text);
				if (found != null)
					return found;
			}
			return null;
		}

		static Channel NewChannel(string name, MediaItemType type)
		{
			Channel channel = new Channel();
			channel.Name = name + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
			channel.MediaType = type;
			return channel;
		}

		[Fact]
		public void EpgBrowserListsAChannelsProgrammesAndRecordsOne()
		{
			TestFiles.InOwnDomain(EpgBrowserListsAChannelsProgrammesAndRecordsOneInItsDomain);
		}

		static void EpgBrowserListsAChannelsProgrammesAndRecordsOneInItsDomain()
		{
			BasePersistenceManager.RemoveAllPersistenceManager();
			new ChannelPersistenceManager();
			new EPGEntryPersistenceManager();
			new SchedulerTaskPersistenceManager();
			ObjectIDManager.Instance.AddType(typeof(SchedulerRecordTaskObjectID));
			BasePersistenceManager.InitializeAll();
			Channel channel = NewChannel("Browser", MediaItemType.Video);
			channel.Create();
			channel.Commit();
			DateTime evening = new DateTime(2040, 1, 1, 20, 0, 0, DateTimeKind.Utc).AddDays(new Random().Next(3000));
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

			using (BraviVia.LORRETOR.Tools.EPGBrowser.MainForm form = new BraviVia.LORRETOR.Tools.EPGBrowser.MainForm())
			{
				form.Show();
				ListView entries = (ListView)form.Controls["listView2"];
				Button record = (Button)form.Controls["buttonRecord"];
				ListViewItem row = Row((ListView)form.Controls["listView1"], channel.Name);
				Assert.Equal("Video", row.SubItems[1].Text);
				row.Selected = true;
				Application.DoEvents();
				Assert.Equal(2, entries.Items.Count);
				Assert.False(record.Enabled);
				entries.Items[1].Selected = true;
				Application.DoEvents();
				record.PerformClick();
			}
			SchedulerRecordTask task = (SchedulerRecordTask)Assert.Single(Tasks(channel));
			Assert.Equal(evening.AddHours(1), task.StartTime);
			Assert.Equal(TimeSpan.FromMinutes(90), task.Duration);
		}

		[Fact]
		public void RecorderReportsAnUnknownTask()
		{
			ArrayList seen = ArrayList.Synchronized(new ArrayList());
			IPCMessageManager ipc = IPCMessageManager.Instance;
			ipc.AddFilter(new IPCMessageFilter("SchedulerTask.Error", delegate(object s, IPCMessage m) { seen.Add(m.Data); }));
			ipc.BeginReceive();
			try
			{
				Assert.True(Recorder(Guid.NewGuid().ToString()).WaitForExit(120000));
				for (int i = 0; i < 50 && !seen.Contains("No task to process"); i++)
					Thread.Sleep(100);
				Assert.True(seen.Contains("No task to process"));
			}
			finally
			{
				ipc.EndReceive();
			}
		}

		[Fact]
		public void SchedulerManagerCreatesTasksAndShowsMessages()
		{
			TestFiles.InOwnDomain(SchedulerManagerCreatesTasksAndShowsMessagesInItsDomain);
		}

		static void SchedulerManagerCreatesTasksAndShowsMessagesInItsDomain()
		{
			// its log files and watched folder are named C:\...: under MONO_IOMAP they are folders "C:" and "C:\" here
			Directory.CreateDirectory("C:/temp");
			Directory.CreateDirectory(@"C:\");
			BasePersistenceManager.RemoveAllPersistenceManager();
			new ChannelPersistenceManager();
			new URLChannelDescriptorPersistenceManager();
			BasePersistenceManager.InitializeAll();
			Channel channel = NewChannel("Manager", MediaItemType.Audio);
			URLChannelDescriptor stream = new URLChannelDescriptor(channel.Name, channel.Name, "http://127.0.0.1/stream", MediaItemType.Audio);
			stream.Create();
			stream.Commit();
			channel.AddChannelDescriptor(stream);
			channel.Create();
			channel.Commit();

			MainForm form = new MainForm();
			form.Show();
			Application.DoEvents();
			try
			{
				Item(form.Menu, channel.Name).PerformClick();
				Assert.Equal(TimeSpan.FromSeconds(30), ((SchedulerRecordTask)Assert.Single(Tasks(channel))).Duration);
				int before = new Query(typeof(SchedulerRecordTask)).Execute().Count;
				RecordTaskRandomSetupForm random = new RecordTaskRandomSetupForm();
				random.Show();
				((NumericUpDown)random.Controls.Find("numericUpDownNumberOfTasks", true)[0]).Value = 3;
				((Button)random.Controls.Find("buttonCreate", true)[0]).PerformClick();
				Assert.Equal(before + 3, new Query(typeof(SchedulerRecordTask)).Execute().Count);
				Item(form.Menu, "Refresh").PerformClick();
				Assert.Equal("RunOnce", Row((ListView)form.Controls.Find("ListView1", true)[0], channel.DisplayName).SubItems[6].Text);

				ListView messages = (ListView)form.Controls.Find("ListView2", true)[0];
				IPCMessage message = new IPCMessage("Recorder.Info", "ph=running");
				message.Sender = "elsewhere:4711";
				EventManager.Instance.SendMessage(message);
				for (int i = 0; i < 100 && Row(messages, "elsewhere:4711") == null; i++)
				{
					Application.DoEvents();
					Thread.Sleep(100);
				}
				Assert.Equal("Recorder.Info (ph=running)", Row(messages, "elsewhere:4711").SubItems[1].Text);
			}
			finally
			{
				EventManager.Instance.EndReceive();
				form.Dispose();
			}
		}
		[Fact]
		public void RecorderRecordsItsTaskIntoAFile()
		{
			TestFiles.InOwnDomain(RecorderRecordsItsTaskIntoAFileInItsDomain);
		}

		static void RecorderRecordsItsTaskIntoAFileInItsDomain()
		{
			// the tuner stand-in: a card with an FM tuner and two stations
			string data = TestFiles.NewFolder(), card = "Recorder Card " + Guid.NewGuid().ToString("N");
			File.WriteAllText(Path.Combine(data, "devices.txt"), card + ";FMRadio\n");
			File.WriteAllText(Path.Combine(data, "frequencies.txt"), "fm;88800;Radio Eins\nfm;101300;Klassik FM\n");
			File.WriteAllText(Path.Combine(data, "channellists.xml"), "<channellists><list><p id=\"4097\" t=\"i\">2</p><p id=\"4096\" t=\"i\">" + new Random().Next(100, 1000000) + "</p></list></channellists>");
			System.Environment.SetEnvironmentVariable("TALDEVEL_DATA", data);
			string capture = TestFiles.NewFolder();
			using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
				k.SetValue("Capture.Path", capture);
			// its stations scanned and made channels, as the programs do
			PluginManager pm = PluginManager.Instance;
			pm.LoadPlugin(typeof(Channel).Assembly.Location);
			pm.LoadPlugin(typeof(SchedulerRecordTask).Assembly.Location);
			pm.LoadPlugin(typeof(BraviVia.PMC.Plugins.PVR.PvrComponent).Assembly.Location);
			pm.LoadPlugin(Path.Combine(Bin, "PMC.Plugins.PVR.Configuration.Generic.dll"));
			pm.InitializeComponents();
			BasePersistenceManager.InitializeAll();
			BraviVia.PMC.Plugins.PVR.PvrComponent fm = null;
			foreach (BraviVia.PMC.Plugins.PVR.PvrComponent c in pm.FindComponents(typeof(BraviVia.PMC.Plugins.PVR.PvrComponent)))
				if (c.FullName == card + ":FMRadio")
					fm = c;
			IChannelFinder finder = fm.GetChannelFinder(0);
			ManualResetEvent done = new ManualResetEvent(false);
			finder.ChannelFound += delegate { };
			finder.ChannelFindingDone += delegate { done.Set(); };
			finder.Start(ChannelFinderScanMode.Full);
			Assert.True(done.WaitOne(20000));
			((ITransactionObject)finder).Commit();
			finder.Cleanup();
			BraviVia.PMC.Base.Player.ChannelFinderProcess.InitializeChannels();

			SchedulerRecordTask task = new SchedulerRecordTask();
			task.Channel = fm.GetChannel((BraviVia.PMC.Plugins.PVR.IPvrChannelDescriptor)fm.ChannelDescriptors[0]);
			task.Title = "Recorder " + card;
			task.Type = SchedulerTaskType.RunOnce;
			task.StartTime = DateTime.Now.ToUniversalTime().AddSeconds(5);
			task.Duration = TimeSpan.FromSeconds(5);
			task.Create();
			task.Commit();
			Thread.Sleep(3500); // Mono writes its registry files, where the task is kept, 3 seconds after a change
			Process recorder = Recorder(task.ObjectID.IDToString());
			Assert.True(recorder.WaitForExit(120000));
			Assert.Equal(0, recorder.ExitCode);
			Assert.True(new FileInfo(Assert.Single(Directory.GetFiles(capture, "*.mpg", SearchOption.AllDirectories))).Length > 0);
		}
	}
}

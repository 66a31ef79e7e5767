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

	}
}

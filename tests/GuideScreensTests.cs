using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Plugins.PVR;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Controller;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Tv;
using LORRETOR.Typedefs;
using LORRETOR.UI.Forms;
using LORRETOR.UI.Main;
using Microsoft.Win32;
using Xunit;

namespace MediaCenter.Tests
{
	/// <summary>
	/// The 2ft guide window's pages (the guide, the scheduling form, the scheduled and recorded browsers), each
	/// created, initialized and set up as the guide window (EpgMain2ftUI) does, over the program's main form, on the
	/// tuner stand-in with the channels of a scan and a day of One's shows.
	/// </summary>
	public class GuideScreensTests
	{
		/// <summary>
		/// TvControllerTests' scan (channels One, Two and Three in the TV list, named after the run: the shared store
		/// keeps earlier runs' channels) with the program's string tables, TV tuned to One; News, Film and Late on
		/// One on a day ahead (clear of other runs' tasks), and a show of the day after.
		/// </summary>
		static DateTime Tuned(out string u)
		{
			u = TvControllerTests.Scanned();
			string language = PmcSettingsManager.GetInstance().GetProperty("General.LanguagePath");
			foreach (string table in Directory.GetFiles(Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "Language")))
				File.Copy(table, Path.Combine(language, Path.GetFileName(table)));
			LocalizationHelper.LoadCurrentLanguage();

			TvController tv = ControllerManager.GetInstance().CreateTvController();
			tv.ActiveChannelList = "List " + u;
			IFolder folder = null;
			foreach (IItem i in ControllerManager.GetInstance().CreateTvChannelBrowserController().TVChannelsFolder.Subitems)
				if (i.DisplayName == "List " + u)
					folder = (IFolder)i;
			Assert.True(tv.SwitchToChannel((IChannelItem)folder.Subitems[1]));
			DateTime day = DateTime.Today.AddDays(new Random().Next(100, 3000));
			foreach (string show in new[] { "0 20 News", "0 21 Film", "0 22 Late", "1 20 Next" })
			{
				string[] f = show.Split(' ');
				DefaultEPGEntry entry = new DefaultEPGEntry();
				entry.Channel = ((LORRETOR.PVR.Facade.ChannelItem)folder.Subitems[1]).ItemChannel;
				entry.StartTime = day.AddDays(int.Parse(f[0])).AddHours(int.Parse(f[1]));
				entry.Duration = TimeSpan.FromHours(1);
				entry.Title = f[2];
				entry.Create();
				entry.Commit();
			}
			return day;
		}

		/// <summary>A page as the guide window shows it: created, initialized, set up.</summary>
		static T Shown<T>(T page) where T : BaseForm
		{
			page.Initialize();
			page.SetUp();
			return page;
		}

		/// <summary>The column of the page's list (one a page), of the rows that have the text.</summary>
		static string Rows(BaseForm page, int column, string text)
		{
			string rows = "";
			foreach (Control c in page.GetPanel().Controls)
				if (c is ListView)
					foreach (ListViewItem i in ((ListView)c).Items)
						if (i.SubItems[column].Text.Contains(text))
							rows += i.SubItems[column].Text + " ";
			return rows.TrimEnd();
		}

		/// <summary>Closes each box the pages open (not a No) and keeps what the program's boxes said.</summary>
		static System.Windows.Forms.Timer Answering(ArrayList said)
		{
			System.Windows.Forms.Timer boxes = new System.Windows.Forms.Timer();
			boxes.Interval = 100;
			boxes.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f.Modal && f.Visible)
					{
						if (f is LORRETOR.UI.Forms.MessageBox)
							said.Add(((LORRETOR.UI.Forms.MessageBox)f).Message);
						f.Close();
						break;
					}
			};
			boxes.Start();
			return boxes;
		}

		static void Pump(int seconds, Func<bool> done)
		{
			for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end && !done(); Thread.Sleep(20))
				Application.DoEvents();
		}

		/// <summary>Takes the run's tasks out of the shared store (the recordings have stopped).</summary>
		static void Abort(string u)
		{
			ControllerManager.GetInstance().CreateTvController().RefreshRecordingTasks();
			foreach (LORRETOR.PVR.Facade.PMCRecordingTaskItem i in new PMCRecordingTaskFolder(ChannelMediaType.videoChannel).Subitems)
				if (i.DisplayName.EndsWith(u))
					i.Abort(true);
		}

		static Control Find(BaseForm page, string name)
		{
			return page.GetPanel().Controls.Find(name, true)[0];
		}

		[Fact]
		public void GuideShowsADayOfTheChannel()
		{
			TestFiles.InOwnDomain(GuideDay);
		}

		static void GuideDay()
		{
			string u;
			DateTime day = Tuned(out u);
			EpgController epg = ControllerManager.GetInstance().CreateEPGController();
			epg.Mode = EpgMode.ChannelMode;
			epg.Time = day;
			using (MainForm main = new MainForm())
			using (Guide2ftUI guide = Shown(new Guide2ftUI()))
			{
				Assert.Equal("News Film Late", Rows(guide, 1, ""));
				guide.Uninitialize();
			}
		}

		[Fact]
		public void SchedulingFormCreatesARecordingTask()
		{
			TestFiles.InOwnDomain(ScheduleByForm);
		}

		static void ScheduleByForm()
		{
			string u;
			DateTime day = Tuned(out u);
			ScheduledRecordingController scheduling = ControllerManager.GetInstance().CreateScheduledRecordingController();
			scheduling.CurrentMediaType = ChannelMediaType.videoChannel;
			scheduling.CreateNewTask(DateTime.Now); // as the guide window does on opening the page
			ArrayList said = new ArrayList();
			using (Answering(said))
			using (MainForm main = new MainForm())
			using (ScheduleRecording2ftUI form = Shown(new ScheduleRecording2ftUI()))
			{
				Elreno.Elrivia.Controls.GalrozaNavigator channels = (Elreno.Elrivia.Controls.GalrozaNavigator)Find(form, "ChannelNavigator");
				for (int i = 0; i < channels.Model.Count; i++)
					if (((IItem)channels.Model[i]).DisplayName == "Two " + u)
						channels.SelectedIndex = i;
				((DateTimePicker)Find(form, "DayDateTimePicker")).Value = day;
				Find(form, "StartTimeComboBox").Text = "21:15";
				Find(form, "StopTimeComboBox").Text = "22:00";
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find(form, "RecordButton"), new object[] { EventArgs.Empty });
				form.Uninitialize();
			}
			ControllerManager.GetInstance().CreateTvController().RefreshRecordingTasks(); // what the store's change message does: it can't be posted to a window here
			string tasks = "";
			foreach (LORRETOR.PVR.Facade.PMCRecordingTaskItem i in new PMCRecordingTaskFolder(ChannelMediaType.videoChannel).Subitems)
				if (i.DisplayName.EndsWith(u))
					tasks += i.ChannelItem.DisplayName + " " + i.StartTime.ToString("dd.MM.yyyy HH:mm") + " ";
			Abort(u);
			Assert.Equal("Two " + u + " " + day.AddHours(21.25).ToString("dd.MM.yyyy HH:mm"), tasks.TrimEnd());
			Assert.Equal(1, said.Count); // the task saved
		}

		[Fact]
		public void BrowsersListTheScheduledTasksAndTheRecordings()
		{
			TestFiles.InOwnDomain(BrowseTasksAndRecordings);
		}

		static void BrowseTasksAndRecordings()
		{
			string u;
			DateTime day = Tuned(out u);
			ControllerManager cm = ControllerManager.GetInstance();
			EpgController epg = cm.CreateEPGController();
			ArrayList shows = new ArrayList();
			epg.AddItem += delegate(IPMCEpgEntry e) { shows.Add(e); };
			epg.Mode = EpgMode.ChannelMode;
			epg.Time = day;
			epg.GetNextSchedules();
			RecordingController recording = cm.CreateRecordingController();
			recording.Initialize(ChannelMediaType.videoChannel);
			Assert.True(recording.ScheduleForRecording(((IPMCEpgEntry)shows[1]).CreateRecordingTaskItem()));
			Assert.True(recording.StartRecording(RecordingController.DEST_FILE_WRITER, TimeSpan.FromMinutes(5)));
			Pump(3, recording.RecordingInProgress);
			Pump(1, delegate { return false; });
			recording.StopRecording();
			Pump(3, delegate { return !recording.RecordingInProgress(); });
			cm.CreateTvController().RefreshRecordingTasks(); // what the store's change message does: it can't be posted to a window here
			try
			{
				using (MainForm main = new MainForm())
				{
					using (ScheduledRecordingBrowser2ftUI scheduled = Shown(new ScheduledRecordingBrowser2ftUI()))
					{
						Assert.Equal("One " + u + " (Auto)", Rows(scheduled, 3, u)); // the Film task by its channel and quality (its show is not looked up: see the report)
						scheduled.Uninitialize();
					}
					using (RecordedBrowser2ftUI recorded = Shown(new RecordedBrowser2ftUI(ChannelMediaType.videoChannel)))
					{
						Assert.Matches("^One " + u + " [-0-9]+ [-0-9]+h$", Rows(recorded, 3, u)); // the instant recording, named after its channel and start
						recorded.Uninitialize();
					}
				}
			}
			finally
			{
				Abort(u);
			}
		}
	}
}

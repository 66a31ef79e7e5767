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
using LORRETOR.UI.FormSwitching;
using LORRETOR.UI.Main;
using Microsoft.Win32;
using Xunit;

namespace MediaCenter.Tests
{
	/// <summary>
	/// The 2ft guide window (EpgMain2ftUI) and its pages (the guide by day and by time, the scheduling form, the scheduled
	/// and recorded browsers), opened as the program opens them, after the program's start (MainProgramTests.Started) on
	/// the tuner stand-in with the channels of a scan and a day of shows.
	/// </summary>
	public class GuideScreensTests
	{
		/// <summary>
		/// TvControllerTests' scan (channels One, Two and Three in the TV list "List u", named after the run: the shared
		/// store keeps earlier runs' channels) made the active list; on a day ahead (clear of other runs' tasks) News, Film
		/// and Late on One, Sport on Two at News' hour, and a show of the day after; then the program's start, which brings
		/// the TV player, on One.
		/// </summary>
		static MainForm Started(out string u, out DateTime day)
		{
			u = TvControllerTests.Scanned();
			LORRETOR.PVR.Facade.PlayerManager.Instance.TvFacade.ChannelList.ActiveListName = "List " + u;
			day = DateTime.Today.AddDays(new Random().Next(100, 3000));
			foreach (string show in new[] { "One 0 20 News", "One 0 21 Film", "One 0 22 Late", "One 1 20 Next", "Two 0 20 Sport" })
			{
				string[] f = show.Split(' ');
				Query channel = new Query(typeof(Channel));
				channel.And(new QueryExpressionEqual("Name", f[0] + " " + u));
				DefaultEPGEntry entry = new DefaultEPGEntry();
				entry.Channel = (Channel)channel.Execute().Items[0];
				entry.StartTime = day.AddDays(int.Parse(f[1])).AddHours(int.Parse(f[2]));
				entry.Duration = TimeSpan.FromHours(1);
				entry.Title = f[3];
				entry.Create();
				entry.Commit();
			}
			TransitionMap map = new TransitionMap();
			map.AddTransition(null, typeof(TvPlayer2ftUI).FullName, DestinationType.TwoFt, MappedAction.ACTION_TV_2FT, null, null, null);
			MainForm main = MainProgramTests.Started(map);
			Assert.IsType<TvPlayer2ftUI>(FormSwitchingController.GetInstance().CurrentForm);
			return main;
		}

		/// <summary>The key pressed on the TV player.</summary>
		static void Press(MappedKey key)
		{
			FormSwitchingController.GetInstance().CurrentForm.HandleExternalKeyDown(key.GetKeyEventArgs());
		}

		/// <summary>The guide key on the TV player opens the guide window (on its first page, the guide).</summary>
		static EpgMain2ftUI Guide()
		{
			Press(MappedKey.EPG);
			return Assert.IsType<EpgMain2ftUI>(PmcForm.MainForm.FloatingContainerManager.GetForm(typeof(EpgMain2ftUI)));
		}

		/// <summary>The window's tab chosen, as a click on it does: the page it brings.</summary>
		static void Choose(EpgMain2ftUI window, string tab)
		{
			TabControl tabs = (TabControl)Find(window, "TheTabControl");
			tabs.SelectedTab = tabs.TabPages[tab];
		}

		/// <summary>A page as the guide window shows it: created, initialized, set up.</summary>
		static T Shown<T>(T page) where T : BaseForm
		{
			page.Initialize();
			page.SetUp();
			return page;
		}

		/// <summary>The rows of the list of a page or window (one a page): their column, where it has the text.</summary>
		static string Rows(Control c, int column, string text)
		{
			string rows = "";
			if (c is ListView)
				foreach (ListViewItem i in ((ListView)c).Items)
					if (i.SubItems[column].Text.Contains(text))
						rows += i.SubItems[column].Text + " ";
			foreach (Control d in c.Controls)
				rows += (Rows(d, column, text) + " ").TrimStart();
			return rows.TrimEnd();
		}

		/// <summary>Answers each box (Yes where it asks, else closed) and keeps what the program's boxes said.</summary>
		static System.Windows.Forms.Timer Answering(ArrayList said)
		{
			System.Windows.Forms.Timer boxes = new System.Windows.Forms.Timer();
			boxes.Interval = 100;
			boxes.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f.Modal && f.Visible)
					{
						Control[] yes = f.Controls.Find("buttonYes", true);
						if (f is LORRETOR.UI.Forms.MessageBox)
							said.Add(((LORRETOR.UI.Forms.MessageBox)f).Message);
						if (yes.Length > 0 && yes[0].Visible)
							((Button)yes[0]).PerformClick();
						else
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
				if (i.DisplayName.Contains(u))
					i.Abort(true);
		}

		static Control Find(BaseForm page, string name)
		{
			return page.GetPanel().Controls.Find(name, true)[0];
		}

		/// <summary>The guide key brings the guide window (its skin shipped), whose guide lists the day of the channel; its date browser offers the days of the guide, and the day after picked lists that day.</summary>
		[Fact]
		public void GuideWindowShowsADayOfTheChannel()
		{
			TestFiles.InOwnDomain(GuideDay);
		}

		static void GuideDay()
		{
			string u;
			DateTime day;
			using (MainForm main = Started(out u, out day))
			{
				EpgController epg = ControllerManager.GetInstance().CreateEPGController();
				epg.Mode = EpgMode.ChannelMode;
				epg.Time = day;
				EpgMain2ftUI window = Guide();
				Assert.Equal("News Film Late", Rows(window.GetPanel(), 1, ""));
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find(window, "CalendarButton"), new object[] { EventArgs.Empty });
				MonthCalendar days = (MonthCalendar)Find(PmcForm.MainForm.FloatingContainerManager.GetForm(typeof(DateBrowser2ftUI)), "Calendar");
				DateTime last = days.MaxDate;
				days.SelectionStart = last; // the last day offered picked: the browser closes
				PmcForm.MainForm.FloatingContainerManager.CloseDialog(typeof(DateBrowser2ftUI)); // (where it offered only today, which was selected)
				Assert.Equal(day.AddDays(1), last); // the day after, the channel's last in the guide
				Assert.Equal("Next", Rows(window.GetPanel(), 1, ""));
				window.CurrentMediaType = ChannelMediaType.audioChannel; // the radio's guide key, the window open: no guide, the manual page
				Find(window, "StartTimeComboBox");
				window.CurrentMediaType = ChannelMediaType.videoChannel; // back: the guide on its own tab
				Assert.Equal("GuidePage", ((TabControl)Find(window, "TheTabControl")).SelectedTab.Name);
				Assert.Null(MainProgramTests.Unhandled);
			}
		}

		/// <summary>The guide by time lists the shows of all channels at the hour, two of them starting together.</summary>
		[Fact]
		public void GuideByTimeListsTheShowsOfTwoChannelsAtTheSameHour()
		{
			TestFiles.InOwnDomain(GuideByTime);
		}

		static void GuideByTime()
		{
			string u;
			DateTime day;
			using (MainForm main = Started(out u, out day))
			{
				EpgController epg = ControllerManager.GetInstance().CreateEPGController();
				epg.Mode = EpgMode.TimeMode;
				epg.Time = day.AddHours(20);
				ArrayList atEight = new ArrayList();
				foreach (Control c in Guide().GetPanel().Controls.Find("ProgramListView", true))
					foreach (ListViewItem i in ((ListView)c).Items)
						if (i.SubItems[0].Text == "20:00")
							atEight.Add(i.SubItems[1].Text + " " + i.SubItems[2].Text);
				atEight.Sort();
				Assert.Equal(new object[] { "One " + u + " News", "Two " + u + " Sport" }, atEight.ToArray());
				Assert.Null(MainProgramTests.Unhandled);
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
			DateTime day;
			ArrayList said = new ArrayList();
			using (Answering(said))
			using (MainForm main = Started(out u, out day))
			{
				EpgMain2ftUI window = Guide();
				Choose(window, "ManualRecordPage");
				Elreno.Elrivia.Controls.GalrozaNavigator channels = (Elreno.Elrivia.Controls.GalrozaNavigator)Find(window, "ChannelNavigator");
				for (int i = 0; i < channels.Model.Count; i++)
					if (((IItem)channels.Model[i]).DisplayName == "Two " + u)
						channels.SelectedIndex = i;
				((DateTimePicker)Find(window, "DayDateTimePicker")).Value = day;
				Find(window, "StartTimeComboBox").Text = "21:15";
				Find(window, "StopTimeComboBox").Text = "22:00";
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find(window, "RecordButton"), new object[] { EventArgs.Empty });
				Assert.Null(MainProgramTests.Unhandled);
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

		/// <summary>
		/// The record key on the TV player, on the scan's analog station, records it into a file (at the recording
		/// quality's bit rate) until it is pressed again and the stop confirmed; the guide window's scheduled page lists a
		/// task scheduled from the guide, and the recorded page the instant recording. (The window's recorded tab is behind
		/// the media-manager licence, which stays refused: its page is shown as the window shows it.)
		/// </summary>
		[Fact]
		public void InstantRecordingIsWrittenAndTheBrowsersListItAndAScheduledTask()
		{
			TestFiles.InOwnDomain(RecordAndBrowse);
		}

		static void RecordAndBrowse()
		{
			string u;
			DateTime day;
			ArrayList said = new ArrayList();
			using (Answering(said))
			using (MainForm main = Started(out u, out day))
			{
				ControllerManager cm = ControllerManager.GetInstance();
				EpgController epg = cm.CreateEPGController();
				ArrayList shows = new ArrayList();
				epg.AddItem += delegate(IPMCEpgEntry e) { shows.Add(e); };
				Query one = new Query(typeof(Channel));
				one.And(new QueryExpressionEqual("Name", "One " + u));
				epg.ChannelItem = new LORRETOR.PVR.Facade.ChannelItem((Channel)one.Execute().Items[0]);
				epg.Mode = EpgMode.ChannelMode;
				epg.Time = day;
				epg.GetNextSchedules();
				RecordingController recording = cm.CreateRecordingController();
				recording.Initialize(ChannelMediaType.videoChannel);
				try
				{
					Assert.True(recording.ScheduleForRecording(((IPMCEpgEntry)shows[1]).CreateRecordingTaskItem()));
					Query four = new Query(typeof(Channel));
					four.And(new QueryExpressionEqual("Name", "Four " + u));
					Assert.True(cm.CreateTvController().SwitchToChannel(new LORRETOR.PVR.Facade.ChannelItem((Channel)four.Execute().Items[0])));
					Press(MappedKey.RECORD);
					Pump(20, LORRETOR.PVR.Facade.RecordingFacade.RecordingInProgress);
					Pump(1, delegate { return false; });
					Press(MappedKey.RECORD); // again: the stop, asked and confirmed
					Pump(20, delegate { return !LORRETOR.PVR.Facade.RecordingFacade.RecordingInProgress(); });
					string file = null;
					foreach (RecordedShowItem i in recording.GetRecordedShows(ChannelMediaType.videoChannel))
						if (i.Channel == "Four " + u)
							file = i.FileName;
					Assert.True(new FileInfo(file).Length > 0);
					// the metadata file beside it names the recording as its storage path
					Assert.Contains("<StoragePath>" + file + "</StoragePath>", File.ReadAllText(Path.ChangeExtension(file, ".xml")));
					cm.CreateTvController().RefreshRecordingTasks(); // what the store's change message does: it can't be posted to a window here
					EpgMain2ftUI window = Guide();
					Choose(window, "ScheduledPage");
					Assert.Equal("Film", Rows(window.GetPanel(), 3, "Film")); // the Film task by its show's title
					using (RecordedBrowser2ftUI recorded = Shown(new RecordedBrowser2ftUI(ChannelMediaType.videoChannel)))
					{
						Assert.Matches("^Four " + u + " [-0-9]+ [-0-9]+h$", Rows(recorded.GetPanel(), 3, u)); // the instant recording, named after its channel and start
						recorded.Uninitialize();
					}
					Assert.Null(MainProgramTests.Unhandled);
				}
				finally
				{
					Abort(u);
				}
			}
		}
	}
}

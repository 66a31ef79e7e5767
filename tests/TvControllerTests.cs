using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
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
using LORRETOR.Controller.Radio;
using LORRETOR.Controller.Tv;
using LORRETOR.Typedefs;
using Microsoft.Win32;
using Xunit;

namespace MediaCenter.Tests
{
	public class TvControllerTests
	{
		static void Pump(int ms)
		{
			for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(20))
				Application.DoEvents();
		}

		/// <summary>
		/// A DVB-T card with FM and analog inputs whose stations (named after the run, the shared store keeps
		/// earlier runs' channels) are found by the channel finder as the scan of the settings runs it,
		/// each DVB-T station sending teletext page 100 ("Hello" in yellow on row 1); a TV list of the
		/// three DVB-T channels and a radio list of the two stations are made as the channel editor does
		/// (the analog station Four is in no list). A second card, with a DVB-T tuner only, finds the DVB-T stations too.
		/// </summary>
		internal static string Scanned(bool secondCard = false)
		{
			BraviVia.Translation.LanguageManager.GetInstance().ForceEmptyString = true;
			string u = Guid.NewGuid().ToString("N").Substring(0, 6), data = TestFiles.NewFolder();
			File.WriteAllText(Path.Combine(data, "devices.txt"), "Tests Card " + u + ";DVBT;FMRadio;AnalogTV\n" + (secondCard ? "Tests Card B " + u + ";DVBT\n" : ""));
			File.WriteAllText(Path.Combine(data, "frequencies.txt"), "dvbt;506000;One " + u + ";sid=28106;tsid=1101;onid=8468\ndvbt;506000;Two " + u + ";sid=28109;tsid=1101;onid=8468\ndvbt;522000;Three " + u + ";sid=28006;tsid=1079;onid=8468\nfm;88800;Wave " + u + "\nfm;101300;Tide " + u + "\nanalog;175250;Four " + u + "\n");
			File.WriteAllText(Path.Combine(data, "channellists.xml"), "<channellists><list><p id=\"4097\" t=\"i\">2</p><p id=\"4096\" t=\"i\">" + new Random().Next(100, 1000000) + "</p></list></channellists>");
			byte[] rows = new byte[26 * 40];
			for (int i = 0; i < rows.Length; i++)
				rows[i] = 0x15;
			TestTeletext.Text(rows, 40, "\x03Hello");
			foreach (string station in new[] { "One ", "Two ", "Three " })
			{
				Directory.CreateDirectory(Path.Combine(data, "teletext", station + u));
				File.WriteAllBytes(Path.Combine(data, "teletext", station + u, "100.bin"), rows);
			}
			System.Environment.SetEnvironmentVariable("TALDEVEL_DATA", data);
			string shared = TestFiles.NewFolder();
			Directory.CreateDirectory(Path.Combine(shared, "Programs/PclePvr/TuningTables/AnalogTV"));
			File.WriteAllText(Path.Combine(shared, "Programs/PclePvr/TuningTables/AnalogTV/index.xml"), "<AnalogTvCountries><Country Name=\"Germany\" CountryCode=\"49\" DefaultVideoStandard=\"PAL_B\" /></AnalogTvCountries>");
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\Elreno Systems"))
				k.SetValue("SharedPath", shared);
			// the teletext font every TV controller loads: glyphs of 15 x 18 in rows of 32, all dark but that of 'H' (code 0x28)
			string language = TestFiles.NewFolder();
			using (Bitmap font = new Bitmap(15 * 32, 18 * 8))
			{
				using (Graphics g = Graphics.FromImage(font))
				{
					g.Clear(Color.Black);
					g.FillRectangle(Brushes.White, 8 * 15, 18, 15, 18);
				}
				font.Save(Path.Combine(language, "TeletextCharSet.jfn"), ImageFormat.Png);
			}
			PmcSettingsManager settings = PmcSettingsManager.GetInstance(); // on a first start it writes its defaults out
			string[] values = { "Capture.Path", TestFiles.NewFolder(), "Timeshift.Enable", "True", "General.LanguagePath", language,
				"General.SkinPath", Path.Combine(Path.GetDirectoryName(typeof(Channel).Assembly.Location), "Skins") }; // the shipped skins
			for (int i = 0; i < values.Length; i += 2)
			{
				using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
					k.SetValue(values[i], values[i + 1]);
				settings.SetProperty(values[i], values[i + 1]); // also where the settings are cached
			}

			PluginManager pm = PluginManager.Instance;
			BasePersistenceManager.RemoveAllPersistenceManager();
			foreach (Type t in new[] { typeof(Channel), typeof(SchedulerRecordTask), typeof(EPGEntry), typeof(PvrComponent), typeof(TestDVBT), typeof(PlayerFactory) })
				pm.LoadPlugin(t.Assembly.Location);
			pm.InitializeComponents();
			BasePersistenceManager.AddWrappers(pm.FindComponents(typeof(IWrapper))); // as the service's plug-in manager joins them
			BasePersistenceManager.InitializeAll();
			ChannelFinderProcess finder = ChannelFinderProcess.Instance;
			finder.ScanMode = ChannelFinderScanMode.Full;
			finder.Start();
			for (int i = 0; i < 200 && finder.IsRunning(); i++)
				Thread.Sleep(100);

			foreach (string list in new[] { "List One Two Three", "Radio Wave Tide" })
			{
				string[] names = list.Split(' ');
				ChannelList channels = new ChannelList();
				channels.DisplayName = names[0] + " " + u;
				channels.MediaType = names[0] == "List" ? MediaItemType.Video : MediaItemType.Audio;
				for (int i = 1; i < names.Length; i++)
				{
					Query q = new Query(typeof(Channel));
					q.And(new QueryExpressionEqual("Name", names[i] + " " + u));
					for (int w = 0; w < 100 && q.Execute().Items.Count == 0; w++) // the finder may not have begun when it was asked whether it runs
						Thread.Sleep(100);
					channels.Add((Channel)Assert.Single(q.Execute().Items));
				}
				channels.Create();
				channels.Commit();
			}
			return u;
		}

		static IFolder Sub(IFolder folder, string name)
		{
			foreach (IItem i in folder.Subitems)
				if (i.DisplayName == name)
					return (IFolder)i;
			return null;
		}

		static string Names(IFolder folder)
		{
			string names = "";
			foreach (IItem i in folder.Subitems)
				if (i is IChannelItem)
					names += i.DisplayName.Split(' ')[0] + " ";
			return names.TrimEnd();
		}

		[Fact]
		public void TvAndRadioListsBrowsedTunedSwitchedAndTimeshifted()
		{
			TestFiles.InOwnDomain(TvAndRadioListsBrowsedTunedSwitchedAndTimeshiftedInItsDomain);
		}

		static void TvAndRadioListsBrowsedTunedSwitchedAndTimeshiftedInItsDomain()
		{
			string u = Scanned();
			ControllerManager cm = ControllerManager.GetInstance();
			TvController tv = cm.CreateTvController();
			IFolder list = Sub(cm.CreateTvChannelBrowserController().TVChannelsFolder, "List " + u);
			Assert.Equal("One Two Three", Names(list));
			PmcSettingsManager.GetInstance().SetPropertyAsBool("Video.Display.StartFullSize", true);
			Assert.True(tv.OverlayFillsWindow);
			Assert.True(tv.OverlayFillsWindow); // read again, the setting still says so
			PmcSettingsManager.GetInstance().SetPropertyAsBool("Video.Display.StartFullSize", false);
			tv.ActiveChannelList = "No list " + u; // no such list: all channels, unlisted
			Assert.True(tv.CanRecord());
			tv.ActiveChannelList = "List " + u;
			Assert.True(tv.SwitchToChannel((IChannelItem)list.Subitems[1]));
			Assert.True(tv.IsPlaying(null));
			Assert.Equal("One " + u, tv.CurrentChannelName);
			tv.SwitchToNextChannel();
			Assert.Equal("Two " + u, tv.CurrentChannelName);
			tv.SwitchToPreviousChannel();
			tv.SwitchToPreviousChannel();
			Assert.Equal("Three " + u, tv.CurrentChannelName);
			TimeshiftingStatusUpdateEventArgs status = null;
			tv.TimeshiftingStatusUpdate += delegate(object s, TimeshiftingStatusUpdateEventArgs e) { status = e; };
			Pump(2500);
			Assert.True(status.TimeshiftEnabled && status.Playing);
			Assert.True(status.CurrentPosition > TimeSpan.Zero);
			cm.ReleaseController(typeof(TvController));

			RadioController radio = cm.CreateRadioController();
			RadioChannelBrowserController radioBrowser = cm.CreateRadioChannelBrowserController();
			radioBrowser.CurrentFolder = new RadioChannelFolder("Radio");
			IFolder stations = Sub(radioBrowser.CurrentFolder, "Radio " + u);
			Assert.Equal("Wave Tide", Names(stations));
			radio.ActiveChannelList = "Radio " + u;
			Assert.True(radio.SwitchToChannel((IChannelItem)stations.Subitems[2]));
			Assert.True(radio.IsPlaying(null));
			radio.SwitchToNextChannel();
			Assert.Equal("Wave " + u, radio.CurrentChannelName);
			radio.SwitchToPreviousChannel();
			Assert.Equal("Tide " + u, radio.CurrentChannelName);
			cm.ReleaseController(typeof(RadioController));
		}

		[Fact]
		public void GuideDayListedAndRecordingsScheduledFromItAndByTimeWithAConflict()
		{
			TestFiles.InOwnDomain(GuideDayListedAndRecordingsScheduledFromItAndByTimeWithAConflictInItsDomain);
		}

		static void GuideDayListedAndRecordingsScheduledFromItAndByTimeWithAConflictInItsDomain()
		{
			string u = Scanned();
			ControllerManager cm = ControllerManager.GetInstance();
			TvController tv = cm.CreateTvController();
			IFolder list = Sub(cm.CreateTvChannelBrowserController().TVChannelsFolder, "List " + u);
			IChannelItem one = (IChannelItem)list.Subitems[1];
			Assert.True(tv.SwitchToChannel(one));
			// a day ahead, clear of the tasks other runs left in the shared store: News, Film and Late show on channel One,
			// a show of the day after and one of channel Two
			DateTime day = DateTime.Today.AddDays(new Random().Next(100, 3000));
			foreach (string show in new[] { "1 0 20 News", "1 0 21 Film", "1 0 22 Late", "1 1 20 Next", "2 0 20 Other" })
			{
				string[] f = show.Split(' ');
				DefaultEPGEntry entry = new DefaultEPGEntry();
				entry.Channel = ((LORRETOR.PVR.Facade.ChannelItem)list.Subitems[int.Parse(f[0])]).ItemChannel;
				entry.StartTime = day.AddDays(int.Parse(f[1])).AddHours(int.Parse(f[2]));
				entry.Duration = TimeSpan.FromHours(1);
				entry.Title = f[3];
				entry.Create();
				entry.Commit();
			}
			EpgController epg = cm.CreateEPGController();
			ArrayList shows = new ArrayList();
			epg.AddItem += delegate(IPMCEpgEntry e) { shows.Add(e); };
			epg.Mode = EpgMode.ChannelMode;
			epg.ChannelItem = one;
			epg.Time = day;
			epg.GetNextSchedules();
			string titles = "";
			foreach (IPMCEpgEntry e in shows)
				titles += e.Title + " ";
			Assert.Equal("News Film Late", titles.TrimEnd());

			RecordingController recording = cm.CreateRecordingController();
			recording.Initialize(ChannelMediaType.videoChannel);
			IPMCEpgEntry film = (IPMCEpgEntry)shows[1];
			string gone = null;
			try
			{
				Assert.True(recording.ScheduleForRecording(film.CreateRecordingTaskItem()));
				tv.RefreshRecordingTasks(); // what the store's change message does: it can't be posted to a window here
				Assert.True(film.IsScheduledForRecording);
				bool asked = false;
				recording.ConflictResolution += delegate { asked = true; return false; };
				ScheduledRecordingController byTime = cm.CreateScheduledRecordingController();
				byTime.CreateNewTask(day.AddHours(21).AddMinutes(15));
				byTime.Task.ChannelItem = (IChannelItem)list.Subitems[3];
				Assert.False(recording.ScheduleForRecording(byTime.Task));
				Assert.True(asked);
				byTime.CreateNewTask(day.AddHours(23));
				byTime.Task.ChannelItem = (IChannelItem)list.Subitems[2];
				Assert.True(recording.ScheduleForRecording(byTime.Task));
				tv.RefreshRecordingTasks();
				ScheduledRecordingBrowserController scheduled = cm.CreateSchdeuledRecordingBrowserController();
				scheduled.CurrentFolder = new PMCRecordingTaskFolder(ChannelMediaType.videoChannel);
				string tasks = "";
				foreach (IPMCRecordingTaskItem i in scheduled.CurrentFolder.Subitems)
					if (i.DisplayName.Contains(u))
						tasks += i.ChannelItem.DisplayName + " " + i.StartTime.Hour + " ";
				Assert.Equal("One " + u + " 21 Two " + u + " 23", tasks.TrimEnd());

				Assert.True(recording.StartRecording(RecordingController.DEST_FILE_WRITER, TimeSpan.FromMinutes(5)));
				Pump(2000);
				Assert.True(recording.IsRecordingActive());
				recording.StopRecording();
				Pump(1000);
				RecordedShowItem recorded = null;
				foreach (RecordedShowItem i in recording.GetRecordedShows(ChannelMediaType.videoChannel))
					if (i.Channel == "One " + u)
						recorded = i;
				Assert.True(new FileInfo(recorded.FileName).Length > 0);
			}
			finally
			{
				foreach (LORRETOR.PVR.Facade.PMCRecordingTaskItem i in new PMCRecordingTaskFolder(ChannelMediaType.videoChannel).Subitems)
					if (i.DisplayName.Contains(u) && !i.IsInstantRecording) // the recorder may still write the instant one's result
					{
						gone = i.ObjectID.IDToString();
						i.Abort(true);
					}
			}
			// a deleted task's key back without its values, while the list's item still follows the task: the list is read again
			string key = @"Software\Elreno Systems\PMC2\" + typeof(SchedulerRecordTask).FullName + @"\" + gone;
			lock (BaseWrapperWinReg.Sync) // the store's threads open this key too
				Registry.LocalMachine.CreateSubKey(key).Close();
			tv.RefreshRecordingTasks();
			lock (BaseWrapperWinReg.Sync)
				Registry.LocalMachine.DeleteSubKeyTree(key, false); // the store may have removed it already
			tv.RefreshRecordingTasks();
			cm.ReleaseController(typeof(TvController));
		}

		[Fact]
		public void TeletextPageRenderedToABitmap()
		{
			TestFiles.InOwnDomain(TeletextPageRenderedToABitmapInItsDomain);
		}

		static void TeletextPageRenderedToABitmapInItsDomain()
		{
			string u = Scanned();
			ControllerManager cm = ControllerManager.GetInstance();
			TvController tv = cm.CreateTvController();
			IFolder list = Sub(cm.CreateTvChannelBrowserController().TVChannelsFolder, "List " + u);
			Assert.True(tv.SwitchToChannel((IChannelItem)list.Subitems[1]));
			Bitmap page = null;
			tv.Teletext.PageChanged += delegate(Bitmap b) { page = b; };
			tv.Teletext.ResumeUpdate();
			tv.Teletext.GoToPage(100);
			Pump(2500);
			tv.Teletext.SuspendUpdate();
			Assert.Equal(new Size(600, 468), page.Size);
			Color h = page.GetPixel(22, 27), e = page.GetPixel(37, 27);
			Assert.True(h.R > 0xE0 && h.G > 0xE0 && h.B < 0x20, h.ToString()); // 'H' in yellow at row 1, column 1
			Assert.True(e.R < 0x20 && e.G < 0x20 && e.B < 0x20, e.ToString()); // 'e' has no lit glyph: background
			cm.ReleaseController(typeof(TvController));
		}
	}
}

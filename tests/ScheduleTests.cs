/*
 * Tests EPG storage, lookup and merging, record task creation and conflict detection, task time
 * rules, the recorder process's command messages and the player allocator's filtering. They run
 * against in-memory or freshly prepared stores. MemoryStorage and the persistence managers must be
 * set up before NewChannel or any entry is created. The tests that store record tasks delete them
 * before and after. FileRecorder is registered as a plug-in component so that a RecorderProcess
 * can drive it, and Wait polls for effects that arrive on other threads.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using BraviVia.LORRETOR.Base.Record;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Record;
using BraviVia.PMC.Base.Schedule;
using Xunit;

namespace MediaCenter.Tests
{
	/// <summary>A recorder that writes bytes to a file until it is stopped or its time is up.</summary>
	class FileRecorder : IRecorder
	{
		/// <summary>
		/// Volatile because StopRecording and IsRecording are called from threads other than the
		/// one blocked in StartRecording.
		/// </summary>
		volatile bool stop;
		volatile bool recording;
		SchedulerRecordTask task;
		string file;
		/// <summary>
		/// Must be set before StartRecording; the file inside it is named after the channel.
		/// </summary>
		public string Folder;
		public string Name { get { return "FileRecorder"; } }
		public SchedulerRecordTask Task { get { return task; } }
		public SchedulerRecordTask CurrentTask { get { return task; } }
		public bool CanAcceptForRecording(object obj) { return obj is Channel; }
		public bool CanAcceptDeviceDestination(IRecordingDeviceDestination d, object o) { return true; }
		public bool IsRecording() { return recording; }
		public void PrepareRecording(object obj, DateTime s, TimeSpan d, SchedulerRecordTask t) { }
		/// <summary>
		/// Blocks its caller, writing a zeroed 188-byte block every 50 ms until StopRecording is
		/// called or the duration elapses. With a ten-minute task, the stop command is what ends
		/// it.
		/// </summary>
		public void StartRecording(object obj, DateTime start, TimeSpan duration, SchedulerRecordTask aTask)
		{
			task = aTask;
			stop = false;
			recording = true;
			file = Path.Combine(Folder, ((Channel)obj).Name + ".mpg");
			// The end is measured from the clock at this call, not from the start argument.
			DateTime end = DateTime.UtcNow + duration;
			using (FileStream f = File.Create(file))
				while (!stop && DateTime.UtcNow < end)
				{
					f.Write(new byte[188], 0, 188);
					Thread.Sleep(50);
				}
			// Cleared before the result event, so a handler already sees the recording as
			// finished.
			recording = false;
			if (RecordingResultReady != null)
				RecordingResultReady(this, new RecordingResultEventArgs(file)); // announced before the recording call returns
		}
		public void StopRecording() { stop = true; }
		/// <summary>
		/// Returns the last file written, or null before any recording.
		/// </summary>
		public object GetRecordingResult() { return file; }
		/// <summary>
		/// RecordingInterrupted and RecordingTick are never raised by this recorder.
		/// </summary>
		public event EventHandler RecordingInterrupted;
		public event RecordingResultEventHandler RecordingResultReady;
		public event EventHandler RecordingTick;
		public void Lock() { }
		public void Unlock() { }
	}

	public class ScheduleTests
	{
		/// <summary>
		/// The fixed instant from which the EPG and task times of these tests are counted.
		/// </summary>
		static readonly DateTime Evening = new DateTime(2030, 3, 1, 20, 0, 0);

		static Channel NewChannel(string name)
		{
			Channel channel = new Channel();
			channel.Name = name;
			channel.MediaType = MediaItemType.Video;
			channel.Create();
			channel.Commit();
			return channel;
		}

		static DefaultEPGEntry NewEntry(Channel channel, DateTime start, int minutes, string title)
		{
			DefaultEPGEntry entry = new DefaultEPGEntry();
			entry.Channel = channel;
			entry.StartTime = start;
			entry.Duration = TimeSpan.FromMinutes(minutes);
			entry.Title = title;
			return entry;
		}

		/// <summary>
		/// Replaces all persistence managers with one in-memory store per type. Channel uses
		/// ChannelObjectID; every other type uses BaseMediaItemObjectIDMS2.
		/// </summary>
		static void MemoryStorage(params Type[] types)
		{
			BasePersistenceManager.RemoveAllPersistenceManager();
			foreach (Type t in types)
			{
				BasePersistenceManager pm = new BasePersistenceManager(t);
				pm.AddWrapper(new MemoryWrapper(t, t == typeof(Channel) ? typeof(ChannelObjectID) : typeof(BaseMediaItemObjectIDMS2)));
				pm.PrepareStorage();
			}
		}

		[Fact]
		public void EpgEntriesStoredMergedAndFoundByTime()
		{
			TestFiles.InOwnDomain(EpgEntriesStoredMergedAndFoundByTimeInItsDomain);
		}

		static void EpgEntriesStoredMergedAndFoundByTimeInItsDomain()
		{
			MemoryStorage(typeof(Channel));
			new EPGEntryPersistenceManager().PrepareStorage();
			new EPGEntryDescriptionPersistenceManager().PrepareStorage();
			Channel news = NewChannel("News");
			DefaultEPGEntry evening = NewEntry(news, Evening, 60, "Evening news");
			evening.Create();
			evening.Commit();
			DefaultEPGEntry film = NewEntry(news, Evening.AddHours(1), 90, "Film");
			film.Create();
			film.Commit();

			// At one hour the film is found rather than the news that ends then. At three hours
			// nothing is found, since the film ends at two and a half hours.
			Assert.Equal("Evening news", EPGEntryHelper.GetEPGEntry(news, Evening.AddMinutes(30)).Title);
			Assert.Equal("Film", EPGEntryHelper.GetEPGEntry(news, Evening.AddHours(1)).Title);
			Assert.Null(EPGEntryHelper.GetEPGEntry(news, Evening.AddHours(3)));

			// An update starting five seconds after the news, with the same length and an extended
			// description.
			DefaultEPGEntry update = NewEntry(news, Evening.AddSeconds(5), 60, "Evening news (update)");
			update.ExtendedDescription = "Headlines and weather";
			update.Create();
			update.Commit();
			Query query = new Query(typeof(EPGEntry));
			query.And(new QueryExpressionEqual("ChannelID", news.ObjectID));
			EPGEntryMerger merger = new EPGEntryMerger();
			merger.Mode = EPGEntryMerger.EPGEntryMergerMode.Best;
			// Best mode merges the two near-equal news entries into one and keeps the update's
			// description; the film stays.
			ArrayList merged = merger.RemoveEqualTimedEvents(query.Execute().Items);
			Assert.Equal(2, merged.Count);
			Assert.Equal("Headlines and weather", ((EPGEntry)merged[0]).ExtendedDescription);

			// A second source gives the same show 5 s later and 30 min longer; the shows after it stay.
			DefaultEPGEntry headlines = NewEntry(news, Evening, 30, "Headlines");
			headlines.ExtendedDescription = "Headlines";
			ArrayList guide = merger.RemoveEqualTimedEvents(new object[] { headlines, NewEntry(news, Evening.AddSeconds(5), 60, "Headlines"), NewEntry(news, Evening.AddMinutes(30), 30, "Sport"), NewEntry(news, Evening.AddHours(1), 90, "Film") });
			// The two Headlines entries merge into one, so four entries give three, with Sport
			// second.
			Assert.Equal(3, guide.Count);
			Assert.Equal("Sport", ((EPGEntry)guide[1]).Title);
		}

		[Fact]
		public void RecordingTasksFromEpgAndTimeStoredAndConflictsFound()
		{
			TestFiles.InOwnDomain(RecordingTasksFromEpgAndTimeStoredAndConflictsFoundInItsDomain);
		}

		static void RecordingTasksFromEpgAndTimeStoredAndConflictsFoundInItsDomain()
		{
			MemoryStorage(typeof(Channel));
			new EPGEntryPersistenceManager().PrepareStorage();
			new EPGEntryDescriptionPersistenceManager().PrepareStorage();
			new SchedulerTaskPersistenceManager().PrepareStorage();
			// Tasks left by earlier runs are deleted here and again in finally.
			new Query(typeof(SchedulerRecordTask)).DeleteAndCommit();
			try
			{
				Channel news = NewChannel("News");
				Channel film = NewChannel("Film");
				DefaultEPGEntry entry = NewEntry(news, Evening, 60, "Evening news");
				entry.Create();
				entry.Commit();
				// A task made from an EPG entry takes that entry's title and duration.
				SchedulerRecordTask fromEpg = RecorderHelper.CreateRecordTask(entry, RecordingQuality.Normal, true, true);
				Assert.Equal("Evening news", fromEpg.Title);
				Assert.Equal(TimeSpan.FromHours(1), fromEpg.Duration);
				SchedulerRecordTask fromTime = RecorderHelper.CreateRecordTask(film, Evening.AddHours(3), TimeSpan.FromMinutes(45));
				Assert.Equal(film, fromTime.Channel);
				Assert.Equal(2, new Query(typeof(SchedulerRecordTask)).Execute().Count);

				// The film task, one hour from half past, overlaps the news hour. This overload
				// with these flags still stores it, and GetConflicts on the news task finds it
				// alone.
				SchedulerRecordTask overlap = RecorderHelper.CreateRecordTask(film, Evening.AddMinutes(30), TimeSpan.FromHours(1), SchedulerTaskType.RunOnce, RecordingQuality.Normal, false, true);
				ICollection conflicts = ConflictDetector.CreateConflictDetector().GetConflicts(fromEpg);
				Assert.Single(conflicts);
				foreach (SchedulerRecordTask conflict in conflicts)
					Assert.True(conflict.ObjectID.IsEqual(overlap.ObjectID));
				// The three-argument form refuses an overlapping task with TaskConflictException
				// and stores nothing, so the count stays at three.
				Assert.Throws<TaskConflictException>(() => RecorderHelper.CreateRecordTask(news, Evening.AddMinutes(45), TimeSpan.FromMinutes(30)));
				Assert.Equal(3, new Query(typeof(SchedulerRecordTask)).Execute().Count);

				// A weekdays task meets a one-off task on Monday, not on Saturday.
				DateTime monday = new DateTime(2030, 3, 4, 12, 0, 0);
				RecorderHelper.CreateRecordTask(news, monday, TimeSpan.FromHours(1), SchedulerTaskType.WeekDays, RecordingQuality.Normal, false, true);
				// Five days on is Saturday, when the weekdays task doesn't run: GetConflicts
				// returns null, not an empty collection. Seven days on is the next Monday, which
				// gives one conflict.
				Assert.Null(ConflictDetector.CreateConflictDetector().GetConflicts(RecorderHelper.CreateRecordTask(film, monday.AddDays(5), TimeSpan.FromHours(1), SchedulerTaskType.RunOnce, RecordingQuality.Normal, false, true)));
				Assert.Single(ConflictDetector.CreateConflictDetector().GetConflicts(RecorderHelper.CreateRecordTask(film, monday.AddDays(7), TimeSpan.FromHours(1), SchedulerTaskType.RunOnce, RecordingQuality.Normal, false, true)));
			}
			finally
			{
				new Query(typeof(SchedulerRecordTask)).DeleteAndCommit();
			}
		}

		[Fact]
		public void TaskEndBeforeItsStartIsRejected()
		{
			SchedulerRecordTask task = new SchedulerRecordTask();
			task.StartTime = Evening;
			task.EndTime = Evening.AddMinutes(90);
			Assert.Equal(TimeSpan.FromMinutes(90), task.Duration);
			// An end before the start is ignored, so Duration stays at 90 minutes.
			task.EndTime = Evening.AddHours(-1);
			Assert.Equal(TimeSpan.FromMinutes(90), task.Duration);
		}

		[Fact]
		public void MonthlyTaskKeepsItsDayOfMonth()
		{
			SchedulerRecordTask task = new SchedulerRecordTask();
			task.Type = SchedulerTaskType.Monthly;
			task.StartTime = new DateTime(2020, 1, 31, 20, 0, 0);
			task.EndTime = task.StartTime.AddHours(1);
			// Starting on the 31st, the next run keeps day 31, or the month's last day in a
			// shorter month; for a 30-day month that is the 30th.
			DateTime next = task.GetNextRunTime(false);
			Assert.Equal(Math.Min(31, DateTime.DaysInMonth(next.Year, next.Month)), next.Day);
		}

		[Fact]
		public void RecorderProcessFollowsItsCommandMessages()
		{
			TestFiles.InOwnDomain(RecorderProcessFollowsItsCommandMessagesInItsDomain);
		}

		static void RecorderProcessFollowsItsCommandMessagesInItsDomain()
		{
			// Channels and media items are kept in memory, task and task result managers are
			// prepared, and old tasks are deleted.
			MemoryStorage(typeof(Channel), typeof(BaseMediaItem));
			new SchedulerTaskPersistenceManager().PrepareStorage();
			new SchedulerTaskResultPersistenceManager().PrepareStorage();
			new Query(typeof(SchedulerRecordTask)).DeleteAndCommit();
			Channel news = NewChannel("News");
			FileRecorder recorder = new FileRecorder();
			recorder.Folder = TestFiles.NewFolder();
			PluginManager.Instance.AddComponent(recorder);
			// Synchronized because the filter callback adds to the list while the test reads it.
			ArrayList seen = ArrayList.Synchronized(new ArrayList());
			IPCMessageManager ipc = EventManager.Instance;
			// Records each message whose header starts with SchedulerTask. as header|data.
			ipc.AddFilter(new IPCMessageFilter("SchedulerTask.", delegate(object s, IPCMessage m) { seen.Add(m.Header + "|" + m.Data); }));
			ipc.BeginReceive();
			RecorderProcess process = new RecorderProcess();
			RecorderProcess second = new RecorderProcess();
			try
			{
				// Runs at once for ten minutes, so within Wait's time only the stop command can
				// end it.
				SchedulerRecordTask task = RecorderHelper.CreateRecordTask(news, DateTime.Now.ToUniversalTime(), TimeSpan.FromMinutes(10), SchedulerTaskType.RunOnceImmediate, RecordingQuality.Normal, false, true);
				string id = task.ObjectID.IDToString();
				process.Task = task;
				process.IPCConnect();
				process.Start();
				Assert.True(Wait(delegate { return recorder.IsRecording(); }));
				// A stop naming another task's id is ignored: after 1.5 s the recorder is still
				// running.
				ipc.SendMessage("Command.Recorder.Stop", "another-task");
				Thread.Sleep(1500);
				Assert.True(recorder.IsRecording());

				ipc.SendMessage("Command.Recorder.Stop", id);
				Assert.True(Wait(delegate { return !process.IsRunning(); }));
				Assert.True(Wait(delegate { return seen.Contains("SchedulerTask.Finished|" + id); }));
				// The recorded file is non-empty, was imported as exactly one media item, and
				// produced one ImportSucceeded message.
				Assert.True(new FileInfo(Path.Combine(recorder.Folder, "News.mpg")).Length > 0);
				Assert.Single(new Query(typeof(BaseMediaItem)).Execute().Items);
				Assert.Single((string[])seen.ToArray(typeof(string)), delegate(string m) { return m.StartsWith("SchedulerTask.Result.ImportSucceeded"); });

				// The next recording starts although the first one raised no recording tick.
				SchedulerRecordTask next = RecorderHelper.CreateRecordTask(news, DateTime.Now.ToUniversalTime(), TimeSpan.FromMinutes(10), SchedulerTaskType.RunOnceImmediate, RecordingQuality.Normal, false, true);
				// A second process runs the next task with the same recorder.
				second.Task = next;
				second.IPCConnect();
				second.Start();
				Assert.True(Wait(delegate { return recorder.IsRecording(); }));
				ipc.SendMessage("Command.Recorder.Stop", next.ObjectID.IDToString());
				Assert.True(Wait(delegate { return !second.IsRunning(); }));
			}
			finally
			{
				// Both processes are disconnected and the recorder is removed even when an
				// assertion fails.
				second.IPCDisconnect();
				process.IPCDisconnect();
				PluginManager.Instance.RemoveComponent(recorder);
				new Query(typeof(SchedulerRecordTask)).DeleteAndCommit();
			}
		}

		/// <summary>A player that only tells its state, for the player allocator to sort.</summary>
		class StatePlayer : BraviVia.PMC.Base.Player.IPlayer
		{
			/// <summary>
			/// Every member except PlayerState and Name does nothing; Name is the state's text.
			/// </summary>
			public BraviVia.PMC.Base.Player.PlayerState State;
			public StatePlayer(BraviVia.PMC.Base.Player.PlayerState state) { State = state; }
			public BraviVia.PMC.Base.Player.PlayerCapabilities GetCapabilities(object o) { return 0; }
			public BraviVia.PMC.Base.Player.PlayerState PlayerState { get { return State; } }
			public string Name { get { return State.ToString(); } }
			public object CurrentObject { get { return null; } }
			public bool CanAccept(object o) { return true; }
			public void PreparePlayer(object o) { }
			public void ActivatePlayer() { }
			public void DeactivatePlayer() { }
			public void ShutdownPlayer() { }
			public void Play(object o) { }
			public void Stop() { }
			public void Pause() { }
			public void SkipForward() { }
			public void SkipBackward() { }
			public TimeCode Position { get { return null; } set { } }
			public TimeCode PositionMinimum { get { return null; } }
			public TimeCode PositionMaximum { get { return null; } }
			public TimeCode Duration { get { return null; } }
			public TimeCode DurationMinimum { get { return null; } }
			public TimeCode DurationMaximum { get { return null; } }
			public event EventHandler PlayerInterrupted;
			public event BraviVia.PMC.Base.Player.PlayerEventHandler PlayerEnding;
			public event BraviVia.PMC.Base.Player.PlayerEventHandler PlaybackSkipped;
			public event EventHandler PlayerPrepared;
			public event EventHandler PlayerClosed;
			public event EventHandler PlayerStateChanged;
			public event EventHandler CurrentObjectChanged;
		}

		[Fact]
		public void PlayerAllocatorDropsBusyOrIdlePlayersAsNamed()
		{
			TestFiles.InOwnDomain(PlayerAllocatorDropsBusyOrIdlePlayersAsNamedInItsDomain);
		}

		static void PlayerAllocatorDropsBusyOrIdlePlayersAsNamedInItsDomain()
		{
			StatePlayer idle = new StatePlayer(BraviVia.PMC.Base.Player.PlayerState.Idle);
			StatePlayer playing = new StatePlayer(BraviVia.PMC.Base.Player.PlayerState.Playing);
			PluginManager.Instance.AddComponent(idle);
			PluginManager.Instance.AddComponent(playing);
			BraviVia.LORRETOR.Base.Player.PlayerAllocatorHelper free = new BraviVia.LORRETOR.Base.Player.PlayerAllocatorHelper();
			// Of the players registered above, RemoveBusyPlayers(false) keeps only the idle one
			// and RemoveIdlePlayers(false) keeps only the playing one.
			free.RemoveBusyPlayers(false);
			Assert.Same(idle, Assert.Single(free.Players));
			BraviVia.LORRETOR.Base.Player.PlayerAllocatorHelper busy = new BraviVia.LORRETOR.Base.Player.PlayerAllocatorHelper();
			busy.RemoveIdlePlayers(false);
			Assert.Same(playing, Assert.Single(busy.Players));
		}

		delegate bool Condition();

		/// <summary>
		/// Polls without pumping messages, up to 300 times at 100 ms intervals, about 30 s in all,
		/// and returns true as soon as the condition holds.
		/// </summary>
		static bool Wait(Condition condition)
		{
			for (int i = 0; i < 300; i++)
			{
				if (condition())
					return true;
				Thread.Sleep(100);
			}
			return false;
		}
	}
}

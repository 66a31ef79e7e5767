using System;
using System.Collections;
using System.IO;
using Microsoft.Win32;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.QUASL;
using BraviVia.OOF;
using BraviVia.LORRETOR.Base.Record;


namespace BraviVia.PMC.Base.Record
{

	/// <summary>
	/// Static members find recorders and destinations and create or sync tasks. An instance handles
	/// one recording's file name, disk-space checks, metadata and media library entry.
	/// </summary>
	public class RecorderHelper
	{
		#region static methods

		private static ArrayList _recorders;

		public static void SyncFromEPG(SchedulerRecordTask task)
		{
			// Returns early when the task is null, when sync is turned off, or when the linked
			// guide entry has not ended yet.
			if (task == null) return;
			if (task.SyncFromEPG == false) return;
			if (task.EPGEntry != null)
			{
				// Sync is done automatically once the linked entry has ended, which moves a daily or weekly
				// task on to the entry of its next run. Until then stick to the current EPG information so
				// that user can manually select something else.
				if (task.EPGEntry.EndTime > DateTime.Now.ToUniversalTime()) return;
			}

			BraviVia.PMC.Base.MediaItems.Channel ch = task.Channel;
			if (ch == null) return;

			// The next run time is used first and the task start time is the fallback. If neither
			// is set there is no point to look up, so nothing is synced.
			DateTime t = task.NextRunTime;
			if (t == DateTime.MinValue) t = task.StartTime;
			if (t == DateTime.MinValue) return;

			// look up the EPG record for midpoint between NextRunTime and Endtime.
			// this way we get correct event even if some items have overlapping start or end times
			// so that we should end up with the right information.
			// To get the correct value we cannot use NextRunTime - it may have been adjusted by the task
			// manager so the mid point may not match any EPG data. Instead we must use the default start
			// time of the task. Which however may be in the past if it is a daily or weekly task. In order
			// to avoid adjusting something with the "wrong" content we only sync the data if we can find
			// something matching the middle of the next recording.
			long m = (long)(task.Duration.TotalSeconds / 2);
			// Example: for a 60 minute task half the duration is 1800 s, but the lookup point is
			// capped at t + 120 s. For a 3 minute task the lookup point is t + 90 s.
			if (m > 120) m = 120; // dont look more than two minutes ahead. Event with long synopsis but no break between programs was found in EPG data
			EPGEntry ee = EPGEntryHelper.GetEPGEntry(task.Channel, t.AddSeconds(m));
			// A lookup that returns the entry the task already holds means nothing has changed, so
			// the task is not committed again.
			if (ee == task.EPGEntry) return;

			if (ee != null)
			{
				task.EPGEntry = ee;
				task.Title = ee.Title;
				task.ShortDescription = ee.ShortDescription;
				task.LongDescription = ee.ExtendedDescription;

				if (task.SyncTimeFromEPG)
				{
					// Keeps the date of the next run and takes only the time of day from the
					// guide. This lets a daily or weekly task follow a shifted slot without
					// jumping to the date of the guide entry.
					task.RecordingStartTime = new DateTime(t.Date.Ticks + ee.StartTime.TimeOfDay.Ticks);
					if (ee.Duration != TimeSpan.MinValue) task.RecordingDuration = ee.Duration;					
					if (task.Type == SchedulerTaskType.RunOnce)
					{
						if (task.NextRunTime == DateTime.MinValue)
						{
							if (task.EndTime > DateTime.Now.ToUniversalTime())
							{
								// This is for the cases where we have started PMC as part of a timed recording.
								// We fix this by converting the task to "fast mode" if we find something that matches
								// the original start time in the EPG.
								task.Type = SchedulerTaskType.RunOnceImmediate;
							}
						}
					}
				}
				task.Commit();
			}
		}

		/// <summary>
		/// Create recording task based on EPG entry.
		/// </summary>
		/// <param name="entry">EPG entry to 'record'</param>
		/// <returns>new task</returns>
		public static SchedulerRecordTask CreateRecordTask(EPGEntry entry)
		{
			return CreateRecordTask(entry, entry.Channel);
		}

		/// <summary>
		/// Create recording task based on EPG entry.
		/// </summary>
		/// <param name="entry">EPG entry to 'record'</param>
		/// <param name="channel">Channel to record on</param>
		/// <returns>new task</returns>
		public static SchedulerRecordTask CreateRecordTask(EPGEntry entry, Channel channel)
		{
			return CreateRecordTask(entry, channel, RecordingQuality.Normal, true, false);
		}

		/// <summary>
		/// Create recording task based on EPG entry.
		/// </summary>
		/// <param name="entry">EPG entry to 'record'</param>
		/// <param name="quality">quality of recording</param>
		/// <returns>new task</returns>
		public static SchedulerRecordTask CreateRecordTask(EPGEntry entry, RecordingQuality quality)
		{
			return CreateRecordTask(entry, entry.Channel, quality);
		}

		/// <summary>
		/// Create recording task based on EPG entry.
		/// </summary>
		/// <param name="entry">EPG entry to 'record'</param>
		/// <param name="channel">Channel to record on</param>
		/// <param name="quality">quality of recording</param>
		/// <returns>new task</returns>
		public static SchedulerRecordTask CreateRecordTask(EPGEntry entry, Channel channel, RecordingQuality quality)
		{
			return CreateRecordTask(entry, channel, quality, true, false);
		}

		/// <summary>
		/// Create recording task based on EPG entry.
		/// </summary>
		/// <param name="entry">EPG entry to 'record'</param>
		/// <param name="quality">quality of recording</param>
		/// <param name="checkConflicts"></param>
		/// <param name="create">if true new task will be created in the system. If false you must call Create yourself</param>
		/// <returns>new task</returns>
		public static SchedulerRecordTask CreateRecordTask(EPGEntry entry, RecordingQuality quality, bool checkConflicts, bool create)
		{
			return CreateRecordTask(entry, entry.Channel, quality, checkConflicts, create);
		}

		/// <summary>
		/// Create recording task based on EPG entry.
		/// </summary>
		/// <param name="entry">EPG entry to 'record'</param>
		/// <param name="channel">Channel to record on</param>
		/// <param name="quality">quality of recording</param>
		/// <param name="checkConflicts"></param>
		/// <param name="create">if true new task will be created in the system. If false you must call Create yourself</param>
		/// <returns>new task</returns>
		public static SchedulerRecordTask CreateRecordTask(EPGEntry entry, Channel channel, RecordingQuality quality, bool checkConflicts, bool create)
		{
			return CreateRecordTask(entry, channel, quality, checkConflicts, create, TimeSpan.Zero, TimeSpan.Zero);
		}

		/// <summary>
		/// Create recording task based on EPG entry.
		/// </summary>
		/// <param name="entry">EPG entry to 'record'</param>
		/// <param name="quality">quality of recording</param>
		/// <param name="checkConflicts"></param>
		/// <param name="create">if true new task will be created in the system. If false you must call Create yourself</param>
		/// <param name="recordingStartPadding">amount of spare time to add in the begining of the recording</param>
		/// <param name="recordingEndPadding">amount of spare time to add in the end of the recording</param>
		/// <returns>new task</returns>
		public static SchedulerRecordTask CreateRecordTask(EPGEntry entry, RecordingQuality quality, bool checkConflicts, bool create, TimeSpan recordingStartPadding, TimeSpan recordingEndPadding)
		{
			return CreateRecordTask(entry, entry.Channel, quality, checkConflicts, create, recordingStartPadding, recordingEndPadding);
		}

		/// <summary>
		/// Create recording task based on EPG entry.
		/// </summary>
		/// <param name="entry">EPG entry to 'record'</param>
		/// <param name="channel">Channel to record on</param>
		/// <param name="quality">quality of recording</param>
		/// <param name="checkConflicts"></param>
		/// <param name="create">if true new task will be created in the system. If false you must call Create yourself</param>
		/// <param name="recordingStartPadding">amount of spare time to add in the begining of the recording</param>
		/// <param name="recordingEndPadding">amount of spare time to add in the end of the recording</param>
		/// <returns>new task</returns>
		public static SchedulerRecordTask CreateRecordTask(EPGEntry entry, Channel channel, RecordingQuality quality, bool checkConflicts, bool create, TimeSpan recordingStartPadding, TimeSpan recordingEndPadding)
		{
			if (entry == null) return null;
			// The channel may be null only when create is false; in that case the caller must set
			// the channel before calling Create.
			if (create && channel == null) return null;
			// Conflicts are checked here, before the title and sync flags are set. A
			// TaskConflictException therefore leaves no half-built task behind.
			SchedulerRecordTask task = CreateRecordTask(channel, entry.StartTime, entry.Duration, recordingStartPadding, recordingEndPadding, SchedulerTaskType.RunOnce, quality, checkConflicts, false);
			if (task != null)
			{
				task.Title = entry.Title;
				task.Type = SchedulerTaskType.RunOnce;
				task.ShortDescription = entry.ShortDescription;
				task.LongDescription = entry.ExtendedDescription;
				task.SyncFromEPG = true;
				task.SyncTimeFromEPG = true;

				// A task whose start lies less than one minute in the future, or already in the
				// past, is switched to RunOnceImmediate type so that it starts at once instead of waiting
				// for its scheduled time.
				if ((task.StartTime.Ticks - (new TimeSpan(0, 1, 0)).Ticks) < DateTime.Now.ToUniversalTime().Ticks) task.Type = SchedulerTaskType.RunOnceImmediate;

				if (create)
				{
					task.Create();
					task.Commit();

					PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess.global: task commited at " + DateTime.Now.ToString());
				}
			}
			return task;
		}

		/// <summary>
		/// Create recording task. Note that date/time is in *local* time, not UTC time. This is different
		/// from the task objects where start time is always in UTC.
		/// </summary>
		/// <param name="channel">channel of recoding</param>
		/// <param name="recordingStartTime">start time of recording</param>
		/// <param name="recordingDuration">duration of recording</param>
		/// <returns>new task object</returns>
		public static SchedulerRecordTask CreateRecordTask(Channel channel, DateTime recordingStartTime, TimeSpan recordingDuration)
		{
			return CreateRecordTask(channel, recordingStartTime, recordingDuration, SchedulerTaskType.RunOnce, RecordingQuality.Normal);
		}
			


		/// <summary>
		/// Create recording task and create the actual task object in the system.
		/// </summary>
		/// <param name="channel">channel of recoding</param>
		/// <param name="recordingStartTime">start time of recording</param>
		/// <param name="recordingDuration">duration of recording</param>
		/// <param name="type">type of resulting recording task</param>
		/// <param name="quality">quality of resulting recording task</param>
		/// <returns>new task object</returns>
		public static SchedulerRecordTask CreateRecordTask(Channel channel, DateTime recordingStartTime, TimeSpan recordingDuration, SchedulerTaskType type, RecordingQuality quality)
		{						 
			return CreateRecordTask(channel, recordingStartTime, recordingDuration, type, quality,true, true);
		}

		/// <summary>
		/// Create recording task.
		/// </summary>
		/// <param name="channel">channel of recoding</param>
		/// <param name="recordingStartTime">start time of recording</param>
		/// <param name="recordingDuration">duration of recording</param>
		/// <param name="type">type of resulting recording task</param>
		/// <param name="quality">quality of resulting recording task</param>
		/// <param name="checkConflicts">true if one wants to check conflicts</param>
		/// <returns>new task object</returns>
		public static SchedulerRecordTask CreateRecordTask(Channel channel, DateTime recordingStartTime, TimeSpan recordingDuration, SchedulerTaskType type, RecordingQuality quality, bool checkConflicts, bool createTask)
		{
			// No padding, as the EPG overloads pass it.
			return CreateRecordTask(channel, recordingStartTime, recordingDuration, TimeSpan.Zero, TimeSpan.Zero, type, quality, checkConflicts, createTask);
		}

		/// <summary>
		/// Create recording task. Note that date/time is in *local* time, not UTC time. This is different
		/// from the task objects where start time is always in UTC.
		/// </summary>
		/// <param name="channel">channel of recoding</param>
		/// <param name="recordingStartTime">start time of recording</param>
		/// <param name="recordingDuration">duration of recording</param>
		/// <param name="recordingStartPadding">amount of spare time to add in the begining of the recording</param>
		/// <param name="recordingEndPadding">amount of spare time to add in the end of the recording</param>
		/// <param name="type">type of resulting recording task</param>
		/// <param name="quality">quality of resulting recording task</param>
		/// <param name="checkConflicts">true if one wants to check conflicts</param>
		/// <returns>new task object</returns>
		public static SchedulerRecordTask CreateRecordTask(Channel channel, DateTime recordingStartTime, TimeSpan recordingDuration, TimeSpan recordingStartPadding, TimeSpan recordingEndPadding, SchedulerTaskType type, RecordingQuality quality, bool checkConflicts, bool createTask)
		{
			if (createTask && channel == null) throw new Exception("invalid argument. channel must not be null when automatically creating the task");
			SchedulerRecordTask task = new SchedulerRecordTask();
			if (task == null)
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess.global: Cannot create object of type " + typeof(SchedulerRecordTask).FullName);
				throw new Exception("cannot create record task");
			}

			task.Channel = channel;
			// The padding widens the recording window. Example: a start of 20:00 with 2 min start
			// padding, a 60 min duration and 5 min end padding gives a start of 19:58 and a
			// duration of 67 min.
			task.StartTime = new DateTime(recordingStartTime.Ticks - recordingStartPadding.Ticks);
			task.NextRunTime = new DateTime(task.StartTime.Ticks);
			task.Duration = new TimeSpan(recordingDuration.Ticks + recordingStartPadding.Ticks + recordingEndPadding.Ticks);
			task.RecordingStartPadding = new TimeSpan(recordingStartPadding.Ticks);
			task.RecordingEndPadding = new TimeSpan(recordingEndPadding.Ticks);
			task.Type = type;
			task.Quality = quality;

			if (task.Channel != null)
				PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess.global: NewTask: " + task.Channel.Name + "  start=" + task.StartTime + "   end=" + task.EndTime);
			else
				PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess.global: NewTask: unset channel  start=" + task.StartTime + "   end=" + task.EndTime);

			// Throws TaskConflictException before Create is called, so a conflicting task is never
			// stored in the system.
			if (checkConflicts) CheckTaskConflicts(task);

			if (createTask)
			{
				task.Create();
				task.Commit();
				PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess.global: task commited at " + DateTime.Now.ToString());
			}			

			return task;
		}

		/// <summary>
		/// Check if the given recording task conflicts wiht other recording tasks in the system.
		/// </summary>
		/// <param name="recordTask">the task to check</param>
		/// <exception cref="TaskConflictException"/>
		/// <exception cref="OperationAbortedException"/>
		public static void CheckTaskConflicts(SchedulerRecordTask recordTask)
		{
			ICollection conflicts = ConflictDetector.CreateConflictDetector().GetConflicts(recordTask);
			if (conflicts != null && conflicts.Count > 0)
			{
				throw new TaskConflictException(recordTask, conflicts);
			}
		}
		
		/// <summary>
		/// Prefers a recorder that is not recording. A busy one is returned only when no idle
		/// recorder can accept the object.
		/// </summary>
		public static IRecorder GetRecorder(object obj)
		{
			if (obj == null) return null;
			IRecorder recorder = GetRecorder(obj, false);
			if (recorder != null) return recorder;
			return GetRecorder(obj, true);
		}

		public static IRecorder GetRecorder(object obj, bool acceptBusyRecorders)
		{
			// obj must not be null here, because ToString is called on it.
			PTrace.D2(PTraceConfig.DefaultTraceModule, "GetRecorder(" + obj.ToString() + ")");
			ArrayList recorders = new ArrayList();
			
			foreach (IRecorder r in Recorders)
			{
				if (!acceptBusyRecorders)
				{
					if (r.IsRecording()) continue;
				}
				if (r.CanAcceptForRecording(obj)) recorders.Add(r);
			}
			if (recorders.Count == 0) return null;
			return recorders[0] as IRecorder;
		}

		public static IRecorder GetRecorder(SchedulerRecordTask task)
		{
			ArrayList l = GetRecorders(task) as ArrayList;
			if (l != null && l.Count > 0) return l[0] as IRecorder;
			return null;
		}

		private static ArrayList Recorders
		{
			get
			{
				// The plugin lookup runs once and its result is cached for the life of the
				// process. Recorders registered after the first access are not seen.
				if (_recorders == null)
				{
					_recorders = PluginManager.Instance.FindComponents(typeof(IRecorder));
					if (_recorders == null) _recorders = new ArrayList();

				}
				return _recorders;
			}
		}
		#endregion

		/// <summary>
		/// Get all the recorders that can accept a recording for the given object.
		/// </summary>
		/// <param name="obj">for what to record</param>
		/// <returns>collection of IRecorder's</returns>
		public static ICollection GetRecorders(object obj)
		{			
			ArrayList recorders = new ArrayList();

			foreach (IRecorder r in Recorders)
			{
				if (r.CanAcceptForRecording(obj)) recorders.Add(r);
			}
			return recorders;
		}

		public static ICollection GetRecorders(object obj, IRecordingDeviceDestination destination)
		{
			ArrayList recorders = new ArrayList();

			foreach (IRecorder r in Recorders)
			{
				if (!r.CanAcceptForRecording(obj)) continue;
				if (!r.CanAcceptDeviceDestination(destination, obj)) continue;
				recorders.Add(r);
			}
			return recorders;
		}

		public static ICollection GetRecorders(SchedulerRecordTask task)
		{

			ArrayList recorders = GetRecorders(task.Channel) as ArrayList;

			// Order of preference: the device named on the task, then the Capture.DefaultDevice
			// setting, then plugin order. A failing settings lookup is ignored and leaves def
			// null.
			string def = task.ChannelDescriptorID;
			if (def == null)
			{
				try
				{
					def = PmcSettingsManager.GetInstance().GetProperty("Capture.DefaultDevice");
				}
				catch
				{}
			}

			if (def != null)
			{
				// Starts at 1, so a default device already at index 0 stays in place. Once it has
				// been moved to the front, setting i to Count ends the loop, so only the first
				// recorder with a matching name is promoted.
				for (int i = 1; i < recorders.Count; i++)
				{
					IRecorder r = recorders[i] as IRecorder;
					if (r.Name == def)
					{
						recorders.RemoveAt(i);
						recorders.Insert(0, r);
						i = recorders.Count;
					}
				}
			}

			int len = recorders.Count;
			int c;
			// Busy recorders are rotated to the end while keeping their order, so idle ones come
			// first. len shrinks for every rotated entry so that each recorder is checked only
			// once and the loop cannot spin forever when all of them are busy.
			for (c = 0; c < len; )
			{
				IRecorder r = (recorders[c] as IRecorder);
				if (r.IsRecording())
				{
					len--;
					recorders.RemoveAt(c);
					recorders.Add(r);
				}
				else
				{
					c++;
				}
			}

			return recorders;
		}

		public static bool HasRecorders(object obj)
		{
			foreach (IRecorder r in Recorders)
			{
				if (r.CanAcceptForRecording(obj)) return true;
			}
			return false;
		}


		private static ArrayList _recordingDeviceDestinations;
		private static ArrayList RecordingDeviceDestinations
		{
			get
			{
				if (_recordingDeviceDestinations == null)
				{
					_recordingDeviceDestinations = PluginManager.Instance.FindComponents(typeof(IRecordingDeviceDestination));
					if (_recordingDeviceDestinations == null)
						_recordingDeviceDestinations = new ArrayList();
				}
				return _recordingDeviceDestinations;
			}
		}

		// returns null if there aren't any destinations available.
		public static ArrayList GetRecordingDeviceDestinations(object obj)
		{
			// Returns null rather than an empty list when no destination, recorder or match
			// exists. Each destination is added at most once, however many recorders accept it.
			if (RecordingDeviceDestinations.Count == 0) return null;
			ICollection recorders = GetRecorders(obj);
			if (recorders == null || recorders.Count == 0) return null;
			ArrayList destinations = new ArrayList();
			foreach (IRecordingDeviceDestination d in RecordingDeviceDestinations)
			{
				foreach (IRecorder recorder in recorders)
				{
					if (recorder.CanAcceptDeviceDestination(d, obj))
					{
						destinations.Add(d);
						break;
					}
				}
			}
			if (destinations.Count == 0) return null;
			return destinations;
		}


		public RecorderHelper(SchedulerRecordTask recordingTask, DateTime startTime)
		{
			_keepfree = 0;
			this.recordingTask = recordingTask;
			this.startTime = startTime;
			mediaType = MediaItemType.Video;
			_fileextension = ".mpg";

			if (recordingTask != null && recordingTask.Channel != null)
			{
				mediaType = recordingTask.Channel.MediaType;
				MediaTypeName = recordingTask.Channel.MediaType.ToString();
				if (mediaType == MediaItemType.Audio) _fileextension = ".mpa";
			}
		}

		public RecorderHelper(string name, DateTime startTime)
		{
			_fileextension = ".mpg";
			mediaType = MediaItemType.Video;
			this.recordingName = name;
			this.startTime = startTime;
		}

		private ulong _keepfree;
		private bool _updateResultOnce = true;
		private int _updateTryCount = 0;

		private SchedulerRecordTask recordingTask;
		private DateTime startTime;
		private string recordingName;
		private string _fileextension;
		private string _recordingFileName;

		public void PrepareRecordingFile()
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "output going in file named:" + RecordingFileName);

			// An existing file with the target name is deleted so the new recording does not
			// append to or mix with old content. A delete that fails is reported as a locked file.
			if (File.Exists(RecordingFileName))
			{
				try
				{
					PTrace.D2(PTraceConfig.DefaultTraceModule, "delete existing recording file:" + RecordingFileName);
					File.Delete(RecordingFileName);
				}
				catch
				{
					throw new Exception("Recording file is locked");
				}
			}
		}

		public void CleanupRecordingFiles()
		{
			try
			{
				string pmfFileName = RecordingFileName;
				// Works out the companion .pmf file from the media file name by swapping the
				// extension. Any other extension leaves the name unchanged, and the recording file
				// itself would then be deleted.
				pmfFileName = pmfFileName.Replace(".mpg", ".pmf");
				pmfFileName = pmfFileName.Replace(".mpa", ".pmf");
				if (File.Exists(pmfFileName)) File.Delete(pmfFileName);
			}
			catch (Exception e)
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Cleanup failed: " + e.Message);
			}
		}

		ulong _estimatedFileSize = 0;
		public void CheckDiskspace(bool initial)
		{
			// On the first check only the keep-free reserve must be available. Later checks also
			// require room for the estimated file size.
			if (initial)
			{
				_estimatedFileSize = 0;
			}
			ulong est = EstimatedFileSize;
			ulong kf = KeepFreeDiskspace;
			ulong free = DiskspaceWatcher.GetDiskFreeSpace(Path.GetPathRoot(RecordingFileName));
			ulong tot = DiskspaceWatcher.GetDiskSize(Path.GetPathRoot(RecordingFileName));
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Diskspacecheck: " + est + "," + kf + "," + free + "," + tot);
			// Example: with the default 100 MB estimate and a 2048 MB keep-free setting, a running
			// recording stops once less than 2148 MB is free.
			if (!initial && (free < (est + kf)))
			{
				throw new Exception("no diskspace");
			}
			else if (free < kf)
			{
				throw new Exception("no diskspace");
			}
		}
		public ulong EstimatedFileSize
		{
			get
			{
				if (_estimatedFileSize == 0)
				{
					// If no estimate has been set, a fixed 100 MB (104,857,600 bytes) is used.
					_estimatedFileSize = 100 * 1024 * 1024;
				}
				return _estimatedFileSize;
			}
		}

		public ulong KeepFreeDiskspace
		{
			get
			{
				// The default reserve is one tenth of the disk size. Capture.KeepFree, given in
				// MB, replaces it when present, and a missing or unparsable value keeps the
				// default. A result of 0 is recomputed on every access.
				if (_keepfree == 0)
				{
					_keepfree = DiskspaceWatcher.GetDiskSize(Path.GetPathRoot(RecordingFileName)) / 10;
					try
					{
						_keepfree = 1024 * 1024 * UInt64.Parse(PmcSettingsManager.GetInstance().GetProperty("Capture.KeepFree").ToString());
					}
					catch
					{
					}
				}
				return _keepfree;
			}
		}

		public string FileExtension
		{
			get
			{
				return _fileextension;
			}
			set
			{
				_fileextension = value;
			}
		}

		public string RecordingFileName
		{
			get
			{
				// The name is resolved only once and then cached. Resolving it can commit the task
				// and create folders on disk.
				if (_recordingFileName == null)
				{

					if (this.recordingTask != null)
					{
						// A file name stored on the task can be empty (generate a new name),
						// relative (place it under the capture path), or rooted (keep its folder
						// and clean only the file part). The result is stored in
						// RecordingFileNameLastUsed.
						if (recordingTask.RecordingFileName == null || recordingTask.RecordingFileName == "")
						{
							recordingTask.RecordingFileNameLastUsed = GetNewRecordingFile();
							recordingTask.Commit();
						}
						else if (!Path.IsPathRooted(recordingTask.RecordingFileName))
						{
							string capturePath = GetCapturePath();
							if (!Directory.Exists(capturePath)) Directory.CreateDirectory(capturePath);
							recordingTask.RecordingFileNameLastUsed = capturePath + "\\" + recordingTask.RecordingFileName;
							recordingTask.Commit();
						}
						else
						{
							string safeName = GetSafeString(Path.GetFileName(recordingTask.RecordingFileName));
							string p = Path.GetDirectoryName(recordingTask.RecordingFileName);
							if (!(Directory.Exists(p))) Directory.CreateDirectory(p);
							recordingTask.RecordingFileNameLastUsed = p + "\\" + safeName;
							recordingTask.Commit();
						}
						_recordingFileName = recordingTask.RecordingFileNameLastUsed;
					}
					else
					{
						_recordingFileName = GetNewRecordingFile();
					}

					// Runs after the base name is chosen so that a repeated run never overwrites
					// an existing recording.
					_recordingFileName = AssignIndex(_recordingFileName);
				}
				return _recordingFileName;
			}
			set
			{
				_recordingFileName = value;
			}
		}

		private string AssignIndex(string str)
		{
			// The first choice is the name with no index at all; the "()" left behind by removing
			// {index} is removed as well. Example: "Show({index}).mpg" becomes "Show.mpg".
			string nameWithoutIndex = str.Replace("{index}", "").Replace("()", "");
			if (!File.Exists(nameWithoutIndex)) return nameWithoutIndex;
			if (str.IndexOf("{index}") == -1)
			{
				// no {index} has been specified and no filename with that template
				// is available. We have to insert it ourselves. Insert it in from of the
				// extension.
				int l = str.LastIndexOf(".");
				// Example: "Show.mpg" becomes "Show({index}).mpg", which is then tried as
				// "Show(001).mpg", then "Show(002).mpg", and so on.
				str = str.Insert(l, "({index})");
			}

			// At most 999 numbered names are tried. After that the literal "override" is used even
			// if that file already exists.
			for (int i = 1; i < 1000; i++)
			{
				string indexedName = str.Replace("{index}", i.ToString("000"));
				if (!File.Exists(indexedName)) return indexedName;
			}
			return str.Replace("{index}", "override"); 
			
		}

		public string GetCapturePath()
		{
			string capturePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyVideos), "Capture");

			// A Capture.Path value under the current user replaces the default folder,
			// MyVideos\Capture. An empty value falls back to that default again.
			RegistryKey Key = Registry.CurrentUser.OpenSubKey("Software\\Elreno Systems\\MediaCenter");
			if (Key != null)
			{
				object value = Key.GetValue("Capture.Path");
				Key.Close();
				if (value != null)
				{
					capturePath = value.ToString();
				}
			}

			if (capturePath == null || capturePath.Length == 0) capturePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyVideos), "Capture");
			// The media type name becomes a subfolder, so video and audio recordings are kept in
			// separate folders.
			if (MediaTypeName != null && MediaTypeName != String.Empty) capturePath = Path.Combine(capturePath, MediaTypeName);

			// Make the actual directory if it does not exist allready
			if (!Directory.Exists(capturePath)) Directory.CreateDirectory(capturePath);

			// Add a backslash at the end if neccessary
			if (!capturePath.EndsWith("\\")) capturePath += "\\";
			return capturePath;
		}

		public string GetFileName()
		{
			try
			{
				String startTimeYear = startTime.Year.ToString("0000");
				String startTimeMonth = startTime.Month.ToString("00");
				String startTimeDay = startTime.Day.ToString("00");
				String startTimeHour = startTime.Hour.ToString("00");
				String startTimeMinute = startTime.Minute.ToString("00");
				String startTimeSecond = startTime.Second.ToString("00");

				string title = "";
				string channel = "";
				string taskcount = "";
				if (recordingTask != null)
				{
					taskcount = recordingTask.ExecutionCount.ToString("000");
					title = recordingTask.Title;
					// The channel must be set whenever there is a task. Any exception here,
					// including a null channel, falls back to the fixed name "recorded_show".
					channel = recordingTask.Channel.Name;
				}

				// The recording name is used only when there is no task title and no channel.
				if (title == "" && channel == "" && recordingName != null) title = recordingName;

				// {name} is the title when one is set and the channel name otherwise.
				string name = title != null && title.Length > 0 ? title : channel;

				//{channel} {title} {name} {year} {month} {day}-{hour}-{minute}-{second}h{index}.extension
				//					-- title or channel
				String recfilename = RecordingFilenameFormat;
				recfilename = recfilename.Replace("{channel}", channel);
				recfilename = recfilename.Replace("{title}", title);
				recfilename = recfilename.Replace("{name}", name);
				recfilename = recfilename.Replace("{year}", startTimeYear);
				recfilename = recfilename.Replace("{month}", startTimeMonth);
				recfilename = recfilename.Replace("{day}", startTimeDay);
				recfilename = recfilename.Replace("{hour}", startTimeHour);
				recfilename = recfilename.Replace("{minute}", startTimeMinute);
				recfilename = recfilename.Replace("{second}", startTimeSecond);
				// Cleaning is applied to the whole format, so separators in the title or in the
				// format itself are turned into '-'. {index} is left in place for AssignIndex to
				// fill.
				return GetSafeString(recfilename)  + _fileextension;
			}
			catch
			{
				return "recorded_show" + _fileextension;
			}

		}

		public string RecordingFilenameFormat
		{
			get
			{
				object value = null;
				// A key under the current user takes precedence over the local machine key. The
				// machine key is read only when the user key is missing.
				RegistryKey Key = Registry.CurrentUser.OpenSubKey("Software\\Elreno Systems\\MediaCenter");
				if (Key == null)
				{
					Key = Registry.LocalMachine.OpenSubKey("Software\\Elreno Systems\\MediaCenter");
				}
				if (Key != null)
				{
					value = Key.GetValue("Capture.FilenameFormat");
					Key.Close();
				}
				if (value != null)
				{
					return value.ToString();
				}
				else
				{
					return "{name} {year}-{month}-{day} {hour}-{minute}-{second}h{index}";
				}
			}
		}

		public string GetNewRecordingFile()
		{
			try
			{
				return GetCapturePath() + GetFileName();				
			}
			catch
			{
				return "C:\\recorded_show" + _fileextension;
			}
		}

		public string GetSafeString(string str)
		{
			// InvalidPathChars does not cover every character that is invalid in a file name, so
			// ':', '/', '\\', '*' and '?' are replaced separately.
			char[] c = System.IO.Path.InvalidPathChars;
			for (int i = 0; i < c.Length; i++)
			{
				str = str.Replace(c[i], '-');
			}
			// If windows actually allowed : in the path, then we wouldn't need
			// the following line.
			str = str.Replace(":", "-");
			str = str.Replace("/", "-");
			str = str.Replace("\\", "-");
			str = str.Replace("*", "-");
			str = str.Replace("?", "-");
			return str;
		}

		private string _mediaTypeName;
		public string MediaTypeName
		{
			get
			{
				return this._mediaTypeName;
			}
			set
			{
				_mediaTypeName = value;
			}
		}

		private BaseMediaItem mediaResult;
		public BaseMediaItem Result
		{
			get
			{
				return this.mediaResult;
			}
		}

		MediaItemType mediaType = MediaItemType.Video;

		public void CreateResult()
		{
			this.CreateResult(mediaType);
		}

		/// <summary>
		/// Registers the file in the media library as in progress before recording starts. Any
		/// failure leaves Result null and is only traced.
		/// </summary>
		public void CreateResult(MediaItemType mediaType)
		{

			try
			{
				mediaResult = new BaseMediaItem();
				mediaResult.MediaType = mediaType;
				mediaResult.StoragePath = RecordingFileName;

				if (recordingTask != null && recordingTask.Title != null && recordingTask.Title.Length > 0)
				{
					mediaResult.Title = recordingTask.Title;
				}
				else
				{
					mediaResult.Title = Path.GetFileNameWithoutExtension(RecordingFileName);
				}
				mediaResult.SourceType = "TV";

				if (recordingTask != null)
				{
					mediaResult.SourceSubtype = recordingTask.Channel.Name;
					mediaResult.Description = recordingTask.ShortDescription;
				}
				mediaResult.RecordingDate = this.startTime;
				mediaResult.CreationDate = this.startTime;
				mediaResult.StorageInProgress = true;
				mediaResult.Create();
				mediaResult.Commit();
			}
			catch
			{
				mediaResult = null;
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Creating Media Database entry failed");
			}
		}

		public void AdjustResult()
		{

			try
			{

				// Marks the entry as finished. Numbered companion files such as Name(1).mpg are
				// then imported as entries of their own.
				mediaResult = ImportResult(mediaResult, RecordingFileName);
			}
			catch
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Adjusting Media Database entry failed");
				mediaResult = null;
			}

			try
			{
				string baseName = Path.GetDirectoryName(RecordingFileName) + "\\" + Path.GetFileNameWithoutExtension(RecordingFileName);
				string ex = Path.GetExtension(RecordingFileName);

				// Check if there are any more files with the same basename (Result(1).mpg, Result(2).mpg)
				bool doIt = true;
				int i = 1;

				// Numbered files are imported from (1) upward and the search stops at the first
				// number that has no file.
				while (doIt)
				{
					string newFilename = baseName + "(" + i + ")" + ex;
					if (File.Exists(newFilename))
					{
						ImportResult(null, newFilename);
						i++;
					}
					else
					{
						doIt = false;
					}
				}
			}
			catch
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Adjusting Media Database entry failed");
				mediaResult = null;
			}
		}

		public void WriteMetaDataFile()
		{
			if (recordingTask == null) return;

			try
			{
				// The .xml file sits next to the recording and has the same base name.
				string basefilename = Path.GetDirectoryName(RecordingFileName) + "\\" + Path.GetFileNameWithoutExtension(RecordingFileName);
				string metafilename = basefilename + ".xml";

				StreamWriter w = new StreamWriter(metafilename);
				if (w != null)
				{
					w.Write("<Title>");
					if (recordingTask.Title != null && recordingTask.Title.Length > 0)
					{
						w.Write(recordingTask.Title);
					}
					else
					{
						w.Write(Path.GetFileNameWithoutExtension(metafilename));
					}
					w.WriteLine("</Title>");
					if (recordingTask.EPGEntry != null)
					{
						if (recordingTask.EPGEntry.ShortDescription != null)
						{
							w.Write("<ShortDescription>");
							w.Write(recordingTask.EPGEntry.ShortDescription);
							w.WriteLine("</ShortDescription>");
						}
						if (recordingTask.EPGEntry.ExtendedDescription != null)
						{
							w.Write("<ExtendedDescription>");
							w.Write(recordingTask.EPGEntry.ExtendedDescription);
							w.WriteLine("</ExtendedDescription>");
						}
					}
					else if (recordingTask.ShortDescription != null)
					{
						w.Write("<ShortDescription>");
						w.Write(recordingTask.ShortDescription);
						w.WriteLine("</ShortDescription>");
					}
					w.Write("<StoragePath>");
					w.Write(RecordingFileName);
					w.WriteLine("</StoragePath>");
					w.Write("<RecordingDate>");
					w.Write(this.startTime.ToString());
					w.WriteLine("</RecordingDate>");
					w.Write("<Channel>");
					w.Write(recordingTask.Channel.Name);
					w.WriteLine("</Channel>");
					w.Write("<ChannelID>");
					w.Write(ObjectIDManager.Instance.OIDToString(recordingTask.Channel.ObjectID));
					w.WriteLine("</ChannelID>");
					w.Close();
				}
			}
			catch (Exception e)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
			}
		}

		public BaseMediaItem ImportResult(BaseMediaItem mediaResult, string filename)
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Start import into PMS of file " + filename);
			try
			{
				if (mediaResult == null)
				{
					mediaResult = new BaseMediaItem();
					mediaResult.MediaType = MediaItemType.Video;
					mediaResult.Create();
					if (recordingTask != null && recordingTask.Title != null && recordingTask.Title.Length > 0)
					{
						mediaResult.Title = recordingTask.Title;
					}
					else
					{
						mediaResult.Title = Path.GetFileNameWithoutExtension(filename);
					}
					mediaResult.StoragePath = filename;
					mediaResult.SourceType = "TV";
					if (recordingTask != null)
					{
						mediaResult.SourceSubtype = recordingTask.Channel.Name;
						mediaResult.Description = recordingTask.ShortDescription;
					}
					mediaResult.RecordingDate = this.startTime;
				}
				// Setting UpdateFromFile asks the library to read its details from the file. An
				// entry left with an empty title afterwards counts as failed and is deleted.
				mediaResult.StorageInProgress = false;
				mediaResult.UpdateFromFile = true;
				mediaResult.Commit();

				if (mediaResult.Title == null || mediaResult.Title == "")
				{
					mediaResult.Delete();
					mediaResult.Commit();
					PTrace.D2(PTraceConfig.DefaultTraceModule, "update from failed");
					return null;
				}

				PTrace.D2(PTraceConfig.DefaultTraceModule, "import done");
				return mediaResult;
			}
			catch
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "import failed");
				return null;
			}
		}

		public bool UpdateResultOnce()
		{
			// Each call makes one refresh attempt, and only until one attempt succeeds or 180
			// attempts have been made. Every path returns true.
			if (mediaResult != null && _updateResultOnce && _updateTryCount < 180)
			{
				try
				{
					_updateTryCount++;
					mediaResult.UpdateFromFile = true;
					mediaResult.Commit();
					PTrace.D2("PMC.Base.Record", "RecorderHelper.UpdateResultOnce succeeded !!!");
					_updateResultOnce = false;
				}
				catch
				{
					return true;
				}
			}
			return true;
		}
	}
}

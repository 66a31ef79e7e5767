/*
 * Schedules recording tasks and supports one recording run. Static methods build record tasks from
 * an EPG entry or from a channel and times, check them with the conflict detector and persist
 * them, refresh a task from the EPG, and pick recorder and device-destination plugin components
 * that accept a given object. Each instance serves one recording: it resolves and caches the
 * output path, prepares the file, checks disk space, and creates and later finalizes the media
 * database entry. RecordingFileName is resolved on first use and then drives PrepareRecordingFile,
 * CheckDiskspace, CreateResult and AdjustResult.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Win32;

using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.EPG;
using BraviVia.OOF;

namespace BraviVia.PMC.Plugins.Record
{
	/// <summary>
	/// Summary description for RecorderHelper.
	/// </summary>
	public class RecorderHelper
	{
		// PrimeCenter 1.2 Show/Record Integration
		public static void SyncFromEPG(SchedulerRecordTask task)
		{
			// Copies title and descriptions from the EPG entry airing shortly after the task start
			// into the task, and with SyncTimeFromEPG also its start and duration. It returns
			// without change for a null task, a task not flagged for sync, a linked entry that has
			// not ended yet (UTC), or a task without channel.
			if (task == null)
				return;
			if (!task.SyncFromEPG)
				return;
			if (task.EPGEntry != null)
			{
				// if entry is not finished yet, don't sync
				if (task.EPGEntry.EndTime > DateTime.Now.ToUniversalTime())
				{
					return;
 				}
			}
			if (task.Channel == null)
				return;
			// NextRunTime is preferred; DateTime.MinValue marks it as unset, so StartTime is used
			// instead.
			DateTime taskStartTime = task.NextRunTime;
			if (taskStartTime == DateTime.MinValue)
			{
				taskStartTime = task.StartTime;
			}
			// grab the first part of the task
			long secondsSpan = ((long) (task.Duration.TotalSeconds/2));
			// The probe point is half the duration, capped at 120 seconds, e.g. a 60-minute task
			// probes at start + 120 s and a 3-minute task at start + 90 s.
			if (secondsSpan > 120)
				secondsSpan = 120;
			
			EPGEntry candidate = EPGEntryHelper.GetEPGEntry(task.Channel, taskStartTime.AddSeconds((double) secondsSpan));
			// Reference comparison: the same entry object means there is nothing to update.
			if (candidate == task.EPGEntry)
				return;
			if (candidate != null)
			{
				task.EPGEntry = candidate;
				task.Title = candidate.Title;
				task.ShortDescription = candidate.ShortDescription;
				task.LongDescription = candidate.ExtendedDescription;
				if (task.SyncTimeFromEPG)
				{
					// Keeps the task's own calendar date and takes only the entry's time of day,
					// e.g. a task on day D and an entry at 20:15 give D at 20:15.
					task.StartTime = new DateTime(taskStartTime.Date.Ticks + candidate.StartTime.TimeOfDay.Ticks);
					// TimeSpan.MinValue marks an unknown duration, in which case the old duration
					// stays.
					if (candidate.Duration != TimeSpan.MinValue)
						task.Duration = candidate.Duration;
					// Only a one-shot task with no pending next run is switched, and only while it
					// still ends in the future.
					if (task.Type == SchedulerTaskType.Once && task.NextRunTime == DateTime.MinValue)
					{
						// if task is still in the past, don't switch to waiting
						if (task.EndTime > DateTime.Now.ToUniversalTime())
							task.Type = SchedulerTaskType.LookingForCandidate;
					}
				}
				// Commit runs only when a candidate was found, so all copied fields are persisted
				// together.
				task.Commit();
			}
		}

		/// <summary>
		/// Uses Auto quality with both the conflict check and persistence enabled.
		/// </summary>
		public static SchedulerRecordTask CreateRecordTask(EPGEntry entry)
		{
			return CreateRecordTask(entry, RecordingQuality.Auto, /* checkConflicts */ true, /* create */ true);
		}

		public static SchedulerRecordTask CreateRecordTask(EPGEntry entry, RecordingQuality quality)
		{
			return CreateRecordTask(entry, quality, /* checkConflicts */ true, /* create */ true);
		}

		/// <summary>
		/// Returns null for a null entry or an entry without channel. The core factory is called
		/// with createTask false so that title, descriptions and sync flags are set before Create
		/// and Commit; its conflict check still runs and a TaskConflictException propagates to the
		/// caller.
		/// </summary>
		public static SchedulerRecordTask CreateRecordTask(EPGEntry entry, RecordingQuality quality, bool checkConflicts, bool create)
		{
			if (entry == null)
			{
				return null;
			}
			if (entry.Channel == null)
			{
				return null;
			}
			SchedulerRecordTask recordTask = CreateRecordTask(
				entry.Channel, entry.StartTime, entry.Duration, 
				SchedulerTaskType.Once, quality, checkConflicts, false);
			if (recordTask != null)
			{
				recordTask.Title = entry.Title;
				recordTask.Type = SchedulerTaskType.Once;
				recordTask.ShortDescription = entry.ShortDescription;
				recordTask.LongDescription = entry.ExtendedDescription;
				recordTask.SyncFromEPG = true;
				recordTask.SyncTimeFromEPG = true;
				// Local start minus one minute is compared with local now, so a show starting
				// within the next minute or already running is marked LookingForCandidate, e.g. a
				// start of 20:00:30 checked at 20:00:00 gives 19:59:30, which is earlier.
				if (recordTask.StartTime.ToLocalTime().Ticks - TimeSpan.FromMinutes(1).Ticks < DateTime.Now.Ticks)
				{
					recordTask.Type = SchedulerTaskType.LookingForCandidate;
				}
			
				// With create false the caller receives an unsaved task and must call Create and
				// Commit itself.
				if (create)
				{
					recordTask.Create();
					recordTask.Commit();
					Log.WriteLine("C:\\\\recorder.txt", "RecorderProcess.global: task commited at " + DateTime.Now.ToString());
				}
			}
			return recordTask;
		}
	
		public static SchedulerRecordTask CreateRecordTask(Channel channel, DateTime startTime, TimeSpan duration)
		{
			return CreateRecordTask(channel, startTime, duration, SchedulerTaskType.Once, RecordingQuality.Auto);
		}

		public static SchedulerRecordTask CreateRecordTask(Channel channel, DateTime startTime, TimeSpan duration,
			SchedulerTaskType type, RecordingQuality quality)
		{
			return CreateRecordTask(channel, startTime, duration, type, quality, true, true);
		}

		/// <summary>
		/// A null channel throws; a missing persistence manager or an object of the wrong type is
		/// logged and throws. The start time goes into both StartTime and NextRunTime. The conflict
		/// check runs before Create, so a rejected task is not persisted.
		/// </summary>
		public static SchedulerRecordTask CreateRecordTask(Channel channel, DateTime startTime, TimeSpan duration,
			SchedulerTaskType type, RecordingQuality quality, bool checkConflicts, bool createTask)
		{
			if (channel == null)
			{
				throw new Exception("invalid argument. channel must not be null");
			}
			
			IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof (SchedulerRecordTask));
			if (pm == null)
			{
				Log.WriteLine("C:\\\\recorder.txt", "RecorderProcess.global: Cannot get persistence manager for " + typeof (SchedulerRecordTask).FullName);
				throw new Exception("cannot get persistence manager");
			}
			SchedulerRecordTask recordTask = pm.CreateObject() as SchedulerRecordTask;
			if ( recordTask == null)
			{
				Log.WriteLine("C:\\\\recorder.txt", "RecorderProcess.global: Cannot create object of type " + typeof(SchedulerRecordTask).FullName);
				throw new Exception("cannot create record task");
			}
			
			recordTask.Channel = channel;
			// new DateTime(ticks) keeps the ticks but sets Kind to Unspecified.
			recordTask.StartTime = new DateTime(startTime.Ticks);
			recordTask.NextRunTime = new DateTime(startTime.Ticks);
			recordTask.Duration = new TimeSpan(duration.Ticks);
			recordTask.Type = type;
			recordTask.Quality = quality;
			Log.WriteLine("C:\\\\recorder.txt", "RecorderProcess.global: NewTask: " + recordTask.Channel.Name + "  start=" + recordTask.StartTime + "   end=" + recordTask.EndTime);
			if (checkConflicts)
			{
				CheckTaskConflicts(recordTask);
			}
			if (createTask)
			{
				recordTask.Create();
				recordTask.Commit();
				Log.WriteLine("C:\\\\recorder.txt", "RecorderProcess.global: task commited at " + DateTime.Now.ToString());
			}
			return recordTask;
		}

		/// <summary>
		/// Throws TaskConflictException carrying the task and every reported conflict when the
		/// detector returns any; otherwise it returns normally. Record tasks differ only in the log
		/// line, which adds the channel name.
		/// </summary>
		public static void CheckTaskConflicts(SchedulerRecordTask recordTask)
		{
			ICollection conflicts = ConflictDetector.CreateConflictDetector().GetConflicts(recordTask);
			if (conflicts != null && conflicts.Count > 0)
			{
				Log.WriteLine("C:\\\\recorder.txt", 
					"RecorderProcess.global: Conflict Detected");
				foreach (AbstractSchedulerTask t in conflicts)
				{
					if (t is SchedulerRecordTask)
					{
						Log.WriteLine("C:\\\\recorder.txt", "RecorderProcess.global: Task: " + (t as SchedulerRecordTask).Channel.Name + "  start=" + t.StartTime + "   end=" + t.EndTime);
					}
					else
					{
						Log.WriteLine("C:\\\\recorder.txt", "RecorderProcess.global: Task: start=" +t.StartTime + "   end=" + t.EndTime);
					}
				}
				Log.WriteLine("C:\\\\recorder.txt", "RecorderProcess.global: task rejected -> conflict handling should take place here, for example by letting the user decide to remove a task!");
				throw new TaskConflictException(recordTask, conflicts);
			}
		}
		#region static methods to get recorders and devices

		/// <summary>
		/// Filled from the plugin manager on first access and cached for the process; the getter
		/// never returns null and the list is not reset afterwards.
		/// </summary>
		private static ArrayList _recorders = null;
		private static ArrayList Recorders
		{
			get
			{
				if (_recorders == null)
				{
					_recorders = PluginManager.Instance.FindComponents(typeof(Record.IRecorder));
					if (_recorders == null)
						_recorders = new ArrayList();
				}
				return _recorders;
			}
		}

		/// <summary>
		/// Prefers the first idle recorder that accepts obj, then the first accepting busy one. It
		/// returns null for a null obj, or when none accepts, after logging every known recorder.
		/// </summary>
		public static IRecorder GetRecorder(object obj)
		{
			if (obj == null)
				return null;

			// first: try to find a free recorder
			IRecorder tmp = GetRecorder(obj, false);
			if (tmp != null)
				return tmp;
			
			// second: try to find a busy recorder
			tmp = GetRecorder(obj, true);
			if (tmp != null)
				return tmp;
			ArrayList recorders = Recorders;
			if (recorders.Count == 0) 
			{
				Log.WriteLine("C:\\recorder.txt", "No Recorder Components available");
			} 
			else 
			{
				Log.WriteLine("C:\\recorder.txt", "Recorders available");
				foreach (object d in recorders)
				{
					string s = "unnamed";
					try
					{
						// A failed Name lookup is ignored and the label stays "unnamed".
						s = PropertyHelper.GetValue(d, "Name").ToString();
					}
					catch 
					{
					}
					Log.WriteLine("C:\\recorder.txt", d.GetType().FullName + " (" + s+ ")");
				}
			}
			return null;
		}

		/// <summary>
		/// The order of Recorders decides the winner: the first component that passes both filters
		/// is returned. obj must not be null here, because it is logged through ToString.
		/// </summary>
		public static IRecorder GetRecorder(object obj, bool acceptBusyRecorders)
		{
			Log.WriteLine("C:\\recorder.txt", "GetRecorder(" + obj.ToString() + ")");

			ArrayList availabeRecorders = new ArrayList();
			
			foreach (IRecorder d in Recorders)
			{
				if (!acceptBusyRecorders && d.IsRecording())
					continue;

				if (!d.CanAcceptForRecording(obj))
					continue;
				availabeRecorders.Add(d);
			}

			if (availabeRecorders.Count == 0)
				return null;

			return availabeRecorders[0] as IRecorder;
		}

		/// <summary>
		/// Unlike GetRecorder, busy recorders are included; the result is empty, not null, when
		/// none accepts.
		/// </summary>
		public static ICollection GetRecorders(object obj)
		{
			ArrayList availabeRecorders = new ArrayList();
			
			foreach (IRecorder d in Recorders)
			{
				if (!d.CanAcceptForRecording(obj))
					continue;
				availabeRecorders.Add(d);
			}

			return availabeRecorders;
		}

		/// <summary>
		/// Stops at the first recorder that accepts obj, whether or not it is busy.
		/// </summary>
		public static bool HasRecorders(object obj)
		{
			foreach (IRecorder d in Recorders)
			{
				if (d.CanAcceptForRecording(obj))
					return true;
				
			}

			return false;
		}

		/// <summary>
		/// Cached the same way as Recorders.
		/// </summary>
		private static ArrayList _recordingDeviceDestinations=null;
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

		/// <summary>
		/// Returns, in plugin order, the destinations that at least one accepting recorder can use
		/// for obj. It returns null instead of an empty list when there are no destinations, no
		/// accepting recorders or no match.
		/// </summary>
		public static ArrayList GetRecordingDeviceDestinations(object obj)
		{
			if (RecordingDeviceDestinations.Count == 0)
				return null;
			
			ICollection recs = RecorderHelper.GetRecorders(obj);
			if (recs == null || recs.Count == 0)
				return null;
			
			ArrayList allDevs = new ArrayList();


			foreach (IRecordingDeviceDestination d in RecordingDeviceDestinations)
			{
				foreach (IRecorder recorder in recs)
				{
					if (recorder.CanAcceptDeviceDestination(d, obj))
					{
						allDevs.Add(d);
						// The break keeps a destination from being added once per matching
						// recorder.
						break;
					}
				}
			}
			
			if (allDevs.Count == 0)
				return null;

			return allDevs;
		}
    #endregion

		// ***********************************
		// the helper interface used by recorders
		// ***********************************


		public RecorderHelper(SchedulerRecordTask recordingTask, DateTime startTime)
		{
			// Defaults to movie and .mpg. A task with a channel takes the channel's media type,
			// whose name also becomes the capture subfolder, and audio channels switch to .mpa.
			this.recordingTask = recordingTask;
			this.startTime = startTime;
			this.mediaType = MediaItemType.Movie;
			this._fileextension = ".mpg";
			if (recordingTask != null)
			{
				if (recordingTask.Channel != null)
				{
					this.mediaType = recordingTask.Channel.MediaType;
					this.MediaTypeName = recordingTask.Channel.MediaType.ToString();
					if (this.mediaType == MediaItemType.Audio)
					{
						this._fileextension = ".mpa";
					}
				}
			}
		}

		/// <summary>
		/// Without a task, name is used only for the file name; MediaTypeName stays null, so no
		/// media subfolder is added.
		/// </summary>
		public RecorderHelper(string name, DateTime startTime)
		{
			this._fileextension = ".mpg";
			this.mediaType = MediaItemType.Movie;
			this.recordingName = name;
			this.startTime = startTime;
		}


		// open a recording file
		public void PrepareRecordingFile()
		{
			// Reading RecordingFileName resolves and caches the path and may commit the task. An
			// existing file is deleted, and any delete failure is reported as a locked file; then
			// an empty file is created at the final path.
			Log.WriteLine("C:\\\\recorder.txt", "output going in file named:" + RecordingFileName);
			// first delete ... then reopen 
			if (File.Exists(RecordingFileName))
			{
				try
				{
					Log.WriteLine("C:\\\\recorder.txt", "delete existing recording file:" + RecordingFileName);
					File.Delete(RecordingFileName);
				}
				catch
				{
					throw new Exception("Recording file is locked");
				}
			}
			try
			{
				using (FileStream s = File.Create(RecordingFileName))
				{
					s?.Close();
				}
			} 
			catch (Exception e)
			{
				throw (e);
			}
		}

		public void CleanupRecordingFiles()
		{
			try 
			{
				// Derives the sidecar .pmf name by replacing the extension text and deletes that
				// file; failures are only logged.
				string PMFFilename = this.RecordingFileName;
				PMFFilename = PMFFilename.Replace(".mpg", ".pmf");
				PMFFilename = PMFFilename.Replace(".mpa", ".pmf");
				
				if (File.Exists(PMFFilename))
				{
					File.Delete(PMFFilename);
				}
			}
			catch (Exception e)
			{
				Log.WriteLine("C:\\\\recorder.txt", "Cleanup failed: " + e.Message);
			}
		}
	
		/// <summary>
		/// initial resets the estimate to its default. By C# precedence the test is (not initial
		/// and free &lt; estimate + reserve) or free &lt; reserve, so an initial check needs only
		/// the reserve, e.g. 60 GB free against a 50 GB reserve passes, while later checks also
		/// need room for the estimate.
		/// </summary>
		public void CheckDiskspace(bool initial)
		{
			if (initial)
				this._estimatedFileSize = 0;
			ulong fileSize = EstimatedFileSize;
			ulong keepFree = KeepFreeDiskspace;
			ulong freeSpace = DiskspaceWatcher.GetDiskFreeSpace(Path.GetPathRoot(RecordingFileName));
			ulong diskSize = DiskspaceWatcher.GetDiskSize(Path.GetPathRoot(RecordingFileName));
			Log.WriteLine("C:\\\\recorder.txt", "Diskspacecheck: " + fileSize + "," + keepFree + "," + freeSpace + "," + diskSize);
			if (!initial && freeSpace < fileSize + keepFree || freeSpace < keepFree)
				throw new Exception("no diskspace");
		}

		/// <summary>
		/// Zero means unset, so the first read yields 104857600 bytes (1024 * 1024 * 100).
		/// </summary>
		public ulong EstimatedFileSize
		{
			get
			{
				if (_estimatedFileSize == 0)
				{
					_estimatedFileSize = 1024 * 1024 * 100;
				}
				return _estimatedFileSize;
			}
		}
		
		/// <summary>
		/// Starts at a tenth of the recording disk, e.g. 50 GB on a 500 GB disk, then is replaced
		/// by the Capture.KeepFree setting read as megabytes; a missing or unparsable setting keeps
		/// the tenth. A result of 0 is recomputed on each read.
		/// </summary>
		public ulong KeepFreeDiskspace
		{
			get
			{
				if (_keepfree == 0)
				{
					_keepfree = DiskspaceWatcher.GetDiskSize(Path.GetPathRoot(RecordingFileName)) / 10;
					try
					{
						_keepfree = (ulong) (1024 * 1024 * ulong.Parse(PMCSettingsManager.PmcSettingsManager.GetInstance().GetProperty("Capture.KeepFree").ToString()));
					} 
					catch{}
				}
				return _keepfree;
			}
		}


		/// <summary>
		/// With a task, an empty name gets a generated path, a relative name is placed under the
		/// capture folder, and a rooted name has its file part sanitized and its folder created.
		/// Each branch stores the path in RecordingFileNameLastUsed and commits the task. Without a
		/// task a new path is generated. AssignIndex then avoids clashing with existing files.
		/// </summary>
		public string RecordingFileName
		{
			get
			{
				if (_recordingFileName == null)
				{
					
					if (recordingTask != null)
					{
						if (recordingTask.RecordingFileName == null || recordingTask.RecordingFileName == "")
						{
							recordingTask.RecordingFileNameLastUsed = GetNewRecordingFile();
							recordingTask.Commit();
						}
						else
							if (!Path.IsPathRooted(recordingTask.RecordingFileName))
						{
							string capturePath = GetCapturePath();
							if (!Directory.Exists(capturePath))
								Directory.CreateDirectory(capturePath);
							recordingTask.RecordingFileNameLastUsed = capturePath + "\\" + recordingTask.RecordingFileName;
							recordingTask.Commit();
						}
						else
						{
							// Only the file part is sanitized, because GetSafeString would also
							// replace the colon and backslashes of the folder.
							string fileName = GetSafeString(Path.GetFileName(recordingTask.RecordingFileName));
							string dirName = Path.GetDirectoryName(recordingTask.RecordingFileName);
							if (!Directory.Exists(dirName))
								Directory.CreateDirectory(dirName);
							recordingTask.RecordingFileNameLastUsed = dirName + "\\" + fileName;
							recordingTask.Commit();
						}

						_recordingFileName = recordingTask.RecordingFileNameLastUsed;
					}
					else
					{
						_recordingFileName = GetNewRecordingFile();
					}
					_recordingFileName = AssignIndex(_recordingFileName);
				}
				
				return _recordingFileName;
			}
		}

		/// <summary>
		/// Strips the {index} token and an empty "()" pair and uses that name if no such file
		/// exists. Otherwise an index goes before the last dot when the token is absent, and 001 to
		/// 999 are tried, e.g. an existing Show.mpg gives Show(001).mpg; if all of them exist, the
		/// token becomes "override".
		/// </summary>
		string AssignIndex(string str)
		{
			string plainStr = str.Replace("{index}","").Replace("()","");
			if ( !File.Exists(plainStr))
			{
				return plainStr;
			}
			if (str.IndexOf("{index}") == -1)
			{
				int lastPoint = str.LastIndexOf(".");
				str= str.Insert(lastPoint, "({index})");
			}
			for (int i = 1; i < 1000; i++)
			{
				string newStr = str.Replace("{index}", i.ToString("000"));
				if (!File.Exists(newStr))
				{
					return newStr;
				}
			}
			return str.Replace("{index}", "override");
		}
		
		/// <summary>
		/// Starts with Capture under My Documents, takes the Capture.Path value from the current
		/// user's registry key if present, falls back when that is empty, and appends MediaTypeName
		/// as a subfolder. The folder is created and returned with a trailing backslash, so a file
		/// name can be appended directly.
		/// </summary>
		public string GetCapturePath()
		{
			string ret = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Capture");
			
			// overwrite with registry path:
			
			RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Elreno Systems\\MediaCenter");
			if (key != null)
			{
				object p = key.GetValue("Capture.Path");
				key.Close();
				if (p != null)
				{
					ret = p.ToString();
				}
			}
			
			if (ret == null || ret.Length == 0)
				ret = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Capture");
		
			// extend path with subdir in dependence on media type
			
			if (MediaTypeName != null && MediaTypeName != string.Empty)
			{
				ret = Path.Combine(ret, MediaTypeName);
			}

			if (!Directory.Exists(ret))
				Directory.CreateDirectory(ret);
			
			if (!ret.EndsWith("\\"))
				ret += "\\";
			return ret;
		}

		/// <summary>
		/// Fills the placeholders of RecordingFilenameFormat from the task and startTime, sanitizes
		/// the result and adds the extension. {name} is the title, or the channel when the title is
		/// empty; {index} is left for AssignIndex. recordingName is used only when title and
		/// channel are both empty strings. Any exception, such as a task without channel, gives
		/// recorded_show plus the extension.
		/// </summary>
		public string GetFileName()
		{
			try
			{
				// generate filename
				string meYear = startTime.Year.ToString("0000");
				string meMonth = startTime.Month.ToString("00");
				string meDay = startTime.Day.ToString("00");
				string meHour = startTime.Hour.ToString("00");
				string meMinute = startTime.Minute.ToString("00");
				string meSecond = startTime.Second.ToString("00");
				string title = "";
				string channel = "";
				if (recordingTask != null)
				{
					title = recordingTask.Title;
					channel = recordingTask.Channel.Name;
				}
		
				if (title == "" && channel == "" && recordingName != null)
				{
					title = recordingName;
				}

				string name = (title != null && title.Length > 0)? title : channel;
				
				// filename format may be overloaded in registry
				
				string format = RecordingFilenameFormat;
				format = format.Replace("{channel}", channel);
				format = format.Replace("{title}", title);
				format = format.Replace("{name}", name);
				format = format.Replace("{year}", meYear);
				format = format.Replace("{month}", meMonth);
				format = format.Replace("{day}", meDay);
				format = format.Replace("{hour}", meHour);
				format = format.Replace("{minute}", meMinute);
				format = format.Replace("{second}", meSecond);

				string ret = GetSafeString(format) + _fileextension;
				return ret;

			}
			catch 
			{
				return "recorded_show" + _fileextension;
			}

		}

		/// <summary>
		/// Read on every access. The local-machine key is tried only when the current user key is
		/// missing. With the default, a start at 20:05:09 ends in "20-05-09h{index}".
		/// </summary>
		public string RecordingFilenameFormat
		{
			get
			{
				object pathObject = null;
				RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Elreno Systems\\MediaCenter");
				if (key == null)
				{
					key = Registry.LocalMachine.OpenSubKey("Software\\Elreno Systems\\MediaCenter");
				}
				if (key != null)
				{
					pathObject = key.GetValue("Capture.FilenameFormat");
					key.Close();
				}
				if (pathObject != null)
				{
					return pathObject.ToString();
				}
				return "{name} {year}-{month}-{day} {hour}-{minute}-{second}h{index}";
			}
		}

		/// <summary>
		/// Any failure while building the path falls back to a file in the root of drive C.
		/// </summary>
		public string GetNewRecordingFile()
		{
			try
			{
				// generate filename
				return GetCapturePath() + GetFileName();
			}
			catch {}
			// ...and finally take a default...
			return "C:\\recorded_show" + _fileextension;
		}

		/// <summary>
		/// Replaces the platform's invalid path characters and the colon, both slashes, the
		/// asterisk and the question mark with '-'. The result can serve as a file name but no
		/// longer as a full path.
		/// </summary>
		public string GetSafeString(string str)
		{
		
			char[] invalidchars = Path.InvalidPathChars;
			foreach (char invalidchar in invalidchars)
			{
				str = str.Replace(invalidchar, '-');
			}

			str = str.Replace(":", "-");
			str = str.Replace("/", "-");
			str = str.Replace("\\", "-");
			str = str.Replace("*", "-");
			str = str.Replace("?", "-");
			
			return str;
		}

		public string MediaTypeName
		{
			get
			{
				return _mediaTypeName;
			}
			set
			{
				_mediaTypeName = value;
			}
		}
		public BaseMediaItem Result
		{
			get
			{
				return mediaResult;
			}
		}

		/// <summary>
		/// Uses the media type chosen in the constructor.
		/// </summary>
		public void CreateResult()
		{
			CreateResult(mediaType);
		}

		/// <summary>
		/// Creates and commits a media database item for the file being recorded, marked
		/// StorageInProgress. The title falls back to the file name. Any failure is logged and
		/// leaves Result null.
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
				mediaResult.RecordingDate = startTime;
				mediaResult.CreationDate = startTime;
			
				mediaResult.StorageInProgress = true;
				mediaResult.Create();
				mediaResult.Commit();
            }
            catch
			{
				mediaResult = null;
                Log.WriteLine("C:\\\\recorder.txt", "Creating Media Database entry failed");
			}
		}

        /// <summary>
        /// Finalizes Result through ImportResult, then imports sibling files with a (1), (2), …
        /// suffix up to the first missing number; those items are not kept in Result. A failure in
        /// either step clears Result.
        /// </summary>
        public void AdjustResult()
        {
            // NEW: update the media database entry
            try
            {
                this.mediaResult = ImportResult(this.mediaResult, this.RecordingFileName);
            }
            catch
            {
                Log.WriteLine("C:\\\\recorder.txt", "Adjusting Media Database entry failed");
                mediaResult = null;
            }

            // NEW: if multiple captures for one task file index is encoded
            //      also create media database entries for those files
            try
            {
                String name = Path.GetDirectoryName(RecordingFileName) + "\\" + Path.GetFileNameWithoutExtension(RecordingFileName);
                String ext = Path.GetExtension(RecordingFileName);

                bool loop = true;
                int index = 1;
                while (loop)
                {
                    String file = name + "(" + index + ")" + ext;
                    if (File.Exists(file))
                    {
                        ImportResult(null, file);
                        index++;
                    }
                    else
                    {
                        loop = false;
                    }
                }
            }
            catch
            {
                Log.WriteLine("C:\\\\recorder.txt", "Adjusting Media Database entry failed");
                mediaResult = null;
            }
        }

		
        // [PMC-1432] 
        public BaseMediaItem ImportResult(BaseMediaItem mediaResult, String filename)
        {
            // A null item is replaced by a new movie item for filename, using the task's title,
            // channel and description. The item is marked finished and flagged UpdateFromFile
            // before Commit. If its title is empty after that commit, it is deleted and null is
            // returned. Any exception also returns null.
            Log.WriteLine("C:\\\\recorder.txt", "Start import into PMS of file " + filename);
            try
            {
                if (mediaResult == null)
                {
                    mediaResult = new BaseMediaItem();
                    mediaResult.MediaType = MediaItemType.Movie;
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
                    mediaResult.RecordingDate = startTime;
                }
                mediaResult.StorageInProgress = false;
                mediaResult.UpdateFromFile = true;
                mediaResult.Commit();
                if (mediaResult.Title == null || mediaResult.Title == "")
                {
                    mediaResult.Delete();
                    mediaResult.Commit();
                    Log.WriteLine("C:\\\\recorder.txt", "update from failed");

                    return null;
                }
                Log.WriteLine("C:\\\\recorder.txt", "import done");

                return mediaResult;
            }
            catch
            {
                Log.WriteLine("C:\\\\recorder.txt", "import failed");
                return null;
            }
        }

		/// <summary>
		/// Cleared only after a successful commit, so a failed update is tried again on the next
		/// call.
		/// </summary>
		bool _updateResultOnce = true;
		/// <summary>
		/// Commits one UpdateFromFile refresh of Result per instance and does nothing while Result
		/// is null.
		/// </summary>
		public bool UpdateResultOnce()
		{
			if (mediaResult != null)
			{
				if (_updateResultOnce)
				{
					try
					{
						mediaResult.UpdateFromFile = true;
						mediaResult.Commit();
						QUASL.PTrace.D2("RecorderHelper.UpdateResultOnce succeeded !!!");
						_updateResultOnce = false;
						return true;
					}
					catch
					{
					}
				}
			}
			return true;
		}

		private string _mediaTypeName = null;
		private string _fileextension;
		private BaseMediaItem mediaResult;
		private MediaItemType mediaType;
	    private BraviVia.PMC.Base.Schedule.SchedulerRecordTask recordingTask;
		private DateTime startTime;
		private string recordingName = null;

		private ulong _estimatedFileSize = 0;
		private ulong _keepfree = 0;
		private string _recordingFileName = null;
	}
}

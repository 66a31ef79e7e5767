/*
 * Wraps one scheduler recording task so callers can read and edit it as plain properties.
 * ReadInternalTask copies the task into local fields: it converts times to local time and removes
 * the recording padding. WriteInternalTask does the reverse, and Save, Abort and conflict checks
 * then call Create, Commit or Delete on the task. A plain locked flag stops ReloadInternalTask,
 * WriteInternalTask and the PropertyChange handler from running inside one another. Two items are
 * equal under == when they wrap the same task object.
 */
using System;
using System.Collections;

using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Record;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Logging;
using LORRETOR.Typedefs;

namespace LORRETOR.PVR.Facade
{
	/* ******************************************************************** */
	/* *********************** PMCRecordingTaskItem *********************** */
	/* ******************************************************************** */
	public class PMCRecordingTaskItem : IPMCRecordingTaskItem
	{
		// ************************** IPMCTaskItem ************************
		#region IPMCTaskItem

		public PMCRecordingTaskItem()
			: this(CreateSchedulerRecordTask())
		{
			// The chained constructor marks the task as existing, so this line flags it as new
			// again; Save then calls Create before the first Commit.
			newTask = true;
		}

		/// <summary>
		/// Wraps the same task object as aTaskItem and subscribes to its changes, unlike the copy
		/// constructor. A null aName makes DisplayName fall back to the generated name.
		/// </summary>
		public PMCRecordingTaskItem(IFolder aParent, string aName, PMCRecordingTaskItem aTaskItem)
			: this(aTaskItem.internalTask)
		{
			parent = aParent;
			displayName = aName;
		}

		/// <summary>
		/// Re-entrancy flag, not a thread lock. It is set between Lock and Unlock in
		/// ReloadInternalTask, WriteInternalTask and Stop, and while it is set, reload, write and
		/// the change handler all return at once.
		/// </summary>
		private bool locked = false;

		/// <summary>
		/// Shares the source's task object, so the copy is == to it, but does not subscribe to
		/// PropertyChange. StartTime is set before Duration because the Duration setter measures
		/// EndTime from the current StartTime.
		/// </summary>
		public PMCRecordingTaskItem(PMCRecordingTaskItem aTaskItem)
		{
			newTask = aTaskItem.newTask;
			internalTask = aTaskItem.internalTask;
			Channel = aTaskItem.Channel;
			StartTime = aTaskItem.StartTime;
			Duration = aTaskItem.Duration;
			Quality = aTaskItem.Quality;
			Type = aTaskItem.Type;
			Destination = aTaskItem.Destination;
			Format = aTaskItem.Format;
		}

		/// <summary>
		/// Loads every field from aTask and subscribes, so later changes to that task reload the
		/// fields through OnPropertyChanged. A null aTask makes ReadInternalTask throw
		/// InvalidInternalTaskException.
		/// </summary>
		internal PMCRecordingTaskItem(SchedulerRecordTask aTask)
		{
			// Reload from these:
			newTask = false;
			internalTask = aTask;
			ReadInternalTask();

			if (internalTask != null)
			{
				internalTask.PropertyChange += OnPropertyChanged;
			}
		}

		public System.DateTime StartTime
		{
			get { return startTime; }
			set { startTime = value; }
		}

		public System.DateTime EndTime
		{
			get { return endTime; }
			set { endTime = value; }
		}

		/// <summary>
		/// Derived from StartTime and EndTime, so setting it moves only EndTime. With StartTime
		/// 20:00, assigning 90 minutes gives EndTime 21:30.
		/// </summary>
		public System.TimeSpan Duration
		{
			get { return EndTime - StartTime; }
			set { EndTime = StartTime.Add(value); }
		}
		
		public string Title
		{
			get { return title; }
			set { title = value; }
		}
		
		public string Destination
		{
			get { return destination; }
			set { destination = value; }
		}

		public string Format
		{
			get { return format; }
			set { format = value; }
		}

		/// <summary>
		/// The getter builds a new wrapper on every call. The setter reads the channel through a
		/// cast to ChannelItem, so the value must be that concrete type.
		/// </summary>
		public IChannelItem ChannelItem
		{
			get { return new ChannelItem(Channel); }
			set
			{
				if (value != null)
				{
					Channel = (value as ChannelItem).ItemChannel;
				}
				else
				{
					Channel = null;
				}
			}
		}

		public LORRETORScheduledRecordingType Type
		{
			get { return recType; }
			set { recType = value; }
		}

		public LORRETORRecordingQuality Quality
		{
			get { return recQuality; }
			set { recQuality = value; }
		}

		/// <summary>
		/// These three show properties come from the EPG entry cached by GetShow and give an empty
		/// string when no entry is found.
		/// </summary>
		public string ShowTitle
		{
			get
			{
				PMCEpgEntry show = GetShow();
				return (show != null) ? show.Title : string.Empty;
			}
		}

		public string ShowDescription
		{
			get
			{
				PMCEpgEntry show = GetShow();
				return (show != null) ? show.ShortDescription : string.Empty;
			}
		}

		public string ShowExtendedDescription
		{
			get
			{
				PMCEpgEntry show = GetShow();
				return (show != null) ? show.ExtendedDescription : string.Empty;
			}
		}

		public IDeviceId PreferredDevice
		{
			get { return preferredDeviceID; }
			set { preferredDeviceID = value; }
		}
		
		public bool IsRunning
		{
			get { return Status == LORRETORRecordingTaskStatus.Running; }
		}

		/// <summary>
		/// This value is not buffered in a field, and WriteInternalTask does not set it; it goes
		/// straight to the task. It reads false, and writes are dropped, when there is no task.
		/// </summary>
		public bool ShutdownWhenCompleted
		{
			get { return (internalTask != null) ? internalTask.ShutdownOnFinish : false; }
			set { if (internalTask != null) { internalTask.ShutdownOnFinish = value; } }
		}

        /// <summary>
        /// StartTime and EndTime exclude padding; WriteInternalTask widens the stored task window
        /// by StartPadding before and EndPadding after.
        /// </summary>
        public System.TimeSpan StartPadding
		{
			get { return startPadding; }
			set { startPadding = value; }
		}

        public System.TimeSpan EndPadding
		{
			get { return endPadding; }
			set { endPadding = value; }
		}

		public LORRETORRecordingTaskStatus Status
		{
			// Read live from the task when there is one. After Dispose it returns the snapshot
			// last taken by ReadInternalTask.
			get { return (internalTask != null) ? GetPMCStatus(internalTask.Status) : status; }
		}
		
		public void CancelRecording()
		{
			// Passing false deletes the task even when it is recurring; see Abort.
			Abort(false);
		}
		
		/// <summary>
		/// Returns the destination names reported for the current channel and skips entries that
		/// are not IRecordingDeviceDestination. The list is empty when nothing is reported.
		/// </summary>
		public ArrayList GetAvailableRecordingDestinations()
		{
			ArrayList destinations = new ArrayList();
			ICollection all = RecorderHelper.GetRecordingDeviceDestinations(Channel);
			if (all != null)
			{
				foreach (Object destination in all)
				{
					if (destination is IRecordingDeviceDestination)
					{
						destinations.Add((destination as IRecordingDeviceDestination).Name);
					}
				}
			}
			return destinations;
		}

		/// <summary>
		/// Merges the formats of every recorder for the channel into one list without repeated
		/// names. If two recorders both offer a format with the same name, it appears once. The
		/// list is empty when no destination name is set, the name is not found, or there are no
		/// recorders.
		/// </summary>
		public ArrayList GetAvailableRecordingFormats()
		{
			ArrayList formats = new ArrayList();
			if (Destination == null || Destination == string.Empty)
			{
				return formats;
			}
			IRecordingDeviceDestination recDestination = ChannelPlayerFacade.GetDestinationByName(Destination, Channel);
			if (recDestination == null)
			{
				return formats;
			}
			ICollection all = RecorderHelper.GetRecorders(Channel);
			if (all == null)
			{
				return formats;
			}
			foreach (Object o in all)
			{
				IRecordingFormat[] allFormats = recDestination.GetSupportedFormats(o, Channel);
				if (allFormats != null)
				{
					foreach (Object format in allFormats)
					{
						if (format is IRecordingFormat && formats.IndexOf((format as IRecordingFormat).Name) == -1)
						{
							formats.Add((format as IRecordingFormat).Name);
						}
					}
				}
			}
			return formats;
		}

		/// <summary>
		/// Maps each supported quality of the named format. When the format reports an empty array
		/// the list gets Auto, but a null array, a missing destination or a missing format give an
		/// empty list.
		/// </summary>
		public ArrayList GetAvailableQualities(string aFormatName)
		{
			ArrayList quality = new ArrayList();
			IRecordingDeviceDestination destination = ChannelPlayerFacade.GetDestinationByName(Destination, Channel);
			if (destination == null)
			{
				return quality;
			}
			IRecordingFormat recFormat = ChannelPlayerFacade.GetFormatByName(destination, Channel, aFormatName);
			if (recFormat == null)
			{
				return quality;
			}
			RecordingQuality[] recQuality = recFormat.SupportedQualities;
			if (recQuality == null)
			{
				return quality;
			}
			foreach (RecordingQuality q in recQuality)
			{
				quality.Add(GetPMCQuality(q));
			}
			if (quality.Count == 0)
			{
				quality.Add(LORRETORRecordingQuality.Auto);
			}
			return quality;
		}

		/// <summary>
		/// Fetches the stored task again by ObjectID and swaps it in as internalTask, then re-reads
		/// all fields. Returns silently while locked or when the task was never stored (null
		/// ObjectID). If the lookup gives something else, it logs and re-reads from the current
		/// object. Errors are logged with the call stack and rethrown, and the finally block always
		/// clears the lock.
		/// </summary>
		public void ReloadInternalTask()
		{
			if (Locked())
			{
				return;
			}
			Lock();

			try
			{
				if (internalTask == null)
				{
					throw new InvalidInternalTaskException();
				}
				if (internalTask.ObjectID == null) return;
				object obj = Query.GetSingleInstance(internalTask.ObjectID);
				if (obj is SchedulerRecordTask)
				{
					// The PropertyChange subscription stays on the previous object;
					// OnPropertyChanged moves it across this swap.
					internalTask = obj as SchedulerRecordTask;
				}
				else
				{
					Logger.GetLogger().Error("Could not re-load task with ID " + internalTask.ObjectID.IDToString());
				}
				ReadInternalTask();

			}
			catch(Exception ex)
			{
				Logger.GetLogger().Error("Exception caught in ReloadInternalTask.", ex);
				DumpCallStack();
				throw;
			}
			finally
			{
				Unlock();
			}
		}

		#endregion IPMCTaskItem

		// ************************** IPMCItem ************************
		#region IPMCItem
		
		public string DisplayName
		{
			get
			{
				// A name given at construction wins; otherwise the name is built from start time,
				// channel and show each time.
				return displayName == null ? GetDisplayName() : displayName;
			}
		}

		public string FullPath
		{
			get { return String.Empty; }
		}
		
		public IFolder Parent
		{
			get { return parent;}
		}

		public virtual bool IsPlayable
		{
			get { return true;}
		}

		public virtual int SerialNumber
		{
			get { return 0; }
		}
		
		public string AltImage
		{
			get { return String.Empty; }
		}

		/// <summary>
		/// Compares settings, not identity. Channels match by name, start times to the minute,
		/// durations within 60 seconds, and type and destination exactly. Quality and format are
		/// skipped when the argument is an instant recording; only the argument's flag is checked,
		/// so the result can depend on which side calls.
		/// </summary>
		public bool IsEqual(IItem aTask)
		{
			if (aTask == null || !(aTask is PMCRecordingTaskItem))
			{
				return false;
			}

			PMCRecordingTaskItem otherTask = aTask as PMCRecordingTaskItem;

			if (this.Channel == null)
			{
				if (otherTask.Channel != null) { return false; }
			}
			else
			{
				if (otherTask.Channel == null) { return false; }
				if (this.Channel.Name != otherTask.Channel.Name) { return false; }
			}
			
			// Seconds are ignored: starts of 20:00:10 and 20:00:50 match, but 20:00:50 and
			// 20:01:10 do not.
			if (CompareDateTimes(this.StartTime, otherTask.StartTime) != 0) { return false; }
			// The limit is inclusive: durations of 60:00 and 61:00 match, 60:00 and 61:01 do not.
			if (Math.Abs(this.Duration.TotalSeconds - otherTask.Duration.TotalSeconds) > 60) { return false;}
			if (this.Quality != otherTask.Quality && !otherTask.IsInstantRecording) { return false; }
			if (this.Type != otherTask.Type) { return false; }
			if (this.Destination != otherTask.Destination) { return false; }
			if (this.Format != otherTask.Format && !otherTask.IsInstantRecording) { return false; }
		
			return true;
		}

		#endregion  IPMCItem
		/// ************************ public methods *************************
		#region public methods
		
		public bool Save()
		{
			// A null channel passes this check; a channel with no recorders throws
			// InvalidChannelException before anything is written.
			if (Channel != null && !RecorderHelper.HasRecorders(Channel))
			{
				throw new InvalidChannelException();
			}
			// After Dispose the item gets a fresh default task, so saving creates a new stored
			// task instead of updating the old one.
			if (internalTask == null)
			{
				internalTask = CreateSchedulerRecordTask();
				newTask = true;
			}
			if (newTask)
			{
				internalTask.Create();
				newTask = false;
			}
			// The fields are written only after Create, and Commit comes after the write, so the
			// stored task holds the current edits. The method returns true or throws.
			WriteInternalTask();
			internalTask.Commit();
			Logger.GetLogger().Error("Commited task with ID " + internalTask.ObjectID.IDToString());
			return true;
		}

		/// <summary>
		/// Stop runs first: it re-reads the task, which drops unsaved field edits, and sends stop
		/// commands if the task is running. The task is deleted unless suspendIfRecurring is true
		/// and the task is recurring; a Daily task with true only has its next run suspended, while
		/// a RunOnce task is deleted either way. Both paths commit.
		/// </summary>
		public void Abort(bool suspendIfRecurring)
		{
			if (internalTask == null)
			{
				return;
			}
            Stop();
            bool deleteTask = !suspendIfRecurring || internalTask.Type == SchedulerTaskType.RunOnceImmediate ||
				              internalTask.Type == SchedulerTaskType.RunOnce;
			if (deleteTask)
			{
				internalTask.Delete();
			}
			else
			{
				internalTask.SuspendedNextRun = true;
			}
           internalTask.Commit();
           Logger.GetLogger().Error("Deleted task with ID " + internalTask.ObjectID.IDToString());

		}

		/// <summary>
		/// Returns null, not an empty list, when there are no conflicts or the detector failed.
		/// Each conflict is wrapped in a new item that subscribes to that task's changes.
		/// </summary>
		public ArrayList GetConflictingTasks()
		{
			ICollection conflicts = GetConflicts();
			if (!HasConflicts(conflicts))
			{
				return null;
			}
			ArrayList tasks = new ArrayList();
			foreach (SchedulerRecordTask conflictingTask in conflicts)
			{
				tasks.Add(new PMCRecordingTaskItem(conflictingTask));
			}
			return tasks;
		}

		public bool HasConflictingTasks()
		{
			return HasConflicts(GetConflicts());
		}

		public bool IsRecurrent()
		{
			// Everything other than RunImmediately and RunOnce counts as recurrent.
			return Type != LORRETORScheduledRecordingType.RunImmediately && Type != LORRETORScheduledRecordingType.RunOnce;
		}

		/// <summary>
		/// Picks the conflict with the earliest start; the strict comparison keeps the first one
		/// found on ties.
		/// </summary>
		public PMCRecordingTaskItem GetClosestConflictingTask()
		{
			ArrayList tasks = GetConflictingTasks();
			if (tasks == null || tasks.Count == 0)
			{
				return null;
			}
			PMCRecordingTaskItem result = (PMCRecordingTaskItem) tasks[0];
			for (int n = 1; n < tasks.Count; n++)
			{
				PMCRecordingTaskItem task = (PMCRecordingTaskItem) tasks[n];
				if (result.StartTime > task.StartTime)
				{
					result = task;
				}
			}
			return result;
		}

		#endregion public methods
		/// ******************** public static methods **********************
		#region public static methods

		public static bool operator ==(PMCRecordingTaskItem t1, PMCRecordingTaskItem t2)
		{
			// The object casts keep these null checks from calling this operator again. Two
			// disposed items, both with null tasks, compare equal.
			if ((object) t1 == null && (object) t2 == null)
			{
				return true;
			}
			if ((object) t1 == null || (object) t2 == null)
			{
				return false;
			}
			return t1.internalTask == t2.internalTask;
		}

		public static bool operator !=(PMCRecordingTaskItem t1, PMCRecordingTaskItem t2)
		{
			return !(t1 == t2);
		}
		#endregion public static methods
		/// ******************* public overriden methods ********************
		#region public overriden methods
		public void Dispose()
		{
			// Detaches the handler and drops the task; afterwards Status and ObjectID return their
			// last snapshots, and Save starts a new task.
			if (internalTask != null)
			{
				internalTask.PropertyChange -= OnPropertyChanged;
			}
			internalTask = null;
		}
		public override bool Equals(object obj)
		{
			// Non-items become null through the as cast, which compares unequal because this is
			// never null.
			return (obj as PMCRecordingTaskItem) == this;
		}

	
		public override int GetHashCode()
		{
			// Kept consistent with ==: items on the same task give the same hash, and disposed
			// items give 0.
			return internalTask == null ? 0 : internalTask.GetHashCode();
		}

		#endregion public overriden methods
		/// ************** public properties (for Persist, IPC) *************
		#region Public properties

		public Channel Channel
		{
			get { return channel; }
			set { channel = value; }
		}
		
		public System.TimeSpan PreloadTime
		{
			get { return preloadTime; }
			set { preloadTime = value; }
		}

		public bool SyncFromEPG
		{
			get { return syncFromEPG; }
			set { syncFromEPG = value; }
		}

		public bool SyncTimeFromEPG
		{
			get { return syncTimeFromEPG; }
			set { syncTimeFromEPG = value; }
		}

		public IObjectID EPGEntryID
		{
			get { return epgEntryID; }
			set { epgEntryID = value; }
		}

		public IObjectID ObjectID
		{
			get { return (internalTask != null) ? internalTask.ObjectID : objectID; }
		}

		public bool IsInstantRecording
		{
			get { return instantRecording; }
			set { instantRecording = value; }
		}

		public ChannelMediaType MediaType
		{
			get
			{
				// TV is tested before radio, so a channel that both facades accept reports
				// videoChannel.
				if (TvFacade.IsTvChannel(Channel))
				{
					return ChannelMediaType.videoChannel;
				}
				if (RadioFacade.IsRadioChannel(Channel))
				{
					return ChannelMediaType.audioChannel;
				}
				return ChannelMediaType.unknownChannel;
			}
		}

		#endregion
	
		/// ************************* internal methods **********************
		#region internal methods

		internal void SetRecorderTask(RecorderProcess aProcess)
		{
			// Hands over this item's own task object, so later changes made through this item show
			// up in the process's task.
			aProcess.Task = internalTask;
		}

		#endregion
		/// ************************ private members ************************
		#region private members

		private Channel channel;
		private System.DateTime startTime;
		private System.DateTime endTime;
        private System.TimeSpan preloadTime;
		private LORRETORScheduledRecordingType recType;
		private LORRETORRecordingQuality recQuality;
		private bool syncFromEPG;
		private bool syncTimeFromEPG;
		private IObjectID epgEntryID;
		private string title;
		private LORRETORRecordingTaskStatus status;
		private IObjectID objectID;
		private string destination;
		private string format;
		private IDeviceId preferredDeviceID;
		private bool instantRecording;
        private System.TimeSpan startPadding;
        private System.TimeSpan endPadding;
		/// <summary>
		/// The scheduler task this item edits. It is null only after Dispose, and most members then
		/// throw or fall back to snapshots.
		/// </summary>
		private SchedulerRecordTask internalTask;
		/// <summary>
		/// True from the default constructor until Save calls Create.
		/// </summary>
		private bool newTask;
		/// <summary>
		/// Filled on the first successful EPG lookup and reused by every later GetShow call.
		/// </summary>
		private PMCEpgEntry correspondingEpgEntry;
		private string displayName;
		private IFolder parent;

		private bool Locked()
		{
			return locked;
		}

		/// <summary>
		/// Lock and Unlock throw when misused, so each Lock is paired with an Unlock in a finally
		/// block.
		/// </summary>
		private void Lock()
		{
			if (Locked())
			{
				throw new Exception("Locked while trying to Lock");
			}
			locked = true;
		}

		private void Unlock()
		{
			if (!Locked())
			{
				throw new Exception("Not locked while trying to unlock");
			}
			locked = false;
		}

		/// <summary>
		/// Copies the fields into the task without committing; Save and GetConflicts depend on
		/// this. Skips when locked, and throws when there is no task. While locked, any
		/// PropertyChange raised by these assignments is ignored by OnPropertyChanged instead of
		/// reloading the fields mid-write.
		/// </summary>
		private void WriteInternalTask()
		{
			if (Locked())
			{
				return;
			}
			if (internalTask == null)
			{
				throw new InvalidInternalTaskException();
			}
			Lock();
			try
			{
				internalTask.Channel = Channel;
                internalTask.RecordingStartPadding = StartPadding;
                internalTask.RecordingEndPadding = EndPadding;
                // Local times become UTC and the window widens by padding. A StartTime of 20:05
                // with StartPadding 5 minutes stores 20:00, converted to UTC.
                internalTask.StartTime = startTime.ToUniversalTime().Subtract(StartPadding);
                internalTask.EndTime = endTime.ToUniversalTime().Add(EndPadding);
				internalTask.PreloadTime = preloadTime;
				internalTask.Type = GetScheduleType(recType);
				internalTask.SyncFromEPG = syncFromEPG;
				internalTask.SyncTimeFromEPG = SyncTimeFromEPG;
				// A null EPG id leaves the task's existing id unchanged.
				if (epgEntryID != null)
				{
					internalTask.EPGEntryID = epgEntryID;
				}
				internalTask.Title = title;
				internalTask.RecordingDeviceDestination = ChannelPlayerFacade.GetDestinationByName(destination, Channel);
				// For instant recordings only the instant-recording flag is set, and the task's quality and
				// format are left as they were.
				if (instantRecording)
				{
					internalTask.RecordFlags |= SchedulerRecordTaskFlags.InstantRecording;
				}
				else
				{
					internalTask.RecordFlags &= ~SchedulerRecordTaskFlags.InstantRecording;
					internalTask.Quality = GetQuality(recQuality);
					internalTask.Format = ChannelPlayerFacade.GetFormatByName(internalTask.RecordingDeviceDestination, Channel, Format);
				}
				WritePreferredDeviceId();
			}
			finally
			{
				Unlock();
			}
		}

		/// <summary>
		/// Refills every field from the task without checking the lock. One-off types take the
		/// task's StartTime, and recurring types take NextRunTime plus PreloadTime, so the preload
		/// appears as a later start. Callers that must keep the change handler out hold the lock
		/// around it.
		/// </summary>
		private void ReadInternalTask()
		{
			if (internalTask == null)
			{
				throw new InvalidInternalTaskException();
			}
			channel = internalTask.Channel;
			recType = GetPMCScheduleType(internalTask.Type);
			StartPadding = internalTask.RecordingStartPadding;
            EndPadding = internalTask.RecordingEndPadding;

			if (LORRETORScheduledRecordingType.RunOnce == recType || LORRETORScheduledRecordingType.RunImmediately == recType)
			{
				startTime = internalTask.StartTime.ToLocalTime();
			}
			else
			{
				// Recurring example: NextRunTime 19:58 with PreloadTime 2 minutes gives a base of
				// 20:00.
				startTime = internalTask.NextRunTime.ToLocalTime();
				startTime += internalTask.PreloadTime;
			}

            // Removes padding from the displayed window. With base 20:00, padding 5 and 10 minutes
            // and a task Duration of 2 hours, StartTime becomes 20:05 and EndTime becomes 22:00
            // minus 15 minutes, which is 21:45.
            StartTime = startTime.Add(StartPadding);
			EndTime = (startTime + internalTask.Duration).Subtract(StartPadding + EndPadding);
			preloadTime = internalTask.PreloadTime;
			recQuality = GetPMCQuality(internalTask.Quality);
			syncFromEPG = internalTask.SyncFromEPG;
			SyncTimeFromEPG = internalTask.SyncTimeFromEPG;
			epgEntryID = internalTask.EPGEntryID;
			title = internalTask.Title;
			status = GetPMCStatus(internalTask.Status);
			objectID = internalTask.ObjectID;
			// Instant recordings are recognised only by the instant-recording flag.
			instantRecording = (internalTask.RecordFlags & SchedulerRecordTaskFlags.InstantRecording) != 0;
			ReadDestination();
			ReadFormat();
			ReadPreferredDeviceId();
		}

		private void ReadDestination()
		{
			if (internalTask.RecordingDeviceDestination == null)
			{
				destination = string.Empty;
				return;
			}
			destination = internalTask.RecordingDeviceDestination.Name;
		}

		/// <summary>
		/// Matches device names against the task's ChannelDescriptorID; the last match wins, and
		/// the result is null if none match. The "null" text written for no device matches only a
		/// device with that exact name.
		/// </summary>
		private void ReadPreferredDeviceId()
		{
			preferredDeviceID = null;
			IDeviceId[] devices = ChannelPlayerFacade.GetAvailableDevices(Channel);
			foreach (IDeviceId id in devices)
			{
				if (id.DeviceName == internalTask.ChannelDescriptorID)
				{
					preferredDeviceID = id;
				}
			}
		}

		private void ReadFormat()
		{
			if (internalTask.Format == null)
			{
				format = string.Empty;
				return;
			}
			format = internalTask.Format.Name;
		}
		
		private void WritePreferredDeviceId()
		{
			if (preferredDeviceID == null)
			{
				internalTask.ChannelDescriptorID = "null";
			}
			else
			{
				internalTask.ChannelDescriptorID = preferredDeviceID.DeviceName;
			}

		}

		/// <summary>
		/// The lock keeps the change handler out while the fields are refreshed from the task, and
		/// that refresh discards unsaved edits. Lock throws if this runs while already locked. A
		/// running task gets both a recorder stop and a task stop message carrying its id.
		/// </summary>
		private void Stop()
		{
			Lock();
			try
			{
				ReadInternalTask();
			}
			finally
			{
				Unlock();
			}
			if (internalTask.Status == SchedulerTaskStatus.running)
			{
				EventManager.Instance.SendMessage("Command.Recorder.Stop", internalTask.ObjectID.IDToString());
				EventManager.Instance.SendMessage("Command.Task.Stop", internalTask.ObjectID.IDToString());
			}
	
		}
		
        /// <summary>
        /// A new task runs from now for 60 minutes, with padding read from the Capture.StartPadding
        /// and Capture.EndPadding settings; the defaults are 5 and 10 minutes.
        /// </summary>
        private static SchedulerRecordTask CreateSchedulerRecordTask()
		{
			SchedulerRecordTask task = new SchedulerRecordTask();
			if (task != null)
			{
				task.StartTime = DateTime.Now;
				task.EndTime = task.StartTime.Add(TimeSpan.FromMinutes(60));
                task.RecordingStartPadding = System.TimeSpan.FromMinutes(PmcSettingsManager.Instance.GetPropertyAsInt("Capture.StartPadding", 5));
                task.RecordingEndPadding = System.TimeSpan.FromMinutes(PmcSettingsManager.Instance.GetPropertyAsInt("Capture.EndPadding", 10));
			}
			return task;
		}

		private ICollection GetConflicts()
		{
			// Pushes the current edits into the task first, uncommitted, so the detector checks
			// the settings as edited.
			WriteInternalTask();
			ICollection dtConflicts = null;
			try
			{
				dtConflicts = ConflictDetector.CreateConflictDetector().GetConflicts(internalTask);
			}
			catch (Exception exc)
			{
				// Any detector exception counts as no conflicts: null is returned, which
				// HasConflicts treats as false.
				Logger.GetLogger().Error("ConflictDetector threw exception. Assuming no conflicts.", exc);
			}
			return dtConflicts;
		}
			
		private bool HasConflicts(ICollection conflicts)
		{
			return (conflicts != null) && (conflicts.Count > 0);
		}

		/// <summary>
		/// RunOnce and any unlisted value map to RunOnce. RunImmediately is stored as a one-off task
		/// that runs at once.
		/// </summary>
		private SchedulerTaskType GetScheduleType(LORRETORScheduledRecordingType aType)
		{
			switch (aType)
			{
				case LORRETORScheduledRecordingType.Hourly:
					return SchedulerTaskType.Hourly;

				case LORRETORScheduledRecordingType.Daily:
					return SchedulerTaskType.Daily;

				case LORRETORScheduledRecordingType.RunImmediately:
					return SchedulerTaskType.RunOnceImmediate;

				case LORRETORScheduledRecordingType.Monthly:
					return SchedulerTaskType.Monthly;

				case LORRETORScheduledRecordingType.WeekDays:
					return SchedulerTaskType.WeekDays;

				case LORRETORScheduledRecordingType.Weekly:
					return SchedulerTaskType.Weekly;

				default:
					return SchedulerTaskType.RunOnce;
			}
		}

		/// <summary>
		/// Unlisted scheduler types read back as RunOnce, so ReadInternalTask then treats them as
		/// one-off and uses the task's StartTime.
		/// </summary>
		private LORRETORScheduledRecordingType GetPMCScheduleType(SchedulerTaskType aType)
		{
			switch (aType)
			{
				case SchedulerTaskType.Hourly:
					return LORRETORScheduledRecordingType.Hourly;

				case SchedulerTaskType.Daily:
					return LORRETORScheduledRecordingType.Daily;

				case SchedulerTaskType.RunOnceImmediate:
					return LORRETORScheduledRecordingType.RunImmediately;

				case SchedulerTaskType.WeekDays:
					return LORRETORScheduledRecordingType.WeekDays;

				case SchedulerTaskType.Monthly:
					return LORRETORScheduledRecordingType.Monthly;

				case SchedulerTaskType.Weekly:
					return LORRETORScheduledRecordingType.Weekly;

				default:
					return LORRETORScheduledRecordingType.RunOnce;
			}
		}

		/// <summary>
		/// This switch and GetPMCQuality must stay exact inverses. A value added to only one of
		/// them reads back as Auto after a save.
		/// </summary>
		private RecordingQuality GetQuality(LORRETORRecordingQuality aQuality)
		{
			switch (aQuality)
			{
				case LORRETORRecordingQuality.Auto:
					return RecordingQuality.Auto;

				case LORRETORRecordingQuality.VCD:
					return RecordingQuality.VCD;

				case LORRETORRecordingQuality.SVCD:
					return RecordingQuality.SVCD;

				case LORRETORRecordingQuality.DVDLong:
					return RecordingQuality.DVD_LONG;

				case LORRETORRecordingQuality.DVD:
					return RecordingQuality.DVD;

				case LORRETORRecordingQuality.BestQuality:
					return RecordingQuality.BestQuality;

				case LORRETORRecordingQuality.Handheld:
					return RecordingQuality.Handheld;

				case LORRETORRecordingQuality.HomeTheatre:
					return RecordingQuality.HomeTheater;

				case LORRETORRecordingQuality.LongPlay:
					return RecordingQuality.LongPlay;

				case LORRETORRecordingQuality.Normal:
					return RecordingQuality.Normal;

				case LORRETORRecordingQuality.Portable:
					return RecordingQuality.Portable;

				case LORRETORRecordingQuality.Stream:
					return RecordingQuality.Stream;

				case LORRETORRecordingQuality.Low:
					return RecordingQuality.Low;

				case LORRETORRecordingQuality.High:
					return RecordingQuality.High;

				default:
					return RecordingQuality.Auto;
			}
		}

		private LORRETORRecordingQuality GetPMCQuality(RecordingQuality aQuality)
		{
			switch (aQuality)
			{
				case RecordingQuality.Auto:
					return LORRETORRecordingQuality.Auto;

				case RecordingQuality.VCD:
					return LORRETORRecordingQuality.VCD;

				case RecordingQuality.SVCD:
					return LORRETORRecordingQuality.SVCD;

				case RecordingQuality.DVD_LONG:
					return LORRETORRecordingQuality.DVDLong;

				case RecordingQuality.DVD:
					return LORRETORRecordingQuality.DVD;

				case RecordingQuality.BestQuality:
					return LORRETORRecordingQuality.BestQuality;

				case RecordingQuality.Handheld:
					return LORRETORRecordingQuality.Handheld;

				case RecordingQuality.HomeTheater:
					return LORRETORRecordingQuality.HomeTheatre;

				case RecordingQuality.LongPlay:
					return LORRETORRecordingQuality.LongPlay;

				case RecordingQuality.Normal:
					return LORRETORRecordingQuality.Normal;

				case RecordingQuality.Portable:
					return LORRETORRecordingQuality.Portable;

				case RecordingQuality.Stream:
					return LORRETORRecordingQuality.Stream;

				case RecordingQuality.Low:
					return LORRETORRecordingQuality.Low;

				case RecordingQuality.High:
					return LORRETORRecordingQuality.High;

				default:
					return LORRETORRecordingQuality.Auto;
			}
		}

		/// <summary>
		/// Unlisted scheduler statuses read as None; only running makes IsRunning true.
		/// </summary>
		private LORRETORRecordingTaskStatus GetPMCStatus(SchedulerTaskStatus aStatus)
		{
			switch (aStatus)
			{
				case SchedulerTaskStatus.none:
					return LORRETORRecordingTaskStatus.None;

				case SchedulerTaskStatus.pending:
					return LORRETORRecordingTaskStatus.Pending;

				case SchedulerTaskStatus.preparingToRun:
					return LORRETORRecordingTaskStatus.Preparing;

				case SchedulerTaskStatus.waitingForRuntime:
					return LORRETORRecordingTaskStatus.Waiting;

				case SchedulerTaskStatus.running:
					return LORRETORRecordingTaskStatus.Running;

				case SchedulerTaskStatus.paused:
					return LORRETORRecordingTaskStatus.Paused;

				case SchedulerTaskStatus.missed:
					return LORRETORRecordingTaskStatus.Missed;

				default:
					return LORRETORRecordingTaskStatus.None;
			}
		}

		private void OnPropertyChanged(Object obj, PropertyChangeEventArgs e)
		{
			// Changes that arrive during reload, write or stop are ignored.
			if (Locked())
			{
				return;
			}
			try
			{
				if (internalTask == null)
				{
					throw new InvalidInternalTaskException();
				}
				// The lookup syncs this object's own task, which raises a change again: the handler
				// is off the task while it runs.
				object taskObj;
				SchedulerRecordTask task = internalTask;
				task.PropertyChange -= OnPropertyChanged;
				try
				{
					taskObj = Query.GetSingleInstance(task.ObjectID);
				}
				finally
				{
					task.PropertyChange += OnPropertyChanged;
				}
				// A task that can no longer be found is logged and ignored, and the fields keep
				// their current values.
				if (!(taskObj is SchedulerRecordTask))
				{
					Logger.GetLogger().Error("PropertyChanged event detected, but the object cannot be found in OOF. Ignoring it.");
					return;
				}
				// ReloadInternalTask may replace internalTask with the object the lookup returns.
				// Detaching from the old object here and attaching afterwards moves the
				// subscription to whichever task is current.
				internalTask.PropertyChange -= OnPropertyChanged;
				ReloadInternalTask();

				internalTask.PropertyChange += OnPropertyChanged;
			}
			catch(Exception ex)
			{
				// The error is logged with the call stack and rethrown to whoever raised the
				// change.
				Logger.GetLogger().Error("Exception caught in OnPropertyChanged.", ex);
				DumpCallStack();
				throw;
			}
		}

		private void DumpCallStack()
		{
			// Captures the current stack without an exception and logs it at debug level.
			System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
            Logger.GetLogger().Debug(stackTrace.ToString());
		}

		private string GetDisplayName() 
		{
			// Gives the short weekday name, the month without a leading zero, a two-digit day and
			// 24-hour time. The channel name, or [unknown channel], follows, then the show title
			// when an EPG entry is found.
			string result = StartTime.ToString("ddd M-dd HH:mm");
			result += " " + ((Channel == null) ? "[unknown channel]" : Channel.Name);
			PMCEpgEntry show = GetShow();
			if (show != null)
			{
				result += " " + show.Title;
			}
			return result;
		}

		private PMCEpgEntry GetShow()
		{
			// Returns the cached entry first; a failed lookup is not cached, so it is retried on
			// the next call.
			if (correspondingEpgEntry != null)
			{
				return correspondingEpgEntry;
			}
			if (EPGEntryID == null)
			{
				return null;
			}
			PMCEpgEntry entry = EpgFacade.GetEntryByID(EPGEntryID, Channel);
			if (entry != null)
			{
				correspondingEpgEntry = entry;
				return correspondingEpgEntry;
			}
			return null;
		}
		
		/// <summary>
		/// Compares year, month, day, hour and minute in turn and ignores seconds and DateTimeKind,
		/// so 20:00:01 and 20:00:59 compare as 0.
		/// </summary>
		private int CompareDateTimes(DateTime d1, DateTime d2)
		{
			int result = d1.Year.CompareTo(d2.Year);
			if (result != 0)
			{
				return result;
			}
			result = d1.Month.CompareTo(d2.Month);
			if (result != 0)
			{
				return result;
			}
			result = d1.Day.CompareTo(d2.Day);
			if (result != 0)
			{
				return result;
			}
			result = d1.Hour.CompareTo(d2.Hour);
			if (result != 0)
			{
				return result;
			}
			result = d1.Minute.CompareTo(d2.Minute);

			return result;
		}

		#endregion
	}
}

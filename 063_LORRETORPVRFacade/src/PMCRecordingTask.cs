/*
 * Keeps a local, editable copy of a persisted scheduler recording task and syncs it with that
 * object: reading copies the task's values into fields, and Save writes the fields back and
 * commits them. A boolean lock flag stops reads, writes and reloads from running inside each
 * other. This matters when the wrapped task raises PropertyChange while it is being read or
 * written. Outside such calls, a change notification re-fetches the task and re-reads it. Conflict
 * checks push the current field values into the task, without committing, before asking the
 * detector. A small named, paged tree node type for teletext sits alongside.
 */
using System;
using System.Collections;
using System.Diagnostics;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.Record;
using BraviVia.PMC.Plugins.Record;
using BraviVia.QUASL;

namespace LORRETOR.PVR.Facade
{
    // --- Recording task support --- //

    public class PMCRecordingTask
    {
        // --- Fields --- //
        private bool locked = false;

        /// <summary>
        /// These fields are the editable copy. Setters change only them; nothing reaches the
        /// scheduler object until WriteInternalTask runs, through Save or a conflict check.
        /// </summary>
        private BraviVia.PMC.Base.MediaItems.Channel channel;
        private DateTime startTime;
        private TimeSpan duration;
        private TimeSpan preloadTime;
        private ScheduledRecordingType recType;
        private PMCRecordingQuality recQuality;
        private bool syncFromEPG;
        private bool syncTimeFromEPG;
        private BraviVia.OOF.IObjectID epgEntryID;
        private string title;
        private PMCRecordingTaskStatus status;
        private BraviVia.OOF.IObjectID objectID;
        private string destination;
        private FacadeDeviceId preferredDeviceID;

        /// <summary>
        /// The wrapped persisted object. It is null after Dispose, and its identity drives ==,
        /// Equals and GetHashCode.
        /// </summary>
        private SchedulerRecordTask internalTask;
        /// <summary>
        /// True while internalTask has not yet had Create called on it; Save calls Create once and
        /// then clears this flag.
        /// </summary>
        private bool newTask;

        // --- Public interface --- //
        public PMCRecordingTask() : this(CreateSchedulerRecordTask())
        {
            // Runs after the chained constructor, so the freshly created object has already been
            // read and subscribed, and only the flag changes here.
            newTask = true;
        }

        /// <summary>
        /// ReadInternalTask throws InvalidInternalTaskException when aTask is null, so construction
        /// with null fails before any subscription.
        /// </summary>
        public PMCRecordingTask(SchedulerRecordTask aTask)
        {
            newTask = false;
            internalTask = aTask;
            // Fields are filled before the event is hooked, so this first read cannot be
            // interrupted by a change notification.
            ReadInternalTask();
            if (internalTask != null)
                internalTask.PropertyChange += new PropertyChangeEventHandler(OnPropertyChanged);
        }

        /// <summary>
        /// After this, ObjectID falls back to the last value read, and a later Save creates and
        /// commits a brand-new persisted task instead of updating the old one.
        /// </summary>
        public void Dispose()
        {
            // Removing a new delegate instance works because delegates compare equal by target and
            // method.
            if (internalTask != null)
                internalTask.PropertyChange -= new PropertyChangeEventHandler(OnPropertyChanged);
            internalTask = null;
        }


        // --- Public methods --- //
        public bool Save()
        {
            // Let's not save if there are no recorders available
            if (Channel != null && !RecorderHelper.HasRecorders(Channel))
            {
                // A channel with no recorders blocks saving; a null channel skips this check
                // entirely.
                throw new InvalidChannelException();
            }

            // Check if internalTask is valid or create new one
            if (internalTask == null)
            {
                // This happens after Dispose; the replacement object is not subscribed to
                // PropertyChange.
                internalTask = CreateSchedulerRecordTask();
                newTask = true;
            }

            // A new object must be created before its values are written and committed; later
            // saves skip this and only update.
            if (newTask)
                internalTask.Create();

            // Write data to internal object
            WriteInternalTask();

            // Save changes
            internalTask.Commit();
            // From here on the object counts as persisted, so the next Save goes straight to write
            // and Commit.
            newTask = false;

            return true;
        }

        /// <summary>
        /// Stops a running task, then deletes it or only suspends its next run. Either way the
        /// change is committed.
        /// </summary>
        public void Abort(bool suspendIfRecurring)
        {
            if (internalTask == null)
                return;

            // Stop re-reads the fields from the task first, so any unsaved local edits are
            // overwritten.
            Stop();

            // Delete if it's not a recurring task or if should not suspend
            bool lDelete = (!suspendIfRecurring                      ||
                             internalTask.Type == SchedulerTaskType.RunOnceImmediate  ||
                             internalTask.Type == SchedulerTaskType.RunOnce);

            if (lDelete)
                internalTask.Delete();
            else
                internalTask.SuspendedNextRun = true;

            internalTask.Commit();
        }

        private void Stop()
        {
            ReadInternalTask();
            // Only a running task gets the stop messages, and the recorder stop is sent before the
            // task stop; both carry the task's id string.
            if (internalTask.Status == BraviVia.PMC.Base.Schedule.SchedulerTaskStatus.running)
            {
                // Stop recorder
                EventManager.Instance.SendMessage("Command.Recorder.Stop", internalTask.ObjectID.IDToString());
                EventManager.Instance.SendMessage("Command.Task.Stop", internalTask.ObjectID.IDToString());
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when there are no conflicts or the detector failed.
        /// Each conflict is wrapped in a new instance, which reads that task and subscribes to its
        /// changes.
        /// </summary>
        public ArrayList GetConflictingTasks()
        {
            ICollection conflicts = GetConflicts();
            if (!HasConflicts(conflicts))
                return null;

            ArrayList list = new ArrayList();

            foreach (SchedulerRecordTask t in conflicts)
            {
                list.Add(new PMCRecordingTask(t));
            }

            return list;
        }

        public bool HasConflictingTasks()
        {
            return HasConflicts(GetConflicts());
        }

        /// <summary>
        /// Any type other than RunImmediately and RunOnce counts as recurring, for example Daily or
        /// WeekDays.
        /// </summary>
        public bool IsRecurrent()
        {
            return (RecType != ScheduledRecordingType.RunImmediately && RecType != ScheduledRecordingType.RunOnce);
        }

        /// <summary>
        /// Picks the earliest StartTime among the conflicts. With equal times the earlier entry in
        /// the list wins, because only a strictly later candidate start is replaced.
        /// </summary>
        public PMCRecordingTask GetClosestConflictingTask()
        {
            ArrayList tasks = GetConflictingTasks();
            if (tasks == null || tasks.Count == 0)
                return null;

            PMCRecordingTask lClosestTask = (PMCRecordingTask)tasks[0];
            for (int i = 1; i < tasks.Count; ++i)
            {
                PMCRecordingTask lNewTask = (PMCRecordingTask)tasks[i];
                if (lClosestTask.StartTime > lNewTask.StartTime)
                    lClosestTask = lNewTask;
            }
            return lClosestTask;
        }

        /// <summary>
        /// Compares settings only: the channel by name, start, duration, quality, type and
        /// destination. Title, preload, EPG fields and preferred device are ignored. Unlike ==,
        /// this does not care whether both wrap the same persisted object.
        /// </summary>
        public bool IsEqual(PMCRecordingTask aTask)
        {
            if (aTask == null)
                return false;

            if (Channel == null)
            {
                if (aTask.Channel != null)
                    return false;
            }
            else
            {
                if (aTask.Channel == null)
                    return false;
                if (Channel.Name != aTask.Channel.Name)
                    return false;
            }

            if (StartTime != aTask.StartTime)
                return false;

            if (Duration != aTask.Duration)
                return false;

            if (RecQuality != aTask.RecQuality)
                return false;

            if (RecType != aTask.RecType)
                return false;

            if (Destination != aTask.Destination)
                return false;

            return true;
        }

        /// <summary>
        /// Copies every setting but not the wrapped task, status or object id, so this instance
        /// keeps its own persisted identity. Nothing is saved until Save is called.
        /// </summary>
        public void CopyFrom(PMCRecordingTask aTask)
        {
            Channel = aTask.Channel;
            PreferredDeviceID = aTask.PreferredDeviceID;
            StartTime = aTask.StartTime;
            Duration = aTask.Duration;
            RecQuality = aTask.RecQuality;
            RecType = aTask.RecType;
            Destination = aTask.Destination;
            EPGEntryID = aTask.EPGEntryID;
            PreloadTime = aTask.PreloadTime;
            Title = aTask.Title;
            SyncFromEPG = aTask.SyncFromEPG;
            SyncTimeFromEPG = aTask.SyncTimeFromEPG;
        }

        /// <summary>
        /// Lists destination names for the current channel, skipping any entries that are not
        /// destinations; it returns an empty list when the helper returns null.
        /// </summary>
        public ArrayList GetAvailableRecordingDestinations()
        {
            ArrayList destinations = new ArrayList();
            ICollection dests = RecorderHelper.GetRecordingDeviceDestinations(Channel);
            if (dests != null)
            {
                foreach (object o in dests)
                {
                    if (o is IRecordingDeviceDestination)
                    {
                        destinations.Add((o as IRecordingDeviceDestination).Name);
                    }
                }
            }

            return destinations;
        }

        /// <summary>
        /// Delegates to ==, so two wrappers of the same persisted object are equal. The hash comes
        /// from that same object, which keeps the two consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj as PMCRecordingTask) == this;
        }

        public override int GetHashCode()
        {
            if (internalTask == null)
                return 0;
            return internalTask.GetHashCode();
        }

        // --- Properties --- //
        public BraviVia.PMC.Base.MediaItems.Channel Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        public TimeSpan Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        public TimeSpan PreloadTime
        {
            get { return preloadTime; }
            set { preloadTime = value; }
        }

        public ScheduledRecordingType RecType
        {
            get { return recType; }
            set { recType = value; }
        }

        public PMCRecordingQuality RecQuality
        {
            get { return recQuality; }
            set { recQuality = value; }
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

        public BraviVia.OOF.IObjectID EPGEntryID
        {
            get { return epgEntryID; }
            set { epgEntryID = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public PMCRecordingTaskStatus Status
        {
            get { return status; }
        }

        public BraviVia.OOF.IObjectID ObjectID
        {
            get
            {
                if (internalTask != null)
                    return internalTask.ObjectID;

                return objectID;
            }
        }

        public string Destination
        {
            get { return destination; }
            set { destination = value; }
        }

        public FacadeDeviceId PreferredDeviceID
        {
            get { return preferredDeviceID; }
            set { preferredDeviceID = value; }
        }

        // --- Helper methods - lock-in/out --- //
        private bool Locked()
        {
            return locked;
        }

        /// <summary>
        /// A re-entrancy guard for a single object, not a thread lock. Locking twice or unlocking
        /// while unlocked throws, so every Lock needs exactly one matching Unlock.
        /// </summary>
        private void Lock()
        {
            if (Locked())
                throw new Exception("Locked while trying to Lock");

            locked = true;
        }

        private void Unlock()
        {
            if (!Locked())
                throw new Exception("Not locked while trying to unlock");

            locked = false;
        }

        // --- Helper methods - internal object access --- //

        private void WriteInternalTask()
        {
            // Don't do anything if we're locked - we're doing (for example) PropertyChanged stuff - and
            // internaltask has already been updated since stuff must be accessed - see ReloadInternalTask et al.
            if (Locked())
                return;

            if (internalTask == null)
                throw new InvalidInternalTaskException();

            Lock();
            try
            {
                internalTask.Channel = channel;
                // Stored in UTC; ReadInternalTask converts back to local time.
                internalTask.StartTime = startTime.ToUniversalTime();
                internalTask.Duration = duration;
                internalTask.PreloadTime = preloadTime;
                // Types with no mapping fall back to RunOnce, and qualities with no mapping to
                // Auto.
                internalTask.Type = GetScheduleType(recType);
                internalTask.Quality = GetQuality(recQuality);
                internalTask.SyncFromEPG = syncFromEPG;
                internalTask.SyncTimeFromEPG = SyncTimeFromEPG;
                internalTask.EPGEntryID = epgEntryID;
                internalTask.Title = title;
                // Resolves the name against the channel's current destinations; no match, a null
                // name or a failed lookup stores null.
                internalTask.RecordingDeviceDestination = GetDestinationByName(destination);
                WritePreferredDeviceId();
            }
            finally
            {
                Unlock();
            }                
        }

        private void ReadInternalTask()
        {
            if (Locked())
                return;
            Lock();
            try
            {
                if (internalTask == null)
                    throw new InvalidInternalTaskException();
                channel = internalTask.Channel;
                recType = GetPMCScheduleType(internalTask.Type);
                // An immediate task reports its stored StartTime. Any other type reports the next
                // run plus the preload, for example a next run of 19:55 local with a 00:05 preload
                // gives 20:00.
                if (recType == ScheduledRecordingType.RunImmediately)
                    startTime = internalTask.StartTime.ToLocalTime();
                else
                {
                    startTime = internalTask.NextRunTime.ToLocalTime();
                    startTime += internalTask.PreloadTime;
                }
                duration = internalTask.Duration;
                preloadTime = internalTask.PreloadTime;
                recQuality = GetPMCQuality(internalTask.Quality);
                syncFromEPG = internalTask.SyncFromEPG;
                SyncTimeFromEPG = internalTask.SyncTimeFromEPG;
                epgEntryID = internalTask.EPGEntryID;
                title = internalTask.Title;
                status = GetPMCStatus(internalTask.Status);
                objectID = internalTask.ObjectID;
                // Both helpers read internalTask directly and run while the lock is held, so
                // notifications raised during them are ignored.
                ReadDestination();
                ReadPreferredDeviceId();
            }
            finally
            {
                Unlock();
            }
        }

        private void ReadDestination()
        {
            if (internalTask.RecordingDeviceDestination == null)
            {
                destination = String.Empty;
            }
            else
            {
                destination = internalTask.RecordingDeviceDestination.Name;
            }
        }

        private void ReadPreferredDeviceId()
        {
            // Reset first, so a descriptor that no longer belongs to the channel leaves no
            // preference; if several ids match, the last one wins.
            preferredDeviceID = null;
            // the available devices are the channel's descriptors, named by their ids
            if (Channel == null)
                return;
            foreach (BraviVia.OOF.IObjectID id in Channel.ChannelDescriptors)
            {
                if (id.IDToString() == internalTask.ChannelDescriptorID)
                {
                    preferredDeviceID = new FacadeDeviceId(id, id.IDToString());
                }
            }
        }

        private void WritePreferredDeviceId()
        {
            if (preferredDeviceID == null)
            {
                // A missing preference is stored as the text "null" rather than a null reference.
                internalTask.ChannelDescriptorID = "null";
            }
            else
            {
                internalTask.ChannelDescriptorID = preferredDeviceID.DeviceName;
            }
        }

        // --- Helper methods - Operators --- //
        static public bool operator == (PMCRecordingTask t1, PMCRecordingTask t2)
        {
            // The casts to object stop these null checks from calling this operator recursively.
            if ((object)t1 == null && (object)t2 == null)
                return true;
            if ((object)t1 == null || (object)t2 == null)
                return false;
            // Equality means the same wrapped object. Two wrappers with identical settings over
            // different objects are unequal, so use IsEqual for a settings comparison. Two
            // disposed wrappers compare equal.
            return t1.internalTask == t2.internalTask;
        }

        static public bool operator != (PMCRecordingTask t1, PMCRecordingTask t2)
        {
            return !(t1 == t2);
        }

        // --- Private methods - helpers --- //

        private BraviVia.PMC.Base.Schedule.IRecordingDeviceDestination GetDestinationByName(string aName)
        {
            // Lookup failures are logged and treated as no match. A null aName never matches,
            // because CompareTo(null) returns a positive value.
            try
            {
                ICollection dests = RecorderHelper.GetRecordingDeviceDestinations(Channel);
                if (dests == null)
                    return null;
                foreach (object o in dests)
                {
                    if (o is IRecordingDeviceDestination && (o as IRecordingDeviceDestination).Name.CompareTo(aName) == 0)
                        return o as IRecordingDeviceDestination;
                }
            }
            catch (Exception e)
            {
                PTrace.DERR("Could not find recording destination " + aName + ": " + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Static, so the default constructor can call it before any instance exists. It returns
        /// null if the manager does not produce a SchedulerRecordTask. A missing persistence
        /// manager throws.
        /// </summary>
        static private SchedulerRecordTask CreateSchedulerRecordTask()
        {
            IPersistenceManager lManager =
                BasePersistenceManager.GetPersistenceManagerForObject(typeof(SchedulerRecordTask));
            if (lManager == null)
                throw new PersistenceManagerNotFoundException();
            SchedulerRecordTask lTask = lManager.CreateObject() as SchedulerRecordTask;
            if (lTask != null)
                lTask.StartTime = DateTime.Now;
            return lTask;
        }

        private ICollection GetConflicts()
        {
            // Current field values are written into the task, uncommitted, so the detector judges
            // pending edits. A detector exception is logged and gives null, which callers treat as
            // no conflicts.
            WriteInternalTask();
            ICollection conflicts = null;
            try
            {
                conflicts = ConflictDetector.CreateConflictDetector().GetConflicts(internalTask);
            }
            catch (Exception ex)
            {
                PTrace.DERR("ConflictDetector threw exception: " + ex.Message + ". Assuming no conflicts.");
            }
            return conflicts;
        }

        private bool HasConflicts(ICollection conflicts)
        {
            return conflicts != null && conflicts.Count > 0;
        }

        /// <summary>
        /// Maps the facade's recording types to scheduler types; GetPMCScheduleType below is its
        /// inverse. A type with no case maps to RunOnce in both directions.
        /// </summary>
        private BraviVia.PMC.Base.Schedule.SchedulerTaskType GetScheduleType(ScheduledRecordingType aType)
        {
            switch (aType)
            {
                case ScheduledRecordingType.Daily             :
                    return SchedulerTaskType.Daily;
                case ScheduledRecordingType.Hourly            :
                    return SchedulerTaskType.Hourly;
                case ScheduledRecordingType.Monthly           :
                    return SchedulerTaskType.Monthly;
                case ScheduledRecordingType.RunImmediately    :
                    return SchedulerTaskType.RunOnceImmediate;
                case ScheduledRecordingType.WeekDays          :
                    return SchedulerTaskType.WeekDays;
                case ScheduledRecordingType.Weekly            :
                    return SchedulerTaskType.Weekly;
                default                                       :
                    return SchedulerTaskType.RunOnce;
            }
        }

        private ScheduledRecordingType GetPMCScheduleType(BraviVia.PMC.Base.Schedule.SchedulerTaskType aType)
        {
            switch (aType)
            {
                case SchedulerTaskType.Daily       :
                    return ScheduledRecordingType.Daily;
                case SchedulerTaskType.Hourly      :
                    return ScheduledRecordingType.Hourly;
                case SchedulerTaskType.Monthly     :
                    return ScheduledRecordingType.Monthly;
                case SchedulerTaskType.RunOnceImmediate   :
                    return ScheduledRecordingType.RunImmediately;
                case SchedulerTaskType.WeekDays    :
                    return ScheduledRecordingType.WeekDays;
                case SchedulerTaskType.Weekly      :
                    return ScheduledRecordingType.Weekly;
                default                             :
                    return ScheduledRecordingType.RunOnce;
            }
        }

        private BraviVia.PMC.Base.Schedule.RecordingQuality GetQuality(PMCRecordingQuality aQuality)
        {
            switch (aQuality)
            {
                case PMCRecordingQuality.VCD     : return RecordingQuality.VCD;
                case PMCRecordingQuality.SVCD    : return RecordingQuality.SVCD;
                case PMCRecordingQuality.DVDLong : return RecordingQuality.DVD_LONG;
                case PMCRecordingQuality.DVD     : return RecordingQuality.DVD;
                default                          : return RecordingQuality.Auto;
            }
        }

        /// <summary>
        /// The inverse of GetQuality; any scheduler quality without a case comes back as Auto.
        /// </summary>
        private PMCRecordingQuality GetPMCQuality(BraviVia.PMC.Base.Schedule.RecordingQuality aQuality)
        {
            switch (aQuality)
            {
                case RecordingQuality.VCD     : return PMCRecordingQuality.VCD;
                case RecordingQuality.SVCD    : return PMCRecordingQuality.SVCD;
                case RecordingQuality.DVD_LONG : return PMCRecordingQuality.DVDLong;
                case RecordingQuality.DVD     : return PMCRecordingQuality.DVD;
                default                       : return PMCRecordingQuality.Auto;
            }
        }

        /// <summary>
        /// Any scheduler status without a case reports as None.
        /// </summary>
        private PMCRecordingTaskStatus GetPMCStatus(BraviVia.PMC.Base.Schedule.SchedulerTaskStatus aStatus)
        {
            switch (aStatus)
            {
                case BraviVia.PMC.Base.Schedule.SchedulerTaskStatus.missed   : return PMCRecordingTaskStatus.Missed;
                case BraviVia.PMC.Base.Schedule.SchedulerTaskStatus.none     : return PMCRecordingTaskStatus.None;
                case BraviVia.PMC.Base.Schedule.SchedulerTaskStatus.paused   : return PMCRecordingTaskStatus.Paused;
                case BraviVia.PMC.Base.Schedule.SchedulerTaskStatus.pending  : return PMCRecordingTaskStatus.Pending;
                case BraviVia.PMC.Base.Schedule.SchedulerTaskStatus.preparingToRun: return PMCRecordingTaskStatus.Preparing;
                case BraviVia.PMC.Base.Schedule.SchedulerTaskStatus.running  : return PMCRecordingTaskStatus.Running;
                case BraviVia.PMC.Base.Schedule.SchedulerTaskStatus.waitingForRuntime  : return PMCRecordingTaskStatus.Waiting;
                default                                                         : return PMCRecordingTaskStatus.None;
            }
        }

        // --- Callbacks --- //
        private void OnPropertyChanged(Object obj, PropertyChangeEventArgs e)
        {
            // A notification arriving while locked came from this object's own read or write, and
            // is ignored.
            if (Locked())
                return;
            Lock();
            try
            {
                if (internalTask == null)
                    throw new InvalidInternalTaskException();
                // The handler is detached during the reload and reattached afterwards. If
                // ReloadInternalTask swaps in a newly queried object, the handler attaches to that
                // new one, and the old one stays detached.
                internalTask.PropertyChange -= new PropertyChangeEventHandler(OnPropertyChanged);
                // The lock is released because ReloadInternalTask returns immediately when locked.
                // It is retaken afterwards so the outer finally's Unlock stays balanced.
                Unlock();
                try
                {
                    ReloadInternalTask();
                }
                finally
                {
                    Lock();
                }
                internalTask.PropertyChange += new PropertyChangeEventHandler(OnPropertyChanged);
            }
            catch (Exception ex)
            {
                PTrace.DERR("Exception caught in OnPropertyChanged: " + ex.Message);
                DumpCallStack();
                // Rethrows after logging; the finally still clears the lock so the object is not
                // left stuck locked.
                throw;
            }
            finally
            {
                Unlock();
            }
        }

        /// <summary>
        /// Re-fetches the persisted task by its ObjectID and re-reads every field, discarding
        /// unsaved local edits. It does nothing while locked.
        /// </summary>
        public void ReloadInternalTask()
        {
            if (Locked())
                return;
            Lock();
            try
            {
                PTrace.DERR("ReloadInternalTask");
                DumpCallStack();
                if (internalTask == null)
                    throw new InvalidInternalTaskException();
                // If it's a new task, we don't reload it
                if (internalTask.ObjectID == null)
                    return;
                // If the query yields nothing or another type, internalTask becomes null, and the
                // read below throws InvalidInternalTaskException.
                internalTask = Query.GetSingleInstance(internalTask.ObjectID) as SchedulerRecordTask;
                // The same unlock and relock pattern as OnPropertyChanged, so that
                // ReadInternalTask is not skipped by its own lock check.
                Unlock();
                try
                {
                    ReadInternalTask();
                }
                finally
                {
                    Lock();
                }
            }
            catch (Exception ex)
            {
                PTrace.DERR("Exception caught in ReloadInternalTask: " + ex.Message);
                DumpCallStack();
                throw;
            }
            finally
            {
                Unlock();
            }
        }

        /// <summary>
        /// Writes the current call stack through System.Diagnostics.Trace for diagnosis next to the
        /// error logs.
        /// </summary>
        private void DumpCallStack()
        {
            StackTrace lTrace = new StackTrace();
            Trace.WriteLine(lTrace.ToString());
        }
    }



    /// <summary>
    /// A tree node holding a teletext name and page number, with children kept in insertion order
    /// and addressed by position. Nodes can only be constructed inside this assembly.
    /// </summary>
    public class TeletextNode
    {
        private ArrayList subItems;

        private string name;
        private int page;

        // For internal use only -------------- //
        internal TeletextNode (string aName, int aPage)
        {
            name = aName;
            page = aPage;
            subItems = new ArrayList();
        }

        // For public use -------------- //
        public void AddChildNode (TeletextNode aNode)
        {
            subItems.Add(aNode);
        }

        public TeletextNode GetChildNode (int aNodeNumber)
        {
            // An out-of-range index returns null instead of throwing; for example, with three
            // children an index of 3 gives null.
            if (aNodeNumber < 0 || aNodeNumber >= subItems.Count)
                return null;
            return subItems[aNodeNumber] as TeletextNode;
        }

        public int GetChildrenCount()
        {
            return subItems.Count;
        }

        public string Name
        {
            get
            {
                // An empty name falls back to the page number, so page 100 shows as "100". A null
                // name is returned as null, since null does not equal String.Empty.
                if (name == String.Empty)
                    return page.ToString();
                return name;
            }
        }

        public int Page
        {
            get { return page; }
        }
    }
}

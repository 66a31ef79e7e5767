/*
 * Exposes one scheduled recording task to outside clients as strings and simple calls, reading and
 * writing straight through to the wrapped SchedulerRecordTask. Times and durations are offered
 * both as whole seconds and as text. Every setter that parses its input drops bad input silently
 * and keeps the old value. Changes stay in memory until Commit, except for Suspend and Resume,
 * which commit at once; Stop reaches the running recorder by message instead.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using BraviVia.OOF;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.IPC.Files;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.Record;

namespace BraviVia.PMC.COMInterop
{

    [
        Guid("679BFC6C-5B2F-404d-97FF-62A4678B76B5"),
        ComSourceInterfaces(typeof(ITaskEvents)),
        ClassInterface(ClassInterfaceType.None)
    ]

    public class Task : ITask
    {
        private SchedulerRecordTask _task;
        public Task(SchedulerRecordTask task)
        {
            InternalTask = task;
        }
        public SchedulerRecordTask InternalTask
        {
            get
            {
                return _task;
            }
            set
            {
                _task = value;
            }
        }
        #region ChannelTask Members

        public IChannel Channel
        {
            get 
            {
                if (InternalTask.Channel != null)
                {
                    // A new wrapper is built on every read, so two reads never give the same
                    // object and compare unequal in ChannelList's duplicate check.
                    return new Channel(InternalTask.Channel);
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    InternalTask.Channel = null;
                    return;
                }
                // Only this assembly's Channel wrapper can be stored, since it carries the
                // underlying record; any other IChannel implementation is ignored and the old
                // channel is kept.
                if (value is Channel)
                {
                    InternalTask.Channel = (value as Channel).InternalChannel;
                }
            }
        }

        public string ChannelId
        {
            get
            {
                if (InternalTask.ChannelID == null)
                {
                    return null;
                }
                return InternalTask.ChannelID.IDToString();
            }
            set
            {
                // Unlike the time setters, this one has no try block, so any exception from
                // IDFromString reaches the caller.
                IObjectID id = new ChannelObjectID();
                id.IDFromString(value);
                InternalTask.ChannelID = id;

            }
        }

        
        public string StartTime
        {
            get 
            {
                // Gives whole seconds since the start of 1 January 0001: each second holds
                // 10,000,000 ticks of 100 ns, and the integer division drops any fraction of a
                // second.
                return (InternalTask.StartTime.Ticks / 10000000L).ToString();
            }
            set
            {
                try
                {
                    // Reverses the getter: "90" becomes 900,000,000 ticks; a non-number or an
                    // out-of-range value throws, the exception is swallowed, and the start time
                    // stays as it was.
                    InternalTask.StartTime = new DateTime(long.Parse(value) * 10000000L);
                }
                catch { }
                
            }
        }

        public string StartTimeText
        {
            // Both directions use the current culture's date format, so text written under one
            // culture may not parse under another.
            get { return InternalTask.StartTime.ToString(); }
            set
            {
                try
                {
                    InternalTask.StartTime = DateTime.Parse(value);
                }
                catch { }

            }
        }
        public string Duration
        {
            get 
            {
                // Uses the same seconds scheme as StartTime: a recording of 1 h 30 min reads as
                // "5400".
                return (InternalTask.Duration.Ticks / 10000000L).ToString();
            }
            set
            {
                try
                {
                    InternalTask.Duration = new TimeSpan(long.Parse(value) * 10000000L);
                }
                catch { }

            }
        }
        public string DurationText
        {
            get { return InternalTask.Duration.ToString(); }
            set
            {
                try
                {
                    InternalTask.Duration = TimeSpan.Parse(value);
                }
                catch { }
            }
        }
        #endregion


        #region RecordTask Members

        public string Quality
        {
            get 
            {
                return InternalTask.Quality.ToString();
            }
            set
            {
                try
                {
                    // Enum names are matched ignoring case; an unknown name leaves the quality
                    // unchanged.
                    InternalTask.Quality = (BraviVia.PMC.Base.Schedule.RecordingQuality)Enum.Parse(typeof(BraviVia.PMC.Base.Schedule.RecordingQuality), value, true);
                }
                catch { }

            }
        }

        public string Type
        {
            get 
            {
                return InternalTask.Type.ToString();
            }
            set
            {
                try
                {
                    InternalTask.Type = (SchedulerTaskType)Enum.Parse(typeof(SchedulerTaskType), value, true);
                }
                catch { }

            }
        }

        public string LastRunTime
        {
            get { return (InternalTask.LastRunTime.Ticks / 10000000L).ToString(); }
        }

        public string LastRunTimeText
        {
            get { return InternalTask.LastRunTime.ToString(); }
        }

        public string NextRunTime
        {
            get 
            {
                return (InternalTask.NextRunTime.Ticks / 10000000L).ToString();
            }
        }

        public string NextRunTimeText
        {
            get { return InternalTask.NextRunTime.ToString(); }
        }

        public string Title
        {
            get
            {
                return InternalTask.Title;
            }
            set
            {
                InternalTask.Title = value;
            }
        }
        public string Description
        {
            get
            {
                return InternalTask.ShortDescription;
            }
            set
            {
                InternalTask.ShortDescription = value;
            }
        }
        public string Filename
        {
            get
            {
                return InternalTask.RecordingFileName;
            }
            set
            {
                InternalTask.RecordingFileName = value;
            }
        }
        public string LastUsedFilename
        {
            get
            {
                return InternalTask.RecordingFileNameLastUsed;
            }
        }
      
        public string Id
        {
            get
            {
                if (InternalTask.ObjectID != null)
                {
                    return InternalTask.ObjectID.IDToString();
                }
                return null;
            }
        }
        public string DisplayName
        {
            get 
            {
                // Gives the stored recording file name without folder or extension, so a name
                // ending in \news.ts gives "news"; with no name set, it uses the file name the
                // recorder helper would create.
                if (Filename != null)
                {
                    return System.IO.Path.GetFileNameWithoutExtension(Filename);
                }
                return System.IO.Path.GetFileNameWithoutExtension(CreateNewFilename());
            }

        }
        

        public void Stop()
        {
            try
            {
                // The IPC module is set on every call before the instance is used, so the message
                // goes through the file-based module; any failure, including a task with no object
                // ID, is swallowed.
                IPCMessageManager.DefaultModule = new BraviVia.PMC.Base.IPC.Files.Module();
                IPCMessageManager.Instance.SendMessage("Command.Recorder.Stop", InternalTask.ObjectID.IDToString());
            }
            catch { }
        }
        public void Suspend()
        {
            // A task that is preparing, waiting or running is not suspended; otherwise the flag is
            // set and committed at once, with no separate Commit call.
            if (!IsRunning())
            {
                InternalTask.Suspended = true;
                InternalTask.Commit();
            }
        }
        public void Resume()
        {
            // Only a suspended task is changed, and the change is committed at once.
            if (IsSuspended())
            {
                InternalTask.Suspended = false;
                InternalTask.Commit();
            }
        }
        public void Commit()
        {
            // A task never stored before is created first, so the same Commit both inserts a new
            // task and updates an existing one.
            if (InternalTask.State == ObjectState.StateNone)
            {
                InternalTask.Create();
            }
            InternalTask.Commit();
        }
        public void Delete()
        {
            // Delete and Commit both run here, so the removal is stored without a separate Commit
            // call.
            InternalTask.Delete();
            InternalTask.Commit();
        }

        public bool Verify()
        {
            ICollection collection = ConflictDetector.CreateConflictDetector().GetConflicts(_task);
            if (collection == null || collection.Count == 0)
            {
                return true;
            }
            return false;
        }

        public ITask[] GetConflicts()
        {
            ICollection collection = ConflictDetector.CreateConflictDetector().GetConflicts(_task);
            if (collection == null || collection.Count == 0)
            {
                // Returns null, not an empty array, when there are no conflicts, so callers must
                // check for null.
                return null;
            }
            ITask[] tasks = new ITask[collection.Count];
            int i = 0;
            foreach (SchedulerRecordTask task in collection)
            {
                tasks[i++] = new Task(task);
            }
            return tasks;
        }

        public string CreateNewFilename()
        {
            // The file name is based on the task's next run time rather than its start time.
            RecorderHelper rhelper = new RecorderHelper(InternalTask, InternalTask.NextRunTime);
            return rhelper.GetNewRecordingFile();
        }
        public bool IsRunning()
        {
            // Preparing to run, waiting for the run time and running all count as running.
            if (InternalTask.Status == BraviVia.PMC.Base.Schedule.SchedulerTaskStatus.waitingForRuntime)
            {
                return true;
            }
            if (InternalTask.Status == BraviVia.PMC.Base.Schedule.SchedulerTaskStatus.running)
            {
                return true;
            }
            if (InternalTask.Status == BraviVia.PMC.Base.Schedule.SchedulerTaskStatus.preparingToRun)
            {
                return true;
            }
            return false;
        }

        public bool IsSuspended()
        {
            return InternalTask.Suspended;
        }
        #endregion
    }
}

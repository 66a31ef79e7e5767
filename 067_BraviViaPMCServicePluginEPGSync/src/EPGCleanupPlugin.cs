using System;

using BraviVia.PMC;
using BraviVia.PMC.Base;
using BraviVia.PMC.Service.Base;
using BraviVia.OOF;
using BraviVia.PMC.Base.Schedule;
using Microsoft.Win32;
using BraviVia.PMC.Base.EPG;

namespace BraviVia.PMC.Service.Plugin.EPG.Sync
{
    /// <summary>
    /// Provides a plugin which initiates the actual EPG sync cleanup process
    /// </summary>
    public class EPGCleanupPlugin : EPGPlugin, IServicePlugin
    {
        private SchedulerProcessExecutorTask _task;

        /// <summary>
        /// Returns the type of worker/process class which executes the EPG sync cleanup process
        /// </summary>
        private Type ProcessClass
        {
            get { return typeof(EPGSyncCleanupProcess); }
        }

        #region IServicePlugin Members

        /// <summary>
        /// Get/set the SchedulerTask instance of this plugin
        /// </summary>
        public SchedulerProcessExecutorTask Task
        {
            get { return _task; }
            set { _task = value; }
        }

        /// <summary>
        /// Initialize plugin with any required run-time command-line parameters.
        /// </summary>
        /// <param name="args">The run-time arguments.</param>
        public void Init(string[] args)
        {
        }

        /// <summary>
        /// Start plugin execution.
        /// </summary>
        public void Start()
        {
            // Looked up first, so the disable branch below can remove a job that a previous run
            // registered.
            SchedulerProcessExecutorTask task = GetExistingTask();

            // Cleaning-up existing task (if any)
            if (!FeatureChecker.HasFeature(FeatureChecker.FeatureType.Cleanup) || !HasEPGDecoders)
            {
                if (task != null)
                {
                    task.Delete();
                    task.Commit();
                }
                return;
            }

            if (task != null)
            {
                Task = task;
                // Keeps the stored job's date and replaces only the time of day with the
                // configured start. For example, a job at 02:30 with a configured 02:00 moves to
                // 02:00 on the same date. A value of a day or more would push it onto a later
                // date.
                task.StartTime = new DateTime(task.StartTime.Date.Ticks + StartTime.Ticks);
                // Rewritten each start so the stored name is the current full type name, which the
                // substring lookup matches.
                task.ProcessClassName = ProcessClass.FullName;
                task.Commit();
                return;
            }

            task = new SchedulerProcessExecutorTask();

            task.ProcessClassName = ProcessClass.FullName;
            task.Type = SchedulerTaskType.Daily;
            // First run is today at the configured time, e.g. midnight plus 02:00:00 gives 02:00.
            task.StartTime = new DateTime(DateTime.Today.Ticks + StartTime.Ticks);
            task.Duration = new TimeSpan(0, 3, 0, 0, 0);
            task.Priority = SchedulerTaskPriority.Lowest;
            // Created suspended; this plugin never clears the flag, so the job stays paused until
            // something else resumes it.
            task.Suspended = true;

            //Create new task
            task.Create();
            task.Commit();

            Task = task;
        }

        /// <summary>
        /// Stop plugin execution.
        /// </summary>
        public void Stop()
        {
        }

        #endregion

        private SchedulerProcessExecutorTask GetExistingTask()
        {
            IQuery query = new Query(typeof(SchedulerProcessExecutorTask));
            // Matches on the short class name as a substring, so tasks stored under either the
            // short or the full name are found.
            query.And(new QueryExpressionHasSubstring("ProcessClassName", ProcessClass.Name));

            IQueryResult result = query.Execute();
            if (result == null || result.Count == 0)
                return null;

            if (result.Count > 1)
            {
                // delete all but the first one
                for (int i = 1; i < result.Count; i++)
                {
                    IPersistentObject task = result.Items[i] as IPersistentObject;
                    task.Delete();
                    task.Commit();
                }
            }
            return result.Items[0] as SchedulerProcessExecutorTask;
        }

        /// <summary>
        /// Get the configured start-time of the EPG sync cleanup process.
        /// </summary>
        /// <remarks>Overrides default of 2 hours after midnight, which can be changed via the registry.</remarks>
        private TimeSpan StartTime
        {
            get
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Elreno Systems\MediaCenter");
                if (key != null)
                {
                    object value = key.GetValue("PMCS.EPGCleanup.StartTime");
                    key.Close();
                    if (value != null)
                    {
                        try
                        {
                            // Any value TimeSpan.Parse accepts is used as is. A value that fails
                            // to parse falls through to the default below, and that default then
                            // overwrites it in the registry.
                            return TimeSpan.Parse(value.ToString());
                        }
                        catch { }
                    }
                }

                // Fall-back; nothing configured yet in the registry, setting default and return it.
                TimeSpan start = new TimeSpan(0, 2, 0, 0, 0);
                try
                {
                    key = Registry.LocalMachine.CreateSubKey(@"Software\Elreno Systems\MediaCenter");
                    if (key != null)
                    {
                        // Stored as "HH:mm:00", e.g. 2 hours gives "02:00:00". Seconds are always
                        // written as zero.
                        key.SetValue("PMCS.EPGCleanup.StartTime", start.Hours.ToString("00") + ":" + start.Minutes.ToString("00") + ":00");
                        key.Close();
                    }
                }
                catch { }

                return start;
            }
        }
    }

    /// <summary>
    /// This process class will do a cleanup sync of configured decoders.
    /// </summary>
    public class EPGSyncCleanupProcess : EPGSyncProcess
    {
        public EPGSyncCleanupProcess()
        {
            // Cleanup runs the decoders in Cleanup mode.
            base.Mode = EPGDecoderMode.Cleanup;
        }
    }
}

/*
 * Keeps a single daily scheduler task that runs GistEPGSyncProcess, updating a stored task if one
 * exists and otherwise creating a new one. Start looks up stored SchedulerProcessExecutorTask
 * records by process class name, deletes every match after the first and moves the kept task's
 * time of day to the configured one. That time comes from a registry value, which is written with
 * a ten-minute default when it cannot be read.
 */
using System;
using System.ComponentModel;
using Microsoft.Win32;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Service.Base;

namespace BraviVia.LORRETOR.Plugins.EPG.GIST
{
    public class GistEPGSyncPlugin : Component, IServicePlugin
    {
        private SchedulerProcessExecutorTask _task;

        #region Private Properties

        private Type ProcessClass
        {
            get { return typeof (GistEPGSyncProcess); }
        }

        #endregion

        #region IServicePlugin Implementation

        public SchedulerProcessExecutorTask Task
        {
            get { return _task; }
            set { _task = value; }
        }

        public void Init(string[] args)
        {
        }

        public void Start()
        {
            SchedulerProcessExecutorTask task = GetExistingTask();
            if (task != null)
            {
                Task = task;
                // Keeps the stored task's date but replaces its time of day, so a task at 02:00
                // with a setting of 00:10 moves to 00:10 on that same date.
                task.StartTime = new DateTime(task.StartTime.Date.Ticks + StartTime.Ticks);
                // A task found only by substring match is rewritten to name the full class name.
                task.ProcessClassName = ProcessClass.FullName;
                task.Commit();
                return;
            }
            task = new SchedulerProcessExecutorTask();
            task.ProcessClassName = ProcessClass.FullName;
            task.Type = SchedulerTaskType.Daily;
            task.StartTime = new DateTime(DateTime.Today.Ticks + StartTime.Ticks);
            task.Duration = new TimeSpan(0, 3, 0, 0, 0);
            task.Priority = SchedulerTaskPriority.Lowest;
            task.Suspended = false;
            task.Create();
            task.Commit();
            Task = task;
        }

        public void Stop()
        {
        }

        #endregion

        #region Private Members

        private SchedulerProcessExecutorTask GetExistingTask()
        {
            IQuery query = new Query(typeof(SchedulerProcessExecutorTask));
            // Matches the short class name as a substring, so stored values holding the full
            // namespace-qualified name are found too.
            query.And(new QueryExpressionHasSubstring("ProcessClassName", ProcessClass.Name));
            IQueryResult result = query.Execute();
            if (result == null || result.Count == 0) return null;
            // remove duplicate tasks, keep the first one
            if (result.Count > 1)
            {
                // Index 0 is kept and returned below; each later match is deleted and committed
                // one at a time.
                for (int i = 1; i < result.Count; i++)
                {
                    IPersistentObject task = result.Items[i] as IPersistentObject;
                    task.Delete();
                    task.Commit();
                }
            }
            return result.Items[0] as SchedulerProcessExecutorTask;
        }

        private TimeSpan StartTime
        {
            get
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\Example Vendor\\MediaCenter");
                if (key != null)
                {
                    object v = key.GetValue("PMCS.GistEPGSync.StartTime");
                    key.Close();
                    if (v != null)
                    {
                        try
                        {
                            return TimeSpan.Parse(v.ToString());
                        }
                        catch
                        {
                        }
                    }
                }
                // Reached when the key or the value is missing or the value does not parse; the
                // default is ten minutes past midnight, and it overwrites any unparseable stored
                // value.
                TimeSpan result = new TimeSpan(0, 0, 10, 0, 0);
                try
                {
                    key = Registry.LocalMachine.CreateSubKey("Software\\Example Vendor\\MediaCenter");
                    if (key != null)
                    {
                        // Written as hours and minutes with zero seconds, e.g. 00:10:00, which
                        // TimeSpan.Parse reads back on the next call; write failures are ignored
                        // and the default is still returned.
                        key.SetValue("PMCS.GistEPGSync.StartTime", result.Hours.ToString("00") + ":" + result.Minutes.ToString("00") + ":00");
                        key.Close();
                    }
                }
                catch { }
                return result;
            }
        }

        #endregion
    }
}

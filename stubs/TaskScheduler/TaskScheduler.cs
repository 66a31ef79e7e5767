// Stands in for the TaskScheduler library, the wrapper of the Windows Task Scheduler (COM) that
// the PMC service (065) uses to schedule the task that wakes it up for a recording. There is no
// Windows Task Scheduler here: saved tasks are kept in memory for the life of the process and
// nothing runs them.
using System;
using System.Collections;

namespace TaskScheduler
{
	[Flags]
	public enum TaskFlags
	{
		DeleteWhenDone = 0x2,
		RunOnlyIfLoggedOn = 0x2000,
		SystemRequired = 0x1000,
		Hidden = 0x200
	}

	public class Trigger
	{
	}

	/// <summary>
	/// Fires once, at the given time.
	/// </summary>
	public class RunOnceTrigger : Trigger
	{
		private DateTime _time;

		public RunOnceTrigger(DateTime time)
		{
			_time = time;
		}

		public DateTime Time
		{
			get { return _time; }
		}
	}

	public class TriggerList : CollectionBase
	{
		public int Add(Trigger trigger)
		{
			return List.Add(trigger);
		}
	}

	public class Task
	{
		private string _name;
		private TriggerList _triggers = new TriggerList();

		internal Task(string name)
		{
			_name = name;
		}

		public string Name { get { return _name; } }
		public string Creator;
		public string ApplicationName;
		public string Parameters;
		public string WorkingDirectory;
		public string Comment;
		public TaskFlags Flags;
		private string _accountName;
		private bool _maxRunTimeDisabled;

		public TriggerList Triggers { get { return _triggers; } }

		public void SetAccountInformation(string accountName, string password)
		{
			_accountName = accountName;
		}

		public void DisableMaxRunTime()
		{
			_maxRunTimeDisabled = true;
		}

		/// <summary>
		/// Puts the task among the scheduled tasks (replacing one of the same name).
		/// </summary>
		public void Save()
		{
			lock (Scheduler.SavedTasks)
			{
				Scheduler.SavedTasks[_name] = this;
			}
		}
	}

	/// <summary>
	/// The saved tasks; a new task counts only once it is saved.
	/// </summary>
	public class TaskList : IEnumerable
	{
		public Task NewTask(string name)
		{
			return new Task(name);
		}

		public void Delete(string name)
		{
			lock (Scheduler.SavedTasks)
			{
				Scheduler.SavedTasks.Remove(name);
			}
		}

		public IEnumerator GetEnumerator()
		{
			lock (Scheduler.SavedTasks)
			{
				return new ArrayList(Scheduler.SavedTasks.Values).GetEnumerator();
			}
		}
	}

	public class Scheduler
	{
		internal static Hashtable SavedTasks = new Hashtable();
		private TaskList _tasks = new TaskList();

		public TaskList Tasks
		{
			get { return _tasks; }
		}
	}
}

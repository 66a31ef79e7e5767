using System;
using System.Collections;
using BraviVia.PMC.Base.Schedule;

namespace BraviVia.PMC.Plugins.Record
{
	/// <summary>
	/// The exception that is indicates a <see cref="SchedulerRecordTask"/> conflict.
	/// This exception is thrown when a <see cref="SchedulerRecordTask"/> is randomly created and
	/// a <see cref="SchedulerRecordTask"/> conflict was detected.
	/// </summary>
	public class TaskConflictException : Exception
	{
		/// <summary>
		/// Holds the task and its conflicts exactly as passed in; neither is copied or checked for
		/// null.
		/// </summary>
		private SchedulerRecordTask	_task;
		private ICollection			_conflicts;

		/// <summary>
		/// Constructs a <see cref="TaskConflictException"/> for the specified
		/// <see cref="SchedulerRecordTask"/>.
		/// </summary>
		public TaskConflictException(SchedulerRecordTask task, ICollection conflicts)
		{
			_task		= task;
			_conflicts	= conflicts;
		}

		/// <summary>
		/// The <see cref="SchedulerRecordTask"/> that could not be created.
		/// </summary>
		public SchedulerRecordTask Task
		{
			get
			{
				return _task;
			}
		}

		/// <summary>
		/// The conflicts that where detected.
		/// </summary>
		public ICollection Conflicts
		{
			get
			{
				return _conflicts;
			}
		}
	}
}

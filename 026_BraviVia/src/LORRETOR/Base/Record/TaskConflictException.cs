/*
 * Exception carrying the record task that hit a conflict and the collection of conflicts, both
 * stored as given and exposed read-only. No message is passed to the base Exception, so Message
 * keeps its default text.
 */
namespace BraviVia.LORRETOR.Base.Record
{
	using System;
	using System.Collections;

	using BraviVia.PMC.Base.MediaItems;
	using BraviVia.PMC.Base.Schedule;

	/// <summary>
	/// TaskConflictException contains conflict information for a task conflict
	/// </summary>
	public class TaskConflictException : Exception
	{
		private SchedulerRecordTask _task;

		private ICollection _conflicts;

		public TaskConflictException( SchedulerRecordTask task, ICollection conflicts )
		{
			_task = task;
			_conflicts = conflicts;
		}

		public SchedulerRecordTask Task
		{
			get
			{
				return _task;
			}
		}

		public ICollection Conflicts
		{
			get
			{
				return _conflicts;
			}
		}
	}
}

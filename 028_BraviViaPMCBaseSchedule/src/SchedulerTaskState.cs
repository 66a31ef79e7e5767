/*
 * Wraps one scheduler task as an IState, and lets listeners subscribe to StateChanged, which is
 * raised through a guarded helper.
 */
using System;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Base.Schedule
{
	public class SchedulerTaskState : IState
	{
		private AbstractSchedulerTask _task;
		public event EventHandler StateChanged;

		public SchedulerTaskState(AbstractSchedulerTask task)
		{
			_task = task;
		}

		public AbstractSchedulerTask Task
		{
			get
			{
				return _task;
			}
		}

		/// <summary>
		/// With no subscribers this does nothing, and any exception a subscriber throws is caught
		/// here so it never reaches the caller.
		/// </summary>
		protected void RaiseStateChangedEvent()
		{
			try
			{
				if (this.StateChanged != null)
					this.StateChanged(this, EventArgs.Empty);
			}
			catch (Exception)
			{
				/// Client exception
			}
		}
    }
}

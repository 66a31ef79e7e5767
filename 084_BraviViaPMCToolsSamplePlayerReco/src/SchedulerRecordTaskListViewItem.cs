using System;
using System.Windows.Forms;

using BraviVia.PMC.Base.Schedule;

namespace BraviVia.PMC.Tools.SamplePlayer.Recording
{
	/// <summary>
	/// One row of the scheduled recordings list: date, time, duration and title (or channel).
	/// </summary>
	public class SchedulerRecordTaskListViewItem : ListViewItem
	{
		private SchedulerRecordTask _task;

		public SchedulerRecordTaskListViewItem(SchedulerRecordTask task)
		{
			_task = task;
			Text = task.StartTime.ToShortDateString();
			SubItems.Add(task.StartTime.ToShortTimeString());
			SubItems.Add(task.Duration.ToString());
			if (task.Title != null && task.Title.Length > 0)
				SubItems.Add(task.Title);
			else
				SubItems.Add(task.Channel != null ? task.Channel.Name : string.Empty);
		}

		public SchedulerRecordTask Task
		{
			get { return _task; }
		}
	}
}

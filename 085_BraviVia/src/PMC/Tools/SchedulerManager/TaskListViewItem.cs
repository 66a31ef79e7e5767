/*
 * List view row that holds a scheduler record task for lookup through Task. The row is labelled
 * with the channel's display name.
 */
using System.Windows.Forms;
using System.ComponentModel;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.OOF;

namespace BraviVia.PMC.Tools.SchedulerManager
{
	public class TaskListViewItem : ListViewItem
	{	
		SchedulerRecordTask _task;

		/// <summary>
		/// A null Channel gives the "unknown channel" label; task itself is dereferenced.
		/// </summary>
		public TaskListViewItem(SchedulerRecordTask task) : base() 
		{
			if(task.Channel != null)
				base.Text = task.Channel.DisplayName;
			else
				base.Text = "unknown channel";
			
			_task = task;
		}

		public SchedulerRecordTask Task
		{
			get
			{
				return _task;
			}
		}
	}
}

/*
 * Shows the task held in CurrentTask as three label lines: channel and title, start and end time,
 * and status. The Edit button opens a ScheduledRecordTaskEditor on that same task.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BraviVia.PMC.Base.Schedule;

namespace BraviVia.PMC.Tools.SamplePlayer.Recording
{
	/// <summary>
	/// Tool window under the scheduled recordings list showing the selected task, with a button
	/// to edit it.
	/// </summary>
	public class ScheduledRecordTaskView : CustomizableToolbox
	{
		private Label labelTask;
		private Button buttonEdit;
		private SchedulerRecordTask _task;

		public ScheduledRecordTaskView()
		{
			labelTask = new Label();
			labelTask.Name = "labelTask";
			labelTask.SetBounds(8, 8, 320, 64);
			buttonEdit = new Button();
			buttonEdit.Name = "buttonEdit";
			buttonEdit.Text = "Edit ...";
			buttonEdit.SetBounds(336, 8, 80, 24);
			buttonEdit.Click += new EventHandler(buttonEdit_Click);
			ClientSize = new Size(424, 80);
			Controls.Add(labelTask);
			Controls.Add(buttonEdit);
			Name = "ScheduledRecordTaskView";
		}

		public SchedulerRecordTask CurrentTask
		{
			get { return _task; }
			set
			{
				_task = value;
				// A null task clears the label. A task without a channel shows an empty channel
				// name before its title.
				if (_task == null)
					labelTask.Text = string.Empty;
				else
					labelTask.Text = (_task.Channel != null ? _task.Channel.Name : string.Empty) + " " + _task.Title + "\n"
						+ _task.StartTime + " - " + _task.EndTime + "\n" + _task.Status;
			}
		}

		private void buttonEdit_Click(object sender, EventArgs e)
		{
			if (_task == null)
				return;
			ScheduledRecordTaskEditor editor = new ScheduledRecordTaskEditor(_task);
			// The editor commits changes to this same task object; the dialog result is not
			// checked here.
			editor.ShowDialog(this);
		}
	}
}

/*
 * Turns a chosen channel, start time and duration in minutes into a SchedulerRecordTask. Without a
 * task, OK creates one through RecorderHelper.CreateRecordTask; with a task, OK overwrites its
 * fields and commits them. The constructor fills the channel box from ChannelQuery_All and
 * preselects the task's channel, or else the first channel. DialogResult becomes OK only after a
 * successful create or commit, and Task then returns the created or edited task.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BraviVia.LORRETOR.Base.Record;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.PMC.Base.Record;
using BraviVia.PMC.Base.Schedule;

namespace BraviVia.PMC.Tools.SamplePlayer.Recording
{
	/// <summary>
	/// Dialog to create a record task (channel, local start time, duration) or to change one.
	/// </summary>
	public class ScheduledRecordTaskEditor : Form
	{
		private ComboBox comboBoxChannel;
		private DateTimePicker dateTimePickerStart;
		private NumericUpDown numericUpDownDuration;
		private Button buttonOK;
		private Button buttonCancel;
		private SchedulerRecordTask _task;

		/// <summary>
		/// A null task means the dialog creates a new one.
		/// </summary>
		public ScheduledRecordTaskEditor() : this(null)
		{
		}

		public ScheduledRecordTaskEditor(SchedulerRecordTask task)
		{
			_task = task;
			comboBoxChannel = new ComboBox();
			comboBoxChannel.Name = "comboBoxChannel";
			comboBoxChannel.DropDownStyle = ComboBoxStyle.DropDownList;
			// The items are Channel objects; DisplayMember makes the box show their Name.
			comboBoxChannel.DisplayMember = "Name";
			comboBoxChannel.SetBounds(8, 8, 240, 21);
			dateTimePickerStart = new DateTimePicker();
			dateTimePickerStart.Name = "dateTimePickerStart";
			dateTimePickerStart.Format = DateTimePickerFormat.Custom;
			dateTimePickerStart.CustomFormat = "yyyy-MM-dd HH:mm";
			dateTimePickerStart.SetBounds(8, 36, 240, 21);
			numericUpDownDuration = new NumericUpDown();
			numericUpDownDuration.Name = "numericUpDownDuration";
			numericUpDownDuration.Minimum = 1;
			// Durations run from 1 minute to 24 * 60 = 1440 minutes.
			numericUpDownDuration.Maximum = 24 * 60;
			numericUpDownDuration.SetBounds(8, 64, 80, 21);
			buttonOK = new Button();
			buttonOK.Name = "buttonOK";
			buttonOK.Text = "OK";
			buttonOK.SetBounds(88, 96, 75, 24);
			buttonOK.Click += new EventHandler(buttonOK_Click);
			buttonCancel = new Button();
			buttonCancel.Text = "Cancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.SetBounds(172, 96, 75, 24);
			Controls.AddRange(new Control[] { comboBoxChannel, dateTimePickerStart, numericUpDownDuration, buttonOK, buttonCancel });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(256, 128);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Text = (task == null) ? "New record task" : "Record task";

			IQueryResult channels = new ChannelQuery_All().Execute();
			if (channels != null)
				foreach (Channel channel in channels)
				{
					comboBoxChannel.Items.Add(channel);
					// The edited task's channel is selected as it is added. If nothing matches,
					// the check below picks the first entry.
					if (task != null && task.Channel == channel)
						comboBoxChannel.SelectedItem = channel;
				}
			if (comboBoxChannel.SelectedItem == null && comboBoxChannel.Items.Count > 0)
				comboBoxChannel.SelectedIndex = 0;
			dateTimePickerStart.Value = (task == null) ? DateTime.Now : task.StartTime;
			// Math.Max raises a duration under one minute to 1, because a Value below Minimum
			// would throw. A new task starts at 60 minutes.
			numericUpDownDuration.Value = (task == null) ? 60 : (decimal)Math.Max(1, task.Duration.TotalMinutes);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// This is null when the query returned no channels, since nothing could then be
			// selected.
			Channel channel = comboBoxChannel.SelectedItem as Channel;
			TimeSpan duration = TimeSpan.FromMinutes((double)numericUpDownDuration.Value);
			if (_task == null)
			{
				// Creates and commits the task; the list refreshes through the persistence events.
				// A task that clashes with another is refused, and the dialog stays open.
				try
				{
					_task = RecorderHelper.CreateRecordTask(channel, dateTimePickerStart.Value, duration);
				}
				catch (TaskConflictException)
				{
					MessageBox.Show(this, "conflict detected. task not created", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			else
			{
				_task.Channel = channel;
				_task.Duration = duration;
				_task.StartTime = dateTimePickerStart.Value;
				// NextRunTime is reset to the new start time before Commit stores the changes.
				_task.NextRunTime = _task.StartTime;
				_task.Commit();
			}
			// Setting DialogResult closes the modal form and gives ShowDialog's caller OK.
			DialogResult = DialogResult.OK;
		}

		public SchedulerRecordTask Task
		{
			get { return _task; }
		}
	}
}

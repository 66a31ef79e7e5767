/*
 * Dialog that bulk-creates random recording tasks for the scheduler. The Create handler loads the
 * active channels, then builds the requested number of SchedulerRecordTask objects. It picks type,
 * quality and priority at random when the matching boxes are checked, and spaces start times by
 * duration plus offset. GetDuration and GetOffset read the two time pickers, whose time of day
 * serves as a length, and share one Random with the handler. Success closes the dialog with OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;

namespace BraviVia.PMC.Tools.SchedulerManager
{
	public class RecordTaskRandomSetupForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonCreate;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numericUpDownNumberOfTasks;
		private System.Windows.Forms.CheckBox checkBoxChannels;
		private System.Windows.Forms.CheckBox checkBoxAllowTaskConflicts;
		private System.Windows.Forms.CheckBox checkBoxUseDifferentTaskTypes;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBoxChannelType;
		private System.Windows.Forms.CheckBox checkBoxQuality;
		private System.Windows.Forms.CheckBox checkBoxPriority;
		private System.Windows.Forms.CheckBox checkBoxRandomOffset;
		private System.Windows.Forms.CheckBox checkBoxRandomDuration;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.DateTimePicker dateTimePickerOffset;
		private System.Windows.Forms.DateTimePicker dateTimePickerDuration;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;

		private System.ComponentModel.Container components = null;
		private Random rand;

		public RecordTaskRandomSetupForm()
		{
			// The tick count is cast to int for the seed; this one Random serves every draw in the
			// dialog.
			rand = new Random((int)DateTime.Now.Ticks);
			InitializeComponent();

			// Pickers hold today's midnight plus a span so their TimeOfDay reads as a length:
			// 0:01:00 for duration and 0:00:20 for offset.
			dateTimePickerDuration.Value = new DateTime(DateTime.Now.Date.Ticks + 60 * TimeSpan.TicksPerSecond);
			dateTimePickerOffset.Value = new DateTime(DateTime.Now.Date.Ticks + 20 * TimeSpan.TicksPerSecond);
	
			comboBoxChannelType.Sorted = false;
			comboBoxChannelType.Items.Add("both");
			comboBoxChannelType.Items.Add("analog");
			comboBoxChannelType.Items.Add("digital");
			comboBoxChannelType.SelectedIndex = 0;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RecordTaskRandomSetupForm));
			this.buttonCreate = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.numericUpDownNumberOfTasks = new System.Windows.Forms.NumericUpDown();
			this.checkBoxChannels = new System.Windows.Forms.CheckBox();
			this.checkBoxAllowTaskConflicts = new System.Windows.Forms.CheckBox();
			this.checkBoxUseDifferentTaskTypes = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxChannelType = new System.Windows.Forms.ComboBox();
			this.checkBoxQuality = new System.Windows.Forms.CheckBox();
			this.checkBoxPriority = new System.Windows.Forms.CheckBox();
			this.checkBoxRandomOffset = new System.Windows.Forms.CheckBox();
			this.checkBoxRandomDuration = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.dateTimePickerOffset = new System.Windows.Forms.DateTimePicker();
			this.dateTimePickerDuration = new System.Windows.Forms.DateTimePicker();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumberOfTasks)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonCreate
			// 
			this.buttonCreate.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonCreate.Location = new System.Drawing.Point(264, 488);
			this.buttonCreate.Name = "buttonCreate";
			this.buttonCreate.TabIndex = 0;
			this.buttonCreate.Text = "Create";
			this.buttonCreate.Click += new System.EventHandler(this.buttonCreate_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(352, 488);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.TabIndex = 2;
			this.label1.Text = "Number of Tasks:";
			// 
			// numericUpDownNumberOfTasks
			// 
			this.numericUpDownNumberOfTasks.Location = new System.Drawing.Point(120, 16);
			this.numericUpDownNumberOfTasks.Maximum = new System.Decimal(new int[] {
																					   1000,
																					   0,
																					   0,
																					   0});
			this.numericUpDownNumberOfTasks.Minimum = new System.Decimal(new int[] {
																					   1,
																					   0,
																					   0,
																					   0});
			this.numericUpDownNumberOfTasks.Name = "numericUpDownNumberOfTasks";
			this.numericUpDownNumberOfTasks.Size = new System.Drawing.Size(48, 20);
			this.numericUpDownNumberOfTasks.TabIndex = 3;
			this.numericUpDownNumberOfTasks.Value = new System.Decimal(new int[] {
																					 4,
																					 0,
																					 0,
																					 0});
			// 
			// checkBoxChannels
			// 
			this.checkBoxChannels.Checked = true;
			this.checkBoxChannels.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxChannels.Location = new System.Drawing.Point(32, 232);
			this.checkBoxChannels.Name = "checkBoxChannels";
			this.checkBoxChannels.Size = new System.Drawing.Size(384, 24);
			this.checkBoxChannels.TabIndex = 4;
			this.checkBoxChannels.Text = "allow random channel switch (otherwise one is selected for all tasks)";
			// 
			// checkBoxAllowTaskConflicts
			// 
			this.checkBoxAllowTaskConflicts.Location = new System.Drawing.Point(32, 264);
			this.checkBoxAllowTaskConflicts.Name = "checkBoxAllowTaskConflicts";
			this.checkBoxAllowTaskConflicts.Size = new System.Drawing.Size(384, 24);
			this.checkBoxAllowTaskConflicts.TabIndex = 5;
			this.checkBoxAllowTaskConflicts.Text = "allow task conflicts (otherwise there is a delay of 1 min between tasks)";
			// 
			// checkBoxUseDifferentTaskTypes
			// 
			this.checkBoxUseDifferentTaskTypes.Location = new System.Drawing.Point(32, 296);
			this.checkBoxUseDifferentTaskTypes.Name = "checkBoxUseDifferentTaskTypes";
			this.checkBoxUseDifferentTaskTypes.Size = new System.Drawing.Size(384, 24);
			this.checkBoxUseDifferentTaskTypes.TabIndex = 6;
			this.checkBoxUseDifferentTaskTypes.Text = "use different task types (otherwise only run once tasks are created)";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 64);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 21);
			this.label2.TabIndex = 7;
			this.label2.Text = "Channel Type:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxChannelType
			// 
			this.comboBoxChannelType.Location = new System.Drawing.Point(120, 64);
			this.comboBoxChannelType.Name = "comboBoxChannelType";
			this.comboBoxChannelType.Size = new System.Drawing.Size(121, 21);
			this.comboBoxChannelType.TabIndex = 8;
			this.comboBoxChannelType.Text = "comboBox1";
			// 
			// checkBoxQuality
			// 
			this.checkBoxQuality.Location = new System.Drawing.Point(32, 328);
			this.checkBoxQuality.Name = "checkBoxQuality";
			this.checkBoxQuality.Size = new System.Drawing.Size(384, 24);
			this.checkBoxQuality.TabIndex = 9;
			this.checkBoxQuality.Text = "random recording quality (otherwise the  DVD is used)";
			// 
			// checkBoxPriority
			// 
			this.checkBoxPriority.Location = new System.Drawing.Point(32, 360);
			this.checkBoxPriority.Name = "checkBoxPriority";
			this.checkBoxPriority.Size = new System.Drawing.Size(384, 24);
			this.checkBoxPriority.TabIndex = 10;
			this.checkBoxPriority.Text = "random priority (otherwise normal)";
			// 
			// checkBoxRandomOffset
			// 
			this.checkBoxRandomOffset.Location = new System.Drawing.Point(32, 392);
			this.checkBoxRandomOffset.Name = "checkBoxRandomOffset";
			this.checkBoxRandomOffset.Size = new System.Drawing.Size(384, 24);
			this.checkBoxRandomOffset.TabIndex = 11;
			this.checkBoxRandomOffset.Text = "allow random offset between tasks [10sec to offset]";
			// 
			// checkBoxRandomDuration
			// 
			this.checkBoxRandomDuration.Location = new System.Drawing.Point(32, 424);
			this.checkBoxRandomDuration.Name = "checkBoxRandomDuration";
			this.checkBoxRandomDuration.Size = new System.Drawing.Size(384, 24);
			this.checkBoxRandomDuration.TabIndex = 12;
			this.checkBoxRandomDuration.Text = "allow random duration [30sec to duration]";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(32, 120);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 20);
			this.label3.TabIndex = 13;
			this.label3.Text = "Offset";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(32, 152);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(100, 20);
			this.label4.TabIndex = 14;
			this.label4.Text = "Duration";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// dateTimePickerOffset
			// 
			this.dateTimePickerOffset.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dateTimePickerOffset.Location = new System.Drawing.Point(136, 120);
			this.dateTimePickerOffset.Name = "dateTimePickerOffset";
			this.dateTimePickerOffset.ShowUpDown = true;
			this.dateTimePickerOffset.Size = new System.Drawing.Size(120, 20);
			this.dateTimePickerOffset.TabIndex = 15;
			// 
			// dateTimePickerDuration
			// 
			this.dateTimePickerDuration.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dateTimePickerDuration.Location = new System.Drawing.Point(136, 152);
			this.dateTimePickerDuration.Name = "dateTimePickerDuration";
			this.dateTimePickerDuration.ShowUpDown = true;
			this.dateTimePickerDuration.Size = new System.Drawing.Size(120, 20);
			this.dateTimePickerDuration.TabIndex = 16;
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(16, 208);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(416, 256);
			this.groupBox1.TabIndex = 17;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Options";
			// 
			// groupBox2
			// 
			this.groupBox2.Location = new System.Drawing.Point(16, 96);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(416, 96);
			this.groupBox2.TabIndex = 18;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Times";
			// 
			// RecordTaskRandomSetupForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 523);
			this.Controls.Add(this.dateTimePickerDuration);
			this.Controls.Add(this.dateTimePickerOffset);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.checkBoxRandomDuration);
			this.Controls.Add(this.checkBoxRandomOffset);
			this.Controls.Add(this.checkBoxPriority);
			this.Controls.Add(this.checkBoxQuality);
			this.Controls.Add(this.comboBoxChannelType);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.checkBoxUseDifferentTaskTypes);
			this.Controls.Add(this.checkBoxAllowTaskConflicts);
			this.Controls.Add(this.checkBoxChannels);
			this.Controls.Add(this.numericUpDownNumberOfTasks);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonCreate);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RecordTaskRandomSetupForm";
			this.ShowInTaskbar = false;
			this.Text = "RecordTaskRandomSetupForm";
			this.TopMost = true;
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumberOfTasks)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonCreate_Click(object sender, System.EventArgs e)
		{
			// An empty result and a result holding only inactive channels both end with the same
			// error, and no task is created.
			IQuery q = new Query(typeof(Channel));
			IQueryResult res = q.Execute();
			if(res == null || res.Count == 0)
			{
				MessageBox.Show(this, "no channel available", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);	
				return;
			}

			ArrayList channels = new ArrayList();
			foreach(Channel c in res)
			{
				if(c.Active)
					channels.Add(c);
			}

			if(channels.Count == 0)
			{
				MessageBox.Show(this, "no channel available", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);	
				return;
			}

			// The control limits Value to whole numbers from 1 to 1000, so the decimal's text
			// parses as an int.
			int numberOfTasks = int.Parse(numericUpDownNumberOfTasks.Value.ToString());
			// The first task starts 40 s from now plus one offset; with the default 20 s offset
			// that is now plus 60 s. These ticks are local time.
			long starttime = DateTime.Now.Ticks + 40L * TimeSpan.TicksPerSecond + GetOffset().Ticks;
			Channel myChannel = null;

			ProgressBar prog = new ProgressBar();
			prog.Minimum = 0;
			prog.Maximum = numberOfTasks;
			prog.Size = new Size(ClientSize.Width - 20, 10);
			prog.Enabled = true;
			prog.Location = new Point(10, buttonCreate.Location.Y - 30);

			// Every existing control, Create and Cancel included, is disabled for the loop; only
			// the progress bar is added afterwards.
			this.SuspendLayout();
			foreach(Control c in Controls)
				c.Enabled = false;
			Controls.Add(prog);
			this.ResumeLayout();

			for(int i = 0; i < numberOfTasks; i++)
			{
				// myChannel goes back to null after each task only when random channel switch is
				// checked; otherwise the first pick serves all tasks.
				if(myChannel == null)
				{
					while(true)
					{
						myChannel = channels[rand.Next(channels.Count)] as Channel;
						if(myChannel.Active)
							break;
					}
				}

				SchedulerRecordTask srt = new SchedulerRecordTask();
				srt.Channel = myChannel;
				srt.Type = SchedulerTaskType.RunOnce;

				if(checkBoxUseDifferentTaskTypes.Checked)
				{
					// Values 5 to 9 keep RunOnce, so about half the tasks stay that type.
					switch(rand.Next(10))
					{
						case 0:
							srt.Type = SchedulerTaskType.Weekly;
							break;
						case 1:
							srt.Type = SchedulerTaskType.Daily;
							break;
						case 2:
							srt.Type = SchedulerTaskType.RunOnceImmediate;
							break;
						case 3:
							srt.Type = SchedulerTaskType.WeekDays;
							break;
						case 4:
							srt.Type = SchedulerTaskType.Hourly;
							break;
						default:
							break;
					}
				}

				if(checkBoxQuality.Checked)
				{
					switch(rand.Next(4))
					{
						case 0:
							srt.Quality = RecordingQuality.BestQuality;
							break;
						case 1:
							srt.Quality = RecordingQuality.High;
							break;
						case 2:
							srt.Quality = RecordingQuality.Normal;
							break;
						case 3:
							srt.Quality = RecordingQuality.LongPlay;
							break;
						default:
							break;
					}
				}

				if(checkBoxPriority.Checked)
				{
					// Values 0 and 1 both give High, so High comes two times in five; with the box
					// unchecked the task keeps its default priority.
					switch(rand.Next(5))
					{
						case 0:
							srt.Priority = SchedulerTaskPriority.High;
							break;
						case 1:
							srt.Priority = SchedulerTaskPriority.High;
							break;
						case 2:
							srt.Priority = SchedulerTaskPriority.Normal;
							break;
						case 3:
							srt.Priority = SchedulerTaskPriority.Low;
							break;
						case 4:
							srt.Priority = SchedulerTaskPriority.Lowest;
							break;
						default:
							break;
					}
				}

				// starttime stays in local ticks across the loop and is converted to UTC for each
				// task.
				srt.StartTime = new DateTime(starttime).ToUniversalTime();
				srt.PreloadTime = TimeSpan.FromSeconds(10.0);
				srt.Duration = GetDuration();
				srt.Create();
				srt.Commit();

				// A fresh offset is drawn here, apart from the one in the first start time; a 60 s
				// duration and a 20 s offset give an 80 s step.
				long delay = srt.Duration.Ticks + GetOffset().Ticks;
				if(checkBoxAllowTaskConflicts.Checked)
				{
					// With conflicts allowed the step becomes a random whole number of seconds
					// below the step, e.g. 0 to 79 s, so tasks can overlap.
					delay = rand.Next((int)(delay / TimeSpan.TicksPerSecond)) * TimeSpan.TicksPerSecond;
				}

				if(checkBoxChannels.Checked)
				{
					myChannel = null;
				}

				starttime += delay;

				prog.Value = i;
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		TimeSpan GetDuration()
		{
			if(checkBoxRandomDuration.Checked)
			{
				// The result lies in [20 s, picker seconds): for 60 s, i is 40, Next gives 0 to
				// 39, and the result is 20 to 59 s. At 20 s or less, Next(0) gives 0, so 20 s.
				int i = (int)dateTimePickerDuration.Value.TimeOfDay.TotalSeconds - 20;
				i = rand.Next(Math.Max(i, 0));
				return new TimeSpan(0, 0, 0, i + 20, 0);
			}
			return dateTimePickerDuration.Value.TimeOfDay;
		}

		TimeSpan GetOffset()
		{
			if(checkBoxRandomOffset.Checked)
			{
				// Same rule as GetDuration; with the default 20 s picker the random offset is
				// always 20 s.
				int i = (int)dateTimePickerOffset.Value.TimeOfDay.TotalSeconds - 20;
				i = rand.Next(Math.Max(i, 0));
				return new TimeSpan(0, 0, 0, i + 20, 0);
			}
			return dateTimePickerOffset.Value.TimeOfDay;
		}
	}
}

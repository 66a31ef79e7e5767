/*
 * A dialog collects the channel, start date and time, duration, preload, run mode, quality and EPG
 * sync flags, then builds and saves one SchedulerRecordTask. The constructor fills the pickers and
 * combo boxes and queries all Channel records for the channel list. Create reads the controls
 * back, joining the date picker's date with the time picker's time of day and converting the
 * result to UTC. Duration and preload are entered as times of day and read back as time spans. Any
 * exception while building or saving is shown in a message box, and the dialog stays open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.OOF;

namespace BraviVia.PMC.Tools.SchedulerManager
{
	public class RecordTaskSetupForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelChannel;
		private System.Windows.Forms.ComboBox comboBoxChannels;
		private System.Windows.Forms.Label labelDate;
		private System.Windows.Forms.Label labelRunmode;
		private System.Windows.Forms.Button buttonCreate;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.ComboBox comboBoxRunMode;
		private System.Windows.Forms.DateTimePicker dateTimePickerDate;
		private System.Windows.Forms.DateTimePicker dateTimePickerTime;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.DateTimePicker dateTimePickerDuration;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.DateTimePicker dateTimePickerPreload;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox comboBoxQuality;
		private System.Windows.Forms.CheckBox checkBoxSyncFromEPG;
		private System.Windows.Forms.CheckBox checkBoxSyncTimeFromEPG;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public RecordTaskSetupForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			dateTimePickerDate.Value = System.DateTime.Now;
			dateTimePickerTime.Value = System.DateTime.Now;
			// The picker holds a time on today's date. 200,000,000 ticks of 100 ns is 20 seconds,
			// so the default duration reads 00:00:20.
			dateTimePickerDuration.Value = new DateTime( DateTime.Now.Date.Ticks + 200000000L );
			// 100,000,000 ticks is 10 seconds, so the default preload reads 00:00:10.
			dateTimePickerPreload.Value = new DateTime( DateTime.Now.Date.Ticks + 100000000L );
			// Entries are enum names so that buttonCreate_Click can turn the selection back into
			// SchedulerTaskType with Enum.Parse.
			comboBoxRunMode.Items.Add( SchedulerTaskType.RunOnce.ToString() );
			comboBoxRunMode.Items.Add( SchedulerTaskType.RunOnceImmediate.ToString() );
			comboBoxRunMode.Items.Add( SchedulerTaskType.Hourly.ToString() );
			comboBoxRunMode.Items.Add( SchedulerTaskType.Daily.ToString() );
			comboBoxRunMode.Items.Add( SchedulerTaskType.Weekly.ToString() );
			comboBoxRunMode.Items.Add( SchedulerTaskType.WeekDays.ToString() );
			comboBoxRunMode.Items.Add( SchedulerTaskType.Monthly.ToString() );
			comboBoxRunMode.Items.Add( SchedulerTaskType.Debug.ToString() );

			comboBoxRunMode.SelectedIndex = 0;

			// On Create these strings are parsed as RecordingQuality names, ignoring case. A text
			// that matches no member makes Enum.Parse throw, and the catch reports it.
			comboBoxQuality.Items.Add("DVD");
			comboBoxQuality.Items.Add("DVD_LONG");
			comboBoxQuality.Items.Add("SVCD");
			comboBoxQuality.Items.Add("VCD");
			comboBoxQuality.SelectedIndex = 0;

			IQuery query = new Query( typeof( Channel ) );
			IQueryResult result = query.Execute();
			// With no channels the list stays empty and nothing is selected, so Create returns
			// without acting.
			if( result == null || result.Count <= 0 )
				return;

			foreach( Channel channel in result )
				this.comboBoxChannels.Items.Add( new ChannelMenuItem( channel ) );

			// The combo box is sorted by ToString, so index 0 is the alphabetically first channel
			// name. Setting the index also raises SelectedIndexChanged.
			comboBoxChannels.SelectedIndex = 0;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			this.labelChannel = new System.Windows.Forms.Label();
			this.comboBoxChannels = new System.Windows.Forms.ComboBox();
			this.labelDate = new System.Windows.Forms.Label();
			this.dateTimePickerDate = new System.Windows.Forms.DateTimePicker();
			this.labelRunmode = new System.Windows.Forms.Label();
			this.comboBoxRunMode = new System.Windows.Forms.ComboBox();
			this.buttonCreate = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.dateTimePickerTime = new System.Windows.Forms.DateTimePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.dateTimePickerDuration = new System.Windows.Forms.DateTimePicker();
			this.label3 = new System.Windows.Forms.Label();
			this.dateTimePickerPreload = new System.Windows.Forms.DateTimePicker();
			this.label4 = new System.Windows.Forms.Label();
			this.comboBoxQuality = new System.Windows.Forms.ComboBox();
			this.checkBoxSyncFromEPG = new System.Windows.Forms.CheckBox();
			this.checkBoxSyncTimeFromEPG = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// labelChannel
			// 
			this.labelChannel.Location = new System.Drawing.Point(16, 16);
			this.labelChannel.Name = "labelChannel";
			this.labelChannel.Size = new System.Drawing.Size(64, 23);
			this.labelChannel.TabIndex = 0;
			this.labelChannel.Text = "Channel";
			// 
			// comboBoxChannels
			// 
			this.comboBoxChannels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxChannels.Location = new System.Drawing.Point(80, 16);
			this.comboBoxChannels.Name = "comboBoxChannels";
			this.comboBoxChannels.Size = new System.Drawing.Size(240, 21);
			this.comboBoxChannels.Sorted = true;
			this.comboBoxChannels.TabIndex = 1;
			this.comboBoxChannels.SelectedIndexChanged += new System.EventHandler(this.comboBoxChannels_SelectedIndexChanged);
			// 
			// labelDate
			// 
			this.labelDate.Location = new System.Drawing.Point(16, 64);
			this.labelDate.Name = "labelDate";
			this.labelDate.Size = new System.Drawing.Size(56, 23);
			this.labelDate.TabIndex = 2;
			this.labelDate.Text = "Date";
			// 
			// dateTimePickerDate
			// 
			this.dateTimePickerDate.Location = new System.Drawing.Point(80, 64);
			this.dateTimePickerDate.Name = "dateTimePickerDate";
			this.dateTimePickerDate.Size = new System.Drawing.Size(240, 20);
			this.dateTimePickerDate.TabIndex = 3;
			// 
			// labelRunmode
			// 
			this.labelRunmode.Location = new System.Drawing.Point(16, 208);
			this.labelRunmode.Name = "labelRunmode";
			this.labelRunmode.Size = new System.Drawing.Size(56, 23);
			this.labelRunmode.TabIndex = 4;
			this.labelRunmode.Text = "Runmode";
			// 
			// comboBoxRunMode
			// 
			this.comboBoxRunMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxRunMode.Location = new System.Drawing.Point(80, 208);
			this.comboBoxRunMode.Name = "comboBoxRunMode";
			this.comboBoxRunMode.Size = new System.Drawing.Size(120, 21);
			this.comboBoxRunMode.TabIndex = 5;
			// 
			// buttonCreate
			// 
			this.buttonCreate.Location = new System.Drawing.Point(152, 376);
			this.buttonCreate.Name = "buttonCreate";
			this.buttonCreate.TabIndex = 6;
			this.buttonCreate.Text = "Create";
			this.buttonCreate.Click += new System.EventHandler(this.buttonCreate_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(240, 376);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// dateTimePickerTime
			// 
			this.dateTimePickerTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dateTimePickerTime.Location = new System.Drawing.Point(80, 96);
			this.dateTimePickerTime.Name = "dateTimePickerTime";
			this.dateTimePickerTime.ShowUpDown = true;
			this.dateTimePickerTime.Size = new System.Drawing.Size(88, 20);
			this.dateTimePickerTime.TabIndex = 8;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 96);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 24);
			this.label1.TabIndex = 9;
			this.label1.Text = "Starttime";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 128);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.TabIndex = 10;
			this.label2.Text = "Duration";
			// 
			// dateTimePickerDuration
			// 
			this.dateTimePickerDuration.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dateTimePickerDuration.Location = new System.Drawing.Point(80, 128);
			this.dateTimePickerDuration.Name = "dateTimePickerDuration";
			this.dateTimePickerDuration.ShowUpDown = true;
			this.dateTimePickerDuration.Size = new System.Drawing.Size(88, 20);
			this.dateTimePickerDuration.TabIndex = 11;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 160);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 23);
			this.label3.TabIndex = 12;
			this.label3.Text = "PreLoad";
			// 
			// dateTimePickerPreload
			// 
			this.dateTimePickerPreload.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dateTimePickerPreload.Location = new System.Drawing.Point(80, 160);
			this.dateTimePickerPreload.Name = "dateTimePickerPreload";
			this.dateTimePickerPreload.ShowUpDown = true;
			this.dateTimePickerPreload.Size = new System.Drawing.Size(88, 20);
			this.dateTimePickerPreload.TabIndex = 13;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 240);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 23);
			this.label4.TabIndex = 14;
			this.label4.Text = "Quality";
			// 
			// comboBoxQuality
			// 
			this.comboBoxQuality.Location = new System.Drawing.Point(80, 240);
			this.comboBoxQuality.Name = "comboBoxQuality";
			this.comboBoxQuality.Size = new System.Drawing.Size(120, 21);
			this.comboBoxQuality.TabIndex = 15;
			// 
			// checkBoxSyncFromEPG
			// 
			this.checkBoxSyncFromEPG.Location = new System.Drawing.Point(16, 288);
			this.checkBoxSyncFromEPG.Name = "checkBoxSyncFromEPG";
			this.checkBoxSyncFromEPG.Size = new System.Drawing.Size(304, 24);
			this.checkBoxSyncFromEPG.TabIndex = 16;
			this.checkBoxSyncFromEPG.Text = "Sync from EPG";
			this.checkBoxSyncFromEPG.CheckedChanged += new System.EventHandler(this.checkBoxSyncFromEPG_CheckedChanged);
			// 
			// checkBoxSyncTimeFromEPG
			// 
			this.checkBoxSyncTimeFromEPG.Location = new System.Drawing.Point(16, 320);
			this.checkBoxSyncTimeFromEPG.Name = "checkBoxSyncTimeFromEPG";
			this.checkBoxSyncTimeFromEPG.Size = new System.Drawing.Size(304, 24);
			this.checkBoxSyncTimeFromEPG.TabIndex = 17;
			this.checkBoxSyncTimeFromEPG.Text = "Sync Time from EPG";
			// 
			// RecordTaskSetupForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(330, 413);
			this.ControlBox = false;
			this.Controls.Add(this.checkBoxSyncTimeFromEPG);
			this.Controls.Add(this.checkBoxSyncFromEPG);
			this.Controls.Add(this.comboBoxQuality);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.dateTimePickerPreload);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.dateTimePickerDuration);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.dateTimePickerTime);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonCreate);
			this.Controls.Add(this.comboBoxRunMode);
			this.Controls.Add(this.labelRunmode);
			this.Controls.Add(this.dateTimePickerDate);
			this.Controls.Add(this.labelDate);
			this.Controls.Add(this.comboBoxChannels);
			this.Controls.Add(this.labelChannel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RecordTaskSetupForm";
			this.Text = "Create a Recording Task (5min)";
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonCreate_Click(object sender, EventArgs e)
		{
			// Guards against an empty channel list, where SelectedItem is null.
			if ( !( comboBoxChannels.SelectedItem is ChannelMenuItem ) )
				return;
			try
			{
				SchedulerRecordTask task = new BraviVia.PMC.Base.Schedule.SchedulerRecordTask();
				task.Channel = ( comboBoxChannels.SelectedItem as ChannelMenuItem ).Channel;
				// The picker date at midnight plus the chosen time of day is treated as local
				// time. For example, a date plus 20:15 becomes 20:15 local on that day, then UTC.
				task.StartTime = ( new System.DateTime( dateTimePickerDate.Value.Date.Ticks + dateTimePickerTime.Value.TimeOfDay.Ticks ) ).ToUniversalTime();
				// Only the time of day is used, so a duration stays under 24 hours. For example,
				// 01:30:00 gives a 90-minute span.
				task.Duration = new TimeSpan( dateTimePickerDuration.Value.TimeOfDay.Ticks );
				task.PreloadTime = new TimeSpan( dateTimePickerPreload.Value.TimeOfDay.Ticks );
				task.Type = (BraviVia.PMC.Base.Schedule.SchedulerTaskType) System.Enum.Parse( typeof( BraviVia.PMC.Base.Schedule.SchedulerTaskType ), comboBoxRunMode.SelectedItem.ToString(), true );

				// Text is read instead of SelectedItem because this combo box allows free typing.
				task.Quality = (BraviVia.PMC.Base.Schedule.RecordingQuality)System.Enum.Parse( typeof( BraviVia.PMC.Base.Schedule.RecordingQuality ), comboBoxQuality.Text, true );
				task.SyncFromEPG = checkBoxSyncFromEPG.Checked;
				// Time sync is kept only when EPG sync is on, even if its box was left ticked.
				task.SyncTimeFromEPG = task.SyncFromEPG && checkBoxSyncTimeFromEPG.Checked; 

				// The task is created and committed before the dialog closes. A failure in either
				// step skips Close.
				task.Create();
				task.Commit();
				this.Close();
			}
			catch ( Exception exp )
			{
				MessageBox.Show( this, "Task creation failed: " + exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void checkBoxSyncFromEPG_CheckedChanged(object sender, System.EventArgs e)
		{
			// Time sync only has meaning alongside EPG sync, so its box follows that checkbox.
			checkBoxSyncTimeFromEPG.Enabled = checkBoxSyncFromEPG.Checked;
		}

		private void comboBoxChannels_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Channel channel = ( comboBoxChannels.SelectedItem as ChannelMenuItem ).Channel;

			comboBoxQuality.Enabled = true;
		}
	}
}

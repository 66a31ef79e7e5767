/*
 * Lists the scheduled recording tasks for the current channel media type, shows the details of the
 * selected task, and lets the user cancel the selected tasks or ask for one to be edited.
 * Initialize reads the media type from a short-lived controller, builds the task folder, fills the
 * list and then wires the button and selection handlers. Uninitialize unhooks and disposes that
 * folder. The list is rebuilt whole after a cancel and on every FolderChanged, and each row's Tag
 * holds its task so the handlers can get it back. Editing happens elsewhere: the EditSchedule
 * event hands the selected task to subscribers.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.CompilerServices;
using Elreno.Spezi.Controls;
using LORRETOR.Typedefs;
using LORRETOR.Controller;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.ChannelPlayer;
using BraviVia.Translation;

namespace LORRETOR.UI.Forms
{
	public class ScheduledRecordingBrowser2ftUI : BaseForm
	{
		#region member variables
		/// <summary>
		/// Backing delegate for EditSchedule; while it is null the edit button does nothing.
		/// </summary>
		private EditScheduleHandler editSchedule;

		//controls
		private Elreno.Spezi.Controls.GalrozaTextControl ScheduledLabel;
		private Elreno.Spezi.Controls.GalrozaButton EditButton;
		private Elreno.Spezi.Controls.GalrozaTextBox InfoTextBox;
		private Elreno.Spezi.Controls.GalrozaTextControl InfoLabel;
		private LORRETOR.UI.Forms.WinListView ProgramsListView;
		private System.Windows.Forms.ColumnHeader WeekDayColumnHeader;
		private System.Windows.Forms.ColumnHeader DateColumnHeader;
		private System.Windows.Forms.ColumnHeader TimeColumnHeader;
		private System.Windows.Forms.ColumnHeader TitleColumnHeader;
		private Elreno.Spezi.Controls.GalrozaButton	CancelRecordingButton;
		private LORRETOR.UI.Forms.Controls.WinImageList StateImages;

		/// <summary>
		/// Filled by Localize. singleDeleteMessage takes the task name, long date and short time as
		/// arguments 0 to 2; durationInfo takes hours, minutes and seconds.
		/// </summary>
		private string singleDeleteMessage;
		private string multipleDeleteMessage;
		private string channelInfo;
		private string formatInfo;
		private string startInfo;
		private string durationInfo;
		private string destinationInfo;

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Created in Initialize and disposed in Uninitialize; every list rebuild reads its
		/// Subitems.
		/// </summary>
		private PMCRecordingTaskFolder	tasksFolder;
		#endregion

		#region construction/destruction
		public ScheduledRecordingBrowser2ftUI()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
		}
		#endregion

		#region public methods
		public override void Initialize()
		{
			base.Initialize();

			//create the folder
			ScheduledRecordingController tvController	= ControllerManager.GetInstance().CreateScheduledRecordingController();
			ChannelMediaType currentMediaView			= tvController.CurrentMediaType;
			tvController									= null;
			ControllerManager.GetInstance().ReleaseController(typeof(ScheduledRecordingController));

			// The folder must exist before UpdateProgramListView runs, since the rebuild reads
			// tasksFolder.Subitems.
			tasksFolder = new PMCRecordingTaskFolder(currentMediaView);
			tasksFolder.FolderChanged += new EventHandler(this.OnScheduledRecordingFolderChanged);

			this.UpdateProgramListView();
			this.SetUpHandlers();
		}

		public override void Uninitialize()
		{
			// A new delegate still removes the earlier one because delegates compare equal by
			// target and method.
			tasksFolder.FolderChanged -= new EventHandler(this.OnScheduledRecordingFolderChanged);
			tasksFolder.Dispose();

			base.Uninitialize();
		}

		#endregion

		#region protected methods
		protected override void Skin()
		{
			base.Skin();

			// Image 0 of this list is the marker that UpdateProgramListView puts on running tasks.
			this.ProgramsListView.SkinImages = StateImages.Images;
		}

		protected override void Localize()
		{
			base.Localize();

			LanguageManager lm	= LanguageManager.GetInstance();

			singleDeleteMessage	= lm.GetString("Scheduled.ConfirmSingleDelete");
			multipleDeleteMessage	= lm.GetString("Scheduled.ConfirmMultipleDelete");
			channelInfo	= lm.GetString("Task.INFO_CHANNEL");
			formatInfo	= lm.GetString("Task.INFO_FORMAT");
			startInfo	= lm.GetString("Task.INFO_START");
			durationInfo	= lm.GetString("Task.INFO_DURATION");
			destinationInfo	= lm.GetString("Task.INFO_DESTINATION");
		}

		protected override BaseFormTopology CreateTopology()
		{
			return new FloatingFormTopology(this);
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		protected override FormMode GetMode()
		{
			return FormMode.TwoFt;
		}
		#endregion

		#region private methods
		private void OnCancelButtonClick(object sender, EventArgs e)
		{
			// UserConfirms also returns false when nothing is selected, so a click with no
			// selection does nothing.
			if (!this.UserConfirms())
			{
				return;
			}

			this.CancelSelectedShows();

			// The shown details may belong to a task that was just cancelled.
			this.InfoTextBox.Text = string.Empty;
			this.UpdateProgramListView();
		}

		private void OnEditButtonClick(object sender, EventArgs e)
		{
			if (this.editSchedule == null)
			{
				return;
			}

			IPMCRecordingTaskItem selectedTask = this.GetSelectedTask();

			if (selectedTask == null)
			{
				return;
			}

			this.editSchedule(selectedTask);
		}

		private void OnProgramsListViewSelectedIndexChanged(object sender, EventArgs e)
		{
			// Cleared first so the box stays blank when the selection becomes empty.
			this.InfoTextBox.Text	= string.Empty;

			IPMCRecordingTaskItem selectedTask = this.GetSelectedTask();

			if (selectedTask == null)
			{
				return;
			}

			this.InfoTextBox.Lines = this.GetTaskDescription(selectedTask);

			// A running task can't be edited; choosing a task that isn't running enables the
			// button again.
			this.EditButton.Enabled	= !selectedTask.IsRunning;
		}


		private void SetUpHandlers()
		{
			this.CancelRecordingButton.Click += new EventHandler(this.OnCancelButtonClick);
			this.EditButton.Click += new EventHandler(this.OnEditButtonClick);
			this.ProgramsListView.SelectedIndexChanged += new EventHandler(this.OnProgramsListViewSelectedIndexChanged);
		}

		private IPMCRecordingTaskItem GetSelectedTask()
		{
			if (this.ProgramsListView.SelectedItems.Count == 0)
			{
				return null;
			}

			// With several rows selected, only the first is used; the as cast gives null if the
			// Tag is not a task.
			return this.ProgramsListView.SelectedItems[0].Tag as IPMCRecordingTaskItem;
		}

		private bool UserConfirms()
		{
			if (this.ProgramsListView.SelectedItems.Count == 0)
			{
				return false;
			}

			string message;

			// One row gets a message naming its show and start, for example name, long date, short
			// time; two or more rows get the generic message.
			if (this.ProgramsListView.SelectedItems.Count == 1)
			{
				IPMCRecordingTaskItem task = this.ProgramsListView.SelectedItems[0].Tag as IPMCRecordingTaskItem;
				ScheduledTaskFormatter	taskFormatter	= new ScheduledTaskFormatter(task);
				string sName = taskFormatter.Name;

				message = string.Format( singleDeleteMessage, sName, task.StartTime.ToLongDateString(), task.StartTime.ToShortTimeString() );
			}
			else
			{
				message = multipleDeleteMessage;
			}

			// Only the second button counts as a refusal; any other result is taken as
			// confirmation.
			if (SkinedMessageBox.ShowYesNoDialog(this.GetPanel(), message, MessageBoxIconType.Exclamation) == MessageBoxResult.SecondButton)
			{
				return false;
			}

			return true;
		}

		private void CancelSelectedShows()
		{
			// Every selected row is cancelled, not just the first.
			foreach (ListViewItem item in this.ProgramsListView.SelectedItems)
			{
				IPMCRecordingTaskItem task = item.Tag as IPMCRecordingTaskItem;

				task.CancelRecording();
			}
		}

		private string[] GetTaskDescription(IPMCRecordingTaskItem task)
		{
			if (task == null)
			{
				return new string[0];
			}

			ArrayList	nameArray	= new ArrayList();

			// The extended description, when present, comes first, followed by an empty line as a
			// separator.
			if (task.ShowExtendedDescription != string.Empty)
			{
				nameArray.Add(task.ShowExtendedDescription);
				nameArray.Add(string.Empty);
			}

			ScheduledTaskFormatter	taskFormatter	= new ScheduledTaskFormatter(task);

			nameArray.Add(this.channelInfo + " " + taskFormatter.Channel);
			nameArray.Add(this.formatInfo + " " + taskFormatter.Format + " - " + taskFormatter.Quality);
			// Only the 24-hour time is shown, for example 20:15; the date is already in the list
			// row.
			nameArray.Add(this.startInfo + " " + task.StartTime.ToString("HH:mm"));
			// Format duration according to hours, minutes and seconds
			nameArray.Add(string.Format(this.durationInfo, task.Duration.Hours, task.Duration.Minutes, task.Duration.Seconds));
			// Destination is used as a language key, not as display text.
			nameArray.Add(this.destinationInfo + " " + LanguageManager.GetInstance().GetString(task.Destination));

			// Copies the ArrayList into a typed string array for TextBox.Lines.
			return nameArray.ToArray( typeof(string) ) as string[];
		}

		/// <summary>
		/// Synchronized locks on the form instance, so a rebuild triggered by FolderChanged can't
		/// interleave with one from a button click.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void UpdateProgramListView()
		{
			// Repainting is held off until EndUpdate so the cleared and refilled list draws once.
			this.ProgramsListView.BeginUpdate();
			this.ProgramsListView.Items.Clear();

			IItemList allTasks = tasksFolder.Subitems;

			foreach (IPMCRecordingTaskItem task in allTasks)
			{
				ListViewItem item = new ListViewItem();
				ScheduledTaskFormatter	taskFormatter	= new ScheduledTaskFormatter(task);

				item.Text = taskFormatter.StartDay;
				item.SubItems.Add(taskFormatter.StartDate);
				item.SubItems.Add(taskFormatter.StartTime);
				item.SubItems.Add(taskFormatter.Name);
				// -1 shows no image; 0 marks a task that is already recording.
				item.ImageIndex	= task.IsRunning ? 0 : -1;
				item.Tag = task;

				this.ProgramsListView.Items.Add( item );
			}

			this.ProgramsListView.EndUpdate();
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScheduledRecordingBrowser2ftUI));
			this.ScheduledLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.EditButton = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.InfoTextBox = new Elreno.Spezi.Controls.GalrozaTextBox();
			this.InfoLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.ProgramsListView = new LORRETOR.UI.Forms.WinListView();
			this.WeekDayColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.DateColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.TimeColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.TitleColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.CancelRecordingButton = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.StateImages = new LORRETOR.UI.Forms.Controls.WinImageList();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.Controls.Add(this.ScheduledLabel);
			this.panel.Controls.Add(this.EditButton);
			this.panel.Controls.Add(this.InfoTextBox);
			this.panel.Controls.Add(this.InfoLabel);
			this.panel.Controls.Add(this.ProgramsListView);
			this.panel.Controls.Add(this.CancelRecordingButton);
			this.panel.Controls.Add(this.StateImages);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(496, 312);
			// 
			// ScheduledLabel
			// 
			this.ScheduledLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.ScheduledLabel.BackColor = System.Drawing.Color.Transparent;
			this.ScheduledLabel.ControlID = "110";
			this.ScheduledLabel.DoubleBuffer = true;
			this.ScheduledLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.ScheduledLabel.Location = new Point(16, 8);
			this.ScheduledLabel.Name = "ScheduledLabel";
			this.ScheduledLabel.Size = new System.Drawing.Size(304, 23);
			this.ScheduledLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.ScheduledLabel.TabIndex = 1;
			this.ScheduledLabel.Text = "Schedrecs";
			this.ScheduledLabel.TextTransparency = 1;
			this.ScheduledLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// EditButton
			// 
			this.EditButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.EditButton.BackColor = System.Drawing.Color.Transparent;
			this.EditButton.ClickSound = "";
			this.EditButton.ControlID = "160";
			this.EditButton.DoubleBuffer = false;
			this.EditButton.GotFocusSound = "";
			this.EditButton.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("EditButton.ImageDisabled")));
			this.EditButton.ImageDown = ((System.Drawing.Image)(resources.GetObject("EditButton.ImageDown")));
			this.EditButton.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("EditButton.ImageMouseOver")));
			this.EditButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("EditButton.ImageNormal")));
			this.EditButton.ImageStretch = true;
			this.EditButton.Location = new Point(368, 192);
			this.EditButton.LostFocusSound = "";
			this.EditButton.Name = "EditButton";
			this.EditButton.Size = new System.Drawing.Size(112, 24);
			this.EditButton.TabIndex = 4;
			this.EditButton.Text = "Edt";
			// 
			// InfoTextBox
			// 
			this.InfoTextBox.AcceptsReturn = true;
			this.InfoTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.InfoTextBox.BackColor = System.Drawing.SystemColors.Control;
			this.InfoTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.InfoTextBox.ControlID = "180";
			this.InfoTextBox.Location = new Point(16, 248);
			this.InfoTextBox.Multiline = true;
			this.InfoTextBox.Name = "InfoTextBox";
			this.InfoTextBox.ReadOnly = true;
			this.InfoTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.InfoTextBox.Size = new System.Drawing.Size(464, 56);
			this.InfoTextBox.TabIndex = 6;
			this.InfoTextBox.Text = "";
			// 
			// InfoLabel
			// 
			this.InfoLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.InfoLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.InfoLabel.BackColor = System.Drawing.Color.Transparent;
			this.InfoLabel.ControlID = "170";
			this.InfoLabel.DoubleBuffer = true;
			this.InfoLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.InfoLabel.Location = new Point(16, 224);
			this.InfoLabel.Name = "InfoLabel";
			this.InfoLabel.Size = new System.Drawing.Size(136, 16);
			this.InfoLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.InfoLabel.TabIndex = 5;
			this.InfoLabel.Text = "Inf";
			this.InfoLabel.TextTransparency = 1;
			this.InfoLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// ProgramsListView
			// 
			this.ProgramsListView.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
			this.ProgramsListView.BackColor = System.Drawing.SystemColors.ControlLight;
			this.ProgramsListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ProgramsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																																											 this.WeekDayColumnHeader,
																																											 this.DateColumnHeader,
																																											 this.TimeColumnHeader,
																																											 this.TitleColumnHeader});
			this.ProgramsListView.ControlID = "200";
			this.ProgramsListView.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ProgramsListView.FullRowSelect = true;
			this.ProgramsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.ProgramsListView.HideSelection = false;
			this.ProgramsListView.LastColumnFitsWidth = true;
			this.ProgramsListView.Location = new Point(16, 32);
			this.ProgramsListView.Name = "ProgramsListView";
			this.ProgramsListView.Size = new System.Drawing.Size(328, 184);
			this.ProgramsListView.TabIndex = 2;
			this.ProgramsListView.View = System.Windows.Forms.View.Details;
			// 
			// WeekDayColumnHeader
			// 
			this.WeekDayColumnHeader.Text = "WDay";
			this.WeekDayColumnHeader.Width = 35;
			// 
			// DateColumnHeader
			// 
			this.DateColumnHeader.Text = "Date";
			this.DateColumnHeader.Width = 46;
			// 
			// TimeColumnHeader
			// 
			this.TimeColumnHeader.Text = "Time";
			this.TimeColumnHeader.Width = 48;
			// 
			// TitleColumnHeader
			// 
			this.TitleColumnHeader.Text = "Title";
			this.TitleColumnHeader.Width = 195;
			// 
			// CancelRecordingButton
			// 
			this.CancelRecordingButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.CancelRecordingButton.BackColor = System.Drawing.Color.Transparent;
			this.CancelRecordingButton.ClickSound = "";
			this.CancelRecordingButton.ControlID = "140";
			this.CancelRecordingButton.DoubleBuffer = false;
			this.CancelRecordingButton.GotFocusSound = "";
			this.CancelRecordingButton.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("CancelRecordingButton.ImageDisabled")));
			this.CancelRecordingButton.ImageDown = ((System.Drawing.Image)(resources.GetObject("CancelRecordingButton.ImageDown")));
			this.CancelRecordingButton.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("CancelRecordingButton.ImageMouseOver")));
			this.CancelRecordingButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("CancelRecordingButton.ImageNormal")));
			this.CancelRecordingButton.ImageStretch = true;
			this.CancelRecordingButton.Location = new Point(368, 32);
			this.CancelRecordingButton.LostFocusSound = "";
			this.CancelRecordingButton.Name = "CancelRecordingButton";
			this.CancelRecordingButton.Size = new System.Drawing.Size(112, 24);
			this.CancelRecordingButton.TabIndex = 3;
			this.CancelRecordingButton.Text = "Cancelrec";
			// 
			// StateImages
			// 
			this.StateImages.ControlID = "55";
			this.StateImages.Enabled = false;
			this.StateImages.Images = new System.Drawing.Image[0];
			this.StateImages.Location = new Point(16, 64);
			this.StateImages.Name = "StateImages";
			this.StateImages.Size = new System.Drawing.Size(100, 30);
			this.StateImages.TabIndex = 3;
			this.StateImages.TabStop = false;
			this.StateImages.Visible = false;
			// 
			// ScheduledRecordingBrowser2ftUI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(568, 375);
			this.Name = "ScheduledRecordingBrowser2ftUI";
			this.Text = "ScheduledRecordingBrowser2ftUI";
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Raised by the task folder; the rebuilt list may no longer contain the task whose details
		/// are shown, so those are cleared.
		/// </summary>
		private void OnScheduledRecordingFolderChanged(object sender, EventArgs e)
		{
			InfoTextBox.Text = string.Empty;
			UpdateProgramListView();
		}

		#region public events

		/// <summary>
		/// Custom accessors share the instance lock used by UpdateProgramListView while they change
		/// the backing delegate.
		/// </summary>
		public event EditScheduleHandler EditSchedule
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.editSchedule += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.editSchedule -= value;
			}
		}

		#endregion
	}
}

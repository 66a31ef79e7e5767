/*
 * A ten-foot recording menu that shows the start-recording and start-DVD-recording buttons while
 * no instant recording runs, and swaps them for a single edit button while one does. Initialize
 * gets a RecordingController, subscribes to its start and stop events and picks the first layout.
 * After that those events keep the layout in step, and Uninitialize unsubscribes. The bDVDRecord
 * flag is set by the two start handlers, or read from a running task's destination, and it only
 * picks the edit button's caption. Scheduling and browsing create their controllers first and then
 * raise a mapped action.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LORRETOR.UI.Palettes;
using LORRETOR.Controller;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Tv;
using BraviVia.QUASL;
// using BraviVia.Settings; (no such namespace)
using BraviVia.Translation;
using Elreno.Spezi.Controls;
using LORRETOR.UI.FX;
// using xFormsLib; (no such namespace)
// using Elreno.Shared; (no such namespace)
using BraviVia.Misc.Windows;
// using Elreno.Spezi.Errors.UserCodes; (no such namespace)

namespace LORRETOR.UI.Forms
{
	public class Record10ftUI : BaseForm
	{
		private GalrozaRadioButton startRecordingButton;
		private GalrozaRadioButton addScheduledTaskButton;
		private GalrozaRadioButton viewScheduledTasksButton;
		private GalrozaRadioButton editRecordingButton;
		private GalrozaRadioButton startDVDRecording;

		private RecordingController recordingController = null;
		/// <summary>
		/// True when the running or last started recording targets "DVDRecorder"; it only chooses
		/// between the two edit-button captions.
		/// </summary>
		private bool bDVDRecord = false;
		
		private System.ComponentModel.Container components = null;
 
		public Record10ftUI()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		public override void Initialize()
		{
			base.Initialize();

			// Later handlers and Uninitialize use this controller, so Initialize must run before
			// any button or event fires.
			recordingController = ControllerManager.GetInstance().CreateRecordingController();
			recordingController.RecordStarted +=new EventHandler( OnRecordStarted );
			recordingController.RecordStopped +=new RecordingStoppedEventHandler( OnRecordStopped );

			if(recordingController.InstantRecordingInProgress())
			{
				// Matches the destination string that OnClickStartDVDRecording passes, so a DVD
				// recording started earlier still gets the DVD caption.
				bDVDRecord = recordingController.Task.Destination.Equals("DVDRecorder");
				SetupRunningRecording();
			}
			else
			{
				SetupNoRecording();
			}

			// Releases the controller that OnClickAddScheduledTask creates, so it is dropped when
			// this form comes back.
			ControllerManager.GetInstance().ReleaseController(typeof(ScheduledRecordingController));
		}

		public override void Uninitialize()
		{
			// Removing a newly built delegate works because delegates compare equal by target and
			// method.
			recordingController.RecordStarted -= new EventHandler(OnRecordStarted);
			recordingController.RecordStopped -= new RecordingStoppedEventHandler( OnRecordStopped );
			// Weird to release here but we cache it in View Scheduled tasks
			ControllerManager.GetInstance().ReleaseController(typeof(BrowserController));

			base.Uninitialize();
		}

		public override void SelectDefaultControl(string aDefaultAction)	
		{
			Navigator.AddWorkAreaControlCollection(panel);
			Navigator.AddWorkAreaControl(startRecordingButton);
			Navigator.AddWorkAreaControl(editRecordingButton);
			Navigator.SelectFirstWorkAreaControl();
			
			// The caption is set here as well as in SetupRunningRecording, so it is correct
			// whichever runs last.
			editRecordingButton.Text = bDVDRecord? LanguageManager.GetInstance().GetString("editDVDRecordingButton.Text") : LanguageManager.GetInstance().GetString("editRecordingButton.Text");
		}


		protected override FormMode GetMode()		
		{
			return FormMode.TenFt;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			this.startRecordingButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.addScheduledTaskButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.viewScheduledTasksButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.editRecordingButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.startDVDRecording = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.Controls.AddRange(new Control[] {
															this.startDVDRecording,
															this.editRecordingButton,
															this.startRecordingButton,
															this.addScheduledTaskButton,
															this.viewScheduledTasksButton});
			this.panel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panel.Name = "panel";
			// 
			// startRecordingButton
			// 
			this.startRecordingButton.BackColor = System.Drawing.Color.Transparent;
			this.startRecordingButton.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.startRecordingButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.startRecordingButton.CaptionVerticalAlign = StringAlignment.Near;
			this.startRecordingButton.Checked = false;
			this.startRecordingButton.ClickSound = "";
			this.startRecordingButton.ControlID = "12";
			this.startRecordingButton.DoubleBuffer = false;
			this.startRecordingButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.startRecordingButton.ForeColor = System.Drawing.Color.White;
			this.startRecordingButton.ForeColorChecked = System.Drawing.Color.White;
			this.startRecordingButton.ForeColorDisabled = System.Drawing.Color.White;
			this.startRecordingButton.ForeColorDisabledChecked = System.Drawing.Color.White;
			this.startRecordingButton.ForeColorDown = System.Drawing.Color.White;
			this.startRecordingButton.ForeColorDownChecked = System.Drawing.Color.White;
			this.startRecordingButton.ForeColorMouseOver = System.Drawing.Color.White;
			this.startRecordingButton.ForeColorMouseOverChecked = System.Drawing.Color.White;
			this.startRecordingButton.GotFocusSound = "";
			this.startRecordingButton.IgnoreArrowKeys = true;
			this.startRecordingButton.ImageChecked = null;
			this.startRecordingButton.ImageCheckedDisabled = null;
			this.startRecordingButton.ImageCheckedDown = null;
			this.startRecordingButton.ImageCheckedMouseOver = null;
			this.startRecordingButton.ImageDisabled = null;
			this.startRecordingButton.ImageDown = null;
			this.startRecordingButton.ImageMouseOver = null;
			this.startRecordingButton.ImageNormal = null;
			this.startRecordingButton.ImageStretch = true;
			this.startRecordingButton.Location = new System.Drawing.Point(152, 64);
			this.startRecordingButton.LostFocusSound = "";
			this.startRecordingButton.Name = "startRecordingButton";
			this.startRecordingButton.Selectable = true;
			this.startRecordingButton.Size = new System.Drawing.Size(168, 29);
			this.startRecordingButton.TabIndex = 2;
			this.startRecordingButton.Click += new EventHandler( this.OnClickStartRecord );
			// 
			// addScheduledTaskButton
			// 
			this.addScheduledTaskButton.BackColor = System.Drawing.Color.Transparent;
			this.addScheduledTaskButton.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.addScheduledTaskButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.addScheduledTaskButton.CaptionVerticalAlign = StringAlignment.Near;
			this.addScheduledTaskButton.Checked = false;
			this.addScheduledTaskButton.ClickSound = "";
			this.addScheduledTaskButton.ControlID = "15";
			this.addScheduledTaskButton.DoubleBuffer = false;
			this.addScheduledTaskButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.addScheduledTaskButton.ForeColor = System.Drawing.Color.White;
			this.addScheduledTaskButton.ForeColorChecked = System.Drawing.Color.White;
			this.addScheduledTaskButton.ForeColorDisabled = System.Drawing.Color.White;
			this.addScheduledTaskButton.ForeColorDisabledChecked = System.Drawing.Color.White;
			this.addScheduledTaskButton.ForeColorDown = System.Drawing.Color.White;
			this.addScheduledTaskButton.ForeColorDownChecked = System.Drawing.Color.White;
			this.addScheduledTaskButton.ForeColorMouseOver = System.Drawing.Color.White;
			this.addScheduledTaskButton.ForeColorMouseOverChecked = System.Drawing.Color.White;
			this.addScheduledTaskButton.GotFocusSound = "";
			this.addScheduledTaskButton.IgnoreArrowKeys = true;
			this.addScheduledTaskButton.ImageChecked = null;
			this.addScheduledTaskButton.ImageCheckedDisabled = null;
			this.addScheduledTaskButton.ImageCheckedDown = null;
			this.addScheduledTaskButton.ImageCheckedMouseOver = null;
			this.addScheduledTaskButton.ImageDisabled = null;
			this.addScheduledTaskButton.ImageDown = null;
			this.addScheduledTaskButton.ImageMouseOver = null;
			this.addScheduledTaskButton.ImageNormal = null;
			this.addScheduledTaskButton.ImageStretch = true;
			this.addScheduledTaskButton.Location = new System.Drawing.Point(152, 144);
			this.addScheduledTaskButton.LostFocusSound = "";
			this.addScheduledTaskButton.Name = "addScheduledTaskButton";
			this.addScheduledTaskButton.Selectable = true;
			this.addScheduledTaskButton.Size = new System.Drawing.Size(336, 29);
			this.addScheduledTaskButton.TabIndex = 4;
			this.addScheduledTaskButton.Click += new EventHandler( this.OnClickAddScheduledTask );
			// 
			// viewScheduledTasksButton
			// 
			this.viewScheduledTasksButton.BackColor = System.Drawing.Color.Transparent;
			this.viewScheduledTasksButton.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.viewScheduledTasksButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.viewScheduledTasksButton.CaptionVerticalAlign = StringAlignment.Near;
			this.viewScheduledTasksButton.Checked = false;
			this.viewScheduledTasksButton.ClickSound = "";
			this.viewScheduledTasksButton.ControlID = "16";
			this.viewScheduledTasksButton.DoubleBuffer = false;
			this.viewScheduledTasksButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.viewScheduledTasksButton.ForeColor = System.Drawing.Color.White;
			this.viewScheduledTasksButton.ForeColorChecked = System.Drawing.Color.White;
			this.viewScheduledTasksButton.ForeColorDisabled = System.Drawing.Color.White;
			this.viewScheduledTasksButton.ForeColorDisabledChecked = System.Drawing.Color.White;
			this.viewScheduledTasksButton.ForeColorDown = System.Drawing.Color.White;
			this.viewScheduledTasksButton.ForeColorDownChecked = System.Drawing.Color.White;
			this.viewScheduledTasksButton.ForeColorMouseOver = System.Drawing.Color.White;
			this.viewScheduledTasksButton.ForeColorMouseOverChecked = System.Drawing.Color.White;
			this.viewScheduledTasksButton.GotFocusSound = "";
			this.viewScheduledTasksButton.IgnoreArrowKeys = true;
			this.viewScheduledTasksButton.ImageChecked = null;
			this.viewScheduledTasksButton.ImageCheckedDisabled = null;
			this.viewScheduledTasksButton.ImageCheckedDown = null;
			this.viewScheduledTasksButton.ImageCheckedMouseOver = null;
			this.viewScheduledTasksButton.ImageDisabled = null;
			this.viewScheduledTasksButton.ImageDown = null;
			this.viewScheduledTasksButton.ImageMouseOver = null;
			this.viewScheduledTasksButton.ImageNormal = null;
			this.viewScheduledTasksButton.ImageStretch = true;
			this.viewScheduledTasksButton.Location = new System.Drawing.Point(152, 184);
			this.viewScheduledTasksButton.LostFocusSound = "";
			this.viewScheduledTasksButton.Name = "viewScheduledTasksButton";
			this.viewScheduledTasksButton.Selectable = true;
			this.viewScheduledTasksButton.Size = new System.Drawing.Size(336, 29);
			this.viewScheduledTasksButton.TabIndex = 5;
			this.viewScheduledTasksButton.Click += new EventHandler( this.OnClickViewScheduledTasks );
			// 
			// editRecordingButton
			// 
			this.editRecordingButton.BackColor = System.Drawing.Color.Transparent;
			this.editRecordingButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.editRecordingButton.CaptionVerticalAlign = StringAlignment.Far;
			this.editRecordingButton.Checked = false;
			this.editRecordingButton.ClickSound = "";
			this.editRecordingButton.ControlID = "14";
			this.editRecordingButton.DoubleBuffer = false;
			this.editRecordingButton.ForeColor = System.Drawing.Color.White;
			this.editRecordingButton.ForeColorChecked = System.Drawing.Color.White;
			this.editRecordingButton.ForeColorDisabled = System.Drawing.Color.White;
			this.editRecordingButton.ForeColorDisabledChecked = System.Drawing.Color.White;
			this.editRecordingButton.ForeColorDown = System.Drawing.Color.White;
			this.editRecordingButton.ForeColorDownChecked = System.Drawing.Color.White;
			this.editRecordingButton.ForeColorMouseOver = System.Drawing.Color.White;
			this.editRecordingButton.ForeColorMouseOverChecked = System.Drawing.Color.White;
			this.editRecordingButton.GotFocusSound = "";
			this.editRecordingButton.IgnoreArrowKeys = true;
			this.editRecordingButton.ImageChecked = null;
			this.editRecordingButton.ImageCheckedDisabled = null;
			this.editRecordingButton.ImageCheckedDown = null;
			this.editRecordingButton.ImageCheckedMouseOver = null;
			this.editRecordingButton.ImageDisabled = null;
			this.editRecordingButton.ImageDown = null;
			this.editRecordingButton.ImageMouseOver = null;
			this.editRecordingButton.ImageNormal = null;
			this.editRecordingButton.ImageStretch = true;
			this.editRecordingButton.Location = new System.Drawing.Point(328, 64);
			this.editRecordingButton.LostFocusSound = "";
			this.editRecordingButton.Name = "editRecordingButton";
			this.editRecordingButton.Selectable = true;
			this.editRecordingButton.Size = new System.Drawing.Size(152, 29);
			this.editRecordingButton.TabIndex = 3;
			this.editRecordingButton.Visible = false;
			this.editRecordingButton.Click +=new EventHandler(OnEditRecording);
			// 
			// startDVDRecording
			// 
			this.startDVDRecording.BackColor = System.Drawing.Color.Transparent;
			this.startDVDRecording.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.startDVDRecording.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.startDVDRecording.CaptionVerticalAlign = StringAlignment.Near;
			this.startDVDRecording.Checked = false;
			this.startDVDRecording.ClickSound = "";
			this.startDVDRecording.ControlID = "17";
			this.startDVDRecording.DoubleBuffer = false;
			this.startDVDRecording.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.startDVDRecording.ForeColor = System.Drawing.Color.White;
			this.startDVDRecording.ForeColorChecked = System.Drawing.Color.White;
			this.startDVDRecording.ForeColorDisabled = System.Drawing.Color.White;
			this.startDVDRecording.ForeColorDisabledChecked = System.Drawing.Color.White;
			this.startDVDRecording.ForeColorDown = System.Drawing.Color.White;
			this.startDVDRecording.ForeColorDownChecked = System.Drawing.Color.White;
			this.startDVDRecording.ForeColorMouseOver = System.Drawing.Color.White;
			this.startDVDRecording.ForeColorMouseOverChecked = System.Drawing.Color.White;
			this.startDVDRecording.GotFocusSound = "";
			this.startDVDRecording.IgnoreArrowKeys = true;
			this.startDVDRecording.ImageChecked = null;
			this.startDVDRecording.ImageCheckedDisabled = null;
			this.startDVDRecording.ImageCheckedDown = null;
			this.startDVDRecording.ImageCheckedMouseOver = null;
			this.startDVDRecording.ImageDisabled = null;
			this.startDVDRecording.ImageDown = null;
			this.startDVDRecording.ImageMouseOver = null;
			this.startDVDRecording.ImageNormal = null;
			this.startDVDRecording.ImageStretch = true;
			this.startDVDRecording.Location = new System.Drawing.Point(152, 232);
			this.startDVDRecording.LostFocusSound = "";
			this.startDVDRecording.Name = "startDVDRecording";
			this.startDVDRecording.Selectable = true;
			this.startDVDRecording.Size = new System.Drawing.Size(336, 29);
			this.startDVDRecording.TabIndex = 3;
			this.startDVDRecording.Click +=new EventHandler(OnClickStartDVDRecording);

			// 
			// Record10ftUI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(568, 397);
			this.Name = "Record10ftUI";
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void OnClickStartRecord( object sender, EventArgs e )
		{
			LORRETOR.Controller.ChannelPlayer.RecordingDiscSpace theFreeSpace = new LORRETOR.Controller.ChannelPlayer.RecordingDiscSpace();
			// The flag is cleared before StartRecording is called, so a RecordStarted event raised
			// by that call already reads the plain caption.
			bDVDRecord = false;

			ChannelPlayerPipFormTopology topology = this.Topology as ChannelPlayerPipFormTopology;
			// The free space for high quality is passed as the second argument. If the topology is
			// not a ChannelPlayerPipFormTopology, nothing starts, but the flag is still changed.
			if (topology != null)
				topology.StartRecording("FileWriter", theFreeSpace.GetFreeHDSpace(RecordingQuality.HIGH_QUALITY));

		}

		private void OnClickStartDVDRecording( object sender, EventArgs e )
		{
			bDVDRecord = true;
			DVDRecordingUI dvdRecording = new DVDRecordingUI();
			// Only the returned duration is needed, so the helper form is cleaned up right away. A
			// zero TimeSpan is the starting value.
			TimeSpan durtaion = dvdRecording.SetupDVDRecordingTask(new TimeSpan(0,0,0,0,0), RecordingQuality.HIGH_QUALITY);
			dvdRecording.Cleanup();

			ChannelPlayerPipFormTopology topology = this.Topology as ChannelPlayerPipFormTopology;
			if (topology != null)
				topology.StartRecording("DVDRecorder", durtaion);

		}

		private void OnEditRecording( object sender, EventArgs e )
		{
			// If no recording is running, it shows an error and resets the buttons to the
			// no-recording layout instead of raising the edit action.
			if( !recordingController.InstantRecordingInProgress() )
			{
				string cap = LanguageManager.GetInstance().GetString("ERR_NO_RECORD_IN_PROGRESS");
				SkinedMessageBox.ShowOkDialog( GetPanel(), cap, MessageBoxIconType.Error );
				SetupNoRecording();
			}
			else
			{
				OnAction( MappedAction.ACTION_EDIT_INSTANT_RECORDING );
			}
		}

		private void OnRecordStarted( object sender, EventArgs e )
		{
			SetupRunningRecording();
		}

		/// <summary>
		/// isExternalStop is ignored; every stop resets the layout.
		/// </summary>
		private void OnRecordStopped( object sender, bool isExternalStop )
		{
			SetupNoRecording();
		}

		/// <summary>
		/// Buttons are shown or hidden before focus moves, so the Navigator never keeps focus on a
		/// hidden edit button.
		/// </summary>
		private void SetupNoRecording()
		{
			editRecordingButton.Hide();
			startRecordingButton.Show();
			startDVDRecording.Show();
			Navigator.SelectControl( startRecordingButton );
		}

		private void SetupRunningRecording()
		{
			startDVDRecording.Hide();
			startRecordingButton.Hide();
			editRecordingButton.Show();
			Navigator.SelectControl( editRecordingButton );

			editRecordingButton.Text = bDVDRecord? LanguageManager.GetInstance().GetString("editDVDRecordingButton.Text") : LanguageManager.GetInstance().GetString("editRecordingButton.Text");
		}
		
		private void OnClickAddScheduledTask( object sender, EventArgs e )
		{
			// The returned controller is discarded; creating it beforehand lets the scheduling
			// action find it, and Initialize releases it later.
			ControllerManager.GetInstance().CreateScheduledRecordingController();
			OnAction( MappedAction.ACTION_SCHEDULE_RECORDING );
		}
	
		private void OnClickViewScheduledTasks( object sender, EventArgs e )
		{
			ScheduledRecordingBrowserController browser =
				ControllerManager.GetInstance().CreateSchdeuledRecordingBrowserController();

			// Each visit starts the browser at a new task folder rather than the last one viewed.
			browser.CurrentFolder = new PMCRecordingTaskFolder();

			OnAction( MappedAction.ACTION_BROWSE_SCHEDULED_RECORDINGS );
		}
	}

	/// <summary>
	/// Same menu and handlers, but CreateTopology returns a RadioPipFormTopology instead of the
	/// base topology.
	/// </summary>
	public class RadioRecord10ftUI : Record10ftUI
	{
		private System.ComponentModel.IContainer components = null;

		public RadioRecord10ftUI() 
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		protected override BaseFormTopology CreateTopology()
		{
			return new RadioPipFormTopology(this);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.components = new System.ComponentModel.Container();
		}
		#endregion

	}
}

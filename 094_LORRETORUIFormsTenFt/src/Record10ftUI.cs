/*
 * Abstract base for the 10-foot recording menu, which has three buttons: start an instant
 * recording, add a scheduled recording, and browse scheduled recordings. Subclasses supply the
 * player controller and the media type. Initialize creates the controller, subscribes to its start
 * and stop events and calls UpdateRecordingState. Uninitialize unsubscribes, releases the
 * controller and clears the field. Every recording event calls UpdateRecordingState again so
 * subclasses can refresh the buttons. The add button creates a scheduled-recording controller
 * before raising its action, and Initialize releases that controller type when this form is set up
 * again.
 */
using System;
using LORRETOR.PVR.Facade;
using System.ComponentModel;
using System.Drawing;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Radio;
using LORRETOR.Controller.Tv;
using LORRETOR.UI.Palettes;
using LORRETOR.Typedefs;
using BraviVia.Translation;
using LORRETOR.Controller;
using Elreno.Spezi.Controls;
using LORRETOR.Controller.Browser;

namespace LORRETOR.UI.Forms.TenFt
{
    /// <summary>
    /// Summary description for Record10ftUI.
    /// </summary>
    public abstract class Record10ftUI : BaseForm
    {
        protected GalrozaRadioButton startRecordingButton;
        private  GalrozaRadioButton addScheduledTaskButton;
        private  GalrozaRadioButton viewScheduledTasksButton;
        private ChannelPlayerController playerController;

        /// <summary>
        /// Called once per Initialize; the instance it returns is the one released by its runtime
        /// type in Uninitialize.
        /// </summary>
        protected abstract ChannelPlayerController CreatePlayerController();
        protected abstract ChannelMediaType GetChannelMediaType();
        private System.ComponentModel.Container components = null;
        public Record10ftUI()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #region IForm implementation
        /// <summary>
        /// Set the stored action, this form won't use it
        /// </summary>
        /// <param name="aStoredAction"></param>
        public override void SetStoredAction(string aStoredAction)
        {
            // This always forwards null, so no action stored earlier is carried into this form.
            base.SetStoredAction(null);
        }

        public override void Initialize()
        {
            base.Initialize();
            playerController = CreatePlayerController();
            playerController.RecordingStarted += new EventHandler(OnRecordStarted);
            playerController.RecordingStopped += new EventHandler(OnRecordStopped);
            UpdateRecordingState();
            // Releases the scheduled-recording controller created by OnClickAddScheduledTask, if
            // one is still held.
            ControllerManager.GetInstance().ReleaseController(typeof(ScheduledRecordingController));
        }

        public override void Uninitialize()
        {
            playerController.RecordingStarted -= new EventHandler(OnRecordStarted);
            playerController.RecordingStopped -= new EventHandler(OnRecordStopped);
            // Released by runtime type because the subclass chose the concrete controller. After
            // the next line, PlayerController returns null until Initialize runs again.
            ControllerManager.GetInstance().ReleaseController(playerController.GetType());
            playerController = null;
            base.Uninitialize();
        }

        public override void SelectDefaultControl(string aDefaultAction)
        {
            // The whole panel is registered as navigable work area before startRecordingButton is
            // added and the first work-area control is selected.
            Navigator.AddWorkAreaControlCollection(panel); 
            Navigator.AddWorkAreaControl(startRecordingButton);
            Navigator.SelectFirstWorkAreaControl();
        }
        #endregion


        /// <summary>
        /// Write-only; subclasses use it to toggle the start button from channel and
        /// recording-state checks.
        /// </summary>
        public bool EnableStartRecordingButton
        {
            set { startRecordingButton.Enabled = value; }
        }

        protected ChannelPlayerFormTopology Topology
        {
            // The `as` cast yields null if the topology built by CreateTopology is not a
            // ChannelPlayerFormTopology.
            get { return base.Topology as ChannelPlayerFormTopology; }
        }

        protected ChannelPlayerController PlayerController
        {
            get { return playerController; }
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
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
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.startRecordingButton);
            this.panel.Controls.Add(this.addScheduledTaskButton);
            this.panel.Controls.Add(this.viewScheduledTasksButton);
            this.panel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel.Name = "panel";
            // 
            // startRecordingButton
            // 
            this.startRecordingButton.BackColor = System.Drawing.Color.Transparent;
            this.startRecordingButton.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
            this.startRecordingButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            this.startRecordingButton.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
            this.startRecordingButton.Checked = false;
            this.startRecordingButton.ClickSound = "";
            this.startRecordingButton.ControlID = "12";
            this.startRecordingButton.DoubleBuffer = false;
            this.startRecordingButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.startRecordingButton.Click += new System.EventHandler(this.OnClickStartRecord);
            // 
            // addScheduledTaskButton
            // 
            this.addScheduledTaskButton.BackColor = System.Drawing.Color.Transparent;
            this.addScheduledTaskButton.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
            this.addScheduledTaskButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            this.addScheduledTaskButton.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
            this.addScheduledTaskButton.Checked = false;
            this.addScheduledTaskButton.ClickSound = "";
            this.addScheduledTaskButton.ControlID = "15";
            this.addScheduledTaskButton.DoubleBuffer = false;
            this.addScheduledTaskButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.addScheduledTaskButton.Click += new System.EventHandler(this.OnClickAddScheduledTask);
            // 
            // viewScheduledTasksButton
            // 
            this.viewScheduledTasksButton.BackColor = System.Drawing.Color.Transparent;
            this.viewScheduledTasksButton.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
            this.viewScheduledTasksButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            this.viewScheduledTasksButton.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
            this.viewScheduledTasksButton.Checked = false;
            this.viewScheduledTasksButton.ClickSound = "";
            this.viewScheduledTasksButton.ControlID = "16";
            this.viewScheduledTasksButton.DoubleBuffer = false;
            this.viewScheduledTasksButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.viewScheduledTasksButton.Click += new System.EventHandler(this.OnClickViewScheduledTasks);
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

        private void OnClickStartRecord(object sender, System.EventArgs e)
        {
            RecordingDiscSpace recordingDiskSpace = new RecordingDiscSpace();
            // The topology receives the file-writer destination and the free disk space computed
            // for high recording quality.
            Topology.StartRecording(RecordingController.DEST_FILE_WRITER, 
                recordingDiskSpace.GetFreeHDSpace(LORRETORRecordingQuality.High));
        }

        private void OnRecordStarted(object sender, EventArgs e)
        {
            UpdateRecordingState();
        }

        private void OnRecordStopped(object sender, EventArgs e)
        {
            UpdateRecordingState();
        }

        private void OnClickAddScheduledTask(object sender, System.EventArgs e)
        {
            // The controller must exist before the action is raised; Initialize releases it again
            // by type.
            ControllerManager.GetInstance().CreateScheduledRecordingController();
			OnAction( MappedAction.ACTION_SCHEDULE_RECORDING );
        }

        private void OnClickViewScheduledTasks(object sender, System.EventArgs e)
        {
            ScheduledRecordingBrowserController controller =
                ControllerManager.GetInstance().CreateSchdeuledRecordingBrowserController();
            // The folder is set before the action is raised, so the browse form opens on tasks of
            // this form's media type.
            controller.CurrentFolder =
                new PMCRecordingTaskFolder(GetChannelMediaType());
            OnAction(MappedAction.ACTION_BROWSE_SCHEDULED_RECORDINGS);
        }

        /// <summary>
        /// Empty by default. It runs from Initialize and from both recording events, so an override
        /// should read the current state rather than assume which event fired.
        /// </summary>
        protected virtual void UpdateRecordingState()
        {
        }
    }
}

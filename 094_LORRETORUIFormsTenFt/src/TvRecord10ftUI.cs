/*
 * The TV recording screen extends Record10ftUI with a DVD recording button and a guide button.
 * Initialize creates an EPG controller through ControllerManager and decides whether the guide
 * button shows. Uninitialize releases that controller, so the two calls must be paired.
 * UpdateRecordingState enables both start buttons only while no TV recording is running. The guide
 * button switches the EPG to recording mode before it raises the guide action.
 */
using System;
using LORRETOR.PVR.Facade;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Elreno.Spezi.Controls;

using LORRETOR.Typedefs;
using LORRETOR.Logging;
using LORRETOR.UI.Forms;

using LORRETOR.Controller;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.ChannelPlayer;

using LORRETOR.UI.Palettes;

using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.UI.Forms.TenFt
{
    /// <summary>
    /// Summary description for TvRecord10ftUI.
    /// </summary>
    public class TvRecord10ftUI : Record10ftUI
    {
		private GalrozaRadioButton startDVDRecording;
        private GalrozaRadioButton guideButton;
		private EpgController epgController;
        #region Windows Designer related stuff

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion
        #region ctor
        public TvRecord10ftUI()
        {
            InitializeComponent();
        }
        #endregion
        #region Initialize / Uninitialize

        public override void Initialize()
        {
	        base.Initialize ();

            // The button is hidden first, so it stays hidden if no EPG controller is returned.
            guideButton.Visible = false;
            this.epgController = LORRETOR.Controller.ControllerManager.GetInstance().CreateEPGController();
			bool hideTvAndGuideButtons = false;

			string rootKeyName = RegistryAccess.PcleRootKeyName; 
			try
			{
				RegistryAccess.PcleRootKeyName = @"Software\Elreno Systems"; 
				string hideTvAndGuideButtonsValue = RegistryAccess.GetLocalMachineKey("TVCountry");
				RegistryAccess.PcleRootKeyName= rootKeyName;

				// This is the same registry check as in the TV player. Only a value of 1 hides the
				// guide button; a value that cannot be read leaves the decision to EPG
				// availability.
				hideTvAndGuideButtons = Convert.ToInt32(hideTvAndGuideButtonsValue) == 1;
			}
			catch
			{
				RegistryAccess.PcleRootKeyName= rootKeyName;
			}


			if (this.epgController != null)
			{
				if( EpgController.HasEpg () && !hideTvAndGuideButtons)
				{
	                guideButton.Visible = true;
				}
				else
				{
		            guideButton.Visible = false;
				}
			}
        }

        public override void Uninitialize()
        {
            this.epgController = null;
            // This release matches the CreateEPGController call in Initialize.
            LORRETOR.Controller.ControllerManager.GetInstance().ReleaseController(typeof(EpgController));

			base.Uninitialize ();
		}

        #endregion

        public override void SelectDefaultControl (string aDefaultAction)
        {
            base.SelectDefaultControl(aDefaultAction);

            // The DVD button joins the navigator's work area only after the base has set up its
            // own controls. Then the first work-area control gets focus.
            this.Navigator.AddWorkAreaControl(this.startDVDRecording);
			this.Navigator.SelectFirstWorkAreaControl();
		}

        protected override BaseFormTopology CreateTopology()
        {
            Epg10ftFormTopology topology = new Epg10ftFormTopology (this, typeof (ChannelPlayerPalette));
            // The screen uses the EPG layout with the channel player palette, and the progress bar
            // is turned off.
            topology.IsProgressBarVisible = false;
            return topology;
        }

        protected override void UpdateRecordingState()
        {
            // If a TV recording is already running, both start buttons are disabled and focus
            // stays where it is. Otherwise focus moves to the normal start button.
            bool isRecordingPossible = !TvController.IsRecording(true);
            EnableStartRecordingButton = isRecordingPossible;
            this.startDVDRecording.Enabled = isRecordingPossible;
            if (isRecordingPossible)
            {
                this.Navigator.SelectControl(this.startRecordingButton);
            }
        }

        protected override ChannelPlayerController CreatePlayerController()
        {
            return ControllerManager.GetInstance().CreateTvController();
        }

        protected override ChannelMediaType GetChannelMediaType()
        {
            return ChannelMediaType.videoChannel;
        }

        #region Windows Designer stuff

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
	        
            if( disposing ) if (components != null) components.Dispose();
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.startDVDRecording = new Elreno.Spezi.Controls.GalrozaRadioButton();
            this.guideButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.startDVDRecording);
            this.panel.Controls.Add(this.guideButton);
            this.panel.Name = "panel";
            this.panel.Controls.SetChildIndex(this.guideButton, 0);
            // 
            // startDVDRecording
            // 
            this.startDVDRecording.BackColor = System.Drawing.Color.Transparent;
            this.startDVDRecording.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
            this.startDVDRecording.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            this.startDVDRecording.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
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
            this.startDVDRecording.Click += new System.EventHandler(this.OnClickStartDVDRecording);
            // 
            // guideButton
            // 
            this.guideButton.BackColor = System.Drawing.Color.Transparent;
            this.guideButton.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
            this.guideButton.CaptionHorizontalAlign = System.Drawing.StringAlignment.Center;
            this.guideButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            this.guideButton.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
            this.guideButton.Checked = false;
            this.guideButton.ClickSound = "";
            this.guideButton.ControlID = "13";
            this.guideButton.DoubleBuffer = false;
            this.guideButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.guideButton.ForeColor = System.Drawing.Color.White;
            this.guideButton.ForeColorChecked = System.Drawing.Color.White;
            this.guideButton.ForeColorDisabled = System.Drawing.Color.White;
            this.guideButton.ForeColorDisabledChecked = System.Drawing.Color.White;
            this.guideButton.ForeColorDown = System.Drawing.Color.White;
            this.guideButton.ForeColorDownChecked = System.Drawing.Color.White;
            this.guideButton.ForeColorMouseOver = System.Drawing.Color.White;
            this.guideButton.ForeColorMouseOverChecked = System.Drawing.Color.White;
            this.guideButton.GotFocusSound = "";
            this.guideButton.IgnoreArrowKeys = true;
            this.guideButton.ImageChecked = null;
            this.guideButton.ImageCheckedDisabled = null;
            this.guideButton.ImageCheckedDown = null;
            this.guideButton.ImageCheckedMouseOver = null;
            this.guideButton.ImageDisabled = null;
            this.guideButton.ImageDown = null;
            this.guideButton.ImageMouseOver = null;
            this.guideButton.ImageNormal = null;
            this.guideButton.ImageStretch = true;
            this.guideButton.Location = new System.Drawing.Point(152, 104);
            this.guideButton.LostFocusSound = "";
            this.guideButton.Name = "guideButton";
            this.guideButton.Size = new System.Drawing.Size(336, 30);
            this.guideButton.TabIndex = 7;
            this.guideButton.Text = "guide";
            this.guideButton.Click += new System.EventHandler(this.OnGuideButtonClick);
            // 
            // TvRecord10ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "TvRecord10ftUI";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

		private void OnClickStartDVDRecording(object sender, EventArgs e)
		{			
            DVDRecordingUI dvdRecordingUI = new DVDRecordingUI ();
            // The temporary form computes the maximum recording time from an empty start span and
            // automatic quality. It is cleaned up before the recording starts with the DVD
            // destination.
            TimeSpan maxRecordingTime = dvdRecordingUI.SetupDVDRecordingTask (new TimeSpan(), LORRETORRecordingQuality.Auto);
            dvdRecordingUI.Cleanup ();

            Topology.StartRecording(RecordingController.DEST_DVD_RECORDER, maxRecordingTime);

		}

		private void OnGuideButtonClick(object sender, EventArgs e)
        {
			// The mode is set before the action is raised, so it is already in place when the
			// guide action is handled. epgController holds a value only between Initialize and
			// Uninitialize.
			this.epgController.Mode = EpgMode.Recording;
			this.OnAction(MappedAction.ACTION_RECORD_GUIDE);
        }
    }
}

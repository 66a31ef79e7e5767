/*
 * Recording form for the 10-ft mode that shows a guide button only when an EPG controller is
 * created and an EPG is reported. Clicking the button switches the EPG controller to recording
 * mode and raises the record-guide action. Any stored action passed in is replaced by null, and
 * the EPG controller is held from Initialize until Uninitialize releases it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi;
using Elreno.Spezi.Controls;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.UI.Palettes;
using LORRETOR.Controller;

namespace LORRETOR.UI.Forms
{
    public class TvRecord10ftUI : Record10ftUI
    {
        private System.ComponentModel.IContainer components = null;
        private GalrozaRadioButton guideButton;
        EpgController epgController;

        public TvRecord10ftUI()
        {
            InitializeComponent();
        }

        public override void SetStoredAction(string aStoredAction)
        {
            // Ignores the argument: the base always receives null.
            base.SetStoredAction(null);
        }

        public override void Initialize()
        {
            base.Initialize();
            // Hidden first, so it stays hidden when no EPG controller can be created.
            guideButton.Visible = false;
            epgController = ControllerManager.GetInstance().CreateEPGController();
            if (epgController != null)
            {
                if (EpgController.HasEpg())
                //EPG is possible
                {
                    guideButton.Visible = true;
                }
                else
                //No need for EPG
                {
                    guideButton.Visible = false;
                }
            }
        }

        public override void Uninitialize()
        {
            epgController = null;
            ControllerManager.GetInstance().ReleaseController(typeof(EpgController));
            base.Uninitialize();
        }
         
        protected override BaseFormTopology CreateTopology()
        {
            // Progress bar switched off on the topology before it is handed back to the base form.
            EpgPip10ftFormTopology top = new EpgPip10ftFormTopology(this,typeof(ChannelPlayerPalette));
            top.IsProgressBarVisible = false;
            return top;
        }

        protected override void Dispose(bool disposing)
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.guideButton = new GalrozaRadioButton();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.guideButton);
            this.panel.Name = "panel";
            this.panel.Controls.SetChildIndex(this.guideButton, 0);
            // 
            // guideButton
            // 
            this.guideButton.BackColor = System.Drawing.Color.Transparent;
            this.guideButton.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
            this.guideButton.CaptionHorizontalAlign = System.Drawing.StringAlignment.Center;
            this.guideButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.guideButton.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
            this.guideButton.Checked = false;
            this.guideButton.ClickSound = "";
            this.guideButton.ControlID = "13";
            this.guideButton.DoubleBuffer = false;
            this.guideButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            // TVRecord10ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "TvRecord10ftUI";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        
        private void OnGuideButtonClick(object sender, EventArgs e)
        {
            // Relies on Initialize having created the controller; the mode is set before the
            // action is raised, so whatever handles the action already sees recording mode.
            epgController.Mode = EpgMode.Recording;
            OnAction(MappedAction.ACTION_RECORD_GUIDE);
        }

    }

}

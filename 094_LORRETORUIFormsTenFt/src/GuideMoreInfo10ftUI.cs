/*
 * Shows the details of the EPG entry currently selected in the shared EPG controller: a header
 * with time span and channel, the title, and a description. Initialize first acquires the EPG
 * controller and only then fills the labels from its selected entry, so PopulateUIControls depends
 * on InitializeControllers having run. Uninitialize clears the field and releases the controller.
 * The form registers only the Back button with its navigator. The INFO, MOVE_LEFT and PARENT keys,
 * as well as a click on that button, all leave the form through Back.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;
using System.Resources;

using Elreno.Spezi;
using LORRETOR.Controller;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Typedefs;
using LORRETOR.UI.Forms.TenFt;

using Language = BraviVia.Translation.LanguageManager;

namespace LORRETOR.UI.Forms.TenFt
{
    public class GuideMoreInfo10ftUI : BaseForm
    {
        private Elreno.Spezi.Controls.GalrozaTextControl DescriptionLabel;
        private Elreno.Spezi.Controls.GalrozaTextControl HeaderLabel;
        private Elreno.Spezi.Controls.GalrozaTextControl TitleLabel;
        private Elreno.Spezi.Controls.GalrozaButton BackButton;
        private Elreno.Spezi.Controls.GalrozaTextControl BackLabel;

        private EpgController epgController = null;
        private System.ComponentModel.IContainer components = null;

        public GuideMoreInfo10ftUI() : base()
        {
            InitializeComponent();



        }

        public override void SelectDefaultControl(string aDefaultAction)
        {
            // aDefaultAction is ignored; the Back button is always the control that receives the
            // selection.
            Navigator.AddActionControl(BackButton);
            Navigator.SelectControl(BackButton);
        }

        public override void SetUp()
        {
            base.SetUp();
            // Copying the header's caption scale keeps the description text at the same scale as
            // the header.
            DescriptionLabel.CaptionScale = HeaderLabel.CaptionScale;
            // Integer division treats the header height as one line: with the designer sizes 208
            // and 40 this gives 5 visible lines.
            DescriptionLabel.MaxVisibleLines = DescriptionLabel.Height / HeaderLabel.Height;
        }

        public override void Initialize()
        {
            base.Initialize();
            // Order matters, because PopulateUIControls reads from epgController, which is only
            // set here.
            InitializeControllers();
            PopulateUIControls();
        }

        public override void Uninitialize()
        {
            UninitializeControllers();
            base.Uninitialize();
        }

        protected override BaseFormTopology CreateTopology()
        {
            return new TvPlayerFormTopology(this);
        }

        protected override void HandleKeyDown(Object sender, KeyEventArgs e)
        {
            // Three different keys map to the same exit; every other key falls through to the base
            // handling.
            if (MappedKey.INFO.IsEqual(e))
            {
                Back();
            }
            else if (MappedKey.MOVE_LEFT.IsEqual(e))
            {
                Back();
            }
            else if (MappedKey.PARENT.IsEqual(e))
            {
                Back();
            }
            else
            {
                base.HandleKeyDown(sender, e);
            }
        }

        private void OnBackButtonClick(Object sender, EventArgs e)
        {
            Back();
        }

        private void InitializeControllers()
        {
            epgController = ControllerManager.GetInstance().CreateEPGController();
        }

        private void UninitializeControllers()
        {
            // The field is cleared before the controller is released through the manager.
            epgController = null;
            ControllerManager.GetInstance().ReleaseController(typeof(EpgController));
        }

        private void PopulateUIControls()
        {
            // The selection is made elsewhere and reaches this form only through the EPG
            // controller.
            IPMCEpgEntry epgEntry = epgController.SelectedPMCEpgEntry;

            if (epgEntry == null)
            {
                // With no selected entry, the labels are left unchanged.
                return;
            }

            ShowUI uiShow = new ShowUI(epgEntry, null);
            // Start/end time and channel are joined with two spaces into a single header line.
            HeaderLabel.Text = uiShow.StartEnd + "  " + uiShow.Channel;
            TitleLabel.Text = uiShow.Title;
            // The extended description is used when it is neither empty nor null; otherwise the
            // short description is shown, whatever it holds.
            if (epgEntry.ExtendedDescription != string.Empty && epgEntry.ExtendedDescription != null)
                DescriptionLabel.Text = epgEntry.ExtendedDescription;
            else
                DescriptionLabel.Text = epgEntry.ShortDescription;
        }

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on explicit disposal; base cleanup runs in either
            // case.
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager res_strings = new System.Resources.ResourceManager(typeof(GuideMoreInfo10ftUI));
            this.HeaderLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.TitleLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.DescriptionLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.BackButton = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.BackLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.BackLabel);
            this.panel.Controls.Add(this.BackButton);
            this.panel.Controls.Add(this.HeaderLabel);
            this.panel.Controls.Add(this.TitleLabel);
            this.panel.Controls.Add(this.DescriptionLabel);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(856, 344);
            //
            // HeaderLabel
            //
            this.HeaderLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
            this.HeaderLabel.BackColor = System.Drawing.Color.Transparent;
            this.HeaderLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.HeaderLabel.ControlID = "190";
            this.HeaderLabel.DoubleBuffer = true;
            this.HeaderLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HeaderLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.HeaderLabel.Location = new System.Drawing.Point(296, 16);
            this.HeaderLabel.Name = "HeaderLabel";
            this.HeaderLabel.Offset = new System.Drawing.Point(0, 0);
            this.HeaderLabel.Size = new System.Drawing.Size(544, 40);
            this.HeaderLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            this.HeaderLabel.TabIndex = 1;
            this.HeaderLabel.TextTransparency = 1;
            this.HeaderLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.HeaderLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            //
            // TitleLabel
            //
            this.TitleLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
            this.TitleLabel.BackColor = System.Drawing.Color.Transparent;
            this.TitleLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.TitleLabel.ControlID = "191";
            this.TitleLabel.DoubleBuffer = true;
            this.TitleLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TitleLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.TitleLabel.Location = new System.Drawing.Point(296, 264);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Offset = new System.Drawing.Point(0, 0);
            this.TitleLabel.Size = new System.Drawing.Size(544, 40);
            this.TitleLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.FitHeightToRect;
            this.TitleLabel.TabIndex = 1;
            this.TitleLabel.TextTransparency = 1;
            this.TitleLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.TitleLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            //
            // DescriptionLabel
            //
            this.DescriptionLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
            this.DescriptionLabel.BackColor = System.Drawing.Color.Transparent;
            this.DescriptionLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.DescriptionLabel.ControlID = "180";
            this.DescriptionLabel.DoubleBuffer = true;
            this.DescriptionLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DescriptionLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.DescriptionLabel.Location = new System.Drawing.Point(296, 56);
            this.DescriptionLabel.Name = "DescriptionLabel";
            this.DescriptionLabel.Offset = new System.Drawing.Point(0, 0);
            this.DescriptionLabel.Size = new System.Drawing.Size(544, 208);
            this.DescriptionLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            this.DescriptionLabel.TabIndex = 1;
            this.DescriptionLabel.TextTransparency = 1;
            this.DescriptionLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.DescriptionLabel.VerticalAlign = System.Drawing.StringAlignment.Near;
            //
            // BackButton
            // 
            this.BackButton.BackColor = System.Drawing.Color.Transparent;
            this.BackButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            this.BackButton.ClickSound = "";
            this.BackButton.ControlID = "195";
            this.BackButton.DoubleBuffer = false;
            this.BackButton.GotFocusSound = "";
            this.BackButton.IgnoreArrowKeys = true;
            this.BackButton.ImageDisabled = ((System.Drawing.Image)(res_strings.GetObject("BackButton.ImageDisabled")));
            this.BackButton.ImageDown = ((System.Drawing.Image)(res_strings.GetObject("BackButton.ImageDown")));
            this.BackButton.ImageMouseOver = ((System.Drawing.Image)(res_strings.GetObject("BackButton.ImageMouseOver")));
            this.BackButton.ImageNormal = ((System.Drawing.Image)(res_strings.GetObject("BackButton.ImageNormal")));
            this.BackButton.ImageStretch = true;
            this.BackButton.Location = new System.Drawing.Point(24, 96);
            this.BackButton.LostFocusSound = "";
            this.BackButton.Name = "BackButton";
            this.BackButton.Size = new System.Drawing.Size(32, 29);
            this.BackButton.TabIndex = 2;
            this.BackButton.TabStop = false;
            this.BackButton.Text = "?";
            this.BackButton.Click += new System.EventHandler(OnBackButtonClick);
            //
            // BackLabel
            //
            this.BackLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
            this.BackLabel.BackColor = System.Drawing.Color.Transparent;
            this.BackLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.BackLabel.ControlID = "196";
            this.BackLabel.DoubleBuffer = true;
            this.BackLabel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BackLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.BackLabel.Location = new System.Drawing.Point(64, 96);
            this.BackLabel.Name = "BackLabel";
            this.BackLabel.Offset = new System.Drawing.Point(0, 0);
            this.BackLabel.Size = new System.Drawing.Size(75, 23);
            this.BackLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            this.BackLabel.TabIndex = 3;
            this.BackLabel.TextTransparency = 1;
            this.BackLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            //
            // GuideMoreInfo10ftUI
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(896, 397);
            this.Name = "GuideMoreInfo10ftUI";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

/*
 * Floating two-foot form with a description text, a logo picture and one image radio button.
 * InitializeComponent builds these controls and places them on the inherited panel. The two
 * overrides pick the floating topology and the TwoFt mode. Clicking the button starts an external
 * browser process.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BraviVia.Misc.Windows;
using System.Diagnostics;


using LORRETOR.UI.Controls;
using Elreno.Spezi.Controls;
using LORRETOR.UI.Forms;
// using LanguageManager.Controls; (no such namespace)

// using StatusLevel  = ElrenoExceptionHandler.StatusLevel; (no such namespace)

namespace LORRETOR.UI.Forms
{
    //! 2ft titanTV TV guide UI Class
    /*!
      2ft EPG UI Class                                                               
    */
    public class TitanTVGuide2ftUI : BaseForm
    {

        #region Controls
        private GalrozaRadioButton URLRadioButton;
        private GalrozaTextControl DescriptionTextControl;
        private WinPictureBox LogoPictureBox;
        #endregion


        #region Constructor & override Startup()
        //! Default Constructor
        public TitanTVGuide2ftUI()
        {
            InitializeComponent();
        }
        // Override BaseForm::CreateTopology
        protected override LORRETOR.UI.Forms.BaseFormTopology CreateTopology()
        {
            return ( new LORRETOR.UI.Forms.FloatingFormTopology(this) );
        }

        protected override LORRETOR.UI.Forms.FormMode GetMode()
        {
          return FormMode.TwoFt; 
        }

        #endregion


        #region Windows Form Designer generated code
        /// <summary>
        /// Layout is suspended on the inherited panel and the form before any controls are added,
        /// and resumed on both at the end, so all positions apply in one pass.
        /// </summary>
        private void InitializeComponent()
        {
          System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TitanTVGuide2ftUI));
          this.URLRadioButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
          this.DescriptionTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
          this.LogoPictureBox = new LORRETOR.UI.Controls.WinPictureBox();
          this.panel.SuspendLayout();
          this.SuspendLayout();
          // 
          // panel
          // 
          this.panel.Controls.Add(this.LogoPictureBox);
          this.panel.Controls.Add(this.DescriptionTextControl);
          this.panel.Controls.Add(this.URLRadioButton);
          this.panel.Name = "panel";
          this.panel.Size = new System.Drawing.Size(496, 312);
          // 
          // URLRadioButton
          // 
          this.URLRadioButton.BackColor = System.Drawing.Color.Transparent;
          this.URLRadioButton.Checked = false;
          this.URLRadioButton.ClickSound = "";
          this.URLRadioButton.ControlID = "60";
          this.URLRadioButton.DoubleBuffer = false;
          this.URLRadioButton.GotFocusSound = "";
          this.URLRadioButton.ImageChecked = ((System.Drawing.Image)(resources.GetObject("URLRadioButton.ImageChecked")));
          this.URLRadioButton.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("URLRadioButton.ImageCheckedDisabled")));
          this.URLRadioButton.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("URLRadioButton.ImageCheckedDown")));
          this.URLRadioButton.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("URLRadioButton.ImageCheckedMouseOver")));
          this.URLRadioButton.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("URLRadioButton.ImageDisabled")));
          this.URLRadioButton.ImageDown = ((System.Drawing.Image)(resources.GetObject("URLRadioButton.ImageDown")));
          this.URLRadioButton.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("URLRadioButton.ImageMouseOver")));
          this.URLRadioButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("URLRadioButton.ImageNormal")));
          this.URLRadioButton.Location = new System.Drawing.Point(216, 144);
          this.URLRadioButton.LostFocusSound = "";
          this.URLRadioButton.Name = "URLRadioButton";
          this.URLRadioButton.Selectable = true;
          this.URLRadioButton.Size = new System.Drawing.Size(100, 30);
          this.URLRadioButton.TabIndex = 0;
          this.URLRadioButton.Text = "URLRadioButton";
          this.URLRadioButton.ToolTip = "";
          this.URLRadioButton.Click += new System.EventHandler(this.URLRadioButton_Click);
          // 
          // DescriptionTextControl
          // 
          this.DescriptionTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
          this.DescriptionTextControl.BackColor = System.Drawing.Color.Transparent;
          this.DescriptionTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
          this.DescriptionTextControl.ControlID = "175";
          this.DescriptionTextControl.DoubleBuffer = true;
          this.DescriptionTextControl.HorizontalAlign = System.Drawing.StringAlignment.Near;
          this.DescriptionTextControl.Location = new System.Drawing.Point(32, 24);
          this.DescriptionTextControl.MaxVisibleLines = 1;
          this.DescriptionTextControl.Name = "DescriptionTextControl";
          this.DescriptionTextControl.Offset = new System.Drawing.Point(0, 0);
          this.DescriptionTextControl.Selectable = false;
          this.DescriptionTextControl.Size = new System.Drawing.Size(440, 96);
          this.DescriptionTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
          this.DescriptionTextControl.TabIndex = 1;
          this.DescriptionTextControl.Text = "DescriptionTextControl";
          this.DescriptionTextControl.TextTransparency = 1;
          this.DescriptionTextControl.ToolTip = "";
          this.DescriptionTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
          //
          // LogoPictureBox
          //
          this.LogoPictureBox.ControlID = "240";
          this.LogoPictureBox.Location = new System.Drawing.Point(40, 200);
          this.LogoPictureBox.Name = "LogoPictureBox";
          this.LogoPictureBox.Size = new System.Drawing.Size(96, 32);
          this.LogoPictureBox.TabIndex = 2;
          this.LogoPictureBox.TabStop = false;
          // 
          // TitanTVGuide2ftUI
          // 
          this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
          this.ClientSize = new System.Drawing.Size(568, 383);
          this.Name = "TitanTVGuide2ftUI";
          this.Text = "titanTV EPG";
          this.panel.ResumeLayout(false);
          this.ResumeLayout(false);

        }
        #endregion

        #region Event Handling

        private void URLRadioButton_Click(object sender, System.EventArgs e)
        {           
          // Runs only from the button's Click event, which is wired in InitializeComponent;
          // Process.Start raises an exception if the program can't be started.
          System.Diagnostics.Process.Start("IExplore.exe", "www.titanTV.com");
        }

        #endregion

   }
}

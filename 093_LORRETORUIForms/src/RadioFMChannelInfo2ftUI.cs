/*
 * Channel info form for FM radio: adds a country-name label/value pair to the base fields and
 * supplies a radio controller for the base class to use. ShowChannelInfo fills the base fields
 * first, then the country. Its InitializeComponent runs after the base constructor's, so it adds
 * the new controls to the panel the base has already filled.
 */
using System.ComponentModel;
using System.Drawing;
using Elreno.Spezi.Controls;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Movie;
using LORRETOR.Typedefs;
using System.Windows.Forms;
using LORRETOR.UI.Palettes;


namespace LORRETOR.UI.Forms
{	
	public class RadioFmChannelInfo2ftUI : BaseChannelInfo2ftUI
	{
        private GalrozaTextControl radioCountryNameLabel;
        private GalrozaTextControl radioCountryNameTextControl;
        
        public RadioFmChannelInfo2ftUI(IChannelInfo aChannelInfo) : base(aChannelInfo)
        {            
            this.InitializeComponent();
        }

        #region BaseChannelInfo2ftUI overrides

        protected override void ShowChannelInfo(IChannelInfo channelInfo)
        {
            base.ShowChannelInfo(channelInfo);

            radioCountryNameTextControl.Text = channelInfo.CountryName;
        }

        /// <summary>
        /// Called by the base Initialize; the base Uninitialize releases the controller by its
        /// type.
        /// </summary>
        protected override ChannelPlayerController CreateChannelPlayerController()
        {
            return Controller.ControllerManager.GetInstance().CreateRadioController();
        }

        #endregion

        #region Designer stuff

        private void InitializeComponent()
        {
            this.radioCountryNameLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.radioCountryNameTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.radioCountryNameTextControl);
            this.panel.Controls.Add(this.radioCountryNameLabel);
            this.panel.Name = "panel";
            // 
            // radioCountryNameLabel
            // 
            this.radioCountryNameLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.radioCountryNameLabel.BackColor = System.Drawing.Color.Transparent;
            this.radioCountryNameLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.radioCountryNameLabel.ControlID = "53";
            this.radioCountryNameLabel.DoubleBuffer = true;
            this.radioCountryNameLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.radioCountryNameLabel.HorizontalAlign =
                System.Drawing.StringAlignment.Near;
            this.radioCountryNameLabel.Location = new System.Drawing.Point(24, 56);
            this.radioCountryNameLabel.MaxVisibleLines = 1;
            this.radioCountryNameLabel.Name = "radioCountryNameLabel";
            this.radioCountryNameLabel.Offset = new System.Drawing.Point(0, 0);
            this.radioCountryNameLabel.Selectable = false;
            this.radioCountryNameLabel.Size = new System.Drawing.Size(144, 24);
            this.radioCountryNameLabel.StretchMode =
                Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.radioCountryNameLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.radioCountryNameLabel.TabIndex = 2;
            this.radioCountryNameLabel.Text = "CountryName";
            this.radioCountryNameLabel.TextTransparency = 1;
            this.radioCountryNameLabel.ToolTip = "";
            this.radioCountryNameLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // radioCountryNameTextControl
            // 
            this.radioCountryNameTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.radioCountryNameTextControl.BackColor = System.Drawing.Color.Transparent;
            this.radioCountryNameTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.radioCountryNameTextControl.ControlID = "73";
            this.radioCountryNameTextControl.DoubleBuffer = true;
            this.radioCountryNameTextControl.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.radioCountryNameTextControl.HorizontalAlign =
                System.Drawing.StringAlignment.Far;
            this.radioCountryNameTextControl.Location = new System.Drawing.Point(208, 104);
            this.radioCountryNameTextControl.MaxVisibleLines = 1;
            this.radioCountryNameTextControl.Name = "radioCountryNameTextControl";
            this.radioCountryNameTextControl.Offset = new System.Drawing.Point(0, 0);
            this.radioCountryNameTextControl.Selectable = false;
            this.radioCountryNameTextControl.Size = new System.Drawing.Size(144, 24);
            this.radioCountryNameTextControl.StretchMode =
                Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.radioCountryNameTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.radioCountryNameTextControl.TabIndex = 15;
            this.radioCountryNameTextControl.TextTransparency = 1;
            this.radioCountryNameTextControl.ToolTip = "";
            this.radioCountryNameTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // audioModeLabel
            // 
            this.audioModeLabel.ControlID = "54";
            // 
            // audioModeTextControl
            // 
            this.audioModeTextControl.ControlID = "74";
            // 
            // RadioFmChannelInfo2ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "RadioFmChannelInfo2ftUI";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
	}
}

namespace LORRETOR.UI.Forms
{
    partial class TvDvbtChannelInfo2ftUI
    {
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tvDvbtCountryNameLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.tvDvbtCountryNameTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.tvDvbtCountryNameTextControl);
            this.panel.Controls.Add(this.tvDvbtCountryNameLabel);
            this.panel.Name = "panel";
            this.panel.Controls.SetChildIndex(this.tvDvbtCountryNameLabel, 0);
            this.panel.Controls.SetChildIndex(this.tvDvbtCountryNameTextControl, 0);
            // 
            // tvDvbtCountryNameLabel
            // 
            this.tvDvbtCountryNameLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.tvDvbtCountryNameLabel.BackColor = System.Drawing.Color.Transparent;
            this.tvDvbtCountryNameLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.tvDvbtCountryNameLabel.ControlID = "65";
            this.tvDvbtCountryNameLabel.DoubleBuffer = true;
            this.tvDvbtCountryNameLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tvDvbtCountryNameLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.tvDvbtCountryNameLabel.Location = new System.Drawing.Point(24, 296);
            this.tvDvbtCountryNameLabel.MaxVisibleLines = 1;
            this.tvDvbtCountryNameLabel.Name = "tvDvbtCountryNameLabel";
            this.tvDvbtCountryNameLabel.Offset = new System.Drawing.Point(0, 0);
            this.tvDvbtCountryNameLabel.Selectable = false;
            this.tvDvbtCountryNameLabel.Size = new System.Drawing.Size(120, 23);
            this.tvDvbtCountryNameLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.tvDvbtCountryNameLabel.TabIndex = 24;
            this.tvDvbtCountryNameLabel.Text = "CountryName";
            this.tvDvbtCountryNameLabel.TextTransparency = 1.0F;
            this.tvDvbtCountryNameLabel.ToolTip = "";
            this.tvDvbtCountryNameLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // tvDvbtCountryNameTextControl
            // 
            this.tvDvbtCountryNameTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.tvDvbtCountryNameTextControl.BackColor = System.Drawing.Color.Transparent;
            this.tvDvbtCountryNameTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.tvDvbtCountryNameTextControl.ControlID = "85";
            this.tvDvbtCountryNameTextControl.DoubleBuffer = true;
            this.tvDvbtCountryNameTextControl.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tvDvbtCountryNameTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.tvDvbtCountryNameTextControl.Location = new System.Drawing.Point(216, 296);
            this.tvDvbtCountryNameTextControl.MaxVisibleLines = 1;
            this.tvDvbtCountryNameTextControl.Name = "tvDvbtCountryNameTextControl";
            this.tvDvbtCountryNameTextControl.Offset = new System.Drawing.Point(0, 0);
            this.tvDvbtCountryNameTextControl.Selectable = false;
            this.tvDvbtCountryNameTextControl.Size = new System.Drawing.Size(128, 23);
            this.tvDvbtCountryNameTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.tvDvbtCountryNameTextControl.TabIndex = 25;
            this.tvDvbtCountryNameTextControl.TextTransparency = 1.0F;
            this.tvDvbtCountryNameTextControl.ToolTip = "";
            this.tvDvbtCountryNameTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // audioModeLabel
            // 
            this.audioModeLabel.ControlID = "66";
            // 
            // audioModeTextControl
            // 
            this.audioModeTextControl.ControlID = "86";
            // 
            // TvDvbtChannelInfo2ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "TvDvbtChannelInfo2ftUI";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private Elreno.Spezi.Controls.GalrozaTextControl tvDvbtCountryNameLabel;
        private Elreno.Spezi.Controls.GalrozaTextControl tvDvbtCountryNameTextControl;
    }
}

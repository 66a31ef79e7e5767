namespace LORRETOR.UI.Forms
{
    partial class TvDvbsChannelInfo2ftUI
    {

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tvDvbsSatelliteLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.tvDvbsSatelliteTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.dvbsPolarisationLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.dvbsPolarisationTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.dvbsSymbolRateLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.dvbsSymbolRateTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.dvbsSymbolRateTextControl);
            this.panel.Controls.Add(this.dvbsSymbolRateLabel);
            this.panel.Controls.Add(this.dvbsPolarisationTextControl);
            this.panel.Controls.Add(this.dvbsPolarisationLabel);
            this.panel.Controls.Add(this.tvDvbsSatelliteTextControl);
            this.panel.Controls.Add(this.tvDvbsSatelliteLabel);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(528, 368);
            this.panel.Controls.SetChildIndex(this.tvDvbsSatelliteLabel, 0);
            this.panel.Controls.SetChildIndex(this.tvDvbsSatelliteTextControl, 0);
            this.panel.Controls.SetChildIndex(this.dvbsPolarisationLabel, 0);
            this.panel.Controls.SetChildIndex(this.dvbsPolarisationTextControl, 0);
            this.panel.Controls.SetChildIndex(this.dvbsSymbolRateLabel, 0);
            this.panel.Controls.SetChildIndex(this.dvbsSymbolRateTextControl, 0);
            // 
            // tvDvbsSatelliteLabel
            // 
            this.tvDvbsSatelliteLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.tvDvbsSatelliteLabel.BackColor = System.Drawing.Color.Transparent;
            this.tvDvbsSatelliteLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.tvDvbsSatelliteLabel.ControlID = "65";
            this.tvDvbsSatelliteLabel.DoubleBuffer = true;
            this.tvDvbsSatelliteLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tvDvbsSatelliteLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.tvDvbsSatelliteLabel.Location = new System.Drawing.Point(24, 296);
            this.tvDvbsSatelliteLabel.MaxVisibleLines = 1;
            this.tvDvbsSatelliteLabel.Name = "tvDvbsSatelliteLabel";
            this.tvDvbsSatelliteLabel.Offset = new System.Drawing.Point(0, 0);
            this.tvDvbsSatelliteLabel.Selectable = false;
            this.tvDvbsSatelliteLabel.Size = new System.Drawing.Size(120, 23);
            this.tvDvbsSatelliteLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.tvDvbsSatelliteLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.tvDvbsSatelliteLabel.TabIndex = 24;
            this.tvDvbsSatelliteLabel.Text = "DvbsSatellite";
            this.tvDvbsSatelliteLabel.TextTransparency = 1.0F;
            this.tvDvbsSatelliteLabel.ToolTip = "";
            this.tvDvbsSatelliteLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // tvDvbsSatelliteTextControl
            // 
            this.tvDvbsSatelliteTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.tvDvbsSatelliteTextControl.BackColor = System.Drawing.Color.Transparent;
            this.tvDvbsSatelliteTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.tvDvbsSatelliteTextControl.ControlID = "85";
            this.tvDvbsSatelliteTextControl.DoubleBuffer = true;
            this.tvDvbsSatelliteTextControl.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tvDvbsSatelliteTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.tvDvbsSatelliteTextControl.Location = new System.Drawing.Point(216, 296);
            this.tvDvbsSatelliteTextControl.MaxVisibleLines = 1;
            this.tvDvbsSatelliteTextControl.Name = "tvDvbsSatelliteTextControl";
            this.tvDvbsSatelliteTextControl.Offset = new System.Drawing.Point(0, 0);
            this.tvDvbsSatelliteTextControl.Selectable = false;
            this.tvDvbsSatelliteTextControl.Size = new System.Drawing.Size(128, 23);
            this.tvDvbsSatelliteTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.tvDvbsSatelliteTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.tvDvbsSatelliteTextControl.TabIndex = 25;
            this.tvDvbsSatelliteTextControl.TextTransparency = 1.0F;
            this.tvDvbsSatelliteTextControl.ToolTip = "";
            this.tvDvbsSatelliteTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // dvbsPolarisationLabel
            // 
            this.dvbsPolarisationLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.dvbsPolarisationLabel.BackColor = System.Drawing.Color.Transparent;
            this.dvbsPolarisationLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.dvbsPolarisationLabel.ControlID = "66";
            this.dvbsPolarisationLabel.DoubleBuffer = true;
            this.dvbsPolarisationLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dvbsPolarisationLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.dvbsPolarisationLabel.Location = new System.Drawing.Point(24, 320);
            this.dvbsPolarisationLabel.MaxVisibleLines = 1;
            this.dvbsPolarisationLabel.Name = "dvbsPolarisationLabel";
            this.dvbsPolarisationLabel.Offset = new System.Drawing.Point(0, 0);
            this.dvbsPolarisationLabel.Selectable = false;
            this.dvbsPolarisationLabel.Size = new System.Drawing.Size(120, 23);
            this.dvbsPolarisationLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.dvbsPolarisationLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.dvbsPolarisationLabel.TabIndex = 26;
            this.dvbsPolarisationLabel.Text = "DvbsPolarisation";
            this.dvbsPolarisationLabel.TextTransparency = 1.0F;
            this.dvbsPolarisationLabel.ToolTip = "";
            this.dvbsPolarisationLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // dvbsPolarisationTextControl
            // 
            this.dvbsPolarisationTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.dvbsPolarisationTextControl.BackColor = System.Drawing.Color.Transparent;
            this.dvbsPolarisationTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.dvbsPolarisationTextControl.ControlID = "86";
            this.dvbsPolarisationTextControl.DoubleBuffer = true;
            this.dvbsPolarisationTextControl.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dvbsPolarisationTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.dvbsPolarisationTextControl.Location = new System.Drawing.Point(216, 320);
            this.dvbsPolarisationTextControl.MaxVisibleLines = 1;
            this.dvbsPolarisationTextControl.Name = "dvbsPolarisationTextControl";
            this.dvbsPolarisationTextControl.Offset = new System.Drawing.Point(0, 0);
            this.dvbsPolarisationTextControl.Selectable = false;
            this.dvbsPolarisationTextControl.Size = new System.Drawing.Size(128, 23);
            this.dvbsPolarisationTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.dvbsPolarisationTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.dvbsPolarisationTextControl.TabIndex = 27;
            this.dvbsPolarisationTextControl.TextTransparency = 1.0F;
            this.dvbsPolarisationTextControl.ToolTip = "";
            this.dvbsPolarisationTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // dvbsSymbolRateLabel
            // 
            this.dvbsSymbolRateLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.dvbsSymbolRateLabel.BackColor = System.Drawing.Color.Transparent;
            this.dvbsSymbolRateLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.dvbsSymbolRateLabel.ControlID = "67";
            this.dvbsSymbolRateLabel.DoubleBuffer = true;
            this.dvbsSymbolRateLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dvbsSymbolRateLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.dvbsSymbolRateLabel.Location = new System.Drawing.Point(24, 344);
            this.dvbsSymbolRateLabel.MaxVisibleLines = 1;
            this.dvbsSymbolRateLabel.Name = "dvbsSymbolRateLabel";
            this.dvbsSymbolRateLabel.Offset = new System.Drawing.Point(0, 0);
            this.dvbsSymbolRateLabel.Selectable = false;
            this.dvbsSymbolRateLabel.Size = new System.Drawing.Size(120, 23);
            this.dvbsSymbolRateLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.dvbsSymbolRateLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.dvbsSymbolRateLabel.TabIndex = 28;
            this.dvbsSymbolRateLabel.Text = "SymbolRate";
            this.dvbsSymbolRateLabel.TextTransparency = 1.0F;
            this.dvbsSymbolRateLabel.ToolTip = "";
            this.dvbsSymbolRateLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // dvbsSymbolRateTextControl
            // 
            this.dvbsSymbolRateTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.dvbsSymbolRateTextControl.BackColor = System.Drawing.Color.Transparent;
            this.dvbsSymbolRateTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.dvbsSymbolRateTextControl.ControlID = "87";
            this.dvbsSymbolRateTextControl.DoubleBuffer = true;
            this.dvbsSymbolRateTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.dvbsSymbolRateTextControl.Location = new System.Drawing.Point(216, 344);
            this.dvbsSymbolRateTextControl.MaxVisibleLines = 1;
            this.dvbsSymbolRateTextControl.Name = "dvbsSymbolRateTextControl";
            this.dvbsSymbolRateTextControl.Offset = new System.Drawing.Point(0, 0);
            this.dvbsSymbolRateTextControl.Selectable = false;
            this.dvbsSymbolRateTextControl.Size = new System.Drawing.Size(120, 23);
            this.dvbsSymbolRateTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.dvbsSymbolRateTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.dvbsSymbolRateTextControl.TabIndex = 29;
            this.dvbsSymbolRateTextControl.TextTransparency = 1.0F;
            this.dvbsSymbolRateTextControl.ToolTip = "";
            this.dvbsSymbolRateTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // audioModeLabel
            // 
            this.audioModeLabel.ControlID = "68";
            // 
            // audioModeTextControl
            // 
            this.audioModeTextControl.ControlID = "88";
            // 
            // TvDvbsChannelInfo2ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "TvDvbsChannelInfo2ftUI";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private Elreno.Spezi.Controls.GalrozaTextControl tvDvbsSatelliteLabel;
        private Elreno.Spezi.Controls.GalrozaTextControl tvDvbsSatelliteTextControl;
        private Elreno.Spezi.Controls.GalrozaTextControl dvbsPolarisationLabel;
        private Elreno.Spezi.Controls.GalrozaTextControl dvbsPolarisationTextControl;
        private Elreno.Spezi.Controls.GalrozaTextControl dvbsSymbolRateLabel;
        private Elreno.Spezi.Controls.GalrozaTextControl dvbsSymbolRateTextControl;
    }
}

namespace LORRETOR.UI.Forms
{
    partial class TvOsdContainer
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.Container components = null;		

		/// <summary> 
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TvOsdContainer));
            this.languageNameTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.signalStrength = new Elreno.Spezi.Controls.GalrozaSlider(this.components);
            this.signalQuality = new Elreno.Spezi.Controls.GalrozaSlider(this.components);
            this.signalStrengthTitle = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.signalQualityTitle = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.signalStrengthValue = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.signalQualityValue = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.SuspendLayout();
            // 
            // languageNameTextControl
            // 
            this.languageNameTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
            this.languageNameTextControl.BackColor = System.Drawing.Color.Transparent;
            this.languageNameTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.languageNameTextControl.ControlID = "212";
            this.languageNameTextControl.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.languageNameTextControl.Location = new System.Drawing.Point(619, 17);
            this.languageNameTextControl.MaxVisibleLines = 1;
            this.languageNameTextControl.Name = "languageNameTextControl";
            this.languageNameTextControl.Offset = new System.Drawing.Point(0, 0);
            this.languageNameTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            this.languageNameTextControl.TabIndex = 6;
            this.languageNameTextControl.TextTransparency = 1D;
            this.languageNameTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.languageNameTextControl.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // signalStrength
            // 
            this.signalStrength.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.signalStrength.BackColor = System.Drawing.Color.Transparent;
            this.signalStrength.BackgroundImage = null;
            this.signalStrength.ControlID = "223";
            this.signalStrength.CursorBounds = new System.Drawing.Rectangle(10, 0, 19, 28);
            this.signalStrength.Enabled = false;
            this.signalStrength.Image = null;
            this.signalStrength.ImageActivated = null;
            this.signalStrength.ImageCursor = null;
            this.signalStrength.ImageCursorFocused = null;
            this.signalStrength.ImageTick = null;
            this.signalStrength.IntervalBounds = new System.Drawing.Rectangle(10, 0, 130, 30);
            this.signalStrength.Min = 0;
            this.signalStrength.Max = 6;
            this.signalStrength.Name = "signalStrength";
            this.signalStrength.TabIndex = 0;
            this.signalStrength.TabStop = false;
            // 
            // signalQuality
            // 
            this.signalQuality.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.signalQuality.BackColor = System.Drawing.Color.Transparent;
            this.signalQuality.BackgroundImage = null;
            this.signalQuality.ControlID = "226";
            this.signalQuality.CursorBounds = new System.Drawing.Rectangle(10, 0, 19, 28);
            this.signalQuality.Enabled = false;
            this.signalQuality.Image = null;
            this.signalQuality.ImageActivated = null;
            this.signalQuality.ImageCursor = null;
            this.signalQuality.ImageCursorFocused = null;
            this.signalQuality.ImageTick = null;
            this.signalQuality.IntervalBounds = new System.Drawing.Rectangle(10, 0, 130, 30);
            this.signalQuality.Min = 0;
            this.signalQuality.Max = 6;
            this.signalQuality.Name = "signalQuality";
            this.signalQuality.TabIndex = 0;
            this.signalQuality.TabStop = false;
            // 
            // signalStrengthTitle
            // 
            this.signalStrengthTitle.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
            this.signalStrengthTitle.BackColor = System.Drawing.Color.Transparent;
            this.signalStrengthTitle.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.signalStrengthTitle.ControlID = "224";
            this.signalStrengthTitle.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.signalStrengthTitle.Location = new System.Drawing.Point(441, 54);
            this.signalStrengthTitle.MaxVisibleLines = 1;
            this.signalStrengthTitle.Name = "signalStrengthTitle";
            this.signalStrengthTitle.Offset = new System.Drawing.Point(0, 0);
            this.signalStrengthTitle.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.signalStrengthTitle.TabIndex = 0;
            this.signalStrengthTitle.TextTransparency = 1D;
            this.signalStrengthTitle.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.signalStrengthTitle.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.signalStrengthTitle.Font = new System.Drawing.Font("Verdana", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // signalQualityTitle
            // 
            this.signalQualityTitle.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
            this.signalQualityTitle.BackColor = System.Drawing.Color.Transparent;
            this.signalQualityTitle.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.signalQualityTitle.ControlID = "227";
            this.signalQualityTitle.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.signalQualityTitle.Location = new System.Drawing.Point(441, 54);
            this.signalQualityTitle.MaxVisibleLines = 1;
            this.signalQualityTitle.Name = "signalQualityTitle";
            this.signalQualityTitle.Offset = new System.Drawing.Point(0, 0);
            this.signalQualityTitle.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.signalQualityTitle.TabIndex = 0;
            this.signalQualityTitle.TextTransparency = 1D;
            this.signalQualityTitle.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.signalQualityTitle.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.signalQualityTitle.Font = new System.Drawing.Font("Verdana", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // signalStrengthValue
            // 
            this.signalStrengthValue.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
            this.signalStrengthValue.BackColor = System.Drawing.Color.Transparent;
            this.signalStrengthValue.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.signalStrengthValue.ControlID = "225";
            this.signalStrengthValue.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.signalStrengthValue.Location = new System.Drawing.Point(441, 54);
            this.signalStrengthValue.MaxVisibleLines = 1;
            this.signalStrengthValue.Name = "signalStrengthValue";
            this.signalStrengthValue.Offset = new System.Drawing.Point(0, 0);
            this.signalStrengthValue.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.signalStrengthValue.TabIndex = 0;
            this.signalStrengthValue.TextTransparency = 1D;
            this.signalStrengthValue.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.signalStrengthValue.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.signalStrengthValue.Font = new System.Drawing.Font("Verdana", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // signalQualityValue
            // 
            this.signalQualityValue.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
            this.signalQualityValue.BackColor = System.Drawing.Color.Transparent;
            this.signalQualityValue.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.signalQualityValue.ControlID = "228";
            this.signalQualityValue.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.signalQualityValue.Location = new System.Drawing.Point(441, 54);
            this.signalQualityValue.MaxVisibleLines = 1;
            this.signalQualityValue.Name = "signalQualityValue";
            this.signalQualityValue.Offset = new System.Drawing.Point(0, 0);
            this.signalQualityValue.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.signalQualityValue.TabIndex = 0;
            this.signalQualityValue.TextTransparency = 1D;
            this.signalQualityValue.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.signalQualityValue.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.signalQualityValue.Font = new System.Drawing.Font("Verdana", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // TvOsdContainer
            // 
            this.Controls.Add(this.languageNameTextControl);
            this.Controls.Add(this.signalStrength);
            this.Controls.Add(this.signalQuality);
            this.Controls.Add(this.signalQualityTitle);
            this.Controls.Add(this.signalStrengthTitle);
            this.Controls.Add(this.signalQualityValue);
            this.Controls.Add(this.signalStrengthValue);
            this.Controls.SetChildIndex(this.languageNameTextControl, 0);
            this.Name = "TvChannelPlayerOsdContainer";
            this.Size = new System.Drawing.Size(400, 184);
            this.ResumeLayout(false);

        }
		#endregion

        private Elreno.Spezi.Controls.GalrozaTextControl languageNameTextControl;
        private Elreno.Spezi.Controls.GalrozaSlider signalStrength;
        private Elreno.Spezi.Controls.GalrozaSlider signalQuality;
		private Elreno.Spezi.Controls.GalrozaTextControl signalStrengthTitle;
		private Elreno.Spezi.Controls.GalrozaTextControl signalQualityTitle;
		private Elreno.Spezi.Controls.GalrozaTextControl signalStrengthValue;
		private Elreno.Spezi.Controls.GalrozaTextControl signalQualityValue;
    }
}

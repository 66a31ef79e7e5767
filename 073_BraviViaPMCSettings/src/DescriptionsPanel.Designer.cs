namespace BraviVia.PMC.Settings
{
    partial class DescriptionsPanel : SettingsPanel
    {
        private Elreno.Spezi.Controls.GalrozaPanel panelChannels;
        private Elreno.Spezi.Controls.GalrozaPanel panelDescriptionsChannels;
        private Elreno.Spezi.Controls.GalrozaTextControl textDescriptionsChannels;
        private Elreno.Spezi.Controls.GalrozaPanel panelDescriptionsDisplay;
        private Elreno.Spezi.Controls.GalrozaPanel panelDescriptionsVideo;
        private Elreno.Spezi.Controls.GalrozaPanel panelDescriptionsAudio;
        private Elreno.Spezi.Controls.GalrozaTextControl textDescriptionsDisplay;
        private Elreno.Spezi.Controls.GalrozaPanel panelDescriptionsCapture;
        private Elreno.Spezi.Controls.GalrozaPanel panelDescriptionsTimeshifting;
        private Elreno.Spezi.Controls.GalrozaPanel panelDescriptionsPlayback;
        private Elreno.Spezi.Controls.GalrozaPanel panelDescriptionsGeneral;
        private Elreno.Spezi.Controls.GalrozaTextControl textDescriptionsAudio;
        private Elreno.Spezi.Controls.GalrozaTextControl textDescriptionsCapture;
        private Elreno.Spezi.Controls.GalrozaTextControl textDescriptionsTimeshifting;
        private Elreno.Spezi.Controls.GalrozaTextControl textDescriptionsPlayback;
        private Elreno.Spezi.Controls.GalrozaTextControl textDescriptionsGeneral;
        private Elreno.Spezi.Controls.GalrozaTextControl textDescriptionsVideo;
        private Elreno.Spezi.Controls.GalrozaTextControl textDescriptionsLabel;
        private Elreno.Spezi.Controls.GalrozaTextControl textDescriptionsDescription;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DescriptionsPanel));
            this.panelChannels = new Elreno.Spezi.Controls.GalrozaPanel();
            this.textDescriptionsLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.textDescriptionsDescription = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.panelDescriptionsChannels = new Elreno.Spezi.Controls.GalrozaPanel();
            this.textDescriptionsChannels = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.panelDescriptionsDisplay = new Elreno.Spezi.Controls.GalrozaPanel();
            this.panelDescriptionsVideo = new Elreno.Spezi.Controls.GalrozaPanel();
            this.panelDescriptionsAudio = new Elreno.Spezi.Controls.GalrozaPanel();
            this.panelDescriptionsCapture = new Elreno.Spezi.Controls.GalrozaPanel();
            this.panelDescriptionsTimeshifting = new Elreno.Spezi.Controls.GalrozaPanel();
            this.panelDescriptionsPlayback = new Elreno.Spezi.Controls.GalrozaPanel();
            this.panelDescriptionsGeneral = new Elreno.Spezi.Controls.GalrozaPanel();
            this.textDescriptionsDisplay = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.textDescriptionsAudio = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.textDescriptionsCapture = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.textDescriptionsTimeshifting = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.textDescriptionsPlayback = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.textDescriptionsGeneral = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.textDescriptionsVideo = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.panelChannels.SuspendLayout();
            this.panelDescriptionsChannels.SuspendLayout();
            this.panelDescriptionsDisplay.SuspendLayout();
            this.panelDescriptionsVideo.SuspendLayout();
            this.panelDescriptionsAudio.SuspendLayout();
            this.panelDescriptionsCapture.SuspendLayout();
            this.panelDescriptionsTimeshifting.SuspendLayout();
            this.panelDescriptionsPlayback.SuspendLayout();
            this.panelDescriptionsGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelChannels
            // 
            this.panelChannels.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelChannels.BackgroundImage")));
            this.panelChannels.ControlID = "";
            this.panelChannels.Controls.Add(this.textDescriptionsLabel);
            this.panelChannels.Controls.Add(this.textDescriptionsDescription);
            this.panelChannels.GroupBoxCaption = "";
            this.panelChannels.Location = new System.Drawing.Point(0, 0);
            this.panelChannels.Name = "panelChannels";
            this.panelChannels.OutlineColor = System.Drawing.Color.Black;
            this.panelChannels.OutlineWidth = 1F;
            this.panelChannels.RescaleMode = false;
            this.panelChannels.Size = new System.Drawing.Size(591, 66);
            this.panelChannels.TabIndex = 0;
            this.panelChannels.Transparency = 1D;
            // 
            // textDescriptionsLabel
            // 
            this.textDescriptionsLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textDescriptionsLabel.BackColor = System.Drawing.Color.Transparent;
            this.textDescriptionsLabel.ControlID = null;
            this.textDescriptionsLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textDescriptionsLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textDescriptionsLabel.Location = new System.Drawing.Point(77, 13);
            this.textDescriptionsLabel.Name = "textDescriptionsLabel";
            this.textDescriptionsLabel.Size = new System.Drawing.Size(496, 24);
            this.textDescriptionsLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textDescriptionsLabel.TabIndex = 0;
            this.textDescriptionsLabel.Text = "Settings";
            this.textDescriptionsLabel.TextTransparency = 1D;
            this.textDescriptionsLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // textDescriptionsDescription
            // 
            this.textDescriptionsDescription.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textDescriptionsDescription.BackColor = System.Drawing.Color.Transparent;
            this.textDescriptionsDescription.ControlID = null;
            this.textDescriptionsDescription.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textDescriptionsDescription.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textDescriptionsDescription.Location = new System.Drawing.Point(77, 30);
            this.textDescriptionsDescription.Name = "textDescriptionsDescription";
            this.textDescriptionsDescription.Size = new System.Drawing.Size(496, 24);
            this.textDescriptionsDescription.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textDescriptionsDescription.TabIndex = 1;
            this.textDescriptionsDescription.Text = "Here are the available user settings";
            this.textDescriptionsDescription.TextTransparency = 1D;
            this.textDescriptionsDescription.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // panelDescriptionsChannels
            // 
            this.panelDescriptionsChannels.ControlID = "";
            this.panelDescriptionsChannels.Controls.Add(this.textDescriptionsChannels);
            this.panelDescriptionsChannels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelDescriptionsChannels.GroupBoxCaption = "Channels";
            this.panelDescriptionsChannels.HasOutline = true;
            this.panelDescriptionsChannels.Location = new System.Drawing.Point(8, 72);
            this.panelDescriptionsChannels.Name = "panelDescriptionsChannels";
            this.panelDescriptionsChannels.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.panelDescriptionsChannels.OutlineWidth = 1F;
            this.panelDescriptionsChannels.RescaleMode = false;
            this.panelDescriptionsChannels.Size = new System.Drawing.Size(576, 40);
            this.panelDescriptionsChannels.TabIndex = 2;
            this.panelDescriptionsChannels.Text = "Channels";
            this.panelDescriptionsChannels.Transparency = 1D;
            // 
            // textDescriptionsChannels
            // 
            this.textDescriptionsChannels.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textDescriptionsChannels.BackColor = System.Drawing.Color.Transparent;
            this.textDescriptionsChannels.ControlID = null;
            this.textDescriptionsChannels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textDescriptionsChannels.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.textDescriptionsChannels.Location = new System.Drawing.Point(16, 14);
            this.textDescriptionsChannels.Name = "textDescriptionsChannels";
            this.textDescriptionsChannels.Size = new System.Drawing.Size(550, 18);
            this.textDescriptionsChannels.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textDescriptionsChannels.TabIndex = 0;
            this.textDescriptionsChannels.Text = "Scan and manage TV channels";
            this.textDescriptionsChannels.TextTransparency = 1D;
            this.textDescriptionsChannels.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // panelDescriptionsDisplay
            // 
            this.panelDescriptionsDisplay.ControlID = "";
            this.panelDescriptionsDisplay.Controls.Add(this.textDescriptionsDisplay);
            this.panelDescriptionsDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelDescriptionsDisplay.GroupBoxCaption = "Display";
            this.panelDescriptionsDisplay.HasOutline = true;
            this.panelDescriptionsDisplay.Location = new System.Drawing.Point(8, 122);
            this.panelDescriptionsDisplay.Name = "panelDescriptionsDisplay";
            this.panelDescriptionsDisplay.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.panelDescriptionsDisplay.OutlineWidth = 1F;
            this.panelDescriptionsDisplay.RescaleMode = false;
            this.panelDescriptionsDisplay.Size = new System.Drawing.Size(576, 40);
            this.panelDescriptionsDisplay.TabIndex = 3;
            this.panelDescriptionsDisplay.Text = "Display";
            this.panelDescriptionsDisplay.Transparency = 1D;
            // 
            // panelDescriptionsVideo
            // 
            this.panelDescriptionsVideo.ControlID = "";
            this.panelDescriptionsVideo.Controls.Add(this.textDescriptionsVideo);
            this.panelDescriptionsVideo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelDescriptionsVideo.GroupBoxCaption = "Video";
            this.panelDescriptionsVideo.HasOutline = true;
            this.panelDescriptionsVideo.Location = new System.Drawing.Point(8, 172);
            this.panelDescriptionsVideo.Name = "panelDescriptionsVideo";
            this.panelDescriptionsVideo.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.panelDescriptionsVideo.OutlineWidth = 1F;
            this.panelDescriptionsVideo.RescaleMode = false;
            this.panelDescriptionsVideo.Size = new System.Drawing.Size(576, 40);
            this.panelDescriptionsVideo.TabIndex = 4;
            this.panelDescriptionsVideo.Text = "Video";
            this.panelDescriptionsVideo.Transparency = 1D;
            // 
            // panelDescriptionsAudio
            // 
            this.panelDescriptionsAudio.ControlID = "";
            this.panelDescriptionsAudio.Controls.Add(this.textDescriptionsAudio);
            this.panelDescriptionsAudio.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelDescriptionsAudio.GroupBoxCaption = "Audio";
            this.panelDescriptionsAudio.HasOutline = true;
            this.panelDescriptionsAudio.Location = new System.Drawing.Point(8, 222);
            this.panelDescriptionsAudio.Name = "panelDescriptionsAudio";
            this.panelDescriptionsAudio.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.panelDescriptionsAudio.OutlineWidth = 1F;
            this.panelDescriptionsAudio.RescaleMode = false;
            this.panelDescriptionsAudio.Size = new System.Drawing.Size(576, 40);
            this.panelDescriptionsAudio.TabIndex = 5;
            this.panelDescriptionsAudio.Text = "Audio";
            this.panelDescriptionsAudio.Transparency = 1D;
            // 
            // panelDescriptionsCapture
            // 
            this.panelDescriptionsCapture.ControlID = "";
            this.panelDescriptionsCapture.Controls.Add(this.textDescriptionsCapture);
            this.panelDescriptionsCapture.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelDescriptionsCapture.GroupBoxCaption = "Capture";
            this.panelDescriptionsCapture.HasOutline = true;
            this.panelDescriptionsCapture.Location = new System.Drawing.Point(8, 272);
            this.panelDescriptionsCapture.Name = "panelDescriptionsCapture";
            this.panelDescriptionsCapture.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.panelDescriptionsCapture.OutlineWidth = 1F;
            this.panelDescriptionsCapture.RescaleMode = false;
            this.panelDescriptionsCapture.Size = new System.Drawing.Size(576, 40);
            this.panelDescriptionsCapture.TabIndex = 6;
            this.panelDescriptionsCapture.Text = "Capture";
            this.panelDescriptionsCapture.Transparency = 1D;
            // 
            // panelDescriptionsTimeshifting
            // 
            this.panelDescriptionsTimeshifting.ControlID = "";
            this.panelDescriptionsTimeshifting.Controls.Add(this.textDescriptionsTimeshifting);
            this.panelDescriptionsTimeshifting.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelDescriptionsTimeshifting.GroupBoxCaption = "Timeshifting";
            this.panelDescriptionsTimeshifting.HasOutline = true;
            this.panelDescriptionsTimeshifting.Location = new System.Drawing.Point(8, 322);
            this.panelDescriptionsTimeshifting.Name = "panelDescriptionsTimeshifting";
            this.panelDescriptionsTimeshifting.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.panelDescriptionsTimeshifting.OutlineWidth = 1F;
            this.panelDescriptionsTimeshifting.RescaleMode = false;
            this.panelDescriptionsTimeshifting.Size = new System.Drawing.Size(576, 40);
            this.panelDescriptionsTimeshifting.TabIndex = 7;
            this.panelDescriptionsTimeshifting.Text = "Timeshifting";
            this.panelDescriptionsTimeshifting.Transparency = 1D;
            // 
            // panelDescriptionsPlayback
            // 
            this.panelDescriptionsPlayback.ControlID = "";
            this.panelDescriptionsPlayback.Controls.Add(this.textDescriptionsPlayback);
            this.panelDescriptionsPlayback.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelDescriptionsPlayback.GroupBoxCaption = "Playback";
            this.panelDescriptionsPlayback.HasOutline = true;
            this.panelDescriptionsPlayback.Location = new System.Drawing.Point(8, 372);
            this.panelDescriptionsPlayback.Name = "panelDescriptionsPlayback";
            this.panelDescriptionsPlayback.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.panelDescriptionsPlayback.OutlineWidth = 1F;
            this.panelDescriptionsPlayback.RescaleMode = false;
            this.panelDescriptionsPlayback.Size = new System.Drawing.Size(576, 40);
            this.panelDescriptionsPlayback.TabIndex = 8;
            this.panelDescriptionsPlayback.Text = "Playback";
            this.panelDescriptionsPlayback.Transparency = 1D;
            // 
            // panelDescriptionsGeneral
            // 
            this.panelDescriptionsGeneral.ControlID = "";
            this.panelDescriptionsGeneral.Controls.Add(this.textDescriptionsGeneral);
            this.panelDescriptionsGeneral.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelDescriptionsGeneral.GroupBoxCaption = "General";
            this.panelDescriptionsGeneral.HasOutline = true;
            this.panelDescriptionsGeneral.Location = new System.Drawing.Point(8, 422);
            this.panelDescriptionsGeneral.Name = "panelDescriptionsGeneral";
            this.panelDescriptionsGeneral.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.panelDescriptionsGeneral.OutlineWidth = 1F;
            this.panelDescriptionsGeneral.RescaleMode = false;
            this.panelDescriptionsGeneral.Size = new System.Drawing.Size(576, 40);
            this.panelDescriptionsGeneral.TabIndex = 9;
            this.panelDescriptionsGeneral.Text = "General";
            this.panelDescriptionsGeneral.Transparency = 1D;
            // 
            // textDescriptionsDisplay
            // 
            this.textDescriptionsDisplay.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textDescriptionsDisplay.BackColor = System.Drawing.Color.Transparent;
            this.textDescriptionsDisplay.ControlID = null;
            this.textDescriptionsDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textDescriptionsDisplay.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.textDescriptionsDisplay.Location = new System.Drawing.Point(16, 14);
            this.textDescriptionsDisplay.Name = "textDescriptionsDisplay";
            this.textDescriptionsDisplay.Size = new System.Drawing.Size(550, 18);
            this.textDescriptionsDisplay.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textDescriptionsDisplay.TabIndex = 0;
            this.textDescriptionsDisplay.Text = "Various display settings and picture controls";
            this.textDescriptionsDisplay.TextTransparency = 1D;
            this.textDescriptionsDisplay.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // textDescriptionsAudio
            // 
            this.textDescriptionsAudio.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textDescriptionsAudio.BackColor = System.Drawing.Color.Transparent;
            this.textDescriptionsAudio.ControlID = null;
            this.textDescriptionsAudio.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textDescriptionsAudio.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.textDescriptionsAudio.Location = new System.Drawing.Point(16, 14);
            this.textDescriptionsAudio.Name = "textDescriptionsAudio";
            this.textDescriptionsAudio.Size = new System.Drawing.Size(550, 18);
            this.textDescriptionsAudio.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textDescriptionsAudio.TabIndex = 0;
            this.textDescriptionsAudio.Text = "Audio settings";
            this.textDescriptionsAudio.TextTransparency = 1D;
            this.textDescriptionsAudio.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // textDescriptionsCapture
            // 
            this.textDescriptionsCapture.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textDescriptionsCapture.BackColor = System.Drawing.Color.Transparent;
            this.textDescriptionsCapture.ControlID = null;
            this.textDescriptionsCapture.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textDescriptionsCapture.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.textDescriptionsCapture.Location = new System.Drawing.Point(16, 14);
            this.textDescriptionsCapture.Name = "textDescriptionsCapture";
            this.textDescriptionsCapture.Size = new System.Drawing.Size(550, 18);
            this.textDescriptionsCapture.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textDescriptionsCapture.TabIndex = 0;
            this.textDescriptionsCapture.Text = "Capture parameters settings";
            this.textDescriptionsCapture.TextTransparency = 1D;
            this.textDescriptionsCapture.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // textDescriptionsTimeshifting
            // 
            this.textDescriptionsTimeshifting.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textDescriptionsTimeshifting.BackColor = System.Drawing.Color.Transparent;
            this.textDescriptionsTimeshifting.ControlID = null;
            this.textDescriptionsTimeshifting.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textDescriptionsTimeshifting.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.textDescriptionsTimeshifting.Location = new System.Drawing.Point(16, 14);
            this.textDescriptionsTimeshifting.Name = "textDescriptionsTimeshifting";
            this.textDescriptionsTimeshifting.Size = new System.Drawing.Size(550, 18);
            this.textDescriptionsTimeshifting.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textDescriptionsTimeshifting.TabIndex = 0;
            this.textDescriptionsTimeshifting.Text = "Timeshifting parameters settings";
            this.textDescriptionsTimeshifting.TextTransparency = 1D;
            this.textDescriptionsTimeshifting.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // textDescriptionsPlayback
            // 
            this.textDescriptionsPlayback.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textDescriptionsPlayback.BackColor = System.Drawing.Color.Transparent;
            this.textDescriptionsPlayback.ControlID = null;
            this.textDescriptionsPlayback.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textDescriptionsPlayback.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.textDescriptionsPlayback.Location = new System.Drawing.Point(16, 14);
            this.textDescriptionsPlayback.Name = "textDescriptionsPlayback";
            this.textDescriptionsPlayback.Size = new System.Drawing.Size(550, 18);
            this.textDescriptionsPlayback.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textDescriptionsPlayback.TabIndex = 0;
            this.textDescriptionsPlayback.Text = "Video and audio playback settings";
            this.textDescriptionsPlayback.TextTransparency = 1D;
            this.textDescriptionsPlayback.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // textDescriptionsGeneral
            // 
            this.textDescriptionsGeneral.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textDescriptionsGeneral.BackColor = System.Drawing.Color.Transparent;
            this.textDescriptionsGeneral.ControlID = null;
            this.textDescriptionsGeneral.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textDescriptionsGeneral.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.textDescriptionsGeneral.Location = new System.Drawing.Point(16, 14);
            this.textDescriptionsGeneral.Name = "textDescriptionsGeneral";
            this.textDescriptionsGeneral.Size = new System.Drawing.Size(550, 18);
            this.textDescriptionsGeneral.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textDescriptionsGeneral.TabIndex = 0;
            this.textDescriptionsGeneral.Text = "Miscellaneous user settings";
            this.textDescriptionsGeneral.TextTransparency = 1D;
            this.textDescriptionsGeneral.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // textDescriptionsVideo
            // 
            this.textDescriptionsVideo.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textDescriptionsVideo.BackColor = System.Drawing.Color.Transparent;
            this.textDescriptionsVideo.ControlID = null;
            this.textDescriptionsVideo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textDescriptionsVideo.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.textDescriptionsVideo.Location = new System.Drawing.Point(16, 14);
            this.textDescriptionsVideo.Name = "textDescriptionsVideo";
            this.textDescriptionsVideo.Size = new System.Drawing.Size(550, 18);
            this.textDescriptionsVideo.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textDescriptionsVideo.TabIndex = 0;
            this.textDescriptionsVideo.Text = "Video settings";
            this.textDescriptionsVideo.TextTransparency = 1D;
            this.textDescriptionsVideo.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // DescriptionsPanel
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(202)))), ((int)(((byte)(204)))));
            this.Controls.Add(this.panelDescriptionsGeneral);
            this.Controls.Add(this.panelDescriptionsPlayback);
            this.Controls.Add(this.panelDescriptionsTimeshifting);
            this.Controls.Add(this.panelDescriptionsCapture);
            this.Controls.Add(this.panelDescriptionsAudio);
            this.Controls.Add(this.panelDescriptionsVideo);
            this.Controls.Add(this.panelDescriptionsDisplay);
            this.Controls.Add(this.panelDescriptionsChannels);
            this.Controls.Add(this.panelChannels);
            this.Name = "DescriptionsPanel";
            this.Size = new System.Drawing.Size(595, 480);
            this.panelChannels.ResumeLayout(false);
            this.panelDescriptionsChannels.ResumeLayout(false);
            this.panelDescriptionsDisplay.ResumeLayout(false);
            this.panelDescriptionsVideo.ResumeLayout(false);
            this.panelDescriptionsAudio.ResumeLayout(false);
            this.panelDescriptionsCapture.ResumeLayout(false);
            this.panelDescriptionsTimeshifting.ResumeLayout(false);
            this.panelDescriptionsPlayback.ResumeLayout(false);
            this.panelDescriptionsGeneral.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}

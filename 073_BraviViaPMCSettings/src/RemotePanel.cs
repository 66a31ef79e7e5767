/*
 * A settings panel for choosing a remote control type. The choice is stored as an integer under
 * "General.RemoteVersion" and mirrored into the default section of a profiles.ini file.
 * OnActivated reads the stored value (1 if absent), lays out the controls, updates the ini file
 * and sets the radio buttons. Clicking a picture stores a value, updates the ini file and sets the
 * radio states. Clicking a radio button only stores the value and updates the ini file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BraviVia.PMC.Settings.Base;
using BraviVia.PMC.Settings.Base.Controls;
using BraviVia.PMC.PMCSettingsManager;
using Elreno.Spezi.Controls;
using Global = BraviVia.PMC.Settings.Global;


namespace BraviVia.PMC.Settings
{
	public class RemotePanel : SettingsPanel
	{
		PageHeaderControl panelChannels;
		GalrozaTextControl remoteHeaderLabel;
		GalrozaTextControl remoteHeaderDescription;
		System.Windows.Forms.PictureBox pictureBox1;
		System.Windows.Forms.PictureBox pictureBox2;
		System.Windows.Forms.PictureBox pictureBox3;
		System.Windows.Forms.PictureBox pictureBox4;
		private GalrozaRadioButton galrozaRadioButtonRC6;
		private GalrozaRadioButton galrozaRadioMiro;
		private GalrozaRadioButton galrozaRadioDeltron;
		private GalrozaRadioButton galrozaRadioRC5;
		private GalrozaRadioButton galrozaRadioNoRemote;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Number of remote pictures placed side by side by RemoteForm_Layout; it is used as a
		/// divisor after subtracting one, so it must be at least 2.
		/// </summary>
		int iRemote = 3;

		public RemotePanel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            Global.LM.SetControlText(this);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RemotePanel));
			this.panelChannels = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
			this.remoteHeaderLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.remoteHeaderDescription = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.pictureBox4 = new System.Windows.Forms.PictureBox();
			this.galrozaRadioButtonRC6 = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.galrozaRadioMiro = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.galrozaRadioDeltron = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.galrozaRadioRC5 = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.galrozaRadioNoRemote = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.SuspendLayout();
			// 
			// panelChannels
			// 
			this.panelChannels.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.panelChannels.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelChannels.BackgroundImage")));
			this.panelChannels.Location = new System.Drawing.Point(0, 0);
			this.panelChannels.Name = "panelChannels";
			this.panelChannels.Size = new System.Drawing.Size(616, 68);
			this.panelChannels.TabIndex = 7;
			// 
			// remoteHeaderLabel
			// 
			this.remoteHeaderLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.remoteHeaderLabel.BackColor = System.Drawing.Color.Transparent;
			this.remoteHeaderLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.remoteHeaderLabel.ControlID = null;
			this.remoteHeaderLabel.DoubleBuffer = true;
			this.remoteHeaderLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.remoteHeaderLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.remoteHeaderLabel.Location = new System.Drawing.Point(77, 13);
			this.remoteHeaderLabel.MaxVisibleLines = 1;
			this.remoteHeaderLabel.Name = "remoteHeaderLabel";
			this.remoteHeaderLabel.Offset = new System.Drawing.Point(0, 0);
			this.remoteHeaderLabel.Selectable = false;
			this.remoteHeaderLabel.Size = new System.Drawing.Size(547, 24);
			this.remoteHeaderLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.remoteHeaderLabel.TabIndex = 0;
			this.remoteHeaderLabel.Text = "Remote control";
			this.remoteHeaderLabel.TextTransparency = 1;
			this.remoteHeaderLabel.ToolTip = "";
			this.remoteHeaderLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// remoteHeaderDescription
			// 
			this.remoteHeaderDescription.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.remoteHeaderDescription.BackColor = System.Drawing.Color.Transparent;
			this.remoteHeaderDescription.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.remoteHeaderDescription.ControlID = null;
			this.remoteHeaderDescription.DoubleBuffer = true;
			this.remoteHeaderDescription.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.remoteHeaderDescription.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.remoteHeaderDescription.Location = new System.Drawing.Point(77, 40);
			this.remoteHeaderDescription.MaxVisibleLines = 1;
			this.remoteHeaderDescription.Name = "remoteHeaderDescription";
			this.remoteHeaderDescription.Offset = new System.Drawing.Point(0, 0);
			this.remoteHeaderDescription.Selectable = false;
			this.remoteHeaderDescription.Size = new System.Drawing.Size(547, 24);
			this.remoteHeaderDescription.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.remoteHeaderDescription.TabIndex = 1;
			this.remoteHeaderDescription.Text = "Select a remote control to be used with Contoso Media Hub";
			this.remoteHeaderDescription.TextTransparency = 1;
			this.remoteHeaderDescription.ToolTip = "";
			this.remoteHeaderDescription.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 88);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(150, 300);
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// pictureBox2
			// 
			this.pictureBox2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox2.BackgroundImage")));
			this.pictureBox2.Location = new System.Drawing.Point(160, 88);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(150, 300);
			this.pictureBox2.TabIndex = 3;
			this.pictureBox2.TabStop = false;
			this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
			// 
			// pictureBox3
			// 
			this.pictureBox3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox3.BackgroundImage")));
			this.pictureBox3.Location = new System.Drawing.Point(312, 88);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(150, 300);
			this.pictureBox3.TabIndex = 10;
			this.pictureBox3.TabStop = false;
			this.pictureBox3.Click += new System.EventHandler(this.pictureBox3_Click);
			// 
			// pictureBox4
			// 
			this.pictureBox4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox4.BackgroundImage")));
			this.pictureBox4.Location = new System.Drawing.Point(464, 88);
			this.pictureBox4.Name = "pictureBox4";
			this.pictureBox4.Size = new System.Drawing.Size(150, 300);
			this.pictureBox4.TabIndex = 11;
			this.pictureBox4.TabStop = false;
			this.pictureBox4.Click += new System.EventHandler(this.pictureBox4_Click);
			// 
			// galrozaRadioButtonRC6
			// 
			this.galrozaRadioButtonRC6.BackColor = System.Drawing.Color.Transparent;
			this.galrozaRadioButtonRC6.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaRadioButtonRC6.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaRadioButtonRC6.Checked = true;
			this.galrozaRadioButtonRC6.ClickSound = "";
			this.galrozaRadioButtonRC6.ControlID = null;
			this.galrozaRadioButtonRC6.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.galrozaRadioButtonRC6.DoubleBuffer = false;
			this.galrozaRadioButtonRC6.GotFocusSound = "";
			this.galrozaRadioButtonRC6.ImageChecked = ((System.Drawing.Image)(resources.GetObject("galrozaRadioButtonRC6.ImageChecked")));
			this.galrozaRadioButtonRC6.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaRadioButtonRC6.ImageCheckedDisabled")));
			this.galrozaRadioButtonRC6.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("galrozaRadioButtonRC6.ImageCheckedDown")));
			this.galrozaRadioButtonRC6.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaRadioButtonRC6.ImageCheckedMouseOver")));
			this.galrozaRadioButtonRC6.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaRadioButtonRC6.ImageDisabled")));
			this.galrozaRadioButtonRC6.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaRadioButtonRC6.ImageDown")));
			this.galrozaRadioButtonRC6.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaRadioButtonRC6.ImageMouseOver")));
			this.galrozaRadioButtonRC6.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaRadioButtonRC6.ImageNormal")));
			this.galrozaRadioButtonRC6.Location = new System.Drawing.Point(72, 408);
			this.galrozaRadioButtonRC6.LostFocusSound = "";
			this.galrozaRadioButtonRC6.Name = "galrozaRadioButtonRC6";
			this.galrozaRadioButtonRC6.Offset = new System.Drawing.Point(25, 5);
			this.galrozaRadioButtonRC6.OffsetDown = new System.Drawing.Point(1, 1);
			this.galrozaRadioButtonRC6.OffsetDownChecked = new System.Drawing.Point(1, 1);
			this.galrozaRadioButtonRC6.Selectable = true;
			this.galrozaRadioButtonRC6.Size = new System.Drawing.Size(24, 27);
			this.galrozaRadioButtonRC6.TabIndex = 12;
			this.galrozaRadioButtonRC6.Text = "galrozaRadioNoRemote";
			this.galrozaRadioButtonRC6.ToolTip = "";
			this.galrozaRadioButtonRC6.Click += new System.EventHandler(this.galrozaRadioButtonRC6_Click);
			// 
			// galrozaRadioMiro
			// 
			this.galrozaRadioMiro.BackColor = System.Drawing.Color.Transparent;
			this.galrozaRadioMiro.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaRadioMiro.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaRadioMiro.Checked = true;
			this.galrozaRadioMiro.ClickSound = "";
			this.galrozaRadioMiro.ControlID = null;
			this.galrozaRadioMiro.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.galrozaRadioMiro.DoubleBuffer = false;
			this.galrozaRadioMiro.GotFocusSound = "";
			this.galrozaRadioMiro.ImageChecked = ((System.Drawing.Image)(resources.GetObject("galrozaRadioMiro.ImageChecked")));
			this.galrozaRadioMiro.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaRadioMiro.ImageCheckedDisabled")));
			this.galrozaRadioMiro.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("galrozaRadioMiro.ImageCheckedDown")));
			this.galrozaRadioMiro.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaRadioMiro.ImageCheckedMouseOver")));
			this.galrozaRadioMiro.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaRadioMiro.ImageDisabled")));
			this.galrozaRadioMiro.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaRadioMiro.ImageDown")));
			this.galrozaRadioMiro.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaRadioMiro.ImageMouseOver")));
			this.galrozaRadioMiro.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaRadioMiro.ImageNormal")));
			this.galrozaRadioMiro.Location = new System.Drawing.Point(224, 408);
			this.galrozaRadioMiro.LostFocusSound = "";
			this.galrozaRadioMiro.Name = "galrozaRadioMiro";
			this.galrozaRadioMiro.Offset = new System.Drawing.Point(25, 5);
			this.galrozaRadioMiro.OffsetDown = new System.Drawing.Point(1, 1);
			this.galrozaRadioMiro.OffsetDownChecked = new System.Drawing.Point(1, 1);
			this.galrozaRadioMiro.Selectable = true;
			this.galrozaRadioMiro.Size = new System.Drawing.Size(24, 27);
			this.galrozaRadioMiro.TabIndex = 13;
			this.galrozaRadioMiro.Text = "galrozaRadioNoRemote";
			this.galrozaRadioMiro.ToolTip = "";
			this.galrozaRadioMiro.Click += new System.EventHandler(this.galrozaRadioMiro_Click);
			// 
			// galrozaRadioDeltron
			// 
			this.galrozaRadioDeltron.BackColor = System.Drawing.Color.Transparent;
			this.galrozaRadioDeltron.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaRadioDeltron.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaRadioDeltron.Checked = true;
			this.galrozaRadioDeltron.ClickSound = "";
			this.galrozaRadioDeltron.ControlID = null;
			this.galrozaRadioDeltron.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.galrozaRadioDeltron.DoubleBuffer = false;
			this.galrozaRadioDeltron.GotFocusSound = "";
			this.galrozaRadioDeltron.ImageChecked = ((System.Drawing.Image)(resources.GetObject("galrozaRadioDeltron.ImageChecked")));
			this.galrozaRadioDeltron.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaRadioDeltron.ImageCheckedDisabled")));
			this.galrozaRadioDeltron.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("galrozaRadioDeltron.ImageCheckedDown")));
			this.galrozaRadioDeltron.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaRadioDeltron.ImageCheckedMouseOver")));
			this.galrozaRadioDeltron.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaRadioDeltron.ImageDisabled")));
			this.galrozaRadioDeltron.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaRadioDeltron.ImageDown")));
			this.galrozaRadioDeltron.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaRadioDeltron.ImageMouseOver")));
			this.galrozaRadioDeltron.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaRadioDeltron.ImageNormal")));
			this.galrozaRadioDeltron.Location = new System.Drawing.Point(376, 408);
			this.galrozaRadioDeltron.LostFocusSound = "";
			this.galrozaRadioDeltron.Name = "galrozaRadioDeltron";
			this.galrozaRadioDeltron.Offset = new System.Drawing.Point(25, 5);
			this.galrozaRadioDeltron.OffsetDown = new System.Drawing.Point(1, 1);
			this.galrozaRadioDeltron.OffsetDownChecked = new System.Drawing.Point(1, 1);
			this.galrozaRadioDeltron.Selectable = true;
			this.galrozaRadioDeltron.Size = new System.Drawing.Size(24, 27);
			this.galrozaRadioDeltron.TabIndex = 14;
			this.galrozaRadioDeltron.Text = "galrozaRadioNoRemote";
			this.galrozaRadioDeltron.ToolTip = "";
			this.galrozaRadioDeltron.Click += new System.EventHandler(this.galrozaRadioDeltron_Click);
			// 
			// galrozaRadioRC5
			// 
			this.galrozaRadioRC5.BackColor = System.Drawing.Color.Transparent;
			this.galrozaRadioRC5.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaRadioRC5.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaRadioRC5.Checked = true;
			this.galrozaRadioRC5.ClickSound = "";
			this.galrozaRadioRC5.ControlID = null;
			this.galrozaRadioRC5.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.galrozaRadioRC5.DoubleBuffer = false;
			this.galrozaRadioRC5.GotFocusSound = "";
			this.galrozaRadioRC5.ImageChecked = ((System.Drawing.Image)(resources.GetObject("galrozaRadioRC5.ImageChecked")));
			this.galrozaRadioRC5.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaRadioRC5.ImageCheckedDisabled")));
			this.galrozaRadioRC5.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("galrozaRadioRC5.ImageCheckedDown")));
			this.galrozaRadioRC5.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaRadioRC5.ImageCheckedMouseOver")));
			this.galrozaRadioRC5.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaRadioRC5.ImageDisabled")));
			this.galrozaRadioRC5.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaRadioRC5.ImageDown")));
			this.galrozaRadioRC5.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaRadioRC5.ImageMouseOver")));
			this.galrozaRadioRC5.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaRadioRC5.ImageNormal")));
			this.galrozaRadioRC5.Location = new System.Drawing.Point(528, 408);
			this.galrozaRadioRC5.LostFocusSound = "";
			this.galrozaRadioRC5.Name = "galrozaRadioRC5";
			this.galrozaRadioRC5.Offset = new System.Drawing.Point(25, 5);
			this.galrozaRadioRC5.OffsetDown = new System.Drawing.Point(1, 1);
			this.galrozaRadioRC5.OffsetDownChecked = new System.Drawing.Point(1, 1);
			this.galrozaRadioRC5.Selectable = true;
			this.galrozaRadioRC5.Size = new System.Drawing.Size(24, 27);
			this.galrozaRadioRC5.TabIndex = 15;
			this.galrozaRadioRC5.Text = "galrozaRadioNoRemote";
			this.galrozaRadioRC5.ToolTip = "";
			this.galrozaRadioRC5.Click += new System.EventHandler(this.galrozaRadioRC5_Click);
			// 
			// galrozaRadioNoRemote
			// 
			this.galrozaRadioNoRemote.BackColor = System.Drawing.Color.Transparent;
			this.galrozaRadioNoRemote.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaRadioNoRemote.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaRadioNoRemote.Checked = true;
			this.galrozaRadioNoRemote.ClickSound = "";
			this.galrozaRadioNoRemote.ControlID = null;
			this.galrozaRadioNoRemote.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.galrozaRadioNoRemote.DoubleBuffer = false;
			this.galrozaRadioNoRemote.GotFocusSound = "";
			this.galrozaRadioNoRemote.ImageChecked = ((System.Drawing.Image)(resources.GetObject("galrozaRadioNoRemote.ImageChecked")));
			this.galrozaRadioNoRemote.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaRadioNoRemote.ImageCheckedDisabled")));
			this.galrozaRadioNoRemote.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("galrozaRadioNoRemote.ImageCheckedDown")));
			this.galrozaRadioNoRemote.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaRadioNoRemote.ImageCheckedMouseOver")));
			this.galrozaRadioNoRemote.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaRadioNoRemote.ImageDisabled")));
			this.galrozaRadioNoRemote.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaRadioNoRemote.ImageDown")));
			this.galrozaRadioNoRemote.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaRadioNoRemote.ImageMouseOver")));
			this.galrozaRadioNoRemote.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaRadioNoRemote.ImageNormal")));
			this.galrozaRadioNoRemote.Location = new System.Drawing.Point(72, 440);
			this.galrozaRadioNoRemote.LostFocusSound = "";
			this.galrozaRadioNoRemote.Name = "galrozaRadioNoRemote";
			this.galrozaRadioNoRemote.Offset = new System.Drawing.Point(25, 5);
			this.galrozaRadioNoRemote.OffsetDown = new System.Drawing.Point(1, 1);
			this.galrozaRadioNoRemote.OffsetDownChecked = new System.Drawing.Point(1, 1);
			this.galrozaRadioNoRemote.Selectable = true;
			this.galrozaRadioNoRemote.Size = new System.Drawing.Size(200, 27);
			this.galrozaRadioNoRemote.TabIndex = 16;
			this.galrozaRadioNoRemote.Text = "galrozaRadioNoRemote";
			this.galrozaRadioNoRemote.ToolTip = "";
			this.galrozaRadioNoRemote.Click += new System.EventHandler(this.galrozaRadioNoRemote_Click);
			// 
			// RemotePanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.galrozaRadioNoRemote);
			this.Controls.Add(this.galrozaRadioRC5);
			this.Controls.Add(this.galrozaRadioDeltron);
			this.Controls.Add(this.galrozaRadioMiro);
			this.Controls.Add(this.galrozaRadioButtonRC6);
			this.Controls.Add(this.pictureBox4);
			this.Controls.Add(this.pictureBox3);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.panelChannels);
			this.Font = new System.Drawing.Font("Arial", 9.75F);
			this.Name = "RemotePanel";
			this.Size = new System.Drawing.Size(640, 480);
			this.Load += new System.EventHandler(this.RemotePanel_Load);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.RemoteForm_Layout);
			this.ResumeLayout(false);

		}
		#endregion

		private void RemoteForm_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			panelChannels.Location = new Point(0,0);
			panelChannels.Size = new Size(ClientSize.Width,panelChannels.Height);
			
			int	border = 12;
			// With a 640-pixel client width: x = (640 - 24 - 150) / 2 = 233, so the pictures start
			// at 12, 245 and 478.
			int	x = (ClientSize.Width - 2 * border - pictureBox1.Size.Width) / (iRemote - 1); // distance between center of pics
			int	sel_x = (ClientSize.Width - galrozaRadioButtonRC6.Size.Width) / iRemote ;				// distance between center of button
			// (150 - 24) / 2 = 63, which centres each 24-pixel radio button under its 150-pixel
			// picture.
			int offset_x = (pictureBox1.Size.Width - galrozaRadioButtonRC6.Size.Width) / 2;	// offset between buttons and pictures

	
			pictureBox1.Location = new Point(border, ( ClientSize.Height - pictureBox1.Size.Height ) / 2);
			pictureBox2.Location = new Point(border + x, ( ClientSize.Height - pictureBox2.Size.Height ) / 2);

			// Sits 40 pixels above the bottom edge; for a height of 480 that is 480 - 27 - 40 =
			// 413, and the no-remote button goes 40 lower at 453.
			galrozaRadioButtonRC6.Location = new Point(pictureBox1.Location.X + offset_x, ClientSize.Height - galrozaRadioButtonRC6.Size.Height - 40);
			galrozaRadioNoRemote.Location = new Point(galrozaRadioButtonRC6.Location.X, galrozaRadioButtonRC6.Location.Y + 40 );

			galrozaRadioMiro.Location = new Point(pictureBox2.Location.X + offset_x, ClientSize.Height - galrozaRadioMiro.Size.Height - 40);
			
			// The third and fourth pictures and their buttons are shown and placed only when
			// iRemote exceeds 2 or 3 respectively; otherwise they are hidden.
			if ( iRemote > 2 )
			{
				// show deltron
				pictureBox3.Visible = true;
				galrozaRadioDeltron.Visible = true;

				pictureBox3.Location = new Point(border + 2*x, ( ClientSize.Height - pictureBox3.Size.Height ) / 2);
				galrozaRadioDeltron.Location = new Point(pictureBox3.Location.X + offset_x, ClientSize.Height - galrozaRadioDeltron.Size.Height - 40);
			}
			else
			{
				// hide deltron
				galrozaRadioDeltron.Visible = false;
				pictureBox3.Visible	=	false;
			}
			if ( iRemote > 3 )
			{
				// show RC5
				pictureBox4.Visible	=	true;
				galrozaRadioRC5.Visible = true;

				pictureBox4.Location = new Point(border + 3*x, ( ClientSize.Height - pictureBox4.Size.Height ) / 2);
				galrozaRadioRC5.Location = new Point(pictureBox4.Location.X + offset_x, ClientSize.Height - galrozaRadioRC5.Size.Height - 40);
			}
			else
			{
				// hide RC5
				pictureBox4.Visible	=	false;
				galrozaRadioRC5.Visible = false;
			}
		}

		public override void OnActivated()
		{
			base.OnActivated ();

			Translate();
			Cursor.Current = Cursors.WaitCursor;
			Global.Initialize();

			int remVal = Global.SM.GetPropertyAsInt("General.RemoteVersion", 1);
			// The layout handler ignores its arguments, so passing nulls just repositions the
			// controls for the current size before the state is applied.
			RemoteForm_Layout(null,null);
			UpdateIniSection(remVal);
			UpdateRadioButtons(remVal);
		}

		private void UpdateRadioButtons(int remValue)
		{
			// For values -1, 0, 1, 2 or 3 exactly one button ends up checked; any other value
			// leaves all five unchecked.
			galrozaRadioButtonRC6.Checked = ( remValue == 1 ) ? true : false;
			galrozaRadioMiro.Checked = ( remValue == 0 ) ? true : false;
			galrozaRadioDeltron.Checked = ( remValue == 2 ) ? true : false;
			galrozaRadioRC5.Checked = ( remValue == 3 ) ? true : false;
			galrozaRadioNoRemote.Checked = ( remValue == -1 ) ? true : false;
		}


		private void Translate()
		{
			panelChannels.Translate("Remote.");
		}

		private void RemotePanel_Load ( object sender, EventArgs e)
		{
			
		}

		private void UpdateIniSection(int remoteType)
		{
			// The shared root key is switched temporarily to read SharedPath and then restored,
			// both on success and in the catch block, so later registry reads see the previous
			// root.
			string	prevKeyName = RegistryAccess.PcleRootKeyName;
			try
			{
				RegistryAccess.PcleRootKeyName = @"Software\Contoso Labs";
				string line = RegistryAccess.GetLocalMachineKey("SharedPath");
				RegistryAccess.PcleRootKeyName = prevKeyName;
				line += @"\Programs\Remote\profiles.ini";
				
				RemoteINIEdit ini = new RemoteINIEdit(line);

				string newProt = "galroza_rc6";
				string newKeymap = "galroza_rc6";

				string curProt = ini.GetIniValue("default","protocol");
				string curKeyMap = ini.GetIniValue("default","keymap");

				// 0, 1, 2 and 3 each select a protocol/keymap pair; any other value, such as -1,
				// keeps the rc6 pair set above.
				switch(remoteType)
				{
					case   0: newProt = "galroza_rcm"; newKeymap = "galroza_rcm"; break;
					case   1: newProt = "galroza_rc6"; newKeymap = "galroza_rc6"; break;
					case   2: newProt = "galroza_rc5"; newKeymap = "t003_rc5"; break;
					case   3: newProt = "galroza_rc5"; newKeymap = "galroza_rc5"; break;
					default: break;
				}

				// The running remote process is stopped and the file rewritten only when either
				// entry differs, so picking the already-configured remote does nothing.
				if(curProt != newProt || curKeyMap != newKeymap)
				{
					Global.KillRunningRemoterm();
					ini.WriteIniValue("default","protocol",newProt);
					ini.WriteIniValue("default","keymap",newKeymap);
				}
			}
			catch
			{
				RegistryAccess.PcleRootKeyName = prevKeyName;
				Console.WriteLine("failed to find profiles.ini");
			}
		}

		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
			// Picture clicks store the value, rewrite the ini file and also refresh all radio
			// states, since a picture is not itself a radio button.
			Global.SM.SetProperty("General.RemoteVersion","1");
			UpdateIniSection(1);
			UpdateRadioButtons(1);
		}

		private void pictureBox2_Click(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty("General.RemoteVersion","0");
			UpdateIniSection(0);
			UpdateRadioButtons(0);
		}

		private void pictureBox3_Click(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty("General.RemoteVersion","2");
			UpdateIniSection(2);
			UpdateRadioButtons(2);
		}

		private void pictureBox4_Click(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty("General.RemoteVersion","3");
			UpdateIniSection(3);
			UpdateRadioButtons(3);
		}

		
		private void galrozaRadioButtonRC6_Click(object sender, System.EventArgs e)
		{
			// Radio clicks store the value and update the ini file but do not call
			// UpdateRadioButtons.
			Global.SM.SetProperty ( "General.RemoteVersion", "1" );
			UpdateIniSection(1);
		}

		private void galrozaRadioMiro_Click(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty ( "General.RemoteVersion", "0" );
			UpdateIniSection(0);
		}

		private void galrozaRadioDeltron_Click(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty ( "General.RemoteVersion", "2" );
			UpdateIniSection(2);
		}

		private void galrozaRadioRC5_Click(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty ( "General.RemoteVersion", "3" );
			UpdateIniSection(3);
		}

		private void galrozaRadioNoRemote_Click(object sender, System.EventArgs e)
		{
			// -1 is read back by UpdateRadioButtons as the no-remote choice; this handler does not
			// touch the ini file.
			Global.SM.SetProperty ( "General.RemoteVersion", "-1" );
		}
	}
}

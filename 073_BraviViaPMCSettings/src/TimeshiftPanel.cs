/*
 * Shows the timeshift settings in a panel, reloading them from Global.SM every time the panel
 * becomes visible, and writes each control's change straight back to Global.SM. Maximum file size
 * and maximum duration are linked through a bitrate derived from the recording quality, so editing
 * either one recomputes the other. The field m_bInChangeEvent keeps those two linked handlers from
 * triggering each other endlessly.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Elreno.Spezi.Controls;


using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.Settings;

namespace BraviVia.PMC.Settings
{
	/// <summary>
	/// Summary description for TimeshiftPanel.
	/// </summary>
	public class TimeshiftPanel : SettingsPanel
	{
		private GalrozaPanel panelTimeshift;
		private GalrozaTextControl textTimeshiftLabel;
		private GalrozaTextControl textTimeshiftDescription;

		private GalrozaPanel panelTimeshifting;
		private GalrozaCheckBox checkEnableTimeshifting;
		private GalrozaPanel panelSkipButtons;
		private NumericUpDown numericSkipForward;
		private NumericUpDown numericSkipBack;
		private GalrozaTextControl textSkipForward;
		private GalrozaTextControl textSkipBack;
		private GalrozaPanel panelTimeshiftFiles;
		private NumericUpDown numericMaxDuration;
		private NumericUpDown numericMaxFileSize;
		private GalrozaButton buttonTimeshiftFilePathBrowse;
		private BraviVia.BaseControls.GalrozaTextBox textboxTimeshiftFilePath;
		private GalrozaTextControl textTimeshiftFilePath;
		private GalrozaTextControl textMaxDuration;
		private GalrozaTextControl textMaxFileSize;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Set while one of the linked size/duration handlers runs; the other handler sees it and
		/// returns, so its programmatic value assignment does not echo back.
		/// </summary>
		private bool m_bInChangeEvent=false;

		public TimeshiftPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.Visible=false;		// hide panel until controls are arranged
			
			Global.LM.SetControlText	( this															);
			this.panelTimeshifting.GroupBoxCaption		= Global.LM.GetString ( "panelTimeshifting.GroupBoxCaption"		);
			this.panelSkipButtons.GroupBoxCaption		= Global.LM.GetString ( "panelSkipButtons.GroupBoxCaption"		);
			this.panelTimeshiftFiles.GroupBoxCaption	= Global.LM.GetString ( "panelTimeshiftFiles.GroupBoxCaption"	);

		}

		/// <summary>
		/// Setting the control values here fires their ValueChanged handlers, which write the same
		/// values back to Global.SM.
		/// </summary>
		private void ReloadControls()
		{
			checkEnableTimeshifting.Checked = false;
			try
			{
				checkEnableTimeshifting.Checked = Convert.ToBoolean(Global.SM.GetProperty("Timeshift.Enable"));
			}
			catch
			{
			}
			// A missing, non-numeric or out-of-range value makes the assignment throw, because the
			// control's Minimum is 300. The catch then uses 1024, so a stored 200 becomes 1024,
			// not 300.
			try
			{
				numericMaxFileSize.Value = Convert.ToInt32(Global.SM.GetProperty("Timeshift.MaxFilesize"));
				if (numericMaxFileSize.Value<300)
				{
					numericMaxFileSize.Value=300;
				}
			}
			catch
			{
				numericMaxFileSize.Value = 1024;
			}
			// Called directly so the duration is recomputed even if the size value did not change.
			numericMaxFileSize_ValueChanged(this,null);

			try
			{
				numericSkipBack.Value = Convert.ToInt32(Global.SM.GetProperty("Timeshift.SeekOffsetBack"));
			}
			catch
			{
				numericSkipBack.Value = 10;
			}
			try
			{
				numericSkipForward.Value = Convert.ToInt32(Global.SM.GetProperty("Timeshift.SeekOffsetForward"));
			}
			catch
			{
				numericSkipForward.Value = 30;
			}
			textboxTimeshiftFilePath.Text = Global.SM.GetProperty("Timeshift.Path");

		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TimeshiftPanel));
			this.panelTimeshift				= new Elreno.Spezi.Controls.GalrozaPanel();
			this.textTimeshiftLabel			= new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textTimeshiftDescription	= new Elreno.Spezi.Controls.GalrozaTextControl();
			this.panelTimeshifting			= new Elreno.Spezi.Controls.GalrozaPanel();
			this.checkEnableTimeshifting	= new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.panelSkipButtons			= new Elreno.Spezi.Controls.GalrozaPanel();
			this.numericSkipForward			= new System.Windows.Forms.NumericUpDown();
			this.numericSkipBack			= new System.Windows.Forms.NumericUpDown();
			this.textSkipForward			= new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textSkipBack				= new Elreno.Spezi.Controls.GalrozaTextControl();
			this.panelTimeshiftFiles		= new Elreno.Spezi.Controls.GalrozaPanel();
			this.numericMaxDuration			= new System.Windows.Forms.NumericUpDown();
			this.numericMaxFileSize			= new System.Windows.Forms.NumericUpDown();
			this.buttonTimeshiftFilePathBrowse = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.textboxTimeshiftFilePath	= new BraviVia.BaseControls.GalrozaTextBox();
			this.textTimeshiftFilePath		= new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textMaxDuration			= new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textMaxFileSize			= new Elreno.Spezi.Controls.GalrozaTextControl();
			this.panelTimeshift.SuspendLayout();
			this.panelTimeshifting.SuspendLayout();
			this.panelSkipButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericSkipForward)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericSkipBack)).BeginInit();
			this.panelTimeshiftFiles.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericMaxDuration)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericMaxFileSize)).BeginInit();
			this.SuspendLayout();
			// 
			// panelTimeshift
			// 
			this.panelTimeshift.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelTimeshift.BackgroundImage")));
			this.panelTimeshift.ControlID = "";
			this.panelTimeshift.Controls.Add(this.textTimeshiftLabel);
			this.panelTimeshift.Controls.Add(this.textTimeshiftDescription);
			this.panelTimeshift.GroupBoxCaption = "";
			this.panelTimeshift.Location = new System.Drawing.Point(0, 0);
			this.panelTimeshift.Name = "panelTimeshift";
			this.panelTimeshift.OutlineColor = System.Drawing.Color.Black;
			this.panelTimeshift.OutlineWidth = 1F;
			this.panelTimeshift.RescaleMode = false;
			this.panelTimeshift.Size = new System.Drawing.Size(591, 66);
			this.panelTimeshift.TabIndex = 0;
			this.panelTimeshift.Transparency = 1;
			// 
			// textTimeshiftLabel
			// 
			this.textTimeshiftLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textTimeshiftLabel.BackColor = System.Drawing.Color.Transparent;
			this.textTimeshiftLabel.ControlID = null;
			this.textTimeshiftLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textTimeshiftLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textTimeshiftLabel.Location = new System.Drawing.Point(72, 8);
			this.textTimeshiftLabel.Name = "textTimeshiftLabel";
			this.textTimeshiftLabel.Size = new System.Drawing.Size(496, 19);
			this.textTimeshiftLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textTimeshiftLabel.TabIndex = 0;
			this.textTimeshiftLabel.Text = "Timeshift";
			this.textTimeshiftLabel.TextTransparency = 1F;
			this.textTimeshiftLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textTimeshiftDescription
			// 
			this.textTimeshiftDescription.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textTimeshiftDescription.BackColor = System.Drawing.Color.Transparent;
			this.textTimeshiftDescription.ControlID = null;
			this.textTimeshiftDescription.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textTimeshiftDescription.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textTimeshiftDescription.Location = new System.Drawing.Point(72, 24);
			this.textTimeshiftDescription.Name = "textTimeshiftDescription";
			this.textTimeshiftDescription.Size = new System.Drawing.Size(512, 32);
			this.textTimeshiftDescription.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textTimeshiftDescription.TabIndex = 1;
			this.textTimeshiftDescription.TabStop = false;
			this.textTimeshiftDescription.Text = "Set the defaults for timeshifting and for the remote control buttons";
			this.textTimeshiftDescription.TextTransparency = 1F;
			this.textTimeshiftDescription.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// panelTimeshifting
			// 
			this.panelTimeshifting.ControlID = "";
			this.panelTimeshifting.Controls.Add(this.checkEnableTimeshifting);
			this.panelTimeshifting.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelTimeshifting.GroupBoxCaption = "Timeshifting";
			this.panelTimeshifting.HasOutline = true;
			this.panelTimeshifting.Location = new System.Drawing.Point(16, 72);
			this.panelTimeshifting.Name = "panelTimeshifting";
			this.panelTimeshifting.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelTimeshifting.OutlineWidth = 1F;
			this.panelTimeshifting.RescaleMode = false;
			this.panelTimeshifting.Size = new System.Drawing.Size(272, 152);
			this.panelTimeshifting.TabIndex = 1;
			this.panelTimeshifting.Text = "Timeshifting";
			this.panelTimeshifting.Transparency = 1F;
			// 
			// checkEnableTimeshifting
			// 
			this.checkEnableTimeshifting.BackColor = System.Drawing.Color.Transparent;
			this.checkEnableTimeshifting.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.checkEnableTimeshifting.Checked = false;
			this.checkEnableTimeshifting.ControlID = null;
			this.checkEnableTimeshifting.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.checkEnableTimeshifting.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkEnableTimeshifting.ImageChecked")));
			this.checkEnableTimeshifting.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkEnableTimeshifting.ImageCheckedDisabled")));
			this.checkEnableTimeshifting.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkEnableTimeshifting.ImageCheckedDown")));
			this.checkEnableTimeshifting.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkEnableTimeshifting.ImageCheckedMouseOver")));
			this.checkEnableTimeshifting.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkEnableTimeshifting.ImageDisabled")));
			this.checkEnableTimeshifting.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkEnableTimeshifting.ImageDown")));
			this.checkEnableTimeshifting.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkEnableTimeshifting.ImageMouseOver")));
			this.checkEnableTimeshifting.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkEnableTimeshifting.ImageNormal")));
			this.checkEnableTimeshifting.Location = new System.Drawing.Point(20, 64);
			this.checkEnableTimeshifting.Name = "checkEnableTimeshifting";
			this.checkEnableTimeshifting.Offset = new System.Drawing.Point(24, 0);
			this.checkEnableTimeshifting.Size = new System.Drawing.Size(232, 24);
			this.checkEnableTimeshifting.TabIndex = 0;
			this.checkEnableTimeshifting.Text = "Enable &timeshifting";
			this.checkEnableTimeshifting.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkEnableTimeshifting_CheckedChanged);
			// 
			// panelSkipButtons
			// 
			this.panelSkipButtons.ControlID = "";
			this.panelSkipButtons.Controls.Add(this.numericSkipForward);
			this.panelSkipButtons.Controls.Add(this.numericSkipBack);
			this.panelSkipButtons.Controls.Add(this.textSkipForward);
			this.panelSkipButtons.Controls.Add(this.textSkipBack);
			this.panelSkipButtons.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelSkipButtons.GroupBoxCaption = "\"Skip\" buttons on remote control";
			this.panelSkipButtons.HasOutline = true;
			this.panelSkipButtons.Location = new System.Drawing.Point(312, 72);
			this.panelSkipButtons.Name = "panelSkipButtons";
			this.panelSkipButtons.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelSkipButtons.OutlineWidth = 1F;
			this.panelSkipButtons.RescaleMode = false;
			this.panelSkipButtons.Size = new System.Drawing.Size(272, 152);
			this.panelSkipButtons.TabIndex = 2;
			this.panelSkipButtons.Text = "\"Skip\" buttons on remote control";
			this.panelSkipButtons.Transparency = 1F;
			// 
			// numericSkipForward
			// 
			this.numericSkipForward.Location = new System.Drawing.Point(24, 112);
			this.numericSkipForward.Maximum = new System.Decimal(new int[] {
																			   999,
																			   0,
																			   0,
																			   0});
			this.numericSkipForward.Minimum = new System.Decimal(new int[] {
																			   1,
																			   0,
																			   0,
																			   0});
			this.numericSkipForward.Name = "numericSkipForward";
			this.numericSkipForward.Size = new System.Drawing.Size(88, 22);
			this.numericSkipForward.TabIndex = 2;
			this.numericSkipForward.Value = new System.Decimal(new int[] {
																			 1,
																			 0,
																			 0,
																			 0});
			this.numericSkipForward.LostFocus += new System.EventHandler(this.numericSkipForward_ValueChanged);
			this.numericSkipForward.ValueChanged += new System.EventHandler(this.numericSkipForward_ValueChanged);
			// 
			// numericSkipBack
			// 
			this.numericSkipBack.Location = new System.Drawing.Point(24, 48);
			this.numericSkipBack.Maximum = new System.Decimal(new int[] {
																			999,
																			0,
																			0,
																			0});
			this.numericSkipBack.Minimum = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			0});
			this.numericSkipBack.Name = "numericSkipBack";
			this.numericSkipBack.Size = new System.Drawing.Size(88, 22);
			this.numericSkipBack.TabIndex = 1;
			this.numericSkipBack.Value = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			this.numericSkipBack.LostFocus += new System.EventHandler(this.numericSkipBack_ValueChanged);
			this.numericSkipBack.ValueChanged += new System.EventHandler(this.numericSkipBack_ValueChanged);
			// 
			// textSkipForward
			// 
			this.textSkipForward.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textSkipForward.BackColor = System.Drawing.Color.Transparent;
			this.textSkipForward.ControlID = null;
			this.textSkipForward.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textSkipForward.Location = new System.Drawing.Point(24, 88);
			this.textSkipForward.Name = "textSkipForward";
			this.textSkipForward.Size = new System.Drawing.Size(232, 23);
			this.textSkipForward.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textSkipForward.TabIndex = 2;
			this.textSkipForward.TabStop = false;
			this.textSkipForward.Text = "Skip &forward (sec):";
			this.textSkipForward.TextTransparency = 1F;
			this.textSkipForward.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textSkipBack
			// 
			this.textSkipBack.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textSkipBack.BackColor = System.Drawing.Color.Transparent;
			this.textSkipBack.ControlID = null;
			this.textSkipBack.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textSkipBack.Location = new System.Drawing.Point(24, 24);
			this.textSkipBack.Name = "textSkipBack";
			this.textSkipBack.Size = new System.Drawing.Size(232, 23);
			this.textSkipBack.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textSkipBack.TabIndex = 0;
			this.textSkipBack.TabStop = false;
			this.textSkipBack.Text = "Skip &back (sec):";
			this.textSkipBack.TextTransparency = 1F;
			this.textSkipBack.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// panelTimeshiftFiles
			// 
			this.panelTimeshiftFiles.ControlID = "";
			this.panelTimeshiftFiles.Controls.Add(this.numericMaxDuration);
			this.panelTimeshiftFiles.Controls.Add(this.numericMaxFileSize);
			this.panelTimeshiftFiles.Controls.Add(this.buttonTimeshiftFilePathBrowse);
			this.panelTimeshiftFiles.Controls.Add(this.textboxTimeshiftFilePath);
			this.panelTimeshiftFiles.Controls.Add(this.textTimeshiftFilePath);
			this.panelTimeshiftFiles.Controls.Add(this.textMaxDuration);
			this.panelTimeshiftFiles.Controls.Add(this.textMaxFileSize);
			this.panelTimeshiftFiles.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelTimeshiftFiles.GroupBoxCaption = "Timeshift files";
			this.panelTimeshiftFiles.HasOutline = true;
			this.panelTimeshiftFiles.Location = new System.Drawing.Point(16, 248);
			this.panelTimeshiftFiles.Name = "panelTimeshiftFiles";
			this.panelTimeshiftFiles.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelTimeshiftFiles.OutlineWidth = 1F;
			this.panelTimeshiftFiles.RescaleMode = false;
			this.panelTimeshiftFiles.Size = new System.Drawing.Size(568, 152);
			this.panelTimeshiftFiles.TabIndex = 3;
			this.panelTimeshiftFiles.Text = "Timeshift files";
			this.panelTimeshiftFiles.Transparency = 1F;
			// 
			// numericMaxDuration
			// 
			this.numericMaxDuration.Increment = new System.Decimal(new int[] {
																				 10,
																				 0,
																				 0,
																				 0});
			this.numericMaxDuration.Location = new System.Drawing.Point(240, 48);
			this.numericMaxDuration.Maximum = new System.Decimal(new int[] {
																			   999999,
																			   0,
																			   0,
																			   0});
			this.numericMaxDuration.Name = "numericMaxDuration";
			this.numericMaxDuration.Size = new System.Drawing.Size(88, 22);
			this.numericMaxDuration.TabIndex = 4;
			this.numericMaxDuration.Value = new System.Decimal(new int[] {
																			 1,
																			 0,
																			 0,
																			 0});
			this.numericMaxDuration.ValueChanged += new System.EventHandler(this.numericMaxDuration_ValueChanged);
			// 
			// numericMaxFileSize
			// 
			this.numericMaxFileSize.Location = new System.Drawing.Point(16, 48);
			this.numericMaxFileSize.Maximum = new System.Decimal(new int[] {
																			   999999,
																			   0,
																			   0,
																			   0});
			this.numericMaxFileSize.Minimum = new System.Decimal(new int[] {
																			   300,
																			   0,
																			   0,
																			   0});
			this.numericMaxFileSize.Name = "numericMaxFileSize";
			this.numericMaxFileSize.Size = new System.Drawing.Size(88, 22);
			this.numericMaxFileSize.TabIndex = 3;
			this.numericMaxFileSize.Value = new System.Decimal(new int[] {
																			 300,
																			 0,
																			 0,
																			 0});
			this.numericMaxFileSize.LostFocus += new System.EventHandler(this.numericMaxFileSize_ValueChanged);
			this.numericMaxFileSize.ValueChanged += new System.EventHandler(this.numericMaxFileSize_ValueChanged);
			this.numericMaxFileSize.Leave += new System.EventHandler(this.numericMaxFileSize_Leave);
			// 
			// buttonTimeshiftFilePathBrowse
			// 
			this.buttonTimeshiftFilePathBrowse.BackColor = System.Drawing.Color.Transparent;
			this.buttonTimeshiftFilePathBrowse.ControlID = null;
			this.buttonTimeshiftFilePathBrowse.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonTimeshiftFilePathBrowse.ImageDisabled")));
			this.buttonTimeshiftFilePathBrowse.ImageDown = ((System.Drawing.Image)(resources.GetObject("buttonTimeshiftFilePathBrowse.ImageDown")));
			this.buttonTimeshiftFilePathBrowse.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("buttonTimeshiftFilePathBrowse.ImageMouseOver")));
			this.buttonTimeshiftFilePathBrowse.ImageNormal = ((System.Drawing.Image)(resources.GetObject("buttonTimeshiftFilePathBrowse.ImageNormal")));
			this.buttonTimeshiftFilePathBrowse.ImageStretch = true;
			this.buttonTimeshiftFilePathBrowse.Location = new System.Drawing.Point(424, 112);
			this.buttonTimeshiftFilePathBrowse.Name = "buttonTimeshiftFilePathBrowse";
			this.buttonTimeshiftFilePathBrowse.Size = new System.Drawing.Size(126, 29);
			this.buttonTimeshiftFilePathBrowse.TabIndex = 6;
			this.buttonTimeshiftFilePathBrowse.Text = "Bro&wse...";
			this.buttonTimeshiftFilePathBrowse.Click += new System.EventHandler(this.buttonTimeshiftFilePathBrowse_Click);
			// 
			// textboxTimeshiftFilePath
			// 
			this.textboxTimeshiftFilePath.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.textboxTimeshiftFilePath.Location = new System.Drawing.Point(16, 112);
			this.textboxTimeshiftFilePath.Name = "textboxTimeshiftFilePath";
			this.textboxTimeshiftFilePath.Size = new System.Drawing.Size(400, 22);
			this.textboxTimeshiftFilePath.TabIndex = 5;
			this.textboxTimeshiftFilePath.Text = "pcleTextBox1";
			this.textboxTimeshiftFilePath.TextChanged += new System.EventHandler(this.textboxTimeshiftFilePath_TextChanged);
			// 
			// textTimeshiftFilePath
			// 
			this.textTimeshiftFilePath.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textTimeshiftFilePath.BackColor = System.Drawing.Color.Transparent;
			this.textTimeshiftFilePath.ControlID = null;
			this.textTimeshiftFilePath.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textTimeshiftFilePath.Location = new System.Drawing.Point(16, 88);
			this.textTimeshiftFilePath.Name = "textTimeshiftFilePath";
			this.textTimeshiftFilePath.Size = new System.Drawing.Size(392, 23);
			this.textTimeshiftFilePath.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textTimeshiftFilePath.TabIndex = 4;
			this.textTimeshiftFilePath.TabStop = false;
			this.textTimeshiftFilePath.Text = "&Timeshift file path:";
			this.textTimeshiftFilePath.TextTransparency = 1F;
			this.textTimeshiftFilePath.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textMaxDuration
			// 
			this.textMaxDuration.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textMaxDuration.BackColor = System.Drawing.Color.Transparent;
			this.textMaxDuration.ControlID = null;
			this.textMaxDuration.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textMaxDuration.Location = new System.Drawing.Point(240, 24);
			this.textMaxDuration.Name = "textMaxDuration";
			this.textMaxDuration.Size = new System.Drawing.Size(264, 23);
			this.textMaxDuration.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textMaxDuration.TabIndex = 2;
			this.textMaxDuration.Text = "Maximum &duration (minutes):";
			this.textMaxDuration.TextTransparency = 1F;
			this.textMaxDuration.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textMaxFileSize
			// 
			this.textMaxFileSize.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textMaxFileSize.BackColor = System.Drawing.Color.Transparent;
			this.textMaxFileSize.ControlID = null;
			this.textMaxFileSize.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textMaxFileSize.Location = new System.Drawing.Point(16, 24);
			this.textMaxFileSize.Name = "textMaxFileSize";
			this.textMaxFileSize.Size = new System.Drawing.Size(208, 23);
			this.textMaxFileSize.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textMaxFileSize.TabIndex = 0;
			this.textMaxFileSize.Text = "&Maximum file size (MB):";
			this.textMaxFileSize.TextTransparency = 1F;
			this.textMaxFileSize.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// TimeshiftPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.panelTimeshiftFiles);
			this.Controls.Add(this.panelTimeshifting);
			this.Controls.Add(this.panelTimeshift);
			this.Controls.Add(this.panelSkipButtons);
			this.Name = "TimeshiftPanel";
			this.Size = new System.Drawing.Size(595, 480);
			this.VisibleChanged += new System.EventHandler(this.TimeshiftPanel_VisibleChanged);
			this.panelTimeshift.ResumeLayout(false);
			this.panelTimeshifting.ResumeLayout(false);
			this.panelSkipButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericSkipForward)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericSkipBack)).EndInit();
			this.panelTimeshiftFiles.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericMaxDuration)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericMaxFileSize)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code

		/// <summary>
		/// Opens a folder picker at the stored path's directory; the chosen folder is saved with a
		/// trailing backslash.
		/// </summary>
		private void buttonTimeshiftFilePathBrowse_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog Browser = new FolderBrowserDialog();
			Browser.RootFolder = Environment.SpecialFolder.Desktop;

			// try to extract directory from stored info
			if (Global.SM.GetProperty("Timeshift.Path").Length>1)
			{
				Browser.SelectedPath = Path.GetDirectoryName(Global.SM.GetProperty("Timeshift.Path"));
			}
			Browser.Description = Global.LM.GetString("TIMESHIFT_FILE_DIALOG_TITLE");
			DialogResult res = Browser.ShowDialog(this);
			if (DialogResult.OK == res)
			{
				textboxTimeshiftFilePath.Text = Browser.SelectedPath;
				// Setting Text has already fired TextChanged, which stored the path without the
				// backslash; appending it fires the handler again.
				if (textboxTimeshiftFilePath.Text[textboxTimeshiftFilePath.Text.Length-1]!='\\')
				{
					textboxTimeshiftFilePath.Text+='\\';
				}
				Global.SM.SetProperty("Timeshift.Path",textboxTimeshiftFilePath.Text);
			}
		}

		private void checkEnableTimeshifting_CheckedChanged(bool newValue)
		{
			Global.SM.SetProperty("Timeshift.Enable",newValue.ToString());
		}

		private void numericSkipBack_ValueChanged(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty("Timeshift.SeekOffsetBack",numericSkipBack.Value.ToString());
		}

		private void numericSkipForward_ValueChanged(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty("Timeshift.SeekOffsetForward",numericSkipForward.Value.ToString());
		}

		/// <summary>
		/// Returns bits per second: 192000 for audio plus the video rate for the quality, e.g. DVD
		/// gives 6192000. An unknown quality throws, which the size/duration handlers' empty
		/// catches swallow, leaving the other control unchanged.
		/// </summary>
		private int GetCurrentBitrate()
		{
			int bitRate = 192000; // Assume 192kbit/s for audio.
			switch ( PmcSettingsManager.GetRecordingQuality() )
			{
				case RecordingQuality.VCD:
					bitRate+=1150000;
					break;
				case RecordingQuality.SVCD:
					bitRate+=2350000;
					break;
				case RecordingQuality.DVD:
					bitRate+=6000000;
					break;
				case RecordingQuality.DVD_LONG:
					bitRate+=3500000;
					break;
				default:
					throw new Exception("Invalid capture format setting.");
			}
			return bitRate;
		}

		private void TimeshiftPanel_VisibleChanged(object sender, System.EventArgs e)
		{
			if ( this.Visible )
			{
				ReloadControls();
			}
		}

		private void textboxTimeshiftFilePath_TextChanged(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty("Timeshift.Path",textboxTimeshiftFilePath.Text);
		}

		private void numericMaxFileSize_Leave(object sender, System.EventArgs e)
		{
			numericMaxFileSize_ValueChanged(sender,e);
		}

		/// <summary>
		/// Stores the size, then sets the duration from it. An exception, such as an unknown
		/// quality, is swallowed after the size has already been saved.
		/// </summary>
		private void numericMaxFileSize_ValueChanged(object sender, System.EventArgs e)
		{
			if (m_bInChangeEvent)
			{
				return;
			}
			m_bInChangeEvent=true;
			try
			{
				Global.SM.SetProperty("Timeshift.MaxFilesize",numericMaxFileSize.Value.ToString());
				numericMaxDuration.Value = DurationFromFileSize();
			}
			catch
			{
			}
			m_bInChangeEvent=false;
		}

		/// <summary>
		/// Converts minutes to MB: minutes × bitrate / 1048576 / 8 × 60. For example, 10 minutes at
		/// DVD gives 10 × 6192000 / 1048576 / 8 × 60 ≈ 443 MB.
		/// </summary>
		private void numericMaxDuration_ValueChanged(object sender, System.EventArgs e)
		{
			if (m_bInChangeEvent)
			{
				return;
			}
			m_bInChangeEvent=true;
			try
			{
				decimal fileSize = numericMaxDuration.Value * GetCurrentBitrate() / 1024 / 1024 / 8 * 60;
				// Sizes under the 300 MB minimum would make the assignment throw. The size is
				// clamped to 300 instead, and the duration is pulled back to match it.
				if (fileSize<300)
				{
					fileSize=300;
					numericMaxFileSize.Value = fileSize;
					numericMaxDuration.Value = DurationFromFileSize();
				}
				numericMaxFileSize.Value = fileSize;
				Global.SM.SetProperty("Timeshift.MaxFilesize",numericMaxFileSize.Value.ToString());
			}
			catch
			{
			}
			m_bInChangeEvent=false;
		}

		/// <summary>
		/// Inverse of the duration handler's formula: MB × 8388608 bits / 60 / bitrate gives
		/// minutes. For example, 300 MB at DVD gives about 6.8.
		/// </summary>
		private decimal DurationFromFileSize()
		{
			return numericMaxFileSize.Value * 1024 * 1024 * 8 / 60 / GetCurrentBitrate();
		}
	}
}

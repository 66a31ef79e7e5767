/*
 * Settings page for display, on-screen display, video and page-effect options. Each control reads
 * its saved value through Global.SM, or a related helper, on first activation and writes every
 * change straight back to Global.SM from its event handler. The constructor records the designer X
 * positions and widths of two column reference panels and the page's starting width. The Layout
 * handler uses those numbers to stretch both columns in proportion when the page is resized.
 * OnActivated loads the controls once, guarded by bInit, and Dispose clears that flag.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using BraviVia.PMC;
using Elreno.Spezi.Controls;

using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Settings.Base;
using BraviVia.PMC.Settings.Base.Controls;

namespace BraviVia.PMC.Settings
{
	/// <summary>
	/// Each setting is stored the moment its control changes, so the page has no separate save
	/// step.
	/// </summary>
	public class DisplayPanel : SettingsPanel
	{
		/// <summary>
		/// Owns components created with it, such as sliderOsdTransparency, and is disposed in
		/// Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private Elreno.Spezi.Controls.GalrozaPanel panelDisplaySettings;
		private Elreno.Spezi.Controls.GalrozaCheckBox checkCropping;
		private Elreno.Spezi.Controls.GalrozaCheckBox checkHWAccel;
		private ComboBox comboAspectRatio;
		private PageHeaderControl panelGeneral;
		private Elreno.Spezi.Controls.GalrozaCheckBox checkEnableOSD;
		private Elreno.Spezi.Controls.GalrozaCheckBox checkHiResolutionOSD;
		private Elreno.Spezi.Controls.GalrozaTextControl textOsdSeconds;
		private System.Windows.Forms.NumericUpDown numericOSDTime;
		private Elreno.Spezi.Controls.GalrozaTextControl textOsdTransparencyValue;
		private Elreno.Spezi.Controls.GalrozaSlider sliderOsdTransparency;
		private Elreno.Spezi.Controls.GalrozaTextControl textOsdTransparency;
		private Elreno.Spezi.Controls.GalrozaTextControl textOsdDuration;
		private Elreno.Spezi.Controls.GalrozaPanel panelOsd;
		private Elreno.Spezi.Controls.GalrozaPanel panelVideoInterlace;
		private Elreno.Spezi.Controls.GalrozaRadioButton radio2FieldsDeinterlaced;
		private Elreno.Spezi.Controls.GalrozaRadioButton radio2FieldsInterlaced;
		private Elreno.Spezi.Controls.GalrozaRadioButton tvRadioButton;
		private Elreno.Spezi.Controls.GalrozaRadioButton pcRadioButton;
		private Elreno.Spezi.Controls.GalrozaPanel panelVideostartsize;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioWindow;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioFullscreen;
		private Elreno.Spezi.Controls.GalrozaPanel panelAspectRatio;
		private Elreno.Spezi.Controls.GalrozaPanel panelEffects;
		private Elreno.Spezi.Controls.GalrozaCheckBox pcleCheck3dEffects;
		private Elreno.Spezi.Controls.GalrozaCheckBox pcleCheckAudioEffects;
		private Elreno.Spezi.Controls.GalrozaTextControl textAspectRatio;

		// Our positions for scaling
		private int rSize = 0;
		/// <summary>
		/// rPos and rSize come from panelDisplaySettings and drive the panels at X=16; lPos and
		/// lSize come from panelVideoInterlace and drive the panels at X=312.
		/// </summary>
		private int rPos = 0;
		private int lSize = 0;
		private int lPos = 0;
		/// <summary>
		/// This is the width the designer laid out (592), used as the denominator in
		/// DisplayPanel_Layout.
		/// </summary>
		private int orgWidth = 0;

		/// <summary>
		/// This is set by the first OnActivated so the controls are filled only once per instance.
		/// </summary>
		bool bInit = false;

		public DisplayPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// These must be read after InitializeComponent, because only then do the panels hold
			// their designer geometry.
			rPos = panelDisplaySettings.Location.X;
			rSize = panelDisplaySettings.Width;

			lPos = panelVideoInterlace.Location.X;
			lSize = panelVideoInterlace.Width;

			orgWidth = this.Width;

			// Set the language-specific strings
			panelVideoInterlace.GroupBoxCaption = Global.LM.GetString("panelVideoInterlace.GroupBoxCaption");
			// This runs after the caption above has been set, so its result is the text that
			// shows.
			Global.LM.SetControlText(this);
		}

		/// <summary>
		/// The header is translated on every activation, but settings are loaded only the first
		/// time.
		/// </summary>
		public override void OnActivated()
		{
			base.OnActivated ();

			// Translate labels
			panelGeneral.Translate("DisplayPanel.");

			Cursor.Current = Cursors.WaitCursor;

			if(!bInit)
			{
				bInit = true;
				Global.Initialize ();
				ReloadControls ();
			}
		}

		protected override void Dispose( bool disposing ) 
		{
			// This is cleared so that a later activation of this instance would load the controls
			// again.
			bInit = false;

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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DisplayPanel));
			this.panelGeneral = new PageHeaderControl();
			this.panelDisplaySettings = new Elreno.Spezi.Controls.GalrozaPanel();
			this.tvRadioButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.pcRadioButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.checkCropping = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.checkHWAccel = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.comboAspectRatio = new System.Windows.Forms.ComboBox();
			this.checkEnableOSD = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.textOsdSeconds = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.numericOSDTime = new System.Windows.Forms.NumericUpDown();
			this.textOsdTransparencyValue = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.sliderOsdTransparency = new Elreno.Spezi.Controls.GalrozaSlider(components);
			this.textOsdTransparency = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textOsdDuration = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.panelOsd = new Elreno.Spezi.Controls.GalrozaPanel();
			this.panelVideoInterlace = new Elreno.Spezi.Controls.GalrozaPanel();
			this.radio2FieldsDeinterlaced = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.radio2FieldsInterlaced = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.panelVideostartsize = new Elreno.Spezi.Controls.GalrozaPanel();
			this.radioWindow = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.radioFullscreen = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.panelAspectRatio = new Elreno.Spezi.Controls.GalrozaPanel();
			this.textAspectRatio = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.panelEffects = new Elreno.Spezi.Controls.GalrozaPanel();
			this.pcleCheckAudioEffects = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.pcleCheck3dEffects = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.checkHiResolutionOSD = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.panelDisplaySettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericOSDTime)).BeginInit();
			this.panelOsd.SuspendLayout();
			this.panelVideoInterlace.SuspendLayout();
			this.panelVideostartsize.SuspendLayout();
			this.panelAspectRatio.SuspendLayout();
			this.panelEffects.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelDisplaySettings
			// 
			this.panelDisplaySettings.BackColor = System.Drawing.Color.Transparent;
			this.panelDisplaySettings.ControlID = "";
			this.panelDisplaySettings.Controls.Add(this.tvRadioButton);
			this.panelDisplaySettings.Controls.Add(this.pcRadioButton);
			this.panelDisplaySettings.Font = new System.Drawing.Font("Arial", 9.75F);
			this.panelDisplaySettings.ForeColor = System.Drawing.Color.Black;
			this.panelDisplaySettings.GroupBoxCaption = "Preferred output device";
			this.panelDisplaySettings.HasOutline = true;
			this.panelDisplaySettings.Location = new System.Drawing.Point(16, 256);
			this.panelDisplaySettings.Name = "panelDisplaySettings";
			this.panelDisplaySettings.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelDisplaySettings.OutlineWidth = 1F;
			this.panelDisplaySettings.RescaleMode = false;
			this.panelDisplaySettings.Size = new System.Drawing.Size(280, 96);
			this.panelDisplaySettings.TabIndex = 5;
			this.panelDisplaySettings.Text = "Preferred output device";
			this.panelDisplaySettings.Transparency = 1;
			// 
			// tvRadioButton
			// 
			this.tvRadioButton.BackColor = System.Drawing.Color.Transparent;
			this.tvRadioButton.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.tvRadioButton.Checked = false;
			this.tvRadioButton.ClickSound = "";
			this.tvRadioButton.ControlID = null;
			this.tvRadioButton.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.tvRadioButton.DoubleBuffer = false;
			this.tvRadioButton.GotFocusSound = "";
			this.tvRadioButton.ImageChecked = ((System.Drawing.Image)(resources.GetObject("tvRadioButton.ImageChecked")));
			this.tvRadioButton.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("tvRadioButton.ImageCheckedDisabled")));
			this.tvRadioButton.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("tvRadioButton.ImageCheckedDown")));
			this.tvRadioButton.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("tvRadioButton.ImageCheckedMouseOver")));
			this.tvRadioButton.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("tvRadioButton.ImageDisabled")));
			this.tvRadioButton.ImageDown = ((System.Drawing.Image)(resources.GetObject("tvRadioButton.ImageDown")));
			this.tvRadioButton.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("tvRadioButton.ImageMouseOver")));
			this.tvRadioButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("tvRadioButton.ImageNormal")));
			this.tvRadioButton.Location = new System.Drawing.Point(16, 56);
			this.tvRadioButton.LostFocusSound = "";
			this.tvRadioButton.Name = "tvRadioButton";
			this.tvRadioButton.Offset = new System.Drawing.Point(24, 0);
			this.tvRadioButton.Selectable = true;
			this.tvRadioButton.Size = new System.Drawing.Size(240, 24);
			this.tvRadioButton.TabIndex = 7;
			this.tvRadioButton.Text = "TVSet";
			this.tvRadioButton.ToolTip = "";
			this.tvRadioButton.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.tvRadioButton_CheckedChanged);
			// 
			// pcRadioButton
			// 
			this.pcRadioButton.BackColor = System.Drawing.Color.Transparent;
			this.pcRadioButton.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.pcRadioButton.Checked = false;
			this.pcRadioButton.ClickSound = "";
			this.pcRadioButton.ControlID = null;
			this.pcRadioButton.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.pcRadioButton.DoubleBuffer = false;
			this.pcRadioButton.Font = new System.Drawing.Font("Arial", 9.75F);
			this.pcRadioButton.GotFocusSound = "";
			this.pcRadioButton.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcRadioButton.ImageChecked")));
			this.pcRadioButton.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcRadioButton.ImageCheckedDisabled")));
			this.pcRadioButton.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcRadioButton.ImageCheckedDown")));
			this.pcRadioButton.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcRadioButton.ImageCheckedMouseOver")));
			this.pcRadioButton.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcRadioButton.ImageDisabled")));
			this.pcRadioButton.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcRadioButton.ImageDown")));
			this.pcRadioButton.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcRadioButton.ImageMouseOver")));
			this.pcRadioButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcRadioButton.ImageNormal")));
			this.pcRadioButton.Location = new System.Drawing.Point(16, 24);
			this.pcRadioButton.LostFocusSound = "";
			this.pcRadioButton.Name = "pcRadioButton";
			this.pcRadioButton.Offset = new System.Drawing.Point(24, 0);
			this.pcRadioButton.Selectable = true;
			this.pcRadioButton.Size = new System.Drawing.Size(240, 24);
			this.pcRadioButton.TabIndex = 6;
			this.pcRadioButton.Text = "Monitor";
			this.pcRadioButton.ToolTip = "";
			this.pcRadioButton.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.pcRadioButton_CheckedChanged);
			// 
			// checkCropping
			// 
			this.checkCropping.BackColor = System.Drawing.Color.Transparent;
			this.checkCropping.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.checkCropping.Checked = false;
			this.checkCropping.ClickSound = "";
			this.checkCropping.ControlID = null;
			this.checkCropping.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.checkCropping.DoubleBuffer = false;
			this.checkCropping.GotFocusSound = "";
			this.checkCropping.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkCropping.ImageChecked")));
			this.checkCropping.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkCropping.ImageCheckedDisabled")));
			this.checkCropping.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkCropping.ImageCheckedDown")));
			this.checkCropping.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkCropping.ImageCheckedMouseOver")));
			this.checkCropping.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkCropping.ImageDisabled")));
			this.checkCropping.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkCropping.ImageDown")));
			this.checkCropping.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkCropping.ImageMouseOver")));
			this.checkCropping.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkCropping.ImageNormal")));
			this.checkCropping.Location = new System.Drawing.Point(16, 84);
			this.checkCropping.LostFocusSound = "";
			this.checkCropping.Name = "checkCropping";
			this.checkCropping.Offset = new System.Drawing.Point(24, 0);
			this.checkCropping.Selectable = true;
			this.checkCropping.Size = new System.Drawing.Size(240, 24);
			this.checkCropping.TabIndex = 5;
			this.checkCropping.Text = "Cr&opping";
			this.checkCropping.ToolTip = "";
			this.checkCropping.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkCropping_CheckedChanged);
			// 
			// checkHWAccel
			// 
			this.checkHWAccel.BackColor = System.Drawing.Color.Transparent;
			this.checkHWAccel.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.checkHWAccel.Checked = false;
			this.checkHWAccel.ClickSound = "";
			this.checkHWAccel.ControlID = null;
			this.checkHWAccel.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.checkHWAccel.DoubleBuffer = false;
			this.checkHWAccel.GotFocusSound = "";
			this.checkHWAccel.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkHWAccel.ImageChecked")));
			this.checkHWAccel.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkHWAccel.ImageCheckedDisabled")));
			this.checkHWAccel.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkHWAccel.ImageCheckedDown")));
			this.checkHWAccel.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkHWAccel.ImageCheckedMouseOver")));
			this.checkHWAccel.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkHWAccel.ImageDisabled")));
			this.checkHWAccel.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkHWAccel.ImageDown")));
			this.checkHWAccel.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkHWAccel.ImageMouseOver")));
			this.checkHWAccel.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkHWAccel.ImageNormal")));
			this.checkHWAccel.Location = new System.Drawing.Point(16, 120);
			this.checkHWAccel.LostFocusSound = "";
			this.checkHWAccel.Name = "checkHWAccel";
			this.checkHWAccel.Offset = new System.Drawing.Point(24, 0);
			this.checkHWAccel.Selectable = true;
			this.checkHWAccel.Size = new System.Drawing.Size(250, 24);
			this.checkHWAccel.TabIndex = 5;
			this.checkHWAccel.ToolTip = "";
			this.checkHWAccel.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkHWAccel_CheckedChanged);
			// 
			// comboAspectRatio
			// 
			this.comboAspectRatio.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboAspectRatio.Location = new System.Drawing.Point(16, 56);
			this.comboAspectRatio.Name = "comboAspectRatio";
			this.comboAspectRatio.Size = new System.Drawing.Size(64, 24);
			this.comboAspectRatio.TabIndex = 10;
			this.comboAspectRatio.SelectedIndexChanged += new System.EventHandler(this.comboAspectRatio_SelectedIndexChanged);
			// 
			// checkEnableOSD
			// 
			this.checkEnableOSD.BackColor = System.Drawing.Color.Transparent;
			this.checkEnableOSD.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.checkEnableOSD.Checked = false;
			this.checkEnableOSD.ClickSound = "";
			this.checkEnableOSD.ControlID = null;
			this.checkEnableOSD.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.checkEnableOSD.DoubleBuffer = false;
			this.checkEnableOSD.GotFocusSound = "";
			this.checkEnableOSD.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkEnableOSD.ImageChecked")));
			this.checkEnableOSD.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkEnableOSD.ImageCheckedDisabled")));
			this.checkEnableOSD.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkEnableOSD.ImageCheckedDown")));
			this.checkEnableOSD.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkEnableOSD.ImageCheckedMouseOver")));
			this.checkEnableOSD.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkEnableOSD.ImageDisabled")));
			this.checkEnableOSD.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkEnableOSD.ImageDown")));
			this.checkEnableOSD.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkEnableOSD.ImageMouseOver")));
			this.checkEnableOSD.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkEnableOSD.ImageNormal")));
			this.checkEnableOSD.Location = new System.Drawing.Point(16, 24);
			this.checkEnableOSD.LostFocusSound = "";
			this.checkEnableOSD.Name = "checkEnableOSD";
			this.checkEnableOSD.Offset = new System.Drawing.Point(24, 0);
			this.checkEnableOSD.Selectable = true;
			this.checkEnableOSD.Size = new System.Drawing.Size(256, 24);
			this.checkEnableOSD.TabIndex = 0;
			this.checkEnableOSD.Text = "&Enable OSD";
			this.checkEnableOSD.ToolTip = "";
			this.checkEnableOSD.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkEnableOSD_CheckedChanged);
			// 
			// textOsdSeconds
			// 
			this.textOsdSeconds.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textOsdSeconds.BackColor = System.Drawing.Color.Transparent;
			this.textOsdSeconds.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textOsdSeconds.ControlID = null;
			this.textOsdSeconds.DoubleBuffer = true;
			this.textOsdSeconds.Font = new System.Drawing.Font("Arial", 9.75F);
			this.textOsdSeconds.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textOsdSeconds.Location = new System.Drawing.Point(184, 88);
			this.textOsdSeconds.MaxVisibleLines = 1;
			this.textOsdSeconds.Name = "textOsdSeconds";
			this.textOsdSeconds.Offset = new System.Drawing.Point(0, 0);
			this.textOsdSeconds.Selectable = false;
			this.textOsdSeconds.Size = new System.Drawing.Size(88, 24);
			this.textOsdSeconds.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textOsdSeconds.TabIndex = 6;
			this.textOsdSeconds.Text = "sec";
			this.textOsdSeconds.TextTransparency = 1F;
			this.textOsdSeconds.ToolTip = "";
			this.textOsdSeconds.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// numericOSDTime
			// 
			this.numericOSDTime.Location = new System.Drawing.Point(120, 88);
			this.numericOSDTime.Maximum = new Decimal(new int[] {
																	10,
																	0,
																	0,
																	0});
			this.numericOSDTime.Minimum = new Decimal(new int[] {
																	1,
																	0,
																	0,
																	0});
			this.numericOSDTime.Name = "numericOSDTime";
			this.numericOSDTime.Size = new System.Drawing.Size(40, 22);
			this.numericOSDTime.TabIndex = 3;
			this.numericOSDTime.TextAlign = HorizontalAlignment.Center;
			this.numericOSDTime.Value = new Decimal(new int[] {
																  1,
																  0,
																  0,
																  0});
			// The user was able to enter an invalid value and the pref wouldn't be set.
			this.numericOSDTime.LostFocus += new EventHandler(numericOSDTime_ValueChanged);
			this.numericOSDTime.ValueChanged += new EventHandler(numericOSDTime_ValueChanged);
			this.numericOSDTime.Leave += new EventHandler(numericOSDTime_Leave);
			// 
			// textOsdTransparencyValue
			// 
			this.textOsdTransparencyValue.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textOsdTransparencyValue.BackColor = System.Drawing.Color.Transparent;
			this.textOsdTransparencyValue.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textOsdTransparencyValue.ControlID = null;
			this.textOsdTransparencyValue.DoubleBuffer = true;
			this.textOsdTransparencyValue.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.textOsdTransparencyValue.Location = new System.Drawing.Point(248, 120);
			this.textOsdTransparencyValue.MaxVisibleLines = 1;
			this.textOsdTransparencyValue.Name = "textOsdTransparencyValue";
			this.textOsdTransparencyValue.Offset = new System.Drawing.Point(0, 0);
			this.textOsdTransparencyValue.Selectable = false;
			this.textOsdTransparencyValue.Size = new System.Drawing.Size(24, 24);
			this.textOsdTransparencyValue.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textOsdTransparencyValue.TabIndex = 4;
			this.textOsdTransparencyValue.Text = "50";
			this.textOsdTransparencyValue.TextTransparency = 1F;
			this.textOsdTransparencyValue.ToolTip = "";
			this.textOsdTransparencyValue.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// sliderOsdTransparency
			// 
			this.sliderOsdTransparency.BackColor = System.Drawing.Color.Transparent;
			this.sliderOsdTransparency.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("sliderOsdTransparency.BackgroundImage")));
			this.sliderOsdTransparency.ControlID = null;
			this.sliderOsdTransparency.CursorBounds = new System.Drawing.Rectangle(10, 0, 19, 28);
			this.sliderOsdTransparency.DoubleBuffer = true;
			this.sliderOsdTransparency.Image = ((System.Drawing.Image)(resources.GetObject("sliderOsdTransparency.Image")));
			this.sliderOsdTransparency.ImageActivated = ((System.Drawing.Image)(resources.GetObject("sliderOsdTransparency.ImageActivated")));
			this.sliderOsdTransparency.ImageCursor = ((System.Drawing.Image)(resources.GetObject("sliderOsdTransparency.ImageCursor")));
			this.sliderOsdTransparency.ImageCursorFocused = ((System.Drawing.Image)(resources.GetObject("sliderOsdTransparency.ImageCursorFocused")));
			this.sliderOsdTransparency.ImageTick = ((System.Drawing.Image)(resources.GetObject("sliderOsdTransparency.ImageTick")));
			this.sliderOsdTransparency.IntervalBounds = new System.Drawing.Rectangle(10, 0, 130, 30);
			this.sliderOsdTransparency.Location = new System.Drawing.Point(142, 120);
			this.sliderOsdTransparency.Max = 90;
			this.sliderOsdTransparency.Name = "sliderOsdTransparency";
			this.sliderOsdTransparency.RotateImages = true;
			this.sliderOsdTransparency.Selectable = true;
			this.sliderOsdTransparency.Size = new System.Drawing.Size(100, 25);
			this.sliderOsdTransparency.SkipCursor = false;
			this.sliderOsdTransparency.TabIndex = 2;
			this.sliderOsdTransparency.Text = "pcleSlider1";
			this.sliderOsdTransparency.TickFrequency = 10;
			this.sliderOsdTransparency.ToolTip = "";
			this.sliderOsdTransparency.Value = 10;
			this.sliderOsdTransparency.ValueChanged += new Elreno.Spezi.Controls.GalrozaVariableValueBase.ValueChangedHandler(this.sliderOsdTransparency_ValueChanged);
			// 
			// textOsdTransparency
			// 
			this.textOsdTransparency.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textOsdTransparency.BackColor = System.Drawing.Color.Transparent;
			this.textOsdTransparency.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textOsdTransparency.ControlID = null;
			this.textOsdTransparency.DoubleBuffer = true;
			this.textOsdTransparency.Font = new System.Drawing.Font("Arial", 9.75F);
			this.textOsdTransparency.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textOsdTransparency.Location = new System.Drawing.Point(16, 120);
			this.textOsdTransparency.MaxVisibleLines = 1;
			this.textOsdTransparency.Name = "textOsdTransparency";
			this.textOsdTransparency.Offset = new System.Drawing.Point(0, 0);
			this.textOsdTransparency.Selectable = false;
			this.textOsdTransparency.Size = new System.Drawing.Size(116, 24);
			this.textOsdTransparency.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textOsdTransparency.TabIndex = 2;
			this.textOsdTransparency.TabStop = false;
			this.textOsdTransparency.Text = "&Transparency:";
			this.textOsdTransparency.TextTransparency = 1F;
			this.textOsdTransparency.ToolTip = "";
			this.textOsdTransparency.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textOsdDuration
			// 
			this.textOsdDuration.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textOsdDuration.BackColor = System.Drawing.Color.Transparent;
			this.textOsdDuration.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textOsdDuration.ControlID = null;
			this.textOsdDuration.DoubleBuffer = true;
			this.textOsdDuration.Font = new System.Drawing.Font("Arial", 9.75F);
			this.textOsdDuration.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textOsdDuration.Location = new System.Drawing.Point(16, 88);
			this.textOsdDuration.MaxVisibleLines = 1;
			this.textOsdDuration.Name = "textOsdDuration";
			this.textOsdDuration.Offset = new System.Drawing.Point(0, 0);
			this.textOsdDuration.Selectable = false;
			this.textOsdDuration.Size = new System.Drawing.Size(88, 24);
			this.textOsdDuration.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textOsdDuration.TabIndex = 0;
			this.textOsdDuration.TabStop = false;
			this.textOsdDuration.Text = "&Duration:";
			this.textOsdDuration.TextTransparency = 1F;
			this.textOsdDuration.ToolTip = "";
			this.textOsdDuration.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.textOsdDuration.Click += new System.EventHandler(this.textOsdDuration_Click);
			// 
			// panelOsd
			// 
			this.panelOsd.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(204)), ((System.Byte)(204)));
			this.panelOsd.ControlID = "";
			this.panelOsd.Controls.Add(this.checkHiResolutionOSD);
			this.panelOsd.Controls.Add(this.checkEnableOSD);
			this.panelOsd.Controls.Add(this.textOsdSeconds);
			this.panelOsd.Controls.Add(this.numericOSDTime);
			this.panelOsd.Controls.Add(this.textOsdTransparencyValue);
			this.panelOsd.Controls.Add(this.sliderOsdTransparency);
			this.panelOsd.Controls.Add(this.textOsdTransparency);
			this.panelOsd.Controls.Add(this.textOsdDuration);
			this.panelOsd.Font = new System.Drawing.Font("Arial", 9.75F);
			this.panelOsd.GroupBoxCaption = "On-screen display (OSD)";
			this.panelOsd.HasOutline = true;
			this.panelOsd.Location = new System.Drawing.Point(16, 88);
			this.panelOsd.Name = "panelOsd";
			this.panelOsd.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelOsd.OutlineWidth = 1F;
			this.panelOsd.RescaleMode = false;
			this.panelOsd.Size = new System.Drawing.Size(280, 152);
			this.panelOsd.TabIndex = 6;
			this.panelOsd.Text = "On-screen display (OSD)";
			this.panelOsd.Transparency = 1;
			// 
			// panelVideoInterlace
			// 
			this.panelVideoInterlace.ControlID = "";
			this.panelVideoInterlace.Controls.Add(this.radio2FieldsDeinterlaced);
			this.panelVideoInterlace.Controls.Add(this.radio2FieldsInterlaced);
			this.panelVideoInterlace.Controls.Add(this.checkCropping);
			this.panelVideoInterlace.Controls.Add(this.checkHWAccel);
			this.panelVideoInterlace.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelVideoInterlace.GroupBoxCaption = "Video display";
			this.panelVideoInterlace.HasOutline = true;
			this.panelVideoInterlace.Location = new System.Drawing.Point(312, 88);
			this.panelVideoInterlace.Name = "panelVideoInterlace";
			this.panelVideoInterlace.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelVideoInterlace.OutlineWidth = 1F;
			this.panelVideoInterlace.RescaleMode = false;
			this.panelVideoInterlace.Size = new System.Drawing.Size(272, 152);
			this.panelVideoInterlace.TabIndex = 7;
			this.panelVideoInterlace.Text = "Video display";
			this.panelVideoInterlace.Transparency = 1;
			// 
			// radio2FieldsDeinterlaced
			// 
			this.radio2FieldsDeinterlaced.BackColor = System.Drawing.Color.Transparent;
			this.radio2FieldsDeinterlaced.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.radio2FieldsDeinterlaced.Checked = false;
			this.radio2FieldsDeinterlaced.ClickSound = "";
			this.radio2FieldsDeinterlaced.ControlID = null;
			this.radio2FieldsDeinterlaced.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.radio2FieldsDeinterlaced.DoubleBuffer = false;
			this.radio2FieldsDeinterlaced.GotFocusSound = "";
			this.radio2FieldsDeinterlaced.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radio2FieldsDeinterlaced.ImageChecked")));
			this.radio2FieldsDeinterlaced.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radio2FieldsDeinterlaced.ImageCheckedDisabled")));
			this.radio2FieldsDeinterlaced.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radio2FieldsDeinterlaced.ImageCheckedDown")));
			this.radio2FieldsDeinterlaced.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radio2FieldsDeinterlaced.ImageCheckedMouseOver")));
			this.radio2FieldsDeinterlaced.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radio2FieldsDeinterlaced.ImageDisabled")));
			this.radio2FieldsDeinterlaced.ImageDown = ((System.Drawing.Image)(resources.GetObject("radio2FieldsDeinterlaced.ImageDown")));
			this.radio2FieldsDeinterlaced.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radio2FieldsDeinterlaced.ImageMouseOver")));
			this.radio2FieldsDeinterlaced.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radio2FieldsDeinterlaced.ImageNormal")));
			this.radio2FieldsDeinterlaced.Location = new System.Drawing.Point(16, 56);
			this.radio2FieldsDeinterlaced.LostFocusSound = "";
			this.radio2FieldsDeinterlaced.Name = "radio2FieldsDeinterlaced";
			this.radio2FieldsDeinterlaced.Offset = new System.Drawing.Point(24, 0);
			this.radio2FieldsDeinterlaced.Selectable = true;
			this.radio2FieldsDeinterlaced.Size = new System.Drawing.Size(240, 24);
			this.radio2FieldsDeinterlaced.TabIndex = 4;
			this.radio2FieldsDeinterlaced.Text = "2 fields &de-interlaced";
			this.radio2FieldsDeinterlaced.ToolTip = "";
			this.radio2FieldsDeinterlaced.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.radio2FieldsDeinterlaced_CheckedChanged);
			// 
			// radio2FieldsInterlaced
			// 
			this.radio2FieldsInterlaced.BackColor = System.Drawing.Color.Transparent;
			this.radio2FieldsInterlaced.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.radio2FieldsInterlaced.Checked = false;
			this.radio2FieldsInterlaced.ClickSound = "";
			this.radio2FieldsInterlaced.ControlID = null;
			this.radio2FieldsInterlaced.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.radio2FieldsInterlaced.DoubleBuffer = false;
			this.radio2FieldsInterlaced.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
			this.radio2FieldsInterlaced.GotFocusSound = "";
			this.radio2FieldsInterlaced.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radio2FieldsInterlaced.ImageChecked")));
			this.radio2FieldsInterlaced.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radio2FieldsInterlaced.ImageCheckedDisabled")));
			this.radio2FieldsInterlaced.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radio2FieldsInterlaced.ImageCheckedDown")));
			this.radio2FieldsInterlaced.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radio2FieldsInterlaced.ImageCheckedMouseOver")));
			this.radio2FieldsInterlaced.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radio2FieldsInterlaced.ImageDisabled")));
			this.radio2FieldsInterlaced.ImageDown = ((System.Drawing.Image)(resources.GetObject("radio2FieldsInterlaced.ImageDown")));
			this.radio2FieldsInterlaced.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radio2FieldsInterlaced.ImageMouseOver")));
			this.radio2FieldsInterlaced.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radio2FieldsInterlaced.ImageNormal")));
			this.radio2FieldsInterlaced.Location = new System.Drawing.Point(16, 24);
			this.radio2FieldsInterlaced.LostFocusSound = "";
			this.radio2FieldsInterlaced.Name = "radio2FieldsInterlaced";
			this.radio2FieldsInterlaced.Offset = new System.Drawing.Point(24, 0);
			this.radio2FieldsInterlaced.Selectable = true;
			this.radio2FieldsInterlaced.Size = new System.Drawing.Size(240, 24);
			this.radio2FieldsInterlaced.TabIndex = 3;
			this.radio2FieldsInterlaced.Text = "&2 fields interlaced";
			this.radio2FieldsInterlaced.ToolTip = "";
			this.radio2FieldsInterlaced.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.radio2FieldsInterlaced_CheckedChanged);
			// 
			// panelVideostartsize
			// 
			this.panelVideostartsize.BackColor = System.Drawing.Color.Transparent;
			this.panelVideostartsize.ControlID = "";
			this.panelVideostartsize.Controls.Add(this.radioWindow);
			this.panelVideostartsize.Controls.Add(this.radioFullscreen);
			this.panelVideostartsize.Font = new System.Drawing.Font("Arial", 9.75F);
			this.panelVideostartsize.ForeColor = System.Drawing.Color.Black;
			this.panelVideostartsize.GroupBoxCaption = "Start size of video";
			this.panelVideostartsize.HasOutline = true;
			this.panelVideostartsize.Location = new System.Drawing.Point(312, 256);
			this.panelVideostartsize.Name = "panelVideostartsize";
			this.panelVideostartsize.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelVideostartsize.OutlineWidth = 1F;
			this.panelVideostartsize.RescaleMode = false;
			this.panelVideostartsize.Size = new System.Drawing.Size(272, 96);
			this.panelVideostartsize.TabIndex = 9;
			this.panelVideostartsize.Text = "Start size of video";
			this.panelVideostartsize.Transparency = 1;
			// 
			// radioWindow
			// 
			this.radioWindow.BackColor = System.Drawing.Color.Transparent;
			this.radioWindow.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.radioWindow.Checked = false;
			this.radioWindow.ClickSound = "";
			this.radioWindow.ControlID = null;
			this.radioWindow.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.radioWindow.DoubleBuffer = false;
			this.radioWindow.GotFocusSound = "";
			this.radioWindow.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioWindow.ImageChecked")));
			this.radioWindow.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioWindow.ImageCheckedDisabled")));
			this.radioWindow.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioWindow.ImageCheckedDown")));
			this.radioWindow.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioWindow.ImageCheckedMouseOver")));
			this.radioWindow.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioWindow.ImageDisabled")));
			this.radioWindow.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioWindow.ImageDown")));
			this.radioWindow.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioWindow.ImageMouseOver")));
			this.radioWindow.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioWindow.ImageNormal")));
			this.radioWindow.Location = new System.Drawing.Point(16, 56);
			this.radioWindow.LostFocusSound = "";
			this.radioWindow.Name = "radioWindow";
			this.radioWindow.Offset = new System.Drawing.Point(24, 0);
			this.radioWindow.Selectable = true;
			this.radioWindow.Size = new System.Drawing.Size(240, 24);
			this.radioWindow.TabIndex = 12;
			this.radioWindow.Text = "Window";
			this.radioWindow.ToolTip = "";
			this.radioWindow.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.radioWindow_CheckedChanged);
			// 
			// radioFullscreen
			// 
			this.radioFullscreen.BackColor = System.Drawing.Color.Transparent;
			this.radioFullscreen.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.radioFullscreen.Checked = false;
			this.radioFullscreen.ClickSound = "";
			this.radioFullscreen.ControlID = null;
			this.radioFullscreen.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.radioFullscreen.DoubleBuffer = false;
			this.radioFullscreen.GotFocusSound = "";
			this.radioFullscreen.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioFullscreen.ImageChecked")));
			this.radioFullscreen.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioFullscreen.ImageCheckedDisabled")));
			this.radioFullscreen.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioFullscreen.ImageCheckedDown")));
			this.radioFullscreen.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioFullscreen.ImageCheckedMouseOver")));
			this.radioFullscreen.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioFullscreen.ImageDisabled")));
			this.radioFullscreen.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioFullscreen.ImageDown")));
			this.radioFullscreen.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioFullscreen.ImageMouseOver")));
			this.radioFullscreen.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioFullscreen.ImageNormal")));
			this.radioFullscreen.Location = new System.Drawing.Point(16, 24);
			this.radioFullscreen.LostFocusSound = "";
			this.radioFullscreen.Name = "radioFullscreen";
			this.radioFullscreen.Offset = new System.Drawing.Point(24, 0);
			this.radioFullscreen.Selectable = true;
			this.radioFullscreen.Size = new System.Drawing.Size(240, 24);
			this.radioFullscreen.TabIndex = 11;
			this.radioFullscreen.Text = "Fullscreen";
			this.radioFullscreen.ToolTip = "";
			this.radioFullscreen.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.radioFullscreen_CheckedChanged);
			// 
			// panelAspectRatio
			// 
			this.panelAspectRatio.BackColor = System.Drawing.Color.Transparent;
			this.panelAspectRatio.ControlID = "";
			this.panelAspectRatio.Controls.Add(this.textAspectRatio);
			this.panelAspectRatio.Controls.Add(this.comboAspectRatio);
			this.panelAspectRatio.Font = new System.Drawing.Font("Arial", 9.75F);
			this.panelAspectRatio.ForeColor = System.Drawing.Color.Black;
			this.panelAspectRatio.GroupBoxCaption = "Preferred video aspect ratio";
			this.panelAspectRatio.HasOutline = true;
			this.panelAspectRatio.Location = new System.Drawing.Point(16, 368);
			this.panelAspectRatio.Name = "panelAspectRatio";
			this.panelAspectRatio.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelAspectRatio.OutlineWidth = 1F;
			this.panelAspectRatio.RescaleMode = false;
			this.panelAspectRatio.Size = new System.Drawing.Size(280, 96);
			this.panelAspectRatio.TabIndex = 10;
			this.panelAspectRatio.Text = "Preferred video aspect ratio";
			this.panelAspectRatio.Transparency = 1;
			// 
			// textAspectRatio
			// 
			this.textAspectRatio.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textAspectRatio.BackColor = System.Drawing.Color.Transparent;
			this.textAspectRatio.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textAspectRatio.ControlID = null;
			this.textAspectRatio.DoubleBuffer = true;
			this.textAspectRatio.Font = new System.Drawing.Font("Arial", 9.75F);
			this.textAspectRatio.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textAspectRatio.Location = new System.Drawing.Point(16, 24);
			this.textAspectRatio.MaxVisibleLines = 1;
			this.textAspectRatio.Name = "textAspectRatio";
			this.textAspectRatio.Offset = new System.Drawing.Point(0, 0);
			this.textAspectRatio.Selectable = false;
			this.textAspectRatio.Size = new System.Drawing.Size(232, 24);
			this.textAspectRatio.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textAspectRatio.TabIndex = 11;
			this.textAspectRatio.TabStop = false;
			this.textAspectRatio.Text = "&Available aspect ratios:";
			this.textAspectRatio.TextTransparency = 1F;
			this.textAspectRatio.ToolTip = "";
			this.textAspectRatio.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// panelEffects
			// 
			this.panelEffects.BackColor = System.Drawing.Color.Transparent;
			this.panelEffects.ControlID = "";
			this.panelEffects.Controls.Add(this.pcleCheckAudioEffects);
			this.panelEffects.Controls.Add(this.pcleCheck3dEffects);
			this.panelEffects.Font = new System.Drawing.Font("Arial", 9.75F);
			this.panelEffects.ForeColor = System.Drawing.Color.Black;
			this.panelEffects.GroupBoxCaption = "Page switching effects";
			this.panelEffects.HasOutline = true;
			this.panelEffects.Location = new System.Drawing.Point(312, 368);
			this.panelEffects.Name = "panelEffects";
			this.panelEffects.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelEffects.OutlineWidth = 1F;
			this.panelEffects.RescaleMode = false;
			this.panelEffects.Size = new System.Drawing.Size(272, 96);
			this.panelEffects.TabIndex = 11;
			this.panelEffects.Text = "Page switching effects";
			this.panelEffects.Transparency = 1;
			this.panelEffects.Visible = false;
			// 
			// panelGeneral
			// 
			this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelDisplay.BackgroundImage")));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(616, 68);
			this.panelGeneral.TabIndex = 7;
			// 
			// pcleCheckAudioEffects
			// 
			this.pcleCheckAudioEffects.BackColor = System.Drawing.Color.Transparent;
			this.pcleCheckAudioEffects.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.pcleCheckAudioEffects.Checked = false;
			this.pcleCheckAudioEffects.ClickSound = "";
			this.pcleCheckAudioEffects.ControlID = null;
			this.pcleCheckAudioEffects.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.pcleCheckAudioEffects.DoubleBuffer = false;
			this.pcleCheckAudioEffects.GotFocusSound = "";
			this.pcleCheckAudioEffects.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleCheckAudioEffects.ImageChecked")));
			this.pcleCheckAudioEffects.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckAudioEffects.ImageCheckedDisabled")));
			this.pcleCheckAudioEffects.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckAudioEffects.ImageCheckedDown")));
			this.pcleCheckAudioEffects.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckAudioEffects.ImageCheckedMouseOver")));
			this.pcleCheckAudioEffects.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckAudioEffects.ImageDisabled")));
			this.pcleCheckAudioEffects.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckAudioEffects.ImageDown")));
			this.pcleCheckAudioEffects.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckAudioEffects.ImageMouseOver")));
			this.pcleCheckAudioEffects.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleCheckAudioEffects.ImageNormal")));
			this.pcleCheckAudioEffects.Location = new System.Drawing.Point(16, 56);
			this.pcleCheckAudioEffects.LostFocusSound = "";
			this.pcleCheckAudioEffects.Name = "pcleCheckAudioEffects";
			this.pcleCheckAudioEffects.Offset = new System.Drawing.Point(24, 0);
			this.pcleCheckAudioEffects.Selectable = true;
			this.pcleCheckAudioEffects.Size = new System.Drawing.Size(248, 24);
			this.pcleCheckAudioEffects.TabIndex = 7;
			this.pcleCheckAudioEffects.Text = "Enable audio effects";
			this.pcleCheckAudioEffects.ToolTip = "";
			this.pcleCheckAudioEffects.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.pcleCheckAudioEffects_CheckedChanged);
			this.pcleCheckAudioEffects.Visible = false;
			// 
			// pcleCheck3dEffects
			// 
			this.pcleCheck3dEffects.BackColor = System.Drawing.Color.Transparent;
			this.pcleCheck3dEffects.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.pcleCheck3dEffects.Checked = false;
			this.pcleCheck3dEffects.ClickSound = "";
			this.pcleCheck3dEffects.ControlID = null;
			this.pcleCheck3dEffects.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.pcleCheck3dEffects.DoubleBuffer = false;
			this.pcleCheck3dEffects.GotFocusSound = "";
			this.pcleCheck3dEffects.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleCheck3dEffects.ImageChecked")));
			this.pcleCheck3dEffects.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheck3dEffects.ImageCheckedDisabled")));
			this.pcleCheck3dEffects.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleCheck3dEffects.ImageCheckedDown")));
			this.pcleCheck3dEffects.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheck3dEffects.ImageCheckedMouseOver")));
			this.pcleCheck3dEffects.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheck3dEffects.ImageDisabled")));
			this.pcleCheck3dEffects.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleCheck3dEffects.ImageDown")));
			this.pcleCheck3dEffects.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheck3dEffects.ImageMouseOver")));
			this.pcleCheck3dEffects.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleCheck3dEffects.ImageNormal")));
			this.pcleCheck3dEffects.Location = new System.Drawing.Point(16, 24);
			this.pcleCheck3dEffects.LostFocusSound = "";
			this.pcleCheck3dEffects.Name = "pcleCheck3dEffects";
			this.pcleCheck3dEffects.Offset = new System.Drawing.Point(24, 0);
			this.pcleCheck3dEffects.Selectable = true;
			this.pcleCheck3dEffects.Size = new System.Drawing.Size(248, 24);
			this.pcleCheck3dEffects.TabIndex = 6;
			this.pcleCheck3dEffects.Text = "Enable 3D effects";
			this.pcleCheck3dEffects.ToolTip = "";
			this.pcleCheck3dEffects.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.pcleCheck3DEffect_CheckedChanged);
			this.pcleCheck3dEffects.Visible = false;
			// 
			// checkHiResolutionOSD
			// 
			this.checkHiResolutionOSD.BackColor = System.Drawing.Color.Transparent;
			this.checkHiResolutionOSD.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.checkHiResolutionOSD.Checked = false;
			this.checkHiResolutionOSD.ClickSound = "";
			this.checkHiResolutionOSD.ControlID = null;
			this.checkHiResolutionOSD.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.checkHiResolutionOSD.DoubleBuffer = false;
			this.checkHiResolutionOSD.GotFocusSound = "";
			this.checkHiResolutionOSD.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkHiResolutionOSD.ImageChecked")));
			this.checkHiResolutionOSD.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkHiResolutionOSD.ImageCheckedDisabled")));
			this.checkHiResolutionOSD.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkHiResolutionOSD.ImageCheckedDown")));
			this.checkHiResolutionOSD.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkHiResolutionOSD.ImageCheckedMouseOver")));
			this.checkHiResolutionOSD.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkHiResolutionOSD.ImageDisabled")));
			this.checkHiResolutionOSD.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkHiResolutionOSD.ImageDown")));
			this.checkHiResolutionOSD.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkHiResolutionOSD.ImageMouseOver")));
			this.checkHiResolutionOSD.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkHiResolutionOSD.ImageNormal")));
			this.checkHiResolutionOSD.Location = new System.Drawing.Point(16, 56);
			this.checkHiResolutionOSD.LostFocusSound = "";
			this.checkHiResolutionOSD.Name = "checkHiResolutionOSD";
			this.checkHiResolutionOSD.Offset = new System.Drawing.Point(24, 0);
			this.checkHiResolutionOSD.Selectable = true;
			this.checkHiResolutionOSD.Size = new System.Drawing.Size(256, 24);
			this.checkHiResolutionOSD.TabIndex = 7;
			this.checkHiResolutionOSD.Text = "&Hi Resolution OSD";
			this.checkHiResolutionOSD.ToolTip = "";
			this.checkHiResolutionOSD.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkHiResolutionOSD_CheckedChanged);
			// 
			// DisplayPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.panelEffects);
			this.Controls.Add(this.panelAspectRatio);
			this.Controls.Add(this.panelVideostartsize);
			this.Controls.Add(this.panelVideoInterlace);
			this.Controls.Add(this.panelOsd);
			this.Controls.Add(this.panelDisplaySettings);
			this.Controls.Add(this.panelGeneral);
			this.Name = "DisplayPanel";
			this.Size = new System.Drawing.Size(592, 480);
			this.panelDisplaySettings.ResumeLayout(false);
			this.panelGeneral.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericOSDTime)).EndInit();
			this.panelOsd.ResumeLayout(false);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.DisplayPanel_Layout);
			this.panelVideoInterlace.ResumeLayout(false);
			this.panelVideostartsize.ResumeLayout(false);
			this.panelAspectRatio.ResumeLayout(false);
			this.panelEffects.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Each column panel keeps its Y and is scaled in X by ClientSize.Width / orgWidth. The
		/// code multiplies before dividing so integer division loses less. For example, at width
		/// 888 with orgWidth 592, panelOsd moves to 16*888/592 = 24 and becomes 280*888/592 = 420
		/// wide. panelVideoInterlace moves to 312*1.5 = 468 and becomes 272*1.5 = 408 wide.
		/// </summary>
		private void DisplayPanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
		  panelOsd.Location = new System.Drawing.Point(rPos * ClientSize.Width / orgWidth, panelOsd.Location.Y);
		  panelOsd.Width = rSize * ClientSize.Width / orgWidth;

		  panelDisplaySettings.Location= new System.Drawing.Point(rPos * ClientSize.Width / orgWidth, panelDisplaySettings.Location.Y);
		  panelDisplaySettings.Width = rSize * ClientSize.Width / orgWidth;
		  
		  panelAspectRatio.Location= new System.Drawing.Point(rPos * ClientSize.Width / orgWidth, panelAspectRatio.Location.Y);
		  panelAspectRatio.Width = rSize * ClientSize.Width / orgWidth;
		  
		  panelVideoInterlace.Location = new System.Drawing.Point(lPos * ClientSize.Width / orgWidth, panelVideoInterlace.Location.Y);
		  panelVideoInterlace.Width = lSize * ClientSize.Width / orgWidth;
		  
		  panelVideostartsize.Location = new System.Drawing.Point(lPos * ClientSize.Width / orgWidth, panelVideostartsize.Location.Y);
		  panelVideostartsize.Width = lSize * ClientSize.Width / orgWidth;

		  panelEffects.Location = new System.Drawing.Point(lPos * ClientSize.Width / orgWidth, panelEffects.Location.Y);
		  panelEffects.Width = lSize * ClientSize.Width / orgWidth;

		  // The header stays pinned to the top-left corner and always spans the full client width.
		  panelGeneral.Location = new System.Drawing.Point(0, 0);
		  panelGeneral.Size = new System.Drawing.Size (ClientSize.Width, panelGeneral.Height);
		}

		private void textOsdDuration_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// This writes only when the button becomes checked, so unchecking the partner radio does
		/// not overwrite the value. The value is stored as the enum member's name.
		/// </summary>
		private void tvRadioButton_CheckedChanged(bool newValue)
		{
			if(newValue)
			{
				Global.SM.SetProperty("Video.Display.PreferredOutput", PMCSettingsManager.DisplayTypeEnum.TVSet.ToString());
			}
		}
		private void pcRadioButton_CheckedChanged(bool newValue)
		{
			if(newValue)
			{
				Global.SM.SetProperty("Video.Display.PreferredOutput", PMCSettingsManager.DisplayTypeEnum.Monitor.ToString());
			}
		}
		private void radioWindow_CheckedChanged(bool newValue)
		{
			if(newValue)
			{
				Global.SM.SetPropertyAsBool("Video.Display.StartFullSize", false);
			}
		}
		private void radioFullscreen_CheckedChanged(bool newValue)
		{
			if(newValue)
			{
				Global.SM.SetPropertyAsBool("Video.Display.StartFullSize", true);
			}
		}
		private void radioDayMonthYear_CheckedChanged(bool newValue)
		{
			if(newValue)
			{
				Global.SM.SetPropertyAsBool("General.TimeFormat", false);
			}
		}
		private void radioMonthDayYear_CheckedChanged(bool newValue)
		{
			if(newValue)
			{
				Global.SM.SetPropertyAsBool("General.TimeFormat", true);
			}
		}
		private void radio2FieldsInterlaced_CheckedChanged(bool newValue)
		{
			if(newValue)
			{
				// ReloadControls maps this same string back to radio2FieldsInterlaced.
				Global.SM.SetProperty("Video.Display.Deinterlace", "0");
			}
		}
		private void radio2FieldsDeinterlaced_CheckedChanged(bool newValue)
		{
			if(newValue)
			{
				// ReloadControls maps this same string back to radio2FieldsDeinterlaced.
				Global.SM.SetProperty("Video.Display.Deinterlace", "2");
			}
		}
		private void comboAspectRatio_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The stored value is the ID of the selected LabeledListItem, not its display text.
			string selVal = (comboAspectRatio.Items[comboAspectRatio.SelectedIndex] as LabeledListItem).ID;
			Global.SM.SetProperty("Video.Display.AspectRatio", selVal);
		}
		/// <summary>
		/// This enables or disables every OSD detail control together with the Enable OSD checkbox.
		/// </summary>
		private void EnableOSD(bool enabled)
		{
			textOsdTransparencyValue.Enabled = enabled;
			sliderOsdTransparency.Enabled = enabled;
			
			textOsdSeconds.Enabled = enabled;
			numericOSDTime.Enabled = enabled;
			
			textOsdTransparency.Enabled = enabled;
			textOsdDuration.Enabled = enabled;

			checkHiResolutionOSD.Enabled = enabled;
		}
		private void checkEnableOSD_CheckedChanged(bool newValue)
		{
			bool enableOSD = newValue;
			// The setting is stored first, then the dependent controls follow the new state.
			Global.SM.SetPropertyAsBool("General.EnableOSD", enableOSD);
			EnableOSD(enableOSD);
		}
		private void checkHiResolutionOSD_CheckedChanged(bool newValue)
		{
			Global.SM.SetPropertyAsBool("OSD.HiResolutionMode", newValue);
		}
		private void checkCropping_CheckedChanged(bool newValue)
		{
			Global.SM.SetPropertyAsBool("Video.Display.Cropping", newValue);
		}
		private void checkHWAccel_CheckedChanged(bool newValue)
		{
			Global.SM.SetPropertyAsBool("General.UseHardwareAccel", newValue);
		}
		private void numericOSDTime_Leave(object sender, System.EventArgs e)
		{
			numericOSDTime_ValueChanged(sender,e);
		}
		/// <summary>
		/// The decimal value is written as text, so 5 is stored as "5". This handler also runs on
		/// LostFocus and Leave, which stores the value when the box loses focus as well as when it
		/// changes.
		/// </summary>
		private void numericOSDTime_ValueChanged(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty("General.OSDDuration", string.Format("{0}", numericOSDTime.Value));
		}
		private void sliderOsdTransparency_ValueChanged(int oldValue, int newValue)
		{
			// The value is stored as text, and the label next to the slider mirrors it. The
			// designer sets the slider maximum to 90.
			Global.SM.SetProperty("General.OSDTransparency", newValue.ToString());

			textOsdTransparencyValue.Text = newValue.ToString();
			// Disable hi-resolution OSD when the transparency is set to automatic.
			if (newValue == 0)
				checkHiResolutionOSD.Enabled = false;
			else
				checkHiResolutionOSD.Enabled = true;

		}
		/// <summary>
		/// This fills every control from stored settings. OnActivated calls it once, after
		/// Global.Initialize.
		/// </summary>
		private void ReloadControls()
		{
			// The list is cleared first so that a repeated load does not add duplicate entries.
			comboAspectRatio.Items.Clear();

			ArrayList list = PMCSettingsManager.ResourceManager.EnumerateAspectRatios();
			foreach (LabeledListItem item in list)
			{
				comboAspectRatio.Items.Add(item);
			}

			string currentAspectRatio = PMCSettingsManager.ResourceManager.GetActualAspectRatioAsStringDecimal();
			for (int i = 0; i < comboAspectRatio.Items.Count; ++i)
			{
				// Matching is by exact ID string. If no item matches, the combo is left with no
				// selection.
				if (currentAspectRatio == (comboAspectRatio.Items[i] as LabeledListItem).ID)
				{
					comboAspectRatio.SelectedIndex = i;
					break;
				}
			}

			tvRadioButton.Text = Global.LM.GetString(PMCSettingsManager.DisplayTypeEnum.TVSet.ToString());
			pcRadioButton.Text = Global.LM.GetString(PMCSettingsManager.DisplayTypeEnum.Monitor.ToString());
			PMCSettingsManager.DisplayTypeEnum displayType = PMCSettingsManager.PmcSettingsManager.GetDisplayType();

			tvRadioButton.Checked = displayType == PMCSettingsManager.DisplayTypeEnum.TVSet;
			// This takes the complement so that exactly one of the two output radios is checked.
			pcRadioButton.Checked = !tvRadioButton.Checked;

			// When the setting is missing, the default of false selects Window.
			radioWindow.Checked = !Global.SM.GetPropertyAsBool("Video.Display.StartFullSize", false);
			radioFullscreen.Checked = !radioWindow.Checked;

			// Both effect checkboxes show as checked only when the license allows them and the
			// stored value is true; a missing value defaults to true.
			bool bTenFt = BraviVia.PMC.Licensing.License.GetLicense().IsTenFtAvailable();
			panelEffects.Enabled = bTenFt;
			pcleCheckAudioEffects.Enabled = bTenFt;
			pcleCheck3dEffects.Enabled = bTenFt;
			pcleCheckAudioEffects.Checked = (bTenFt && Global.SM.GetPropertyAsBool("General.AudioEffect", true));
			pcleCheck3dEffects.Checked = (bTenFt && Global.SM.GetPropertyAsBool("3D.EffectsEnabled", true));

			// Only "0" and "2" select a radio. Any other stored value leaves both radios as they
			// were.
			switch(Global.SM.GetProperty("Video.Display.Deinterlace"))
			{
				case "0":
					radio2FieldsInterlaced.Checked = true;
					break;
				case "2":
					radio2FieldsDeinterlaced.Checked = true;
					break;
			}

			bool enableOSD = Global.SM.GetPropertyAsBool("General.EnableOSD", true);
			checkEnableOSD.Checked = enableOSD;
			checkHiResolutionOSD.Checked = Global.SM.GetPropertyAsBool("OSD.HiResolutionMode", false);
			sliderOsdTransparency.Value = Global.SM.GetPropertyAsInt("General.OSDTransparency", 0);
			textOsdTransparencyValue.Text = sliderOsdTransparency.Value.ToString();

			// The stored value must lie between 1 and 10, the designer's Minimum and Maximum, or
			// NumericUpDown throws. A missing value defaults to 3.
			numericOSDTime.Value = Global.SM.GetPropertyAsInt("General.OSDDuration", 3);

			checkCropping.Checked = Global.SM.GetPropertyAsBool("Video.Display.Cropping", true);
			// When CheckDXVA is false, the checkbox is only disabled and its Checked state is not
			// read from settings.
			if (Global.CheckDXVA()) 
			{
				checkHWAccel.Enabled = true;
				checkHWAccel.Checked = Global.SM.GetPropertyAsBool("General.UseHardwareAccel", true);
			} 
			else checkHWAccel.Enabled = false;

			// This runs last so that the OSD detail controls match the loaded Enable OSD value.
			EnableOSD(enableOSD);

		}

		private void pcleCheckAudioEffects_CheckedChanged(bool newValue)
		{
			Global.SM.SetPropertyAsBool("General.AudioEffect", newValue);
		}

		private void pcleCheck3DEffect_CheckedChanged(bool newValue)
		{
			Global.SM.SetPropertyAsBool("3D.EffectsEnabled", newValue);
		}

	}
}

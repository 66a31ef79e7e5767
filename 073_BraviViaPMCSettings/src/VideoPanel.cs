/*
 * A settings page that shows the video standard and deinterlace mode and edits them through
 * Global.SM property keys. The constructor localizes the captions, fills the standard combo with
 * NTSC and PAL, and then calls ReloadControls. ReloadControls runs again whenever the panel
 * becomes visible, so the controls show the stored values. User changes are written back at once:
 * the standard combo writes "Video.Standard", and each interlace radio writes its digit to
 * "Video.Display.Deinterlace". The input and quality controls stay hidden.
 */
namespace BraviVia.PMC.Settings
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Elreno.Spezi.Controls;
	using OOF;
	using BraviVia.PMC.PMCSettingsManager;

	public class VideoPanel : SettingsPanel
	{
		private Elreno.Spezi.Controls.GalrozaPanel panelVideo;
		private Elreno.Spezi.Controls.GalrozaTextControl textVideoLabel;
		private Elreno.Spezi.Controls.GalrozaTextControl textVideoDescription;
		private Elreno.Spezi.Controls.GalrozaPanel panelVideoInput;
		private System.Windows.Forms.ComboBox comboVideoStandard;
		private System.Windows.Forms.ComboBox comboVideoInput;
		private Elreno.Spezi.Controls.GalrozaTextControl textVideoStandard;
		private Elreno.Spezi.Controls.GalrozaTextControl textVideoInput;
		private Elreno.Spezi.Controls.GalrozaPanel panelVideoInterlace;
		private Elreno.Spezi.Controls.GalrozaRadioButton radio2FieldsDeinterlaced;
		private Elreno.Spezi.Controls.GalrozaRadioButton radio2FieldsInterlaced;
		private Elreno.Spezi.Controls.GalrozaRadioButton radio1Field;
		private Elreno.Spezi.Controls.GalrozaPanel panelDeinterlaceQuality;
		private Elreno.Spezi.Controls.GalrozaTextControl textDeinterlaceQualityValue;
		private Elreno.Spezi.Controls.GalrozaSlider sliderDeinterlaceQuality;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public VideoPanel()
		{
		    // This call is required by the Windows.Forms Designer.
			InitializeComponent();

			textVideoInput.Visible = false;
			comboVideoInput.Visible = false;

			// The group-box captions are looked up by explicit keys after the general localization
			// pass.
			Global.LM.SetControlText(this);
			panelVideoInput.GroupBoxCaption = Global.LM.GetString("panelVideoInput.GroupBoxCaption");
			panelVideoInterlace.GroupBoxCaption = Global.LM.GetString("panelVideoInterlace.GroupBoxCaption");
			panelDeinterlaceQuality.GroupBoxCaption = Global.LM.GetString("panelDeinterlaceQuality.GroupBoxCaption");

			comboVideoStandard.Items.Clear();
			comboVideoStandard.Items.Add(RecordingTVStandard.NTSC.ToString());
			comboVideoStandard.Items.Add(RecordingTVStandard.PAL.ToString());

			// Any stored value other than exactly "NTSC", including a missing or empty one,
			// selects PAL. Setting SelectedIndex raises SelectedIndexChanged, which writes the
			// chosen name back to "Video.Standard".
			if ( RecordingTVStandard.NTSC.ToString() == Global.SM.GetProperty("Video.Standard") )
			{
				comboVideoStandard.SelectedIndex = 0;
			}
			else
			{
				comboVideoStandard.SelectedIndex = 1;
			}

			ReloadControls();
		}

		private void ReloadControls()
		{
			// The label gets the raw stored text before parsing, so it still shows that text when
			// parsing fails.
			textDeinterlaceQualityValue.Text = Global.SM.GetProperty("Video.Display.DeinterlaceQuality");

			try
			{
				sliderDeinterlaceQuality.Value = Convert.ToInt32(textDeinterlaceQualityValue.Text);
			}
			catch
			{
				// Non-numeric or out-of-range text, such as "abc", falls back to quality 5.
				sliderDeinterlaceQuality.Value = 5;
			}

			// A value other than "0", "1" or "2" leaves every radio as it was. Checking a radio
			// raises its handler, which writes the same digit back.
			switch (Global.SM.GetProperty("Video.Display.Deinterlace"))
			{
				case "0":
					radio1Field.Checked = true;
					break;

				case "1":
					radio2FieldsInterlaced.Checked = true;
					break;

				case "2":
					radio2FieldsDeinterlaced.Checked = true;
					break;
			}

			// This matches against "Video.Standard", the same key the constructor and the change
			// handler use.
			for (int i = 0; i < this.comboVideoStandard.Items.Count; ++i)
			{
				// This compares against the item text, which is the enum name added in the
				// constructor.
				if ( comboVideoStandard.Items[i].ToString() == Global.SM.GetProperty("Video.Standard") )
				{
					comboVideoStandard.SelectedIndex = i;
					break;
				}
			}

			// This is reached only when nothing is selected. It picks item 0, which is NTSC in the
			// order the constructor adds items.
			if ( -1 == comboVideoStandard.SelectedIndex && comboVideoStandard.Items.Count > 0 )
			{
				comboVideoStandard.SelectedIndex = 0;
			}

			// The input combo is emptied on every reload and nothing refills it.
			comboVideoInput.Items.Clear();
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(VideoPanel));
			this.panelVideo = new Elreno.Spezi.Controls.GalrozaPanel();
			this.textVideoLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textVideoDescription = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.panelVideoInput = new Elreno.Spezi.Controls.GalrozaPanel();
			this.comboVideoStandard = new System.Windows.Forms.ComboBox();
			this.comboVideoInput = new System.Windows.Forms.ComboBox();
			this.textVideoStandard = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textVideoInput = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.panelVideoInterlace = new Elreno.Spezi.Controls.GalrozaPanel();
			this.radio2FieldsDeinterlaced = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.radio2FieldsInterlaced = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.radio1Field = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.panelDeinterlaceQuality = new Elreno.Spezi.Controls.GalrozaPanel();
			this.textDeinterlaceQualityValue = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.sliderDeinterlaceQuality = new Elreno.Spezi.Controls.GalrozaSlider(this.components);
			this.panelVideo.SuspendLayout();
			this.panelVideoInput.SuspendLayout();
			this.panelVideoInterlace.SuspendLayout();
			this.panelDeinterlaceQuality.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelVideo
			// 
			this.panelVideo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelVideo.BackgroundImage")));
			this.panelVideo.ControlID = "";
			this.panelVideo.Controls.Add(this.textVideoLabel);
			this.panelVideo.Controls.Add(this.textVideoDescription);
			this.panelVideo.GroupBoxCaption = "";
			this.panelVideo.Location = new System.Drawing.Point(0, 0);
			this.panelVideo.Name = "panelVideo";
			this.panelVideo.OutlineColor = System.Drawing.Color.Black;
			this.panelVideo.OutlineWidth = 1;
			this.panelVideo.RescaleMode = false;
			this.panelVideo.Size = new System.Drawing.Size(591, 66);
			this.panelVideo.TabIndex = 0;
			this.panelVideo.Transparency = 1;
			// 
			// textVideoLabel
			// 
			this.textVideoLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textVideoLabel.BackColor = System.Drawing.Color.Transparent;
			this.textVideoLabel.ControlID = null;
			this.textVideoLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textVideoLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textVideoLabel.Location = new System.Drawing.Point(77, 13);
			this.textVideoLabel.Name = "textVideoLabel";
			this.textVideoLabel.Size = new System.Drawing.Size(496, 24);
			this.textVideoLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textVideoLabel.TabIndex = 0;
			this.textVideoLabel.TabStop = false;
			this.textVideoLabel.Text = "Video";
			this.textVideoLabel.TextTransparency = 1;
			this.textVideoLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textVideoDescription
			// 
			this.textVideoDescription.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textVideoDescription.BackColor = System.Drawing.Color.Transparent;
			this.textVideoDescription.ControlID = null;
			this.textVideoDescription.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textVideoDescription.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textVideoDescription.Location = new System.Drawing.Point(77, 34);
			this.textVideoDescription.Name = "textVideoDescription";
			this.textVideoDescription.Size = new System.Drawing.Size(496, 24);
			this.textVideoDescription.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textVideoDescription.TabIndex = 1;
			this.textVideoDescription.TabStop = false;
			this.textVideoDescription.Text = "Change the video input, video standard and interlace settings";
			this.textVideoDescription.TextTransparency = 1;
			this.textVideoDescription.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// panelVideoInput
			// 
			this.panelVideoInput.ControlID = "";
			this.panelVideoInput.Controls.Add(this.comboVideoStandard);
			this.panelVideoInput.Controls.Add(this.comboVideoInput);
			this.panelVideoInput.Controls.Add(this.textVideoStandard);
			this.panelVideoInput.Controls.Add(this.textVideoInput);
			this.panelVideoInput.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelVideoInput.GroupBoxCaption = "Video input";
			this.panelVideoInput.HasOutline = true;
			this.panelVideoInput.Location = new System.Drawing.Point(16, 72);
			this.panelVideoInput.Name = "panelVideoInput";
			this.panelVideoInput.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelVideoInput.OutlineWidth = 1F;
			this.panelVideoInput.RescaleMode = false;
			this.panelVideoInput.Size = new System.Drawing.Size(256, 248);
			this.panelVideoInput.TabIndex = 1;
			this.panelVideoInput.Text = "Video input";
			this.panelVideoInput.Transparency = 1;
			// 
			// comboVideoStandard
			// 
			this.comboVideoStandard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboVideoStandard.Location = new System.Drawing.Point(16, 48);
			this.comboVideoStandard.Name = "comboVideoStandard";
			this.comboVideoStandard.Size = new System.Drawing.Size(224, 24);
			this.comboVideoStandard.TabIndex = 1;
			this.comboVideoStandard.SelectedIndexChanged += new System.EventHandler(this.comboVideoStandard_SelectedIndexChanged);
			// 
			// comboVideoInput
			// 
			this.comboVideoInput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboVideoInput.Location = new System.Drawing.Point(16, 112);
			this.comboVideoInput.Name = "comboVideoInput";
			this.comboVideoInput.Size = new System.Drawing.Size(224, 24);
			this.comboVideoInput.TabIndex = 0;
			this.comboVideoInput.Visible = false;
			this.comboVideoInput.SelectedIndexChanged += new System.EventHandler(this.comboVideoInput_SelectedIndexChanged);
			// 
			// textVideoStandard
			// 
			this.textVideoStandard.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textVideoStandard.BackColor = System.Drawing.Color.Transparent;
			this.textVideoStandard.ControlID = null;
			this.textVideoStandard.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textVideoStandard.Location = new System.Drawing.Point(16, 24);
			this.textVideoStandard.Name = "textVideoStandard";
			this.textVideoStandard.Size = new System.Drawing.Size(216, 23);
			this.textVideoStandard.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textVideoStandard.TabIndex = 2;
			this.textVideoStandard.TabStop = false;
			this.textVideoStandard.Text = "Video &standard:";
			this.textVideoStandard.TextTransparency = 1;
			this.textVideoStandard.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textVideoInput
			// 
			this.textVideoInput.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textVideoInput.BackColor = System.Drawing.Color.Transparent;
			this.textVideoInput.ControlID = null;
			this.textVideoInput.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textVideoInput.Location = new System.Drawing.Point(16, 88);
			this.textVideoInput.Name = "textVideoInput";
			this.textVideoInput.Size = new System.Drawing.Size(224, 16);
			this.textVideoInput.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textVideoInput.TabIndex = 0;
			this.textVideoInput.TabStop = false;
			this.textVideoInput.Text = "&Video input:";
			this.textVideoInput.TextTransparency = 1;
			this.textVideoInput.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.textVideoInput.Visible = false;
			// 
			// panelVideoInterlace
			// 
			this.panelVideoInterlace.ControlID = "";
			this.panelVideoInterlace.Controls.Add(this.radio2FieldsDeinterlaced);
			this.panelVideoInterlace.Controls.Add(this.radio2FieldsInterlaced);
			this.panelVideoInterlace.Controls.Add(this.radio1Field);
			this.panelVideoInterlace.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelVideoInterlace.GroupBoxCaption = "Video interlace";
			this.panelVideoInterlace.HasOutline = true;
			this.panelVideoInterlace.Location = new System.Drawing.Point(296, 72);
			this.panelVideoInterlace.Name = "panelVideoInterlace";
			this.panelVideoInterlace.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelVideoInterlace.OutlineWidth = 1F;
			this.panelVideoInterlace.RescaleMode = false;
			this.panelVideoInterlace.Size = new System.Drawing.Size(288, 144);
			this.panelVideoInterlace.TabIndex = 2;
			this.panelVideoInterlace.Text = "Video interlace";
			this.panelVideoInterlace.Transparency = 1;
			// 
			// radio2FieldsDeinterlaced
			// 
			this.radio2FieldsDeinterlaced.BackColor = System.Drawing.Color.Transparent;
			this.radio2FieldsDeinterlaced.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.radio2FieldsDeinterlaced.Checked = false;
			this.radio2FieldsDeinterlaced.ControlID = null;
			this.radio2FieldsDeinterlaced.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.radio2FieldsDeinterlaced.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radio2FieldsDeinterlaced.ImageChecked")));
			this.radio2FieldsDeinterlaced.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radio2FieldsDeinterlaced.ImageCheckedDisabled")));
			this.radio2FieldsDeinterlaced.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radio2FieldsDeinterlaced.ImageCheckedDown")));
			this.radio2FieldsDeinterlaced.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radio2FieldsDeinterlaced.ImageCheckedMouseOver")));
			this.radio2FieldsDeinterlaced.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radio2FieldsDeinterlaced.ImageDisabled")));
			this.radio2FieldsDeinterlaced.ImageDown = ((System.Drawing.Image)(resources.GetObject("radio2FieldsDeinterlaced.ImageDown")));
			this.radio2FieldsDeinterlaced.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radio2FieldsDeinterlaced.ImageMouseOver")));
			this.radio2FieldsDeinterlaced.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radio2FieldsDeinterlaced.ImageNormal")));
			this.radio2FieldsDeinterlaced.Location = new System.Drawing.Point(24, 96);
			this.radio2FieldsDeinterlaced.Name = "radio2FieldsDeinterlaced";
			this.radio2FieldsDeinterlaced.Offset = new System.Drawing.Point(24, 0);
			this.radio2FieldsDeinterlaced.Size = new System.Drawing.Size(248, 24);
			this.radio2FieldsDeinterlaced.TabIndex = 4;
			this.radio2FieldsDeinterlaced.Text = "2 fields &de-interlaced";
			this.radio2FieldsDeinterlaced.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.radio2FieldsDeinterlaced_CheckedChanged);
			// 
			// radio2FieldsInterlaced
			// 
			this.radio2FieldsInterlaced.BackColor = System.Drawing.Color.Transparent;
			this.radio2FieldsInterlaced.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.radio2FieldsInterlaced.Checked = false;
			this.radio2FieldsInterlaced.ControlID = null;
			this.radio2FieldsInterlaced.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.radio2FieldsInterlaced.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radio2FieldsInterlaced.ImageChecked")));
			this.radio2FieldsInterlaced.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radio2FieldsInterlaced.ImageCheckedDisabled")));
			this.radio2FieldsInterlaced.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radio2FieldsInterlaced.ImageCheckedDown")));
			this.radio2FieldsInterlaced.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radio2FieldsInterlaced.ImageCheckedMouseOver")));
			this.radio2FieldsInterlaced.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radio2FieldsInterlaced.ImageDisabled")));
			this.radio2FieldsInterlaced.ImageDown = ((System.Drawing.Image)(resources.GetObject("radio2FieldsInterlaced.ImageDown")));
			this.radio2FieldsInterlaced.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radio2FieldsInterlaced.ImageMouseOver")));
			this.radio2FieldsInterlaced.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radio2FieldsInterlaced.ImageNormal")));
			this.radio2FieldsInterlaced.Location = new System.Drawing.Point(24, 64);
			this.radio2FieldsInterlaced.Name = "radio2FieldsInterlaced";
			this.radio2FieldsInterlaced.Offset = new System.Drawing.Point(24, 0);
			this.radio2FieldsInterlaced.Size = new System.Drawing.Size(248, 24);
			this.radio2FieldsInterlaced.TabIndex = 3;
			this.radio2FieldsInterlaced.Text = "&2 fields interlaced";
			this.radio2FieldsInterlaced.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.radio2FieldsInterlaced_CheckedChanged);
			// 
			// radio1Field
			// 
			this.radio1Field.BackColor = System.Drawing.Color.Transparent;
			this.radio1Field.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.radio1Field.Checked = false;
			this.radio1Field.ControlID = null;
			this.radio1Field.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.radio1Field.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radio1Field.ImageChecked")));
			this.radio1Field.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radio1Field.ImageCheckedDisabled")));
			this.radio1Field.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radio1Field.ImageCheckedDown")));
			this.radio1Field.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radio1Field.ImageCheckedMouseOver")));
			this.radio1Field.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radio1Field.ImageDisabled")));
			this.radio1Field.ImageDown = ((System.Drawing.Image)(resources.GetObject("radio1Field.ImageDown")));
			this.radio1Field.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radio1Field.ImageMouseOver")));
			this.radio1Field.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radio1Field.ImageNormal")));
			this.radio1Field.Location = new System.Drawing.Point(24, 32);
			this.radio1Field.Name = "radio1Field";
			this.radio1Field.Offset = new System.Drawing.Point(24, 0);
			this.radio1Field.Size = new System.Drawing.Size(248, 24);
			this.radio1Field.TabIndex = 2;
			this.radio1Field.Text = "&1 field";
			this.radio1Field.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.radio1Field_CheckedChanged);
			// 
			// panelDeinterlaceQuality
			// 
			this.panelDeinterlaceQuality.ControlID = "";
			this.panelDeinterlaceQuality.Controls.Add(this.textDeinterlaceQualityValue);
			this.panelDeinterlaceQuality.Controls.Add(this.sliderDeinterlaceQuality);
			this.panelDeinterlaceQuality.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelDeinterlaceQuality.GroupBoxCaption = "D&e-interlace quality";
			this.panelDeinterlaceQuality.HasOutline = true;
			this.panelDeinterlaceQuality.Location = new System.Drawing.Point(296, 240);
			this.panelDeinterlaceQuality.Name = "panelDeinterlaceQuality";
			this.panelDeinterlaceQuality.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelDeinterlaceQuality.OutlineWidth = 1F;
			this.panelDeinterlaceQuality.RescaleMode = false;
			this.panelDeinterlaceQuality.Size = new System.Drawing.Size(288, 80);
			this.panelDeinterlaceQuality.TabIndex = 3;
			this.panelDeinterlaceQuality.Text = "D&e-interlace quality";
			this.panelDeinterlaceQuality.Transparency = 1;
			this.panelDeinterlaceQuality.Visible = false;
			// 
			// textDeinterlaceQualityValue
			// 
			this.textDeinterlaceQualityValue.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textDeinterlaceQualityValue.BackColor = System.Drawing.Color.Transparent;
			this.textDeinterlaceQualityValue.ControlID = null;
			this.textDeinterlaceQualityValue.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.textDeinterlaceQualityValue.Location = new System.Drawing.Point(240, 32);
			this.textDeinterlaceQualityValue.Name = "textDeinterlaceQualityValue";
			this.textDeinterlaceQualityValue.Size = new System.Drawing.Size(32, 23);
			this.textDeinterlaceQualityValue.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textDeinterlaceQualityValue.TabIndex = 1;
			this.textDeinterlaceQualityValue.Text = "100";
			this.textDeinterlaceQualityValue.TextTransparency = 1;
			this.textDeinterlaceQualityValue.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// sliderDeinterlaceQuality
			// 
			this.sliderDeinterlaceQuality.BackColor = System.Drawing.Color.Transparent;
			this.sliderDeinterlaceQuality.ControlID = null;
			this.sliderDeinterlaceQuality.Image = ((System.Drawing.Image)(resources.GetObject("sliderDeinterlaceQuality.Image")));
			this.sliderDeinterlaceQuality.ImageCursor = ((System.Drawing.Image)(resources.GetObject("sliderDeinterlaceQuality.ImageCursor")));
			this.sliderDeinterlaceQuality.ImageCursorFocused = ((System.Drawing.Image)(resources.GetObject("sliderDeinterlaceQuality.ImageCursorFocused")));
			this.sliderDeinterlaceQuality.ImageTick = ((System.Drawing.Image)(resources.GetObject("sliderDeinterlaceQuality.ImageTick")));
			this.sliderDeinterlaceQuality.Location = new System.Drawing.Point(16, 32);
			this.sliderDeinterlaceQuality.Name = "sliderDeinterlaceQuality";
			this.sliderDeinterlaceQuality.Size = new System.Drawing.Size(224, 25);
			this.sliderDeinterlaceQuality.TabIndex = 5;
			this.sliderDeinterlaceQuality.Text = "galrozaSlider1";
			this.sliderDeinterlaceQuality.Visible = false;
			this.sliderDeinterlaceQuality.ValueChanged += new Elreno.Spezi.Controls.GalrozaVariableValueBase.ValueChangedHandler(this.sliderDeinterlaceQuality_ValueChanged);
			// 
			// VideoPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.panelDeinterlaceQuality);
			this.Controls.Add(this.panelVideoInterlace);
			this.Controls.Add(this.panelVideoInput);
			this.Controls.Add(this.panelVideo);
			this.Name = "VideoPanel";
			this.Size = new System.Drawing.Size(595, 480);
			this.VisibleChanged += new System.EventHandler(this.VideoPanel_VisibleChanged);
			this.panelVideo.ResumeLayout(false);
			this.panelVideoInput.ResumeLayout(false);
			this.panelVideoInterlace.ResumeLayout(false);
			this.panelDeinterlaceQuality.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void sliderDeinterlaceQuality_ValueChanged(int oldValue, int newValue)
		{
			// The slider only updates the label. The quality is never written to the settings.
			textDeinterlaceQualityValue.Text = newValue.ToString();
		}

		private void radio1Field_CheckedChanged(bool newValue)
		{
			// Unchecking also raises this handler with false. Only the newly checked radio writes,
			// so the stored digit follows the checked button.
			if( newValue )
			{
				Global.SM.SetProperty("Video.Display.Deinterlace", "0");
			}

			EnableDeinterlaceQuality();
		}

		private void radio2FieldsInterlaced_CheckedChanged(bool newValue)
		{
			if( newValue )
			{
				Global.SM.SetProperty("Video.Display.Deinterlace", "1");
			}

			EnableDeinterlaceQuality();
		}

		private void radio2FieldsDeinterlaced_CheckedChanged(bool newValue)
		{
			if( newValue )
			{
				Global.SM.SetProperty("Video.Display.Deinterlace", "2");
			}

			EnableDeinterlaceQuality();
		}

		private void comboVideoStandard_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// This writes "NTSC" or "PAL", the exact strings that the constructor and
			// ReloadControls compare against.
			Global.SM.SetProperty("Video.Standard", comboVideoStandard.Items[comboVideoStandard.SelectedIndex].ToString() );
		}

		private void comboVideoInput_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty("Video.Input", comboVideoInput.Text);		
		}

		internal void EnableDeinterlaceQuality()
		{
		}

		private void VideoPanel_VisibleChanged(object sender, System.EventArgs e)
		{
			// Reloading happens only when the panel is shown, not when it is hidden.
			if ( this.Visible )
			{
				ReloadControls();
			}
		}
	}
}

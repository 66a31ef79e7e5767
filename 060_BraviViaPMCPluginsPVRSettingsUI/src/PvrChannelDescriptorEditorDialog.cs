/*
 * A modal dialog for editing an analog PVR channel through an AnalogPvrChannelDescriptorEditor,
 * with a live preview player that is retuned whenever a setting changes. On load the player is
 * placed in the preview frame, the captions are translated, and the country, video standard and
 * band lists are filled from the editor's current values. The band list, frequency spinner and
 * fine-tuning slider all edit the editor's Frequency. Each handler writes the new value into the
 * editor and then updates the other two controls. The shared _handleFrequencyEvents flag keeps
 * those updates from firing the handlers again.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Elreno.Spezi.Controls;
using BraviVia.QUASL;
using BraviVia.PMC.Plugins.PVR.Configuration;
using BraviVia.PMC.Plugins.PVR.Properties;
using BraviVia.PMC.Settings;

namespace BraviVia.PMC.Plugins.PVR.SettingsUI {
	/// <summary>Summary description for PvrChannelDescriptorEditorDialog.</summary>
	public class PvrChannelDescriptorEditorDialog : System.Windows.Forms.Form {

    #region Private Members

    private System.ComponentModel.IContainer components;

    private GalrozaPanel pclePanelChannel;
    private GalrozaPanel pclePanelAdvanced;
    private GalrozaPanel pclePanelPreview;
    private Label labelBand;
    private Label labelFrequency;
    private Label labelFineTuning;
    private Label labelSignalStrength;
    private ComboBox comboBoxBand;
    private NumericUpDown numericUpDownFrequency;
    private GalrozaSlider pcleSliderFineTuning;
    private GalrozaGraphBar pcleGraphBarSignalStrength;
    private Label labelCountryCode;
    private Label labelSignalType;
    private Label labelStandard;
    private ComboBox comboBoxCountryCode;
    private ComboBox comboBoxSignalType;
    private ComboBox comboBoxStandard;
    private Panel panelPreviewFrame;
    private GalrozaButton pcleButtonCancel;
    private GalrozaButton pcleButtonOK;

    /// <summary>
    /// The editor holds the channel's Frequency, CountryCode and VideoStandard; every control reads
    /// from it and writes back to it, and every handler returns at once when it is null.
    /// </summary>
    private AnalogPvrChannelDescriptorEditor _editor;
    #endregion
    /// <summary>
    /// Despite its name, true means frequency events are ignored: it is set while one handler or
    /// initialization changes the other controls, so their ValueChanged/SelectedIndexChanged events
    /// return early instead of looping back.
    /// </summary>
    private bool _handleFrequencyEvents = false;

		/// <summary>
		/// Chains to the private constructor so the designer controls exist before the editor is
		/// stored; Load and Closing are hooked only here, so only a dialog built with an editor
		/// drives the player.
		/// </summary>
		public PvrChannelDescriptorEditorDialog(AnalogPvrChannelDescriptorEditor editor) : this() {

      _editor = editor;

      this.Load += new System.EventHandler(this.PvrChannelDescriptorEditorDialog_Load);
      this.Closing += new System.ComponentModel.CancelEventHandler(this.PvrChannelDescriptorEditorDialog_Closing);
		}

#region Construction and initialization

    private PvrChannelDescriptorEditorDialog() {

      //
      // The method InitializeComponent is a WINDOWS FORM MANAGER SERVICES
      // required
      // method. It must reside UNALTERED in this code module. It CANNOT
      // be split. ANY (attempted) change in
      // this code shall be performed under the visible supervision of the
      // WINDOWS FORM MANAGER SERVICE and NEVER via the code-editor.
      //
      InitializeComponent();

      // The range is set after InitializeComponent and bounds every value UpdateFrequency writes
      // from the editor or the slider.
      numericUpDownFrequency.Increment = 50;
      numericUpDownFrequency.Maximum = 1000000;
      numericUpDownFrequency.Minimum = 30000;

    }

    /// <summary>
    /// The player is docked into the preview frame and prepared with the editor before Initialize
    /// runs, because initialization and later changes call UpdateTuner, which plays through that
    /// player.
    /// </summary>
    private void PvrChannelDescriptorEditorDialog_Load(object sender, System.EventArgs e) {
      if(Player != null) {
        Player.Dock = System.Windows.Forms.DockStyle.Fill;
        panelPreviewFrame.Controls.Add(Player);
        Player.Visible = true;
        PTrace.D2(PTraceConfig.DefaultTraceModule, "Player added: enable=" + Player.Enabled + ", visible=" + Player.Visible + ", size=" + Player.Size);
        Player.PreparePlayer(_editor);
      }
      Translate();
      Initialize();
    }

    /// <summary>
    /// Shuts the preview player down and detaches it from the frame so it is no longer a child of
    /// this form.
    /// </summary>
    private void PvrChannelDescriptorEditorDialog_Closing(object sender, CancelEventArgs e) {
      Player.ShutdownPlayer();
      panelPreviewFrame.Controls.Clear();
    }

#endregion

#region Initialization

    /// <summary>
    /// Country codes come first because the standard and band lists depend on the country; the flag
    /// suppresses frequency handlers while the combos are filled, but the country and standard
    /// handlers do not check it.
    /// </summary>
    private void Initialize() {

      _handleFrequencyEvents = true;
      InitializeCountryCodes();
      InitializeVideoStandards();
      InitializeBands();
      _handleFrequencyEvents = false;
    }

    /// <summary>Initializes the country code combo.</summary>
    public void InitializeCountryCodes() {

      // Each table entry is wrapped and added, and the entry equal to the editor's code is
      // selected. If none matches, the editor takes the scan settings' country code from the
      // antenna's channel finder, and the combo stays unselected.
      CountryCodeTable table = CountryCodeTable.Instance;

      foreach(CountryCode item in table) {
        CountryCodeListViewItem o = new CountryCodeListViewItem(item);

        comboBoxCountryCode.Items.Add(o);
        if(item == _editor.CountryCode) {
          comboBoxCountryCode.SelectedItem = o;
        }
      }
      if(comboBoxCountryCode.SelectedItem == null) {
        ChannelFinder cf = _editor.PvrComponent.GetChannelFinder(_editor.AntennaIndex) as ChannelFinder;

        if(cf != null && cf.Settings != null) {
          _editor.CountryCode = (cf.Settings as DefaultScanSettings).CountryCode;
        }
      }
      UpdateCountryCode();
    }
    /// <summary>Initializes the video standard combo.</summary>
    public void InitializeVideoStandards() {

      // Items hold the enum names as strings, so later code matches them by ToString and converts
      // back with Enum.Parse.
      EnumConverter converter = new EnumConverter(typeof(Interop.TaldeVel.tagAnalogVideoStandard));
      ICollection classes = converter.GetStandardValues();

      foreach(object item in classes) {
        TranslatedListViewItem o = new TranslatedListViewItem(item.ToString());

        comboBoxStandard.Items.Add(o);
      }
      UpdateVideoStandard();
    }
    /// <summary>Initializes the band combo.</summary>
    private void InitializeBands() {

      // Cleared because this also runs when the country changes; with no bands the combo and label
      // are disabled and the spinner and slider are left as they are.
      comboBoxBand.Items.Clear();

      Interop.TaldeVel.IBands bands = Bands;

      if(bands == null || bands.Count == 0) {
        comboBoxBand.Enabled = false;
        labelBand.Enabled = false;
        return;
      }

      comboBoxBand.Enabled = true;
      labelBand.Enabled = true;

      // The device's band collection is indexed from 1 to Count inclusive. The combo is Sorted, so
      // display order can differ from device order.
      for(int count = bands.Count, i = 1; i <= count; i++) {
        Interop.TaldeVel.IBand band = bands[i];
        comboBoxBand.Items.Add(new BandListViewItem(band));
      }

      // Selects the band containing the editor's frequency, or none. UpdateFineTuning must follow
      // UpdateBands, because it takes the slider range from the selected band.
      comboBoxBand.SelectedItem = GetBand(_editor.Frequency);

      UpdateBands();
      UpdateFrequency();
      UpdateFineTuning();
    }
    /// <summary>
    /// The window title is built by formatting the translated text with the descriptor's name and
    /// device name.
    /// </summary>
    private void Translate() {

      PvrChannelDescriptor descriptor = _editor.ChannelDescriptor as PvrChannelDescriptor;

      this.Text = string.Format(Global.Translated("Channel.Editor.PVR.Text"), descriptor.Name, descriptor.DeviceName);

      pclePanelChannel.GroupBoxCaption = Global.Translated("Channel.Editor.PVR.pclePanelCaption.Text");
      pclePanelAdvanced.GroupBoxCaption = Global.Translated("Channel.Editor.PVR.pclePanelAdvanced.Text");
      pclePanelPreview.GroupBoxCaption = Global.Translated("Channel.Editor.PVR.pclePanelPreview.Text");
      pcleButtonCancel.Text = Global.Translated("Channel.Editor.PVR.pcleButtonCancel.Text");
      pcleButtonOK.Text = Global.Translated("Channel.Editor.PVR.pcleButtonOK.Text");

      labelBand.Text = Global.Translated("Channel.Editor.PVR.labelBand.Text");
      labelCountryCode.Text = Global.Translated("Channel.Editor.PVR.labelCountryCode.Text");
      labelFineTuning.Text = Global.Translated("Channel.Editor.PVR.labelFineTuning.Text");
      labelFrequency.Text = Global.Translated("Channel.Editor.PVR.labelFrequency.Text");
      labelSignalStrength.Text = Global.Translated("Channel.Editor.PVR.labelSignalStrength.Text");
      labelSignalType.Text = Global.Translated("Channel.Editor.PVR.labelSignalType.Text");
      labelStandard.Text = Global.Translated("Channel.Editor.PVR.labelStandard.Text");
    }

#endregion

    protected override void Dispose(bool disposing) {
      if(disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

#region Component Designer generated code

    /// <summary>Gets the reference to the bands installed in the device.</summary>
    public Interop.TaldeVel.IBands Bands {
      get {
        // Reaches the tuner through the player's hook and reads its Bands through the ITunerInput
        // interface.
        return (_editor == null ? null : (Player.PvrHook.Tuner.Tuner as Interop.TaldeVel.ITunerInput).Bands);
      }
    }
    /// <summary>
    /// This method is required for Windows Forms designer support. Do not change the
    /// contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager wizardResource = new System.Resources.ResourceManager(typeof(BraviVia.PMC.Plugins.PVR.SettingsUI.PvrChannelDescriptorEditorDialog));
      //
      // pclePanelChannel
      //
      this.pclePanelChannel = new Elreno.Spezi.Controls.GalrozaPanel();
      this.pcleGraphBarSignalStrength = new Elreno.Spezi.Controls.GalrozaGraphBar();
      this.pcleSliderFineTuning = new Elreno.Spezi.Controls.GalrozaSlider(this.components);
      this.numericUpDownFrequency = new System.Windows.Forms.NumericUpDown();
      this.comboBoxBand = new System.Windows.Forms.ComboBox();
      this.labelSignalStrength = new System.Windows.Forms.Label();
      this.labelFineTuning = new System.Windows.Forms.Label();
      this.labelFrequency = new System.Windows.Forms.Label();
      this.labelBand = new System.Windows.Forms.Label();
      //
      // pclePanelAdvanced
      //
      this.pclePanelAdvanced = new Elreno.Spezi.Controls.GalrozaPanel();
      this.comboBoxStandard = new System.Windows.Forms.ComboBox();
      this.comboBoxSignalType = new System.Windows.Forms.ComboBox();
      this.comboBoxCountryCode = new System.Windows.Forms.ComboBox();
      this.labelStandard = new System.Windows.Forms.Label();
      this.labelSignalType = new System.Windows.Forms.Label();
      this.labelCountryCode = new System.Windows.Forms.Label();
      //
      // pclePanelPreview
      //
      this.pclePanelPreview = new Elreno.Spezi.Controls.GalrozaPanel();
      this.panelPreviewFrame = new System.Windows.Forms.Panel();
      this.pcleButtonCancel = new Elreno.Spezi.Controls.GalrozaButton(this.components);
      this.pcleButtonOK = new Elreno.Spezi.Controls.GalrozaButton(this.components);
      this.pclePanelChannel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrequency)).BeginInit();
      this.pclePanelAdvanced.SuspendLayout();
      this.pclePanelPreview.SuspendLayout();
      this.SuspendLayout();
      // 
      // pclePanelChannel
      // 
      this.pclePanelChannel.ControlID = "";
      this.pclePanelChannel.Controls.Add(this.pcleSliderFineTuning);
      this.pclePanelChannel.Controls.Add(this.numericUpDownFrequency);
      this.pclePanelChannel.Controls.Add(this.comboBoxBand);
      this.pclePanelChannel.Controls.Add(this.labelFineTuning);
      this.pclePanelChannel.Controls.Add(this.labelFrequency);
      this.pclePanelChannel.Controls.Add(this.labelBand);
      this.pclePanelChannel.GroupBoxCaption = "Channel";
      this.pclePanelChannel.HasOutline = true;
      this.pclePanelChannel.Location = new System.Drawing.Point(8, 8);
      this.pclePanelChannel.Name = "pclePanelChannel";
      this.pclePanelChannel.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
      this.pclePanelChannel.OutlineWidth = 1F;
      this.pclePanelChannel.RescaleMode = false;
      this.pclePanelChannel.Size = new System.Drawing.Size(256, 168);
      this.pclePanelChannel.TabIndex = 0;
      this.pclePanelChannel.Text = "Channel";
      this.pclePanelChannel.Transparency = 1;
      // 
      // pcleGraphBarSignalStrength
      // 
      this.pcleGraphBarSignalStrength.BackColor = System.Drawing.Color.Transparent;
      this.pcleGraphBarSignalStrength.BackgroundImage = ((System.Drawing.Image)(wizardResource.GetObject("pcleGraphBarSignalStrength.BackgroundImage")));
      this.pcleGraphBarSignalStrength.ControlID = "";
      this.pcleGraphBarSignalStrength.DoubleBuffer = false;
      this.pcleGraphBarSignalStrength.ForegroundImage = ((System.Drawing.Image)(wizardResource.GetObject("pcleGraphBarSignalStrength.ForegroundImage")));
      this.pcleGraphBarSignalStrength.Location = new System.Drawing.Point(232, 40);
      this.pcleGraphBarSignalStrength.Name = "pcleGraphBarSignalStrength";
      this.pcleGraphBarSignalStrength.Selectable = true;
      this.pcleGraphBarSignalStrength.Size = new System.Drawing.Size(24, 144);
      this.pcleGraphBarSignalStrength.TabIndex = 7;
      this.pcleGraphBarSignalStrength.Text = "pcleGraphBar1";
      // 
      // pcleSliderFineTuning
      // 
      this.pcleSliderFineTuning.BackColor = System.Drawing.Color.Transparent;
      this.pcleSliderFineTuning.BackgroundImage = ((System.Drawing.Image)(wizardResource.GetObject("pcleSliderFineTuning.BackgroundImage")));
      this.pcleSliderFineTuning.ControlID = "";
      this.pcleSliderFineTuning.CursorBounds = new System.Drawing.Rectangle(10, 0, 19, 28);
      this.pcleSliderFineTuning.DoubleBuffer = true;
      this.pcleSliderFineTuning.Image = ((System.Drawing.Image)(wizardResource.GetObject("pcleSliderFineTuning.Image")));
      this.pcleSliderFineTuning.ImageActivated = ((System.Drawing.Image)(wizardResource.GetObject("pcleSliderFineTuning.ImageActivated")));
      this.pcleSliderFineTuning.ImageCursor = ((System.Drawing.Image)(wizardResource.GetObject("pcleSliderFineTuning.ImageCursor")));
      this.pcleSliderFineTuning.ImageCursorFocused = ((System.Drawing.Image)(wizardResource.GetObject("pcleSliderFineTuning.ImageCursorFocused")));
      this.pcleSliderFineTuning.ImageTick = ((System.Drawing.Image)(wizardResource.GetObject("pcleSliderFineTuning.ImageTick")));
      this.pcleSliderFineTuning.IntervalBounds = new System.Drawing.Rectangle(10, 0, 130, 30);
      this.pcleSliderFineTuning.Location = new System.Drawing.Point(24, 112);
      this.pcleSliderFineTuning.Name = "pcleSliderFineTuning";
      this.pcleSliderFineTuning.RotateImages = true;
      this.pcleSliderFineTuning.Selectable = true;
      this.pcleSliderFineTuning.Size = new System.Drawing.Size(150, 30);
      this.pcleSliderFineTuning.SkipCursor = false;
      this.pcleSliderFineTuning.TabIndex = 6;
      this.pcleSliderFineTuning.Text = "pcleSlider1";
      this.pcleSliderFineTuning.TickFrequency = 50;
      this.pcleSliderFineTuning.SkipTickDrawing = false;
      this.pcleSliderFineTuning.ValueChanged += new Elreno.Spezi.Controls.GalrozaVariableValueBase.ValueChangedHandler(this.pcleSliderFineTuning_ValueChanged);
      // 
      // numericUpDownFrequency
      // 
      this.numericUpDownFrequency.Location = new System.Drawing.Point(120, 56);
      this.numericUpDownFrequency.Name = "numericUpDownFrequency";
      this.numericUpDownFrequency.TabIndex = 5;
      this.numericUpDownFrequency.ValueChanged += new System.EventHandler(this.numericUpDownFrequency_ValueChanged);
      // 
      // comboBoxBand
      // 
      this.comboBoxBand.Location = new System.Drawing.Point(120, 24);
      this.comboBoxBand.Name = "comboBoxBand";
      this.comboBoxBand.Size = new System.Drawing.Size(121, 21);
      this.comboBoxBand.TabIndex = 4;
      this.comboBoxBand.Sorted = true;
      this.comboBoxBand.Text = "comboBox1";
      this.comboBoxBand.SelectedIndexChanged += new System.EventHandler(this.comboBoxBand_SelectedIndexChanged);
      this.comboBoxBand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      // 
      // labelSignalStrength
      // 
      this.labelSignalStrength.Location = new System.Drawing.Point(216, 16);
      this.labelSignalStrength.Name = "labelSignalStrength";
      this.labelSignalStrength.Size = new System.Drawing.Size(56, 21);
      this.labelSignalStrength.TabIndex = 3;
      this.labelSignalStrength.Text = "label4";
      this.labelSignalStrength.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.labelSignalStrength.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // labelFineTuning
      // 
      this.labelFineTuning.Location = new System.Drawing.Point(8, 88);
      this.labelFineTuning.Name = "labelFineTuning";
      this.labelFineTuning.Size = new System.Drawing.Size(100, 21);
      this.labelFineTuning.TabIndex = 2;
      this.labelFineTuning.Text = "label3";
      // 
      // labelFrequency
      // 
      this.labelFrequency.Location = new System.Drawing.Point(8, 56);
      this.labelFrequency.Name = "labelFrequency";
      this.labelFrequency.Size = new System.Drawing.Size(100, 21);
      this.labelFrequency.TabIndex = 1;
      this.labelFrequency.Text = "label2";
      // 
      // labelBand
      // 
      this.labelBand.Location = new System.Drawing.Point(8, 24);
      this.labelBand.Name = "labelBand";
      this.labelBand.Size = new System.Drawing.Size(100, 21);
      this.labelBand.TabIndex = 0;
      this.labelBand.Text = "label1";
      // 
      // pclePanelAdvanced
      // 
      this.pclePanelAdvanced.ControlID = "";
      this.pclePanelAdvanced.Controls.Add(this.comboBoxStandard);
      this.pclePanelAdvanced.Controls.Add(this.comboBoxCountryCode);
      this.pclePanelAdvanced.Controls.Add(this.labelStandard);
      this.pclePanelAdvanced.Controls.Add(this.labelCountryCode);
      this.pclePanelAdvanced.GroupBoxCaption = "Advanced";
      this.pclePanelAdvanced.HasOutline = true;
      this.pclePanelAdvanced.Location = new System.Drawing.Point(8, 184);
      this.pclePanelAdvanced.Name = "pclePanelAdvanced";
      this.pclePanelAdvanced.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
      this.pclePanelAdvanced.OutlineWidth = 1F;
      this.pclePanelAdvanced.RescaleMode = false;
      this.pclePanelAdvanced.Size = new System.Drawing.Size(256, 88);
      this.pclePanelAdvanced.TabIndex = 1;
      this.pclePanelAdvanced.Text = "Advanced";
      this.pclePanelAdvanced.Transparency = 1;
      // 
      // comboBoxStandard
      // 
      this.comboBoxStandard.Location = new System.Drawing.Point(112, 56);
      this.comboBoxStandard.Name = "comboBoxStandard";
      this.comboBoxStandard.Size = new System.Drawing.Size(121, 21);
      this.comboBoxStandard.TabIndex = 5;
      this.comboBoxStandard.Text = "comboBox4";
      this.comboBoxStandard.SelectedIndexChanged += new System.EventHandler(this.comboBoxStandard_SelectedIndexChanged);
      this.comboBoxStandard.Sorted = true;
      this.comboBoxStandard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      // 
      // comboBoxSignalType
      // 
      this.comboBoxSignalType.Location = new System.Drawing.Point(112, 56);
      this.comboBoxSignalType.Name = "comboBoxSignalType";
      this.comboBoxSignalType.Size = new System.Drawing.Size(121, 21);
      this.comboBoxSignalType.TabIndex = 4;
      this.comboBoxSignalType.Text = "comboBox3";
      this.comboBoxSignalType.SelectedIndexChanged += new System.EventHandler(this.comboBoxSignalType_SelectedIndexChanged);
      this.comboBoxSignalType.Sorted = true;
      this.comboBoxSignalType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      // 
      // comboBoxCountryCode
      // 
      this.comboBoxCountryCode.Location = new System.Drawing.Point(112, 24);
      this.comboBoxCountryCode.Name = "comboBoxCountryCode";
      this.comboBoxCountryCode.Size = new System.Drawing.Size(121, 21);
      this.comboBoxCountryCode.TabIndex = 3;
      this.comboBoxCountryCode.Text = "comboBox2";
      this.comboBoxCountryCode.SelectedIndexChanged += new System.EventHandler(this.comboBoxCountryCode_SelectedIndexChanged);
      this.comboBoxCountryCode.Sorted = true;
      this.comboBoxCountryCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      // 
      // labelStandard
      // 
      this.labelStandard.Location = new System.Drawing.Point(8, 56);
      this.labelStandard.Name = "labelStandard";
      this.labelStandard.Size = new System.Drawing.Size(100, 21);
      this.labelStandard.TabIndex = 2;
      this.labelStandard.Text = "label7";
      // 
      // labelSignalType
      // 
      this.labelSignalType.Location = new System.Drawing.Point(8, 56);
      this.labelSignalType.Name = "labelSignalType";
      this.labelSignalType.Size = new System.Drawing.Size(100, 21);
      this.labelSignalType.TabIndex = 1;
      this.labelSignalType.Text = "label6";
      // 
      // labelCountryCode
      // 
      this.labelCountryCode.Location = new System.Drawing.Point(8, 24);
      this.labelCountryCode.Name = "labelCountryCode";
      this.labelCountryCode.Size = new System.Drawing.Size(100, 21);
      this.labelCountryCode.TabIndex = 0;
      this.labelCountryCode.Text = "label5";
      // 
      // pclePanelPreview
      // 
      this.pclePanelPreview.ControlID = "";
      this.pclePanelPreview.Controls.Add(this.panelPreviewFrame);
      this.pclePanelPreview.GroupBoxCaption = "Preview";
      this.pclePanelPreview.HasOutline = true;
      this.pclePanelPreview.Location = new System.Drawing.Point(272, 8);
      this.pclePanelPreview.Name = "pclePanelPreview";
      this.pclePanelPreview.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
      this.pclePanelPreview.OutlineWidth = 1F;
      this.pclePanelPreview.RescaleMode = false;
      this.pclePanelPreview.Size = new System.Drawing.Size(280, 296);
      this.pclePanelPreview.TabIndex = 2;
      this.pclePanelPreview.Text = "Preview";
      this.pclePanelPreview.Transparency = 1;
      // 
      // panelPreviewFrame
      // 
      this.panelPreviewFrame.Location = new System.Drawing.Point(32, 40);
      this.panelPreviewFrame.Name = "panelPreviewFrame";
      this.panelPreviewFrame.Size = new System.Drawing.Size(176, 144);
      this.panelPreviewFrame.TabIndex = 0;
      // 
      // pcleButtonCancel
      // 
      this.pcleButtonCancel.BackColor = System.Drawing.Color.Transparent;
      this.pcleButtonCancel.ClickSound = "";
      this.pcleButtonCancel.ControlID = "";
      this.pcleButtonCancel.DoubleBuffer = false;
      this.pcleButtonCancel.GotFocusSound = "";
      this.pcleButtonCancel.ImageDisabled = ((System.Drawing.Image)(wizardResource.GetObject("pcleButtonCancel.ImageDisabled")));
      this.pcleButtonCancel.ImageDown = ((System.Drawing.Image)(wizardResource.GetObject("pcleButtonCancel.ImageDown")));
      this.pcleButtonCancel.ImageMouseOver = ((System.Drawing.Image)(wizardResource.GetObject("pcleButtonCancel.ImageMouseOver")));
      this.pcleButtonCancel.ImageNormal = ((System.Drawing.Image)(wizardResource.GetObject("pcleButtonCancel.ImageNormal")));
      this.pcleButtonCancel.ImageStretch = true;
      this.pcleButtonCancel.Location = new System.Drawing.Point(424, 328);
      this.pcleButtonCancel.LostFocusSound = "";
      this.pcleButtonCancel.Name = "pcleButtonCancel";
      this.pcleButtonCancel.Selectable = true;
      this.pcleButtonCancel.Size = new System.Drawing.Size(126, 29);
      this.pcleButtonCancel.TabIndex = 3;
      this.pcleButtonCancel.Text = "pcleButton1";
      this.pcleButtonCancel.Click += new System.EventHandler(this.pcleButtonCancel_Click);
      // 
      // pcleButtonOK
      // 
      this.pcleButtonOK.BackColor = System.Drawing.Color.Transparent;
      this.pcleButtonOK.ClickSound = "";
      this.pcleButtonOK.ControlID = "";
      this.pcleButtonOK.DoubleBuffer = false;
      this.pcleButtonOK.GotFocusSound = "";
      this.pcleButtonOK.ImageDisabled = ((System.Drawing.Image)(wizardResource.GetObject("pcleButtonOK.ImageDisabled")));
      this.pcleButtonOK.ImageDown = ((System.Drawing.Image)(wizardResource.GetObject("pcleButtonOK.ImageDown")));
      this.pcleButtonOK.ImageMouseOver = ((System.Drawing.Image)(wizardResource.GetObject("pcleButtonOK.ImageMouseOver")));
      this.pcleButtonOK.ImageNormal = ((System.Drawing.Image)(wizardResource.GetObject("pcleButtonOK.ImageNormal")));
      this.pcleButtonOK.ImageStretch = true;
      this.pcleButtonOK.Location = new System.Drawing.Point(288, 328);
      this.pcleButtonOK.LostFocusSound = "";
      this.pcleButtonOK.Name = "pcleButtonOK";
      this.pcleButtonOK.Selectable = true;
      this.pcleButtonOK.Size = new System.Drawing.Size(126, 29);
      this.pcleButtonOK.TabIndex = 4;
      this.pcleButtonOK.Text = "pcleButton2";
      this.pcleButtonOK.Click += new System.EventHandler(this.pcleButtonOK_Click);
      // 
      // PvrChannelDescriptorEditorDialog
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(202)))), ((int)(((byte)(204)))));
      this.ClientSize = new System.Drawing.Size(560, 333);
      this.ControlBox = false;
      this.Controls.Add(this.pcleButtonOK);
      this.Controls.Add(this.pcleButtonCancel);
      this.Controls.Add(this.pclePanelPreview);
      this.Controls.Add(this.pclePanelAdvanced);
      this.Controls.Add(this.pclePanelChannel);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "PvrChannelDescriptorEditorDialog";
      this.Text = "PvrChannelDescriptorEditorDialog";
      this.Layout += new System.Windows.Forms.LayoutEventHandler(this.PvrChannelDescriptorEditorDialog_Layout);
      this.pclePanelChannel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrequency)).EndInit();
      this.pclePanelAdvanced.ResumeLayout(false);
      this.pclePanelPreview.ResumeLayout(false);
      this.ResumeLayout(true);

    }

    /// <summary>
    /// Keeps a 10-pixel margin around the edges, puts OK 5 pixels left of Cancel at the bottom
    /// right, and stretches the advanced and preview panels down to 20 pixels above the buttons.
    /// </summary>
    private void PvrChannelDescriptorEditorDialog_Layout(object sender, LayoutEventArgs e) {

      pcleButtonCancel.Location = new System.Drawing.Point(this.ClientSize.Width - 10 - pcleButtonCancel.Width, this.ClientSize.Height - 10 - pcleButtonCancel.Height);
      pcleButtonOK.Location = new System.Drawing.Point(pcleButtonCancel.Left - 5 - pcleButtonCancel.Width, this.ClientSize.Height - 10 - pcleButtonOK.Height);
      pclePanelChannel.Location = new System.Drawing.Point(10, 10);
      pclePanelAdvanced.Location = new System.Drawing.Point(10, pclePanelChannel.Bottom + 10);
      pclePanelAdvanced.Size = new System.Drawing.Size(pclePanelChannel.Width, pcleButtonCancel.Top - 20 - pclePanelAdvanced.Top);

      // The slider starts 10 pixels into the channel panel and is 20 pixels narrower than the
      // advanced panel, which has the same width as the channel panel.
      pcleSliderFineTuning.Location = new System.Drawing.Point(10, pcleSliderFineTuning.Top);
      
      pcleSliderFineTuning.Size = new System.Drawing.Size(pclePanelAdvanced.Width - 20, pcleSliderFineTuning.Height);
      pclePanelPreview.Location = new System.Drawing.Point(pclePanelChannel.Right + 10, 10);
      pclePanelPreview.Size = new System.Drawing.Size(this.ClientSize.Width - 10 - pclePanelPreview.Left, pcleButtonCancel.Top - 20 - pclePanelPreview.Top);

      // The preview frame is fitted at 4:3 inside the panel and centred. For a 280x296 panel:
      // 260x256 available, 256 > 195, so the frame is 260x195 at (10, 50).
      int width = pclePanelPreview.Width - 20;
      int height = pclePanelPreview.Height - 40;

      if(height > width * 3/4) {
        height = width * 3/4;
      } else {
        width = height * 4/3;
      }
      panelPreviewFrame.Size = new System.Drawing.Size(width, height);
      panelPreviewFrame.Location = new System.Drawing.Point((pclePanelPreview.Width - 20 - width) / 2 + 10, (pclePanelPreview.Height - 40 - height) / 2 + 20);
    }

#endregion

    /// <summary>
    /// Runs the frequency handler directly so the spinner's current value is pushed into the editor
    /// before closing, even if no ValueChanged arrived for it.
    /// </summary>
    private void pcleButtonOK_Click(object sender, System.EventArgs e) {

      numericUpDownFrequency_ValueChanged(sender, e);

      DialogResult = DialogResult.OK;
      Close();
    }

    private void pcleButtonCancel_Click(object sender, System.EventArgs e) {

      DialogResult = DialogResult.Cancel;
      Close();
    }

    /// <summary>
    /// Choosing a band moves the editor to that band's mid frequency, then refreshes the spinner
    /// and the slider range before retuning.
    /// </summary>
    private void comboBoxBand_SelectedIndexChanged(object sender, System.EventArgs e) {
      
      if(_editor == null) {
        return;
      }
      if(_handleFrequencyEvents) {
        return;
      }
      _handleFrequencyEvents = true;

      BandListViewItem o = comboBoxBand.SelectedItem as BandListViewItem;

      if(o != null) {
        _editor.Frequency = o.MidFrequency;
        UpdateFrequency();
        UpdateFineTuning();
        UpdateTuner();
      }
      _handleFrequencyEvents = false;
    }
    /// <summary>
    /// The spinner value is cast to int, and nothing happens if it equals the editor's frequency.
    /// Otherwise the band containing it is reselected (possibly none), which resets the slider
    /// range, and the tuner is retuned.
    /// </summary>
    private void numericUpDownFrequency_ValueChanged(object sender, System.EventArgs e) {

      if(_editor == null) {
        return;
      }
      if(_handleFrequencyEvents) {
        return;
      }
      _handleFrequencyEvents = true;

      int frequency = (int)numericUpDownFrequency.Value;

      if(frequency != _editor.Frequency) {
        _editor.Frequency = frequency;
        BandListViewItem o = GetBand(frequency);

        if(o != comboBoxBand.SelectedItem) {
          comboBoxBand.SelectedItem = o;
        }
        UpdateFineTuning();
        UpdateTuner();
      }
      _handleFrequencyEvents = false;
    }

    /// <summary>
    /// Mirrors the spinner handler but refreshes the spinner instead of the slider, so the slider's
    /// own range is kept while dragging.
    /// </summary>
    private void pcleSliderFineTuning_ValueChanged(int oldValue, int newValue) {

      if(_editor == null) {
        return;
      }
      if(_handleFrequencyEvents) {
        return;
      }
      _handleFrequencyEvents = true;

      int frequency = pcleSliderFineTuning.Value;

      if(frequency != _editor.Frequency) {
        _editor.Frequency = frequency;
        BandListViewItem o = GetBand(frequency);

        if(o != comboBoxBand.SelectedItem) {
          comboBoxBand.SelectedItem = o;
        }
        UpdateFrequency();
        UpdateTuner();
      }
      _handleFrequencyEvents = false;
    }
    /// <summary>
    /// The standard is reset to None so that UpdateVideoStandard selects the new country's default.
    /// That selection fires the unguarded standard handler, which writes the default into the
    /// editor and retunes. The bands are then reloaded under the flag.
    /// </summary>
    private void comboBoxCountryCode_SelectedIndexChanged(object sender, System.EventArgs e) {

      if(_editor == null) {
        return;
      }

      CountryCodeListViewItem o = comboBoxCountryCode.SelectedItem as CountryCodeListViewItem;

      if(o != null) {
        if(o.CountryCode != _editor.CountryCode) {
          _editor.CountryCode = o.CountryCode;
          
          _editor.VideoStandard = Interop.TaldeVel.tagAnalogVideoStandard.AnalogVideo_None;
          UpdateCountryCode();
          UpdateVideoStandard();
          UpdateTuner();
          _handleFrequencyEvents = true;
          InitializeBands();
          _handleFrequencyEvents = false;
          UpdateTuner();
        }
      }
    }
    private void comboBoxSignalType_SelectedIndexChanged(object sender, System.EventArgs e) {
      
      if(_editor == null) {
        return;
      }
    }
    /// <summary>
    /// Compares by enum name; if parsing fails, the exception is swallowed and the editor keeps its
    /// previous standard.
    /// </summary>
    private void comboBoxStandard_SelectedIndexChanged(object sender, System.EventArgs e) {

      if(_editor == null) {
        return;
      }

      TranslatedListViewItem o = comboBoxStandard.SelectedItem as TranslatedListViewItem;

      if(o != null) {
        if(o.Value != _editor.VideoStandard.ToString()) {
          try {
            _editor.VideoStandard = (Interop.TaldeVel.tagAnalogVideoStandard)System.Enum.Parse(typeof(Interop.TaldeVel.tagAnalogVideoStandard), o.Value);
            UpdateTuner();
          } catch {
          }
        }
      }
    }

    /// <summary>
    /// Returns the first band in the combo's sorted order whose IsInBand accepts the frequency, or
    /// null if none does or the list is empty.
    /// </summary>
    private BandListViewItem GetBand(int frequency) {

      foreach(BandListViewItem item in comboBoxBand.Items) {
        if(item.IsInBand(frequency)) {
          return item;
        }
      }
      return null;
    }
    private void UpdateBands() {
      comboBoxBand.SelectedItem = GetBand(_editor.Frequency);
    }
    private void UpdateFrequency() {
      numericUpDownFrequency.Value = _editor.Frequency;
    }
    /// <summary>
    /// Uses the selected band's limits, or ±4000 around the frequency when no band contains it.
    /// Tick spacing follows the span: 8000 gives 500, 3000 gives 250, under 250 gives 10.
    /// </summary>
    private void UpdateFineTuning() {

      BandListViewItem o = comboBoxBand.SelectedItem as BandListViewItem;

      if(o != null) {
        pcleSliderFineTuning.Min = o.MinFrequency;
        pcleSliderFineTuning.Max = o.MaxFrequency;
      } else {
        pcleSliderFineTuning.Min = _editor.Frequency - 4000;
        pcleSliderFineTuning.Max = _editor.Frequency + 4000;
      }
      int frequency = pcleSliderFineTuning.Max - pcleSliderFineTuning.Min;

      if(frequency >= 5000) {
        pcleSliderFineTuning.TickFrequency = 500;
      } else if(frequency >= 2500) {
        pcleSliderFineTuning.TickFrequency = 250;
      } else if(frequency >= 1000) {
        pcleSliderFineTuning.TickFrequency = 100;
      } else if(frequency >= 500) {
        pcleSliderFineTuning.TickFrequency = 50;
      } else if(frequency >= 250) {
        pcleSliderFineTuning.TickFrequency = 25;
      } else {
        pcleSliderFineTuning.TickFrequency = 10;
      }
      pcleSliderFineTuning.Value = _editor.Frequency;
    }
    /// <summary>
    /// Retunes first, then refreshes the standard selection for the current country.
    /// </summary>
    private void UpdateCountryCode() {
      
      UpdateTuner();
      UpdateSignalType();
    }
    private void UpdateSignalType() {
      UpdateVideoStandard();
    }
    /// <summary>
    /// A None standard is replaced by the country's default for display only. The first item with a
    /// matching name is selected; if none matches, the selection is left unchanged.
    /// </summary>
    private void UpdateVideoStandard() {
      
      Interop.TaldeVel.tagAnalogVideoStandard videoStandard = _editor.VideoStandard;

      if(videoStandard == Interop.TaldeVel.tagAnalogVideoStandard.AnalogVideo_None && _editor.CountryCode != null) {
        videoStandard = _editor.CountryCode.DefaultVideoStandard;
      }
      foreach(TranslatedListViewItem o in comboBoxStandard.Items) {
        if(o.Value == videoStandard.ToString()) {
          comboBoxStandard.SelectedItem = o;
          return;
        }
      }
    }

#region UI Methods

    /// <summary>
    /// Null when there is no editor or the component's player is not a Player.
    /// </summary>
    private Player Player {
      get {
        return (_editor == null ? null : _editor.PvrComponent.Player as Player);
      }
    }

    /// <summary>
    /// Plays the editor's current settings. A failure is traced and shown in a message box but not
    /// rethrown, so the calling handler still clears its flag.
    /// </summary>
    private void UpdateTuner() {

      try {
        Player.Play(_editor);
      } catch(Exception ex) {
        PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
        MessageBox.Show(this, Global.Translated("Channel.Editor.PVR.Tuner.Failed.Message"), Global.Translated("Channel.Editor.PVR.Tuner.Failed.Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
#endregion
  }
}

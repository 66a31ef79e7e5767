/*
 * A modal dialog for editing an FM radio channel's band, frequency, fine tuning and country code,
 * with a live preview player that is retuned after each change. On load, the editor's player is
 * docked into the preview frame and prepared, the captions are translated, and then the country
 * codes and bands are filled in. The band combo box, the frequency spinner and the fine-tuning
 * slider all write the editor's Frequency and refresh one another. A shared flag stops those
 * refreshes from re-entering the handlers. Closing the dialog shuts the player down and empties
 * the preview frame.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BraviVia.QUASL;
using Elreno.Spezi.Controls;
using BraviVia.PMC.Base.MediaItems;
using Interop.TaldeVel;
using BraviVia.PMC.Plugins.PVR.Configuration;
using BraviVia.PMC.Plugins.PVR.Properties;
using BraviVia.PMC.Settings;


namespace BraviVia.PMC.Plugins.PVR.SettingsUI {
#pragma warning disable 436

	public class FMRadioPvrChannelDescriptorEditorDialog : Form {

		private System.ComponentModel.IContainer components;
		private GalrozaPanel           galrozaPanelChannel;
		private Label				labelBand;
		private Label               labelFrequency;
		private Label               labelFineTuning;
		private ComboBox            comboBoxBand;
		private NumericUpDown       numericUpDownFrequency;
		private GalrozaSlider          galrozaSliderFineTuning;
		private GalrozaPanel           galrozaPanelAdvanced;
		private Label				labelCountryCode;
		private ComboBox            comboBoxCountryCode;
		private GalrozaPanel           galrozaPanelPreview;
		private Panel               panelPreviewFrame;
		private GalrozaButton          galrozaButtonCancel;
		private GalrozaButton          galrozaButtonOK;

		/// <summary>
		/// Holds the channel state that every handler reads and writes (Frequency, CountryCode,
		/// AntennaIndex, PvrComponent). When it is null, the handlers and the Player and Bands
		/// properties return early.
		/// </summary>
		private FMRadioPvrChannelDescriptorEditor _editor;

		public FMRadioPvrChannelDescriptorEditorDialog(FMRadioPvrChannelDescriptorEditor editor)
			: this() {
			_editor = editor;
			Load += new EventHandler(PvrChannelDescriptorEditorDialog_Load);
			Closing += new System.ComponentModel.CancelEventHandler(PvrChannelDescriptorEditorDialog_Closing);
		}

		/// <summary>
		/// When true, frequency changes are ignored.
		/// </summary>
		private bool _handleFrequencyEvents = false;

		/// <summary>
		/// Builds the controls and limits the spinner to 30000..1000000 in steps of 50. The public
		/// constructor chains here, so this runs before _editor is set.
		/// </summary>
		private FMRadioPvrChannelDescriptorEditorDialog() {
			InitializeComponent();
			this.numericUpDownFrequency.Increment = 50;
			this.numericUpDownFrequency.Maximum = 1000000;
			this.numericUpDownFrequency.Minimum = 30000;
		}

		/// <summary>
		/// Player must be docked and prepared before Initialize runs, because the Bands property
		/// reaches the tuner through Player.PvrHook.
		/// </summary>
		private void PvrChannelDescriptorEditorDialog_Load(object sender, System.EventArgs e) {

			if (Player != null) {

				this.Player.Dock = DockStyle.Fill;
				this.panelPreviewFrame.Controls.Add(this.Player);
				this.Player.Visible = true;
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Player added: enable=" + this.Player.Enabled + ", visible=" + this.Player.Visible + ", size=" + this.Player.Size);

				this.Player.PreparePlayer(_editor);
			}
			Translate();
			Initialize();
		}

		private void PvrChannelDescriptorEditorDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e) {

			// Shuts the player down and then removes it from the frame, undoing what the Load
			// handler added.
			this.Player.ShutdownPlayer();
			this.panelPreviewFrame.Controls.Clear();
		}

		private void Initialize() {

			// While the flag is set, the SelectedItem and Value assignments made during setup make
			// the frequency handlers return at once, so nothing is written back to the editor or
			// retuned.
			_handleFrequencyEvents = true;

			InitializeCountryCodes();
			InitializeBands();

			_handleFrequencyEvents = false;
		}

		public void InitializeCountryCodes() {

			// First, create a list of all available country codes.
			CountryCodeTable tbl = CountryCodeTable.Instance;
			// Selecting the matching item raises comboBoxCountryCode_SelectedIndexChanged. That
			// handler acts only when the code differs from the editor's, so it does nothing here.
			foreach (CountryCode code in tbl) {
				ListViewItem item = new CountryCodeListViewItem(code);
				this.comboBoxCountryCode.Items.Add(item);

				// Select the current one, if we find it.
				if (code == _editor.CountryCode)
					this.comboBoxCountryCode.SelectedItem = item;
			}

			// If there's no current one, use the country code from settings.
			if (this.comboBoxCountryCode.SelectedItem == null) {

				// Get the current settings.
				ChannelFinder finder = _editor.PvrComponent.GetChannelFinder(_editor.AntennaIndex)
					as ChannelFinder;

				if (finder != null && finder.Settings != null) {
					// This fallback changes only the editor's CountryCode. The combo box is left
					// with no selection.
					_editor.CountryCode = (finder.Settings as DefaultScanSettings).CountryCode;
				}
			}

			this.UpdateCountryCode();
		}

		private void InitializeBands() {

			// Clearing first lets a country change rebuild the list from scratch. The Bands getter
			// pushes the current country code to the tuner before the bands are read.
			this.comboBoxBand.Items.Clear();

			IBands bands = Bands;
			// With no bands, the band controls are disabled and the method returns before the
			// spinner and slider are refreshed.
			if (bands == null || bands.Count == 0) {
				this.comboBoxBand.Enabled = false;
				this.labelBand.Enabled = false;
				return;
			} else {
				this.comboBoxBand.Enabled = true;
				this.labelBand.Enabled = true;
			}

			// The band collection is indexed from 1. For example, with Count 3 it reads bands[1],
			// bands[2] and bands[3].
			for (int n = bands.Count, i = 1; i <= n; i++) {
				IBand band = bands[i];
				this.comboBoxBand.Items.Add(new BandListViewItem(band));
			}

			// The combo box is sorted, so GetBand searches in display order, not tuner order. If
			// the frequency lies in no band, the selection is null.
			this.comboBoxBand.SelectedItem = this.GetBand(_editor.Frequency);
			this.UpdateBands();
			this.UpdateFrequency();
			this.UpdateFineTuning();
		}

		private void Translate() {

			PvrChannelDescriptor originalDescriptor = _editor.ChannelDescriptor as PvrChannelDescriptor;

			// The title is formatted with the descriptor's channel name and device name.
			this.Text = string.Format(Global.Translated("Channel.Editor.PVR.Text"),
				originalDescriptor.Name, originalDescriptor.DeviceName);
			this.galrozaPanelChannel.GroupBoxCaption = Global.Translated("Channel.Editor.PVR.galrozaPanelCaption.Text");
			this.galrozaPanelAdvanced.GroupBoxCaption = Global.Translated("Channel.Editor.PVR.galrozaPanelAdvanced.Text");
			this.galrozaPanelPreview.GroupBoxCaption = Global.Translated("Channel.Editor.PVR.galrozaPanelPreview.Text");
			this.galrozaButtonCancel.Text = Global.Translated("Channel.Editor.PVR.galrozaButtonCancel.Text");
			this.galrozaButtonOK.Text = Global.Translated("Channel.Editor.PVR.galrozaButtonOK.Text");
			this.labelBand.Text = Global.Translated("Channel.Editor.PVR.labelBand.Text");
			this.labelCountryCode.Text = Global.Translated("Channel.Editor.PVR.labelCountryCode.Text");
			this.labelFineTuning.Text = Global.Translated("Channel.Editor.PVR.labelFineTuning.Text");
			this.labelFrequency.Text = Global.Translated("Channel.Editor.PVR.labelFrequency.Text");
		}

		protected override void Dispose(bool disposing) {

			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Reading this property has a side effect. If the tuner input is an FM radio tuner, it is
		/// given the editor's country code before its bands are returned.
		/// </summary>
		public Interop.TaldeVel.IBands Bands {
			get {
				if (_editor == null)
					return null;

				ITunerInput input = this.Player.PvrHook.Tuner.Tuner as ITunerInput;
				if (input is IFMRadioTuner)
					(input as IFMRadioTuner).SetCountryCode(_editor.CountryCode.Code);

				return input.Bands;
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Images are loaded from the resources of PvrChannelDescriptorEditorDialog, not of this
		/// class.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PvrChannelDescriptorEditorDialog));
			this.galrozaPanelChannel = new Elreno.Spezi.Controls.GalrozaPanel();
			this.galrozaSliderFineTuning = new Elreno.Spezi.Controls.GalrozaSlider(components);
			this.numericUpDownFrequency = new System.Windows.Forms.NumericUpDown();
			this.comboBoxBand = new System.Windows.Forms.ComboBox();
			this.labelFineTuning = new System.Windows.Forms.Label();
			this.labelFrequency = new System.Windows.Forms.Label();
			this.labelBand = new System.Windows.Forms.Label();
			this.galrozaPanelAdvanced = new Elreno.Spezi.Controls.GalrozaPanel();
			this.comboBoxCountryCode = new System.Windows.Forms.ComboBox();
			this.labelCountryCode = new System.Windows.Forms.Label();
			this.galrozaPanelPreview = new Elreno.Spezi.Controls.GalrozaPanel();
			this.panelPreviewFrame = new System.Windows.Forms.Panel();
			this.galrozaButtonCancel = new Elreno.Spezi.Controls.GalrozaButton(components);
			this.galrozaButtonOK = new Elreno.Spezi.Controls.GalrozaButton(components);
			this.galrozaPanelChannel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrequency)).BeginInit();
			this.galrozaPanelAdvanced.SuspendLayout();
			this.galrozaPanelPreview.SuspendLayout();
			this.SuspendLayout();
			// 
			// galrozaPanelChannel
			// 
			this.galrozaPanelChannel.ControlID = "";
			this.galrozaPanelChannel.Controls.Add(this.galrozaSliderFineTuning);
			this.galrozaPanelChannel.Controls.Add(this.numericUpDownFrequency);
			this.galrozaPanelChannel.Controls.Add(this.comboBoxBand);
			this.galrozaPanelChannel.Controls.Add(this.labelFineTuning);
			this.galrozaPanelChannel.Controls.Add(this.labelFrequency);
			this.galrozaPanelChannel.Controls.Add(this.labelBand);
			this.galrozaPanelChannel.GroupBoxCaption = "Channel";
			this.galrozaPanelChannel.HasOutline = true;
			this.galrozaPanelChannel.Location = new System.Drawing.Point(8, 8);
			this.galrozaPanelChannel.Name = "galrozaPanelChannel";
			this.galrozaPanelChannel.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.galrozaPanelChannel.OutlineWidth = 1;
			this.galrozaPanelChannel.RescaleMode = false;
			this.galrozaPanelChannel.Size = new System.Drawing.Size(256, 168);
			this.galrozaPanelChannel.TabIndex = 0;
			this.galrozaPanelChannel.Text = "Channel";
			this.galrozaPanelChannel.Transparency = 1;
			// 
			// galrozaSliderFineTuning
			// 
			this.galrozaSliderFineTuning.BackColor = System.Drawing.Color.Transparent;
			this.galrozaSliderFineTuning.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("galrozaSliderFineTuning.BackgroundImage")));
			this.galrozaSliderFineTuning.ControlID = "";
			this.galrozaSliderFineTuning.CursorBounds = new System.Drawing.Rectangle(10, 0, 19, 28);
			this.galrozaSliderFineTuning.DoubleBuffer = true;
			this.galrozaSliderFineTuning.Image = ((System.Drawing.Image)(resources.GetObject("galrozaSliderFineTuning.Image")));
			this.galrozaSliderFineTuning.ImageActivated = ((System.Drawing.Image)(resources.GetObject("galrozaSliderFineTuning.ImageActivated")));
			this.galrozaSliderFineTuning.ImageCursor = ((System.Drawing.Image)(resources.GetObject("galrozaSliderFineTuning.ImageCursor")));
			this.galrozaSliderFineTuning.ImageCursorFocused = ((System.Drawing.Image)(resources.GetObject("galrozaSliderFineTuning.ImageCursorFocused")));
			this.galrozaSliderFineTuning.ImageTick = ((System.Drawing.Image)(resources.GetObject("galrozaSliderFineTuning.ImageTick")));
			this.galrozaSliderFineTuning.IntervalBounds = new System.Drawing.Rectangle(10, 0, 130, 30);
			this.galrozaSliderFineTuning.Location = new System.Drawing.Point(24, 112);
			this.galrozaSliderFineTuning.Name = "galrozaSliderFineTuning";
			this.galrozaSliderFineTuning.RotateImages = true;
			this.galrozaSliderFineTuning.Selectable = true;
			this.galrozaSliderFineTuning.Size = new System.Drawing.Size(150, 30);
			this.galrozaSliderFineTuning.SkipCursor = false;
			this.galrozaSliderFineTuning.TabIndex = 6;
			this.galrozaSliderFineTuning.Text = "galrozaSlider1";
			this.galrozaSliderFineTuning.TickFrequency = 50;
			this.galrozaSliderFineTuning.SkipTickDrawing = false;
			this.galrozaSliderFineTuning.ValueChanged += new Elreno.Spezi.Controls.GalrozaVariableValueBase.ValueChangedHandler(galrozaSliderFineTuning_ValueChanged);
			// 
			// numericUpDownFrequency
			// 
			this.numericUpDownFrequency.Location = new System.Drawing.Point(120, 56);
			this.numericUpDownFrequency.Name = "numericUpDownFrequency";
			this.numericUpDownFrequency.TabIndex = 5;
			this.numericUpDownFrequency.ValueChanged += new System.EventHandler(numericUpDownFrequency_ValueChanged);
			// 
			// comboBoxBand
			// 
			this.comboBoxBand.Location = new System.Drawing.Point(120, 24);
			this.comboBoxBand.Name = "comboBoxBand";
			this.comboBoxBand.Size = new System.Drawing.Size(121, 21);
			this.comboBoxBand.TabIndex = 4;
			this.comboBoxBand.Sorted = true;
			this.comboBoxBand.Text = "comboBox1";
			this.comboBoxBand.SelectedIndexChanged += new System.EventHandler(comboBoxBand_SelectedIndexChanged);
			this.comboBoxBand.DropDownStyle = ComboBoxStyle.DropDownList;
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
			// galrozaPanelAdvanced
			// 
			this.galrozaPanelAdvanced.ControlID = "";
			this.galrozaPanelAdvanced.Controls.Add(this.comboBoxCountryCode);
			this.galrozaPanelAdvanced.Controls.Add(this.labelCountryCode);
			this.galrozaPanelAdvanced.GroupBoxCaption = "Advanced";
			this.galrozaPanelAdvanced.HasOutline = true;
			this.galrozaPanelAdvanced.Location = new System.Drawing.Point(8, 184);
			this.galrozaPanelAdvanced.Name = "galrozaPanelAdvanced";
			this.galrozaPanelAdvanced.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.galrozaPanelAdvanced.OutlineWidth = 1;
			this.galrozaPanelAdvanced.RescaleMode = false;
			this.galrozaPanelAdvanced.Size = new System.Drawing.Size(256, 88);
			this.galrozaPanelAdvanced.TabIndex = 1;
			this.galrozaPanelAdvanced.Text = "Advanced";
			this.galrozaPanelAdvanced.Transparency = 1;
			// 
			// comboBoxCountryCode
			// 
			this.comboBoxCountryCode.Location = new System.Drawing.Point(112, 24);
			this.comboBoxCountryCode.Name = "comboBoxCountryCode";
			this.comboBoxCountryCode.Size = new System.Drawing.Size(121, 21);
			this.comboBoxCountryCode.TabIndex = 3;
			this.comboBoxCountryCode.Text = "comboBox2";
			this.comboBoxCountryCode.SelectedIndexChanged += new System.EventHandler(comboBoxCountryCode_SelectedIndexChanged);
			this.comboBoxCountryCode.Sorted = true;
			this.comboBoxCountryCode.DropDownStyle = ComboBoxStyle.DropDownList;
			// 
			// labelCountryCode
			// 
			this.labelCountryCode.Location = new System.Drawing.Point(8, 24);
			this.labelCountryCode.Name = "labelCountryCode";
			this.labelCountryCode.Size = new System.Drawing.Size(100, 21);
			this.labelCountryCode.TabIndex = 0;
			this.labelCountryCode.Text = "label5";
			// 
			// galrozaPanelPreview
			// 
			this.galrozaPanelPreview.ControlID = "";
			this.galrozaPanelPreview.Controls.Add(this.panelPreviewFrame);
			this.galrozaPanelPreview.GroupBoxCaption = "Preview";
			this.galrozaPanelPreview.HasOutline = true;
			this.galrozaPanelPreview.Location = new System.Drawing.Point(272, 8);
			this.galrozaPanelPreview.Name = "galrozaPanelPreview";
			this.galrozaPanelPreview.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.galrozaPanelPreview.OutlineWidth = 1;
			this.galrozaPanelPreview.RescaleMode = false;
			this.galrozaPanelPreview.Size = new System.Drawing.Size(280, 296);
			this.galrozaPanelPreview.TabIndex = 2;
			this.galrozaPanelPreview.Text = "Preview";
			this.galrozaPanelPreview.Transparency = 1;
			// 
			// panelPreviewFrame
			// 
			this.panelPreviewFrame.Location = new System.Drawing.Point(32, 40);
			this.panelPreviewFrame.Name = "panelPreviewFrame";
			this.panelPreviewFrame.Size = new System.Drawing.Size(176, 144);
			this.panelPreviewFrame.TabIndex = 0;
			// 
			// galrozaButtonCancel
			// 
			this.galrozaButtonCancel.BackColor = System.Drawing.Color.Transparent;
			this.galrozaButtonCancel.ClickSound = "";
			this.galrozaButtonCancel.ControlID = "";
			this.galrozaButtonCancel.DoubleBuffer = false;
			this.galrozaButtonCancel.GotFocusSound = "";
			this.galrozaButtonCancel.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonCancel.ImageDisabled")));
			this.galrozaButtonCancel.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonCancel.ImageDown")));
			this.galrozaButtonCancel.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonCancel.ImageMouseOver")));
			this.galrozaButtonCancel.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonCancel.ImageNormal")));
			this.galrozaButtonCancel.ImageStretch = true;
			this.galrozaButtonCancel.Location = new System.Drawing.Point(424, 328);
			this.galrozaButtonCancel.LostFocusSound = "";
			this.galrozaButtonCancel.Name = "galrozaButtonCancel";
			this.galrozaButtonCancel.Selectable = true;
			this.galrozaButtonCancel.Size = new System.Drawing.Size(126, 29);
			this.galrozaButtonCancel.TabIndex = 3;
			this.galrozaButtonCancel.Text = "galrozaButton1";
			this.galrozaButtonCancel.Click += new System.EventHandler(galrozaButtonCancel_Click);
			// 
			// galrozaButtonOK
			// 
			this.galrozaButtonOK.BackColor = System.Drawing.Color.Transparent;
			this.galrozaButtonOK.ClickSound = "";
			this.galrozaButtonOK.ControlID = "";
			this.galrozaButtonOK.DoubleBuffer = false;
			this.galrozaButtonOK.GotFocusSound = "";
			this.galrozaButtonOK.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonOK.ImageDisabled")));
			this.galrozaButtonOK.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonOK.ImageDown")));
			this.galrozaButtonOK.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonOK.ImageMouseOver")));
			this.galrozaButtonOK.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonOK.ImageNormal")));
			this.galrozaButtonOK.ImageStretch = true;
			this.galrozaButtonOK.Location = new System.Drawing.Point(288, 328);
			this.galrozaButtonOK.LostFocusSound = "";
			this.galrozaButtonOK.Name = "galrozaButtonOK";
			this.galrozaButtonOK.Selectable = true;
			this.galrozaButtonOK.Size = new System.Drawing.Size(126, 29);
			this.galrozaButtonOK.TabIndex = 4;
			this.galrozaButtonOK.Text = "galrozaButton2";
			this.galrozaButtonOK.Click += new System.EventHandler(galrozaButtonOK_Click);
			// 
			// PvrChannelDescriptorEditorDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.ClientSize = new System.Drawing.Size(560, 333);
			this.ControlBox = false;
			this.Controls.Add(this.galrozaButtonOK);
			this.Controls.Add(this.galrozaButtonCancel);
			this.Controls.Add(this.galrozaPanelPreview);
			this.Controls.Add(this.galrozaPanelAdvanced);
			this.Controls.Add(this.galrozaPanelChannel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "PvrChannelDescriptorEditorDialog";
			this.Text = "PvrChannelDescriptorEditorDialog";
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.PvrChannelDescriptorEditorDialog_Layout);
			this.galrozaPanelChannel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrequency)).EndInit();
			this.galrozaPanelAdvanced.ResumeLayout(false);
			this.galrozaPanelPreview.ResumeLayout(false);
			this.ResumeLayout(true);
		}

		/// <summary>
		/// Keeps the buttons pinned bottom-right with a 10-pixel margin, stacks the left panels,
		/// and stretches the preview panel over the rest of the client area.
		/// </summary>
		private void PvrChannelDescriptorEditorDialog_Layout(object sender, System.Windows.Forms.LayoutEventArgs e) {
			// Buttons.
			this.galrozaButtonCancel.Location = new System.Drawing.Point(this.ClientSize.Width - 10 - this.galrozaButtonCancel.Width, this.ClientSize.Height - 10 - this.galrozaButtonCancel.Height);
			// OK sits 5 pixels left of Cancel. Its offset uses Cancel's width, and both buttons
			// are 126 wide.
			this.galrozaButtonOK.Location = new System.Drawing.Point(this.galrozaButtonCancel.Left - 5 - this.galrozaButtonCancel.Width, this.ClientSize.Height - 10 - this.galrozaButtonOK.Height);

			// Panels.
			this.galrozaPanelChannel.Location = new Point(10, 10);
			this.galrozaPanelAdvanced.Location = new Point(10, this.galrozaPanelChannel.Bottom + 10);
			// The Advanced panel grows down to 20 pixels above the buttons.
			this.galrozaPanelAdvanced.Size = new Size(this.galrozaPanelChannel.Width, this.galrozaButtonCancel.Top - 20 - this.galrozaPanelAdvanced.Top);
			this.galrozaSliderFineTuning.Location = new Point(10, this.galrozaSliderFineTuning.Top);
			this.galrozaSliderFineTuning.Size = new Size(this.galrozaPanelAdvanced.Width - 20, this.galrozaSliderFineTuning.Height);

			// Main panel.
			this.galrozaPanelPreview.Location = new System.Drawing.Point(this.galrozaPanelChannel.Right + 10, 10);
			this.galrozaPanelPreview.Size = new Size(this.ClientSize.Width - 10 - this.galrozaPanelPreview.Left, this.galrozaButtonCancel.Top - 20 - this.galrozaPanelPreview.Top);

			int width = this.galrozaPanelPreview.Width - 20;
			int height = this.galrozaPanelPreview.Height - 40;
			// Fits a 4:3 frame inside the preview panel's inner area, which is 20 narrower and 40
			// shorter. For example, a 280x296 panel gives 260x256. Since 256 > 195, the height
			// becomes 195. The frame is then centred at (10, 30+20 = 50).
			if (height > width * 3 / 4) {
				// Height limit.
				height = width * 3 / 4;
			} else {
				// Width limit.
				width = height * 4 / 3;
			}
			this.panelPreviewFrame.Size = new Size(width, height);
			this.panelPreviewFrame.Location = new System.Drawing.Point(
				(this.galrozaPanelPreview.Width - 20 - width) / 2 + 10,
				(this.galrozaPanelPreview.Height - 40 - height) / 2 + 20);
		}
		#endregion

		/// <summary>
		/// Closing raises the Closing handler, which shuts the player down.
		/// </summary>
		private void galrozaButtonOK_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.OK;
			Close();
		}

		private void galrozaButtonCancel_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Picking a band jumps to its mid frequency. The spinner and slider updates raise
		/// ValueChanged events, and those return early because the flag is set. A null selection
		/// changes nothing.
		/// </summary>
		private void comboBoxBand_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (_editor == null)
				return;

			if (this._handleFrequencyEvents)
				return;
			_handleFrequencyEvents = true;

			// If a standard band is selected, update the channel and tuner.
			BandListViewItem band = comboBoxBand.SelectedItem as BandListViewItem;
			if (band != null) {
				_editor.Frequency = band.MidFrequency;
				this.UpdateFrequency();
				this.UpdateFineTuning();
				this.UpdateTuner();
			}

			_handleFrequencyEvents = false;
		}

		private void numericUpDownFrequency_ValueChanged(object sender, System.EventArgs e) {
			if (_editor == null)
				return;

			if (this._handleFrequencyEvents)
				return;
			_handleFrequencyEvents = true;

			// The spinner's decimal value is truncated to int. Work is done only when it differs
			// from the editor's frequency.
			int frequency = (int)numericUpDownFrequency.Value;
			if (frequency != _editor.Frequency) {

				// Save new value in channel.
				_editor.Frequency = frequency;

				// Try to identify standard band listed.
				BandListViewItem band = this.GetBand(frequency);
				// GetBand returns null when the frequency lies outside every band, which clears
				// the combo box selection. The band handler then returns early because of the
				// flag.
				if (band != this.comboBoxBand.SelectedItem)
					this.comboBoxBand.SelectedItem = band;

				// Update the state of the fine tuning slider and tuner.
				this.UpdateFineTuning();
				this.UpdateTuner();
			}

			_handleFrequencyEvents = false;
		}

		private void galrozaSliderFineTuning_ValueChanged(int oldValue, int newValue) {

			if (_editor == null)
				return;

			if (this._handleFrequencyEvents)
				return;
			_handleFrequencyEvents = true;

			// The slider value is used directly as the frequency, so its Min and Max are
			// frequencies.
			int frequency = this.galrozaSliderFineTuning.Value;
			if (frequency != _editor.Frequency) {

				_editor.Frequency = frequency;

				// Try to identify standard band listed.
				BandListViewItem band = this.GetBand(frequency);
				if (band != this.comboBoxBand.SelectedItem)
					this.comboBoxBand.SelectedItem = band;

				// Update the state of the frequency and tuner.
				this.UpdateFrequency();
				this.UpdateTuner();
			}

			_handleFrequencyEvents = false;
		}

		/// <summary>
		/// Unlike the frequency handlers, this one is not guarded by the flag. It acts only when
		/// the selection differs from the editor's code.
		/// </summary>
		private void comboBoxCountryCode_SelectedIndexChanged(object sender, System.EventArgs e) {

			if (_editor == null)
				return;

			// Country code changed, update channel and tuner.
			CountryCodeListViewItem countryCode = this.comboBoxCountryCode.SelectedItem
				as CountryCodeListViewItem;
			if (countryCode != null && countryCode.CountryCode != _editor.CountryCode) {

				_editor.CountryCode = countryCode.CountryCode;

				this.UpdateCountryCode();
				this.UpdateTuner();
				// Rebuilding the bands under the flag keeps the selection and value changes it
				// makes out of the frequency handlers. The tuner is then played again with the
				// refreshed state.
				_handleFrequencyEvents = true;
				this.InitializeBands();
				_handleFrequencyEvents = false;

				this.UpdateTuner();
			}
		}

		/// <summary>
		/// Returns the first item, in sorted combo order, whose range contains the frequency, or
		/// null if none does or the list is empty.
		/// </summary>
		private BandListViewItem GetBand(int frequency) {

			// Try to identify standard band listed.
			foreach (BandListViewItem item in this.comboBoxBand.Items) {
				if (item.IsInBand(frequency)) {
					return item;
				}
			}

			return null;
		}

		private void UpdateBands() {
			this.comboBoxBand.SelectedItem = GetBand(_editor.Frequency);
		}

		private void UpdateFrequency() {
			this.numericUpDownFrequency.Value = _editor.Frequency;
		}

		private void UpdateFineTuning() {

			BandListViewItem band = this.comboBoxBand.SelectedItem
				as BandListViewItem;
			if (band != null) {
				galrozaSliderFineTuning.Min = band.MinFrequency;
				galrozaSliderFineTuning.Max = band.MaxFrequency;
			} else {
				// For example, with no band and a frequency of 100000, the range is 96000..104000.
				// Its width of 8000 is at least 5000, so ticks fall every 500.
				galrozaSliderFineTuning.Min = _editor.Frequency - 4000;
				galrozaSliderFineTuning.Max = _editor.Frequency + 4000;
			}

			int range = galrozaSliderFineTuning.Max - galrozaSliderFineTuning.Min;
			if (range >= 5000) {
				this.galrozaSliderFineTuning.TickFrequency = 500;
			} else if (range >= 2500) {
				this.galrozaSliderFineTuning.TickFrequency = 250;
			} else if (range >= 1000) {
				this.galrozaSliderFineTuning.TickFrequency = 100;
			} else if (range >= 500) {
				this.galrozaSliderFineTuning.TickFrequency = 50;
			} else if (range >= 250) {
				this.galrozaSliderFineTuning.TickFrequency = 25;
			} else {
				this.galrozaSliderFineTuning.TickFrequency = 10;
			}

			// The value is set after Min and Max so that it falls inside the new range.
			this.galrozaSliderFineTuning.Value = _editor.Frequency;
		}

		/// <summary>
		/// Only retunes. The country code reaches the tuner through the Bands getter and through
		/// Player.Play.
		/// </summary>
		private void UpdateCountryCode() {
			this.UpdateTuner();
		}

		private Player Player {
			get {
				if (_editor == null)
					return null;

				// This is null when the component's player is not a Player.
				return _editor.PvrComponent.Player as Player;
			}
		}

		private void UpdateTuner() {
			try {
				// DateTime ticks are 100 ns, so dividing the elapsed ticks by 10000 gives
				// milliseconds.
				long start = DateTime.Now.Ticks;
				
				this.Player.Play(_editor);
				Console.WriteLine("Tuning consumes " + ((DateTime.Now.Ticks - start) / 10000f) + "ms");
			} catch (Exception ex) {
				// Any tuning error is traced and shown in a translated message box. The dialog
				// stays open and the edits are kept.
				PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);

				MessageBox.Show(this,
					Global.Translated("Channel.Editor.PVR.Tuner.Failed.Message"),
					Global.Translated("Channel.Editor.PVR.Tuner.Failed.Title"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
#pragma warning restore 436
	}
}

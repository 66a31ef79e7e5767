/*
 * Edits a DVB-T PVR channel held by a DVBTPvrChannelDescriptorEditor and previews it in the
 * editor's player. On Load it docks the player into the preview frame, translates the captions,
 * and fills every control from the editor with tuning suppressed, then tunes once. Band, frequency
 * and country changes write straight into the editor, while OK and Tune first copy the remaining
 * fields in through UpdateValues. Each tune re-binds the signal strength and quality bars to the
 * player's settings properties. Closing unbinds them, shuts the player down and empties the
 * preview frame.
 */
namespace BraviVia.PMC.Plugins.PVR.SettingsUI
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using BraviVia.PMC.Base;
	using BraviVia.PMC.Base.MediaItems;
	using BraviVia.PMC.Plugins.PVR.Properties;
	using BraviVia.PMC.Plugins.PVR.Configuration;

	using Elreno.Spezi.Controls;

	using QUASL;
    using System.ComponentModel;
    using BraviVia.PMC.Settings;

	/// <summary>
	/// Channel descriptor editor dialog.
	/// </summary>
	public class DVBTPvrChannelDescriptorEditorDialog: Form
	{
        private System.ComponentModel.IContainer components;
        private Elreno.Spezi.Controls.GalrozaPanel galrozaPanelChannel;
        private Elreno.Spezi.Controls.GalrozaPanel galrozaPanelPreview;
        private Label labelBand;
        private Label labelFrequency;
        private ComboBox comboBoxBand;
        private NumericUpDown numericUpDownFrequency;
        private Label labelCountryCode;
        private ComboBox comboBoxCountryCode;
        private Panel panelPreviewFrame;
        private GalrozaButton galrozaButtonCancel;
        private GalrozaButton galrozaButtonOK;
		private ComboBox comboBoxMediaType;
        private Label labelMediaType;
        private Label labelBandWidth;
        private Label labelServiceId;
        private Label labelTransportStreamId;
        private Label labelOriginalNetworkId;
        private Label labelSignalQuality;
        private Label labelSignalStrength;
        private ProgressBar progressBarSignalStrength;
        private ProgressBar progressBarSignalQuality;
        private ComboBox comboBoxBandWidth;
        /// <summary>
        /// Source and destination of every channel value. The public constructor sets it only after
        /// InitializeComponent has run, so handlers fired during designer setup see null and
        /// return.
        /// </summary>
        private DVBTPvrChannelDescriptorEditor _editor;
        private Label labelPMTPID;
        private Label labelVPID;
        private Label labelOptionalNotice;
        private GalrozaButton galrozaButtonTune;
        private NumericTextBox textBoxPMTPID;
        private NumericTextBox textBoxVPID;
        private NumericTextBox textBoxAPID;
        private NumericTextBox textBoxTPID;
        private Label labelAPID;
        private Label labelTPID;
        private NumericTextBox textBoxServiceID;
        private NumericTextBox textBoxTSID;
        private NumericTextBox textBoxONID;

		/// <summary>
		/// Initializes a new instance of the <see cref="DVBTPvrChannelDescriptorEditorDialog"/> class.
		/// </summary>
		/// <param name="editor">Editor to get settings from.</param>
		public DVBTPvrChannelDescriptorEditorDialog(DVBTPvrChannelDescriptorEditor editor): this()
		{
			// Assigned after this(), so the frequency range set in the private constructor runs
			// while this is still null.
			_editor = editor;

			// Hooked here rather than in the designer code, so player setup and teardown happen
			// only when an editor was supplied.
			Load += new EventHandler(PvrChannelDescriptorEditorDialog_Load);
            Closing += new CancelEventHandler(PvrChannelDescriptorEditorDialog_Closing);
		}

		/// <summary>
		/// Offered media types. InitializeMediaType stores each enum name and UpdateValues turns it
		/// back with Enum.Parse, so each entry must be a MediaItemType name.
		/// </summary>
		private static MediaItemType[] _supportedMediaItemTypes = new MediaItemType[]
		{
			MediaItemType.Video,
			MediaItemType.Audio,
            MediaItemType.Text,
		};
		/// <summary>
		/// Bandwidth choices compared directly with the editor's BandWidth. If the editor holds a
		/// value not listed here, nothing is selected and UpdateValues leaves the editor's value
		/// alone.
		/// </summary>
		private static int[] _supportedBandWidths = new int[]
		{
			5000,
			6000,
			7000,
			8000
		};
        /// <summary>
        /// Re-entrancy guard: while true, the band and frequency handlers return at once, so
        /// setting one control from code does not bounce back through the other.
        /// </summary>
        bool _handleFrequencyEvents = false;
        /// <summary>
        /// While true, UpdateTuner returns without playing; Initialize sets it so filling the
        /// controls does not tune repeatedly.
        /// </summary>
        private bool _skipUpdateTuner = false;

        /// <summary>
        /// Player settings properties found by name in UpdateSignalStrength; their ValueChanged
        /// handlers must be removed before these fields are replaced.
        /// </summary>
        private IProperty _signalStrengthProperty = null;
        private IProperty _signalQualityProperty = null;
        #region Construction/Disposal

		/// <summary>
		/// Initializes a new instance of the <see cref="DVBTPvrChannelDescriptorEditorDialog"/> class.
		/// </summary>
		private DVBTPvrChannelDescriptorEditorDialog()
		{
			InitializeComponent();

            // The frequency range starts at 30000, so the control's initial Value of 0 is raised
            // to 30000 when Minimum is set.
            this.numericUpDownFrequency.Increment = 160;
			this.numericUpDownFrequency.Maximum = 1000000;
			this.numericUpDownFrequency.Minimum = 30000;

            // These three PIDs are shown read-only, but InitializeOther still fills them and
            // UpdateValues still parses them.
            this.textBoxVPID.Enabled = false;
            this.textBoxAPID.Enabled = false;
            this.textBoxTPID.Enabled = false;
		}

		#endregion

		private void PvrChannelDescriptorEditorDialog_Load( object sender, EventArgs e )
		{
            // Player is null when there is no editor or the component's player is not a Player.
            if (this.Player != null)
            {
                // Add the player to the panel, so that it works properly.
                this.Player.Dock = DockStyle.Fill;
                // Closing clears this panel again after shutting the player down.
                this.panelPreviewFrame.Controls.Add(this.Player);
                this.Player.Visible = true;
                PTrace.D2("PMC.PVR", "Player added: enable=" + Player.Enabled + ", visible=" + Player.Visible + ", size=" + Player.Size);
                // Prepared before Initialize and UpdateTuner, so the first Play call finds a
                // prepared player.
                this.Player.PreparePlayer(_editor);
            }
			// Translate expects the editor's ChannelDescriptor to be a PvrChannelDescriptor,
			// because it reads its Name and DeviceName.
			Translate();

			Initialize();
            // Runs after Initialize has cleared _skipUpdateTuner, giving one tune with all
            // controls filled.
            UpdateTuner();
		}

        private void PvrChannelDescriptorEditorDialog_Closing(object sender, CancelEventArgs e)
        {
            // Unsubscribed before shutdown, so signal events no longer reach the progress bars.
            DisconnectSignalProperties();
            if (this.Player != null)
                this.Player.ShutdownPlayer();
            this.panelPreviewFrame.Controls.Clear();
        }

		/// <summary>
		/// Both flags stay set while the controls are filled, so selection changes made from code
		/// neither move the frequency nor start the tuner.
		/// </summary>
		private void Initialize()
		{
			_handleFrequencyEvents = true;
            _skipUpdateTuner = true;
			InitializeCountryCodes();
			InitializeBands();
			InitializeMediaType();
			InitializeBandWidth();
            InitializeOther();
            _skipUpdateTuner = false;
			_handleFrequencyEvents = false;
		}

		#region Initialisation

		/// <summary>
		/// Adds every entry of the shared country table and selects the one equal to the editor's
		/// code.
		/// </summary>
		public void InitializeCountryCodes()
		{
			CountryCodeTable countryCodeTable = CountryCodeTable.Instance;
			foreach(CountryCode countryCode in countryCodeTable)
			{
			    ListViewItem item = new CountryCodeListViewItem(countryCode);
				this.comboBoxCountryCode.Items.Add(item);
			    if (countryCode == _editor.CountryCode)
			        this.comboBoxCountryCode.SelectedItem = item;
			}
			// No match: the editor adopts the country code from the scan settings of this
			// antenna's channel finder; the combo box itself stays unselected.
			if (this.comboBoxCountryCode.SelectedItem == null)
			{
				ChannelFinder channelFinder = _editor.PvrComponent.GetChannelFinder(_editor.AntennaIndex) as ChannelFinder;
				if (channelFinder != null && channelFinder.Settings != null)
				{
					_editor.CountryCode = (channelFinder.Settings as DefaultScanSettings).CountryCode;
				}
			}
			UpdateCountryCode();
		}

		private void InitializeBands()
		{
			this.comboBoxBand.Items.Clear();
			// Bands come from the player's tuner, null if that lookup failed.
			Interop.TaldeVel.IBands bands = this.Bands;
			// No bands: the band controls are disabled and only the frequency is shown.
			if (bands == null || bands.Count == 0)
			{
				this.comboBoxBand.Enabled = false;
				this.labelBand.Enabled = false;
				UpdateFrequency();
				return;
			}
			this.comboBoxBand.Enabled = true;
			this.labelBand.Enabled = true;
			int n = bands.Count;
			// The band collection is indexed from 1 to Count inclusive.
			for(int i = 1; i <= n; i++)
			{
				Interop.TaldeVel.IBand band = bands[i];
				this.comboBoxBand.Items.Add(new BandListViewItem(band));
			}
			// Selects the band containing the editor's frequency, or clears the selection when
			// none contains it.
			this.comboBoxBand.SelectedItem = GetBand(_editor.Frequency);
			UpdateBands();
			UpdateFrequency();
		}

		private void InitializeMediaType()
		{
			this.comboBoxMediaType.Items.Clear();
			foreach(MediaItemType mediaItemType in _supportedMediaItemTypes)
			{
				// Stores the enum name, which UpdateValues parses back into a MediaItemType.
				TranslatedListViewItem listViewItem = new TranslatedListViewItem(mediaItemType.ToString());
				this.comboBoxMediaType.Items.Add(listViewItem);
				if (mediaItemType == _editor.MediaType)
				{
					this.comboBoxMediaType.SelectedItem = listViewItem;
				}
			}
		}

		private void InitializeBandWidth()
		{
			this.comboBoxBandWidth.Items.Clear();
			foreach(int bandWidth in _supportedBandWidths)
			{
				ListViewItem listViewItem = new BandWidthListViewItem(bandWidth);
				this.comboBoxBandWidth.Items.Add(listViewItem);
				if (bandWidth == _editor.BandWidth)
				{
					this.comboBoxBandWidth.SelectedItem = listViewItem;
				}
			}
		}

        /// <summary>
        /// Copies the ids and PIDs into their text boxes. If a read throws, later boxes keep their
        /// designer text such as "textBox7"; UpdateValues then fails to parse it and restores them
        /// from the editor.
        /// </summary>
        private void InitializeOther()
        {
            try
            {
                this.textBoxServiceID.Text = _editor.ServiceId.ToString();
                this.textBoxTSID.Text = _editor.TransportStreamId.ToString();
                this.textBoxONID.Text = _editor.OriginalNetworkId.ToString();
                this.textBoxPMTPID.Text = _editor.PMTPID.ToString();
                this.textBoxVPID.Text = _editor.VideoPID.ToString();
                this.textBoxAPID.Text = _editor.AudioPID.ToString();
                this.textBoxTPID.Text = _editor.TeletextPID.ToString();
            }
            catch
            {
            }
        }

		#endregion

		#region Translations

		/// <summary>
		/// The title format receives the descriptor's Name as argument 0 and DeviceName as argument
		/// 1.
		/// </summary>
		private void Translate()
		{
            PvrChannelDescriptor descriptor = _editor.ChannelDescriptor as PvrChannelDescriptor;
		    Text = string.Format(Global.Translated("Channel.Editor.PVR.DVBT.Text"), descriptor.Name, descriptor.DeviceName);
			galrozaPanelChannel.GroupBoxCaption =  Global.Translated("Channel.Editor.PVR.DVBT.galrozaPanelCaption.Text");
			galrozaPanelPreview.GroupBoxCaption =  Global.Translated("Channel.Editor.PVR.DVBT.galrozaPanelPreview.Text");
            galrozaButtonCancel.Text = Global.Translated("Channel.Editor.PVR.DVBT.galrozaButtonCancel.Text");
            galrozaButtonOK.Text = Global.Translated("Channel.Editor.PVR.DVBT.galrozaButtonOK.Text");
            galrozaButtonTune.Text = Global.Translated("Channel.Editor.PVR.DVBT.galrozaButtonTune.Text");
            labelBand.Text = Global.Translated("Channel.Editor.PVR.DVBT.labelBand.Text");
			labelCountryCode.Text = Global.Translated("Channel.Editor.PVR.DVBT.labelCountryCode.Text");
			labelFrequency.Text = Global.Translated("Channel.Editor.PVR.DVBT.labelFrequency.Text");
			labelAPID.Text = Global.Translated("Channel.Editor.PVR.DVBT.labelAPID.Text");
			labelVPID.Text = Global.Translated("Channel.Editor.PVR.DVBT.labelVPID.Text");
			labelTPID.Text = Global.Translated("Channel.Editor.PVR.DVBT.labelTPID.Text");
			labelPMTPID.Text = Global.Translated("Channel.Editor.PVR.DVBT.labelPMTPID.Text");
			labelMediaType.Text = Global.Translated("Channel.Editor.PVR.DVBT.labelMediaType.Text");
			labelBandWidth.Text = Global.Translated("Channel.Editor.PVR.DVBT.labelBandWidth.Text");
			labelOriginalNetworkId.Text = Global.Translated("Channel.Editor.PVR.DVBT.labelOriginalNetworkId.Text");
			labelTransportStreamId.Text = Global.Translated("Channel.Editor.PVR.DVBT.labelTransportStreamId.Text");
			labelServiceId.Text = Global.Translated("Channel.Editor.PVR.DVBT.labelServiceId.Text");
			labelOptionalNotice.Text = Global.Translated("Channel.Editor.PVR.DVBT.labelOptionalNotice.Text");
			labelSignalQuality.Text = Global.Translated("Channel.Editor.PVR.DVBT.labelSignalQuality.Text");
			labelSignalStrength.Text = Global.Translated("Channel.Editor.PVR.DVBT.labelSignalStrength.Text");
		}

		#endregion

        #region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
        #endregion

        #region Properties

        /// <summary>
        /// Returns null when there is no editor, or when any step of the player, hook and tuner
        /// chain is missing or of the wrong type. That failure is logged rather than thrown.
        /// </summary>
        public Interop.TaldeVel.IBands Bands
        {
            get
            {
                if (_editor == null)
                    return null;
                try
                {
                    return (Interop.TaldeVel.IBands)((Interop.TaldeVel.ITunerInput)this.Player.PvrHook.Tuner.Tuner).Bands;
                }
                catch
                {
                    PTrace.DERR(PTraceConfig.DefaultTraceModule, "Failed to get bands for tuner");
                    return null;
                }
            }
        }
        #endregion

        #region Designer Code

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DVBTPvrChannelDescriptorEditorDialog));
            this.galrozaPanelChannel = new Elreno.Spezi.Controls.GalrozaPanel();
            this.textBoxONID = new BraviVia.PMC.Plugins.PVR.SettingsUI.NumericTextBox();
            this.textBoxTSID = new BraviVia.PMC.Plugins.PVR.SettingsUI.NumericTextBox();
            this.textBoxServiceID = new BraviVia.PMC.Plugins.PVR.SettingsUI.NumericTextBox();
            this.labelTPID = new System.Windows.Forms.Label();
            this.labelAPID = new System.Windows.Forms.Label();
            this.textBoxTPID = new BraviVia.PMC.Plugins.PVR.SettingsUI.NumericTextBox();
            this.textBoxAPID = new BraviVia.PMC.Plugins.PVR.SettingsUI.NumericTextBox();
            this.textBoxVPID = new BraviVia.PMC.Plugins.PVR.SettingsUI.NumericTextBox();
            this.textBoxPMTPID = new BraviVia.PMC.Plugins.PVR.SettingsUI.NumericTextBox();
            this.labelVPID = new System.Windows.Forms.Label();
            this.labelPMTPID = new System.Windows.Forms.Label();
            this.comboBoxBandWidth = new System.Windows.Forms.ComboBox();
            this.labelOriginalNetworkId = new System.Windows.Forms.Label();
            this.labelTransportStreamId = new System.Windows.Forms.Label();
            this.labelServiceId = new System.Windows.Forms.Label();
            this.labelBandWidth = new System.Windows.Forms.Label();
            this.numericUpDownFrequency = new System.Windows.Forms.NumericUpDown();
            this.comboBoxBand = new System.Windows.Forms.ComboBox();
            this.labelFrequency = new System.Windows.Forms.Label();
            this.labelBand = new System.Windows.Forms.Label();
            this.labelCountryCode = new System.Windows.Forms.Label();
            this.labelMediaType = new System.Windows.Forms.Label();
            this.comboBoxMediaType = new System.Windows.Forms.ComboBox();
            this.comboBoxCountryCode = new System.Windows.Forms.ComboBox();
            this.galrozaPanelPreview = new Elreno.Spezi.Controls.GalrozaPanel();
            this.progressBarSignalQuality = new System.Windows.Forms.ProgressBar();
            this.progressBarSignalStrength = new System.Windows.Forms.ProgressBar();
            this.labelSignalStrength = new System.Windows.Forms.Label();
            this.labelSignalQuality = new System.Windows.Forms.Label();
            this.panelPreviewFrame = new System.Windows.Forms.Panel();
            this.galrozaButtonTune = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.galrozaButtonCancel = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.galrozaButtonOK = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.labelOptionalNotice = new System.Windows.Forms.Label();
            this.galrozaPanelChannel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrequency)).BeginInit();
            this.galrozaPanelPreview.SuspendLayout();
            this.SuspendLayout();
            // 
            // galrozaPanelChannel
            // 
            this.galrozaPanelChannel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.galrozaPanelChannel.ControlID = "";
            this.galrozaPanelChannel.Controls.Add(this.textBoxONID);
            this.galrozaPanelChannel.Controls.Add(this.textBoxTSID);
            this.galrozaPanelChannel.Controls.Add(this.textBoxServiceID);
            this.galrozaPanelChannel.Controls.Add(this.labelTPID);
            this.galrozaPanelChannel.Controls.Add(this.labelAPID);
            this.galrozaPanelChannel.Controls.Add(this.textBoxTPID);
            this.galrozaPanelChannel.Controls.Add(this.textBoxAPID);
            this.galrozaPanelChannel.Controls.Add(this.textBoxVPID);
            this.galrozaPanelChannel.Controls.Add(this.textBoxPMTPID);
            this.galrozaPanelChannel.Controls.Add(this.labelVPID);
            this.galrozaPanelChannel.Controls.Add(this.labelPMTPID);
            this.galrozaPanelChannel.Controls.Add(this.comboBoxBandWidth);
            this.galrozaPanelChannel.Controls.Add(this.labelOriginalNetworkId);
            this.galrozaPanelChannel.Controls.Add(this.labelTransportStreamId);
            this.galrozaPanelChannel.Controls.Add(this.labelServiceId);
            this.galrozaPanelChannel.Controls.Add(this.labelBandWidth);
            this.galrozaPanelChannel.Controls.Add(this.numericUpDownFrequency);
            this.galrozaPanelChannel.Controls.Add(this.comboBoxBand);
            this.galrozaPanelChannel.Controls.Add(this.labelFrequency);
            this.galrozaPanelChannel.Controls.Add(this.labelBand);
            this.galrozaPanelChannel.Controls.Add(this.labelCountryCode);
            this.galrozaPanelChannel.Controls.Add(this.labelMediaType);
            this.galrozaPanelChannel.Controls.Add(this.comboBoxMediaType);
            this.galrozaPanelChannel.Controls.Add(this.comboBoxCountryCode);
            this.galrozaPanelChannel.GroupBoxCaption = "Channel";
            this.galrozaPanelChannel.HasOutline = true;
            this.galrozaPanelChannel.Location = new System.Drawing.Point(8, 8);
            this.galrozaPanelChannel.Name = "galrozaPanelChannel";
            this.galrozaPanelChannel.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.galrozaPanelChannel.OutlineWidth = 1F;
            this.galrozaPanelChannel.RescaleMode = false;
            this.galrozaPanelChannel.Size = new System.Drawing.Size(256, 448);
            this.galrozaPanelChannel.TabIndex = 0;
            this.galrozaPanelChannel.Text = "Channel";
            this.galrozaPanelChannel.Transparency = 1;
            // 
            // textBoxONID
            // 
            this.textBoxONID.Location = new System.Drawing.Point(120, 408);
            this.textBoxONID.Name = "textBoxONID";
            this.textBoxONID.Size = new System.Drawing.Size(120, 20);
            this.textBoxONID.TabIndex = 11;
            this.textBoxONID.Text = "textBox7";
            // 
            // textBoxTSID
            // 
            this.textBoxTSID.Location = new System.Drawing.Point(120, 376);
            this.textBoxTSID.Name = "textBoxTSID";
            this.textBoxTSID.Size = new System.Drawing.Size(120, 20);
            this.textBoxTSID.TabIndex = 10;
            this.textBoxTSID.Text = "textBox6";
            // 
            // textBoxServiceID
            // 
            this.textBoxServiceID.Location = new System.Drawing.Point(120, 24);
            this.textBoxServiceID.Name = "textBoxServiceID";
            this.textBoxServiceID.Size = new System.Drawing.Size(120, 20);
            this.textBoxServiceID.TabIndex = 0;
            this.textBoxServiceID.Text = "textBox5";
            // 
            // labelTPID
            // 
            this.labelTPID.Location = new System.Drawing.Point(8, 152);
            this.labelTPID.Name = "labelTPID";
            this.labelTPID.Size = new System.Drawing.Size(100, 20);
            this.labelTPID.TabIndex = 34;
            this.labelTPID.Text = "label5";
            this.labelTPID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelAPID
            // 
            this.labelAPID.Location = new System.Drawing.Point(8, 120);
            this.labelAPID.Name = "labelAPID";
            this.labelAPID.Size = new System.Drawing.Size(100, 20);
            this.labelAPID.TabIndex = 33;
            this.labelAPID.Text = "label4";
            this.labelAPID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxTPID
            // 
            this.textBoxTPID.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.textBoxTPID.Location = new System.Drawing.Point(120, 152);
            this.textBoxTPID.Name = "textBoxTPID";
            this.textBoxTPID.Size = new System.Drawing.Size(120, 20);
            this.textBoxTPID.TabIndex = 4;
            this.textBoxTPID.Text = "textBoxTPID";
            // 
            // textBoxAPID
            // 
            this.textBoxAPID.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.textBoxAPID.Location = new System.Drawing.Point(120, 120);
            this.textBoxAPID.Name = "textBoxAPID";
            this.textBoxAPID.Size = new System.Drawing.Size(120, 20);
            this.textBoxAPID.TabIndex = 3;
            this.textBoxAPID.Text = "textBoxAPID";
            // 
            // textBoxVPID
            // 
            this.textBoxVPID.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.textBoxVPID.Location = new System.Drawing.Point(120, 88);
            this.textBoxVPID.Name = "textBoxVPID";
            this.textBoxVPID.Size = new System.Drawing.Size(120, 20);
            this.textBoxVPID.TabIndex = 2;
            this.textBoxVPID.Text = "textBoxVPID";
            // 
            // textBoxPMTPID
            // 
            this.textBoxPMTPID.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.textBoxPMTPID.Location = new System.Drawing.Point(120, 56);
            this.textBoxPMTPID.Name = "textBoxPMTPID";
            this.textBoxPMTPID.Size = new System.Drawing.Size(120, 20);
            this.textBoxPMTPID.TabIndex = 1;
            this.textBoxPMTPID.Text = "textBoxPMTPID";
            // 
            // labelVPID
            // 
            this.labelVPID.Location = new System.Drawing.Point(8, 88);
            this.labelVPID.Name = "labelVPID";
            this.labelVPID.Size = new System.Drawing.Size(100, 20);
            this.labelVPID.TabIndex = 32;
            this.labelVPID.Text = "label2";
            this.labelVPID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelPMTPID
            // 
            this.labelPMTPID.Location = new System.Drawing.Point(8, 56);
            this.labelPMTPID.Name = "labelPMTPID";
            this.labelPMTPID.Size = new System.Drawing.Size(100, 20);
            this.labelPMTPID.TabIndex = 31;
            this.labelPMTPID.Text = "label1";
            this.labelPMTPID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxBandWidth
            // 
            this.comboBoxBandWidth.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.comboBoxBandWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBandWidth.Location = new System.Drawing.Point(120, 328);
            this.comboBoxBandWidth.Name = "comboBoxBandWidth";
            this.comboBoxBandWidth.Size = new System.Drawing.Size(120, 21);
            this.comboBoxBandWidth.Sorted = true;
            this.comboBoxBandWidth.TabIndex = 9;
            // 
            // labelOriginalNetworkId
            // 
            this.labelOriginalNetworkId.Location = new System.Drawing.Point(8, 408);
            this.labelOriginalNetworkId.Name = "labelOriginalNetworkId";
            this.labelOriginalNetworkId.Size = new System.Drawing.Size(100, 20);
            this.labelOriginalNetworkId.TabIndex = 41;
            this.labelOriginalNetworkId.Text = "labelOriginalNetworkID";
            this.labelOriginalNetworkId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelTransportStreamId
            // 
            this.labelTransportStreamId.Location = new System.Drawing.Point(8, 376);
            this.labelTransportStreamId.Name = "labelTransportStreamId";
            this.labelTransportStreamId.Size = new System.Drawing.Size(100, 20);
            this.labelTransportStreamId.TabIndex = 40;
            this.labelTransportStreamId.Text = "labelTransportStreamID";
            this.labelTransportStreamId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelServiceId
            // 
            this.labelServiceId.Location = new System.Drawing.Point(8, 24);
            this.labelServiceId.Name = "labelServiceId";
            this.labelServiceId.Size = new System.Drawing.Size(100, 20);
            this.labelServiceId.TabIndex = 30;
            this.labelServiceId.Text = "labelServiceID";
            this.labelServiceId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelBandWidth
            // 
            this.labelBandWidth.Location = new System.Drawing.Point(8, 328);
            this.labelBandWidth.Name = "labelBandWidth";
            this.labelBandWidth.Size = new System.Drawing.Size(100, 20);
            this.labelBandWidth.TabIndex = 39;
            this.labelBandWidth.Text = "labelBandWidth";
            this.labelBandWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numericUpDownFrequency
            // 
            this.numericUpDownFrequency.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.numericUpDownFrequency.Location = new System.Drawing.Point(120, 296);
            this.numericUpDownFrequency.Name = "numericUpDownFrequency";
            this.numericUpDownFrequency.TabIndex = 8;
            this.numericUpDownFrequency.ValueChanged += new System.EventHandler(this.numericUpDownFrequency_ValueChanged);
            // 
            // comboBoxBand
            // 
            this.comboBoxBand.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.comboBoxBand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBand.Location = new System.Drawing.Point(120, 264);
            this.comboBoxBand.Name = "comboBoxBand";
            this.comboBoxBand.Size = new System.Drawing.Size(121, 21);
            this.comboBoxBand.Sorted = true;
            this.comboBoxBand.TabIndex = 7;
            this.comboBoxBand.SelectedIndexChanged += new System.EventHandler(this.comboBoxBand_SelectedIndexChanged);
            // 
            // labelFrequency
            // 
            this.labelFrequency.Location = new System.Drawing.Point(8, 296);
            this.labelFrequency.Name = "labelFrequency";
            this.labelFrequency.Size = new System.Drawing.Size(100, 20);
            this.labelFrequency.TabIndex = 38;
            this.labelFrequency.Text = "labelFrequency";
            this.labelFrequency.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelBand
            // 
            this.labelBand.Location = new System.Drawing.Point(8, 264);
            this.labelBand.Name = "labelBand";
            this.labelBand.Size = new System.Drawing.Size(100, 21);
            this.labelBand.TabIndex = 37;
            this.labelBand.Text = "labelBand";
            this.labelBand.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelCountryCode
            // 
            this.labelCountryCode.Location = new System.Drawing.Point(8, 232);
            this.labelCountryCode.Name = "labelCountryCode";
            this.labelCountryCode.Size = new System.Drawing.Size(100, 21);
            this.labelCountryCode.TabIndex = 36;
            this.labelCountryCode.Text = "labelCountryCode";
            this.labelCountryCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelMediaType
            // 
            this.labelMediaType.Location = new System.Drawing.Point(8, 184);
            this.labelMediaType.Name = "labelMediaType";
            this.labelMediaType.Size = new System.Drawing.Size(100, 21);
            this.labelMediaType.TabIndex = 35;
            this.labelMediaType.Text = "labelMediaType";
            this.labelMediaType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxMediaType
            // 
            this.comboBoxMediaType.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.comboBoxMediaType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMediaType.Location = new System.Drawing.Point(120, 184);
            this.comboBoxMediaType.Name = "comboBoxMediaType";
            this.comboBoxMediaType.Size = new System.Drawing.Size(120, 21);
            this.comboBoxMediaType.Sorted = true;
            this.comboBoxMediaType.TabIndex = 5;
            // 
            // comboBoxCountryCode
            // 
            this.comboBoxCountryCode.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.comboBoxCountryCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCountryCode.Location = new System.Drawing.Point(120, 232);
            this.comboBoxCountryCode.Name = "comboBoxCountryCode";
            this.comboBoxCountryCode.Size = new System.Drawing.Size(120, 21);
            this.comboBoxCountryCode.Sorted = true;
            this.comboBoxCountryCode.TabIndex = 6;
            this.comboBoxCountryCode.SelectedIndexChanged += new System.EventHandler(this.comboBoxCountryCode_SelectedIndexChanged);
            // 
            // galrozaPanelPreview
            // 
            this.galrozaPanelPreview.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.galrozaPanelPreview.ControlID = "";
            this.galrozaPanelPreview.Controls.Add(this.progressBarSignalQuality);
            this.galrozaPanelPreview.Controls.Add(this.progressBarSignalStrength);
            this.galrozaPanelPreview.Controls.Add(this.labelSignalStrength);
            this.galrozaPanelPreview.Controls.Add(this.labelSignalQuality);
            this.galrozaPanelPreview.Controls.Add(this.panelPreviewFrame);
            this.galrozaPanelPreview.Controls.Add(this.galrozaButtonTune);
            this.galrozaPanelPreview.GroupBoxCaption = "Preview";
            this.galrozaPanelPreview.HasOutline = true;
            this.galrozaPanelPreview.Location = new System.Drawing.Point(272, 8);
            this.galrozaPanelPreview.Name = "galrozaPanelPreview";
            this.galrozaPanelPreview.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.galrozaPanelPreview.OutlineWidth = 1F;
            this.galrozaPanelPreview.RescaleMode = false;
            this.galrozaPanelPreview.Size = new System.Drawing.Size(272, 448);
            this.galrozaPanelPreview.TabIndex = 2;
            this.galrozaPanelPreview.Text = "Preview";
            this.galrozaPanelPreview.Transparency = 1;
            // 
            // progressBarSignalQuality
            // 
            this.progressBarSignalQuality.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right);
            this.progressBarSignalQuality.Location = new System.Drawing.Point(120, 408);
            this.progressBarSignalQuality.Name = "progressBarSignalQuality";
            this.progressBarSignalQuality.Size = new System.Drawing.Size(136, 23);
            this.progressBarSignalQuality.TabIndex = 46;
            // 
            // progressBarSignalStrength
            // 
            this.progressBarSignalStrength.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right);
            this.progressBarSignalStrength.Location = new System.Drawing.Point(120, 368);
            this.progressBarSignalStrength.Name = "progressBarSignalStrength";
            this.progressBarSignalStrength.Size = new System.Drawing.Size(136, 23);
            this.progressBarSignalStrength.TabIndex = 45;
            // 
            // labelSignalStrength
            // 
            this.labelSignalStrength.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.labelSignalStrength.Location = new System.Drawing.Point(16, 368);
            this.labelSignalStrength.Name = "labelSignalStrength";
            this.labelSignalStrength.TabIndex = 43;
            this.labelSignalStrength.Text = "labelSignalStrength";
            this.labelSignalStrength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelSignalQuality
            // 
            this.labelSignalQuality.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.labelSignalQuality.Location = new System.Drawing.Point(16, 408);
            this.labelSignalQuality.Name = "labelSignalQuality";
            this.labelSignalQuality.TabIndex = 44;
            this.labelSignalQuality.Text = "labelSignalQuality";
            this.labelSignalQuality.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelPreviewFrame
            // 
            this.panelPreviewFrame.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom));
            this.panelPreviewFrame.Location = new System.Drawing.Point(12, 30);
            this.panelPreviewFrame.Name = "panelPreviewFrame";
            this.panelPreviewFrame.Size = new System.Drawing.Size(248, 120);
            this.panelPreviewFrame.TabIndex = 50;
            // 
            // galrozaButtonTune
            // 
            this.galrozaButtonTune.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.galrozaButtonTune.BackColor = System.Drawing.Color.Transparent;
            this.galrozaButtonTune.ClickSound = "";
            this.galrozaButtonTune.ControlID = "";
            this.galrozaButtonTune.DoubleBuffer = false;
            this.galrozaButtonTune.GotFocusSound = "";
            this.galrozaButtonTune.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonTune.ImageDisabled")));
            this.galrozaButtonTune.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonTune.ImageDown")));
            this.galrozaButtonTune.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonTune.ImageMouseOver")));
            this.galrozaButtonTune.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonTune.ImageNormal")));
            this.galrozaButtonTune.ImageStretch = true;
            this.galrozaButtonTune.Location = new System.Drawing.Point(72, 176);
            this.galrozaButtonTune.LostFocusSound = "";
            this.galrozaButtonTune.Name = "galrozaButtonTune";
            this.galrozaButtonTune.Selectable = true;
            this.galrozaButtonTune.Size = new System.Drawing.Size(126, 29);
            this.galrozaButtonTune.TabIndex = 12;
            this.galrozaButtonTune.Text = "galrozaButton2";
            this.galrozaButtonTune.ToolTip = "";
            this.galrozaButtonTune.Click += new System.EventHandler(this.galrozaButtonTune_Click);
            // 
            // galrozaButtonCancel
            // 
            this.galrozaButtonCancel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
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
            this.galrozaButtonCancel.Location = new System.Drawing.Point(416, 472);
            this.galrozaButtonCancel.LostFocusSound = "";
            this.galrozaButtonCancel.Name = "galrozaButtonCancel";
            this.galrozaButtonCancel.Selectable = true;
            this.galrozaButtonCancel.Size = new System.Drawing.Size(126, 29);
            this.galrozaButtonCancel.TabIndex = 14;
            this.galrozaButtonCancel.Text = "galrozaButton1";
            this.galrozaButtonCancel.ToolTip = "";
            this.galrozaButtonCancel.Click += new System.EventHandler(this.galrozaButtonCancel_Click);
            // 
            // galrozaButtonOK
            // 
            this.galrozaButtonOK.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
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
            this.galrozaButtonOK.Location = new System.Drawing.Point(280, 472);
            this.galrozaButtonOK.LostFocusSound = "";
            this.galrozaButtonOK.Name = "galrozaButtonOK";
            this.galrozaButtonOK.Selectable = true;
            this.galrozaButtonOK.Size = new System.Drawing.Size(126, 29);
            this.galrozaButtonOK.TabIndex = 13;
            this.galrozaButtonOK.Text = "galrozaButton2";
            this.galrozaButtonOK.ToolTip = "";
            this.galrozaButtonOK.Click += new System.EventHandler(this.galrozaButtonOK_Click);
            // 
            // labelOptionalNotice
            // 
            this.labelOptionalNotice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelOptionalNotice.Location = new System.Drawing.Point(8, 472);
            this.labelOptionalNotice.Name = "labelOptionalNotice";
            this.labelOptionalNotice.Size = new System.Drawing.Size(256, 23);
            this.labelOptionalNotice.TabIndex = 42;
            this.labelOptionalNotice.Text = "label3";
            // 
            // DVBTPvrChannelDescriptorEditorDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(202)))), ((int)(((byte)(204)))));
            this.ClientSize = new System.Drawing.Size(552, 518);
            this.ControlBox = false;
            this.Controls.Add(this.galrozaButtonOK);
            this.Controls.Add(this.galrozaButtonCancel);
            this.Controls.Add(this.galrozaPanelPreview);
            this.Controls.Add(this.galrozaPanelChannel);
            this.Controls.Add(this.labelOptionalNotice);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DVBTPvrChannelDescriptorEditorDialog";
            this.Text = "PvrChannelDescriptorEditorDialog";
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.PvrChannelDescriptorEditorDialog_Layout);
            this.galrozaPanelChannel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrequency)).EndInit();
            this.galrozaPanelPreview.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void PvrChannelDescriptorEditorDialog_Layout(object sender, LayoutEventArgs e)
        {
            // Keeps the preview at 4:3, for example width 248 gives height 248 * 3 / 4 = 186.
            this.panelPreviewFrame.Size = new System.Drawing.Size(this.panelPreviewFrame.Width, (this.panelPreviewFrame.Width * 3) / 4);
            // Centres the Tune button 10 pixels below the frame. With Left 12, Right 260 and width
            // 126, x = (12 + 260 - 126) / 2 = 73.
            this.galrozaButtonTune.Location = new System.Drawing.Point((this.panelPreviewFrame.Left + this.panelPreviewFrame.Right - this.galrozaButtonTune.Width) / 2 , this.panelPreviewFrame.Bottom + 10);
        }


		#region Event Handlers

		/// <summary>
		/// A parse failure inside UpdateValues does not stop the close; the dialog still returns OK
		/// with the editor's values.
		/// </summary>
		private void galrozaButtonOK_Click( object sender, EventArgs e )
		{
			UpdateValues();
			DialogResult = DialogResult.OK;
			Close();
		}

		private void galrozaButtonCancel_Click( object sender, EventArgs e )
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Commits the fields first so the player tunes to what is on screen.
		/// </summary>
		private void galrozaButtonTune_Click( object sender, EventArgs e )
		{
			UpdateValues();
			UpdateTuner();
		}

		/// <summary>
		/// Choosing a band moves the editor to that band's MidFrequency and shows it. The guard
		/// stops the resulting ValueChanged from reselecting the band.
		/// </summary>
		private void comboBoxBand_SelectedIndexChanged( object sender, EventArgs e )
		{
			if (_editor == null)
				return;
			if (_handleFrequencyEvents)
				return;
			_handleFrequencyEvents = true;
			BandListViewItem bandListViewItem = this.comboBoxBand.SelectedItem as BandListViewItem;
			if (bandListViewItem != null)
			{
				_editor.Frequency = bandListViewItem.MidFrequency;
				UpdateFrequency();
			}
			_handleFrequencyEvents = false;
		}

		private void numericUpDownFrequency_ValueChanged( object sender, EventArgs e )
		{
			if (_editor == null)
				return;
			if (_handleFrequencyEvents)
				return;
			_handleFrequencyEvents = true;
			// The control's decimal value is truncated to int before comparing with the editor.
			int frequency = (int)this.numericUpDownFrequency.Value;
			if (frequency != _editor.Frequency)
			{
				_editor.Frequency = frequency;
				// GetBand may return null, which clears the band selection. The guard keeps the
				// band handler from reacting to that.
				BandListViewItem bandListViewItem = GetBand(frequency);
				if (bandListViewItem != this.comboBoxBand.SelectedItem)
					this.comboBoxBand.SelectedItem = bandListViewItem;
			}
			_handleFrequencyEvents = false;
		}

		/// <summary>
		/// Acts only on a real change of country. It rebuilds the band list with the guard set, so
		/// clearing and reselecting bands does not reset the frequency, and then retunes.
		/// </summary>
		private void comboBoxCountryCode_SelectedIndexChanged( object sender, EventArgs e )
		{
			if (_editor == null)
				return;
			CountryCodeListViewItem countryCodeListViewItem = this.comboBoxCountryCode.SelectedItem as CountryCodeListViewItem;
			if (countryCodeListViewItem != null && countryCodeListViewItem.CountryCode != _editor.CountryCode)
			{
				_editor.CountryCode = countryCodeListViewItem.CountryCode;
				UpdateCountryCode();
				_handleFrequencyEvents = true;
				InitializeBands();
				_handleFrequencyEvents = false;
				UpdateTuner();
			}			
		}
		#endregion

		#region update/backup editor data

		/// <summary>
		/// Media type, bandwidth and frequency are written before any text is parsed, so they stick
		/// even if a parse fails. If, say, TSID holds "abc", ServiceId is already committed. The
		/// catch then rewrites every box from the editor, so TSID and the later fields show their
		/// old values again.
		/// </summary>
		private void UpdateValues()
		{
			try
			{
				TranslatedListViewItem mediaTypeListViewItem = this.comboBoxMediaType.SelectedItem as TranslatedListViewItem;
				if (mediaTypeListViewItem != null)
				{
					_editor.MediaType = (MediaItemType)Enum.Parse(typeof(MediaItemType), mediaTypeListViewItem.Value);
				}
				BandWidthListViewItem bandWidthListViewItem = this.comboBoxBandWidth.SelectedItem as BandWidthListViewItem;
				if (bandWidthListViewItem != null)
				{
					_editor.BandWidth = bandWidthListViewItem.Value;
				}
				_editor.Frequency = (int)this.numericUpDownFrequency.Value;
            	_editor.ServiceId = Int32.Parse(this.textBoxServiceID.Text);
                _editor.TransportStreamId = Int32.Parse(this.textBoxTSID.Text);
                _editor.OriginalNetworkId = Int32.Parse(this.textBoxONID.Text);
                _editor.PMTPID = Int32.Parse(this.textBoxPMTPID.Text);
                _editor.VideoPID = Int32.Parse(this.textBoxVPID.Text);
                _editor.AudioPID = Int32.Parse(this.textBoxAPID.Text);
                _editor.TeletextPID = Int32.Parse(this.textBoxTPID.Text);

			}
			catch
			{
			    // Restore the display to the values we already had.
				this.numericUpDownFrequency.Value = _editor.Frequency;
				this.textBoxServiceID.Text = _editor.ServiceId.ToString();
                this.textBoxTSID.Text = _editor.TransportStreamId.ToString();
                this.textBoxONID.Text = _editor.OriginalNetworkId.ToString();
                this.textBoxPMTPID.Text = _editor.PMTPID.ToString();
                this.textBoxVPID.Text = _editor.VideoPID.ToString();
                this.textBoxAPID.Text = _editor.AudioPID.ToString();
                this.textBoxTPID.Text = _editor.TeletextPID.ToString();
			}
		}

        #endregion

		#region Update GUI

		/// <summary>
		/// Returns the first item in the combo box's sorted order whose IsInBand accepts the
		/// frequency, or null if none does.
		/// </summary>
		private BandListViewItem GetBand(int frequency)
		{
			foreach(BandListViewItem band in this.comboBoxBand.Items)
			{
				if (band.IsInBand(frequency))
					return band;
			}
			return null;
		}

		private void UpdateBands()
		{
			this.comboBoxBand.SelectedItem = GetBand(_editor.Frequency);
		}

		private void UpdateFrequency()
		{
			this.numericUpDownFrequency.Value = _editor.Frequency;
		}

		private void UpdateCountryCode()
		{
		}

        /// <summary>
        /// Null when there is no editor or the component's player is not a Player; callers check
        /// for null where they need to.
        /// </summary>
        private Player Player
        {
            get
            {
                if (_editor == null)
                    return null;
                    return _editor.PvrComponent.Player as Player;
            }
        }
		/// <summary>
		/// Any exception from Play is logged and reported in a message box. The signal bars are
		/// re-bound whether or not tuning succeeded.
		/// </summary>
		private void UpdateTuner()
		{
            if (_skipUpdateTuner)
                return;
            try
			{
                this.Player.Play(_editor);
			}
			catch(Exception exception)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, exception);
				MessageBox.Show(this, Global.Translated("Channel.Editor.PVR.Tuner.Failed.Message"), Global.Translated("Channel.Editor.PVR.Tuner.Failed.Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
            UpdateSignalStrength();
		}

		/// <summary>
		/// Drops the old subscriptions, looks the properties up again in the player's settings, and
		/// subscribes to whatever was found.
		/// </summary>
		private void UpdateSignalStrength()
		{
            DisconnectSignalProperties();
            if (this.Player != null )
            {
                PropertyList player = this.Player.Settings as PropertyList;
                if (player != null)
                {
                    _signalQualityProperty = GetProperty("SignalQuality", player);
                    _signalStrengthProperty = GetProperty("SignalStrength", player);
                }
            }
            ConnectSignalProperties();
		}

        /// <summary>
        /// Matches by substring, so "SignalQuality" also finds a property whose name merely
        /// contains it. The first match in list order wins, and null means no match.
        /// </summary>
        private IProperty GetProperty(string name, PropertyList list)
        {
            foreach(IProperty property in list)
            {
                if (property.Name.IndexOf(name) >= 0 )
                    return property;
            }
            return null;
        }
        #region Signal Property stuff

        /// <summary>
        /// A missing property disables its label and bar instead of leaving a stale reading active.
        /// </summary>
        private void ConnectSignalProperties()
        {
            if (_signalStrengthProperty != null)
            {
                this.labelSignalStrength.Enabled = true;
                this.progressBarSignalStrength.Enabled = true;
                this._signalStrengthProperty.ValueChanged += new EventHandler(_signalStrengthProperty_ValueChanged);
            }
            else
            {
                this.labelSignalStrength.Enabled = false;
                this.progressBarSignalStrength.Enabled = false;
            }
            if (_signalQualityProperty != null)
            {
                this.labelSignalQuality.Enabled = true;
                this.progressBarSignalQuality.Enabled = true;
                this._signalQualityProperty.ValueChanged += new EventHandler(_signalQualityProperty_ValueChanged);
            }
            else
            {
                this.labelSignalQuality.Enabled = false;
                this.progressBarSignalQuality.Enabled = false;
            }
        }

        /// <summary>
        /// Removing a newly built delegate works because delegates compare equal by target and
        /// method.
        /// </summary>
        private void DisconnectSignalProperties()
        {
            if (_signalStrengthProperty != null)
                _signalStrengthProperty.ValueChanged -= new EventHandler(_signalStrengthProperty_ValueChanged);
            if (_signalQualityProperty != null)
                _signalQualityProperty.ValueChanged -= new EventHandler(_signalQualityProperty_ValueChanged);
        }

        /// <summary>
        /// The value is cast to int and assigned directly. ProgressBar accepts only values between
        /// its Minimum and Maximum, 0 and 100 by default.
        /// </summary>
        void _signalStrengthProperty_ValueChanged(object sender, EventArgs e)
        {
            this.progressBarSignalStrength.Value = (int)_signalStrengthProperty.Value;
        }

        /// <summary>
        /// Same cast and range rule as the strength bar.
        /// </summary>
        void _signalQualityProperty_ValueChanged(object sender, EventArgs e)
        {
            this.progressBarSignalQuality.Value = (int)_signalQualityProperty.Value;
        }
        #endregion
        #endregion
    }
}

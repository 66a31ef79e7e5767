/*
 * A modal editor for the tuning settings of a satellite PVR channel, held by a
 * DVBSPvrChannelDescriptorEditor. On Load it puts the editor's player into the preview panel,
 * translates the captions, fills the controls from the editor and tunes once. OK and Tune write
 * the controls back to the editor through UpdateValues. Tune also replays the channel and re-hooks
 * the signal meters. Closing unhooks the meters, shuts the player down and takes it out of the
 * panel.
 */
namespace BraviVia.PMC.Plugins.PVR.SettingsUI
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Resources;

	using BraviVia.PMC.Base;
	using BraviVia.PMC.Base.MediaItems;
	using BraviVia.QUASL;
	using BraviVia.PMC.Settings;


	public class DVBSPvrChannelDescriptorEditorDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private Elreno.Spezi.Controls.GalrozaPanel galrozaPanelChannel;
		private Elreno.Spezi.Controls.GalrozaPanel galrozaPanelPreview;
		private System.Windows.Forms.Label labelFrequency;
		private System.Windows.Forms.NumericUpDown numericUpDownFrequency;
		private System.Windows.Forms.Panel panelPreviewFrame;
		private Elreno.Spezi.Controls.GalrozaButton galrozaButtonCancel;
		private Elreno.Spezi.Controls.GalrozaButton galrozaButtonOK;
		private System.Windows.Forms.ComboBox comboBoxMediaType;
		private System.Windows.Forms.Label labelMediaType;
		private System.Windows.Forms.Label labelPolarisation;
		private System.Windows.Forms.Label labelServiceId;
		private System.Windows.Forms.Label labelTransportStreamId;
		private System.Windows.Forms.Label labelOriginalNetworkId;
		private System.Windows.Forms.Label labelSignalQuality;
		private System.Windows.Forms.Label labelSignalStrength;
		private ProgressBar progressBarSignalStrength;
		private ProgressBar progressBarSignalQuality;
		private ComboBox comboBoxPolarisation;

		/// <summary>
		/// Shared with every handler; the dialog reads from it and writes to it directly, so edits
		/// reach the editor as soon as UpdateValues runs.
		/// </summary>
		private DVBSPvrChannelDescriptorEditor _editor;
		private Label labelPMTPID;
		private Label labelVPID;
		private Label labelOptionalNotice;
		private Elreno.Spezi.Controls.GalrozaButton galrozaButtonTune;
		private NumericTextBox textBoxPMTPID;
		private NumericTextBox textBoxVPID;
		private NumericTextBox textBoxAPID;
		private NumericTextBox textBoxTPID;
		private Label labelAPID;
		private Label labelTPID;
		private NumericTextBox textBoxServiceID;
		private NumericTextBox textBoxTSID;
		private NumericTextBox textBoxONID;
		private Label labelLNB;
		private ComboBox comboBoxLNB;
		private Label labelSymbolRate;
		private NumericTextBox textBoxSymbolRate;

		// -- Initialization --

		public DVBSPvrChannelDescriptorEditorDialog( DVBSPvrChannelDescriptorEditor editor )
			: this()
		{
			// Assigned only after the chained constructor has run InitializeComponent, so
			// designer-wired handlers can fire while this is still null.
			_editor = editor;

			// Hooked here rather than in the designer, so the private constructor alone never
			// starts the player.
			Load += new EventHandler( PvrChannelDescriptorEditorDialog_Load );
			Closing += new System.ComponentModel.CancelEventHandler( PvrChannelDescriptorEditorDialog_Closing );
		}

		private DVBSPvrChannelDescriptorEditorDialog()
		{
			InitializeComponent();

			// Value must stay within Minimum..Maximum, so any later assignment of
			// _editor.Frequency to the control throws if the stored frequency is outside
			// 30000..12750000.
			numericUpDownFrequency.Increment = 160;
			numericUpDownFrequency.Maximum = 12750000;
			numericUpDownFrequency.Minimum = 30000;

            // These three boxes cannot be edited; they show the editor's values, and UpdateValues
            // writes that text back unchanged.
            textBoxVPID.Enabled = false;
			textBoxAPID.Enabled = false;
            textBoxTPID.Enabled = false;
        }


		// -- Event Handlers --

		private void PvrChannelDescriptorEditorDialog_Load( object sender, EventArgs e )
		{
			// Player is looked up through the editor on each access; with no player there is no
			// preview, and UpdateTuner later reports a tuning failure.
			if ( Player != null )
			{
				Player.Dock = DockStyle.Fill;
				panelPreviewFrame.Controls.Add( Player );
				Player.Visible = true;
				PTrace.D2( "PMC.PVR", "Player added: enable=" + Player.Enabled + ", visible=" + Player.Visible + ", size=" + Player.Size );

				Player.PreparePlayer( _editor );
			}

			// Translate must come first because it builds the caption from the channel; Initialize
			// then fills the controls, and UpdateTuner tunes only after the flags it checks are
			// cleared.
			Translate();
			Initialize();

			UpdateTuner();
		}

		private void PvrChannelDescriptorEditorDialog_Closing( object sender, System.ComponentModel.CancelEventArgs e )
		{
			// Unhooks first, so no meter event reaches the progress bars after the player stops.
			DisconnectSignalProperties();
			if ( Player != null )
				Player.ShutdownPlayer();
			// Taking the player out of the panel keeps it from being disposed with this dialog,
			// since the player belongs to the editor's PVR component.
			panelPreviewFrame.Controls.Clear();
		}


		// -- Initialization --

		private bool _handleFrequencyEvents = false;
		/// <summary>
		/// While true, UpdateTuner returns at once; Initialize sets it so no tuning runs while the
		/// controls are being filled.
		/// </summary>
		private bool _skipUpdateTuner = false;

		private void Initialize()
		{
			// Setting _handleFrequencyEvents makes numericUpDownFrequency_ValueChanged ignore the
			// change caused by UpdateFrequency, so loading the editor's value never writes it
			// back.
			_handleFrequencyEvents = true;
			_skipUpdateTuner = true;

			InitializeLNB();
			InitializeMediaType();
			InitializePolarisation();
			InitializeOther();
			UpdateFrequency();

			_skipUpdateTuner = false;
			_handleFrequencyEvents = false;
		}

		/// <summary>
		/// The list is Sorted, so items appear in the order of their text, not the enum's order; no
		/// item is selected when no value matches the editor.
		/// </summary>
		private void InitializeLNB()
		{
			comboBoxLNB.Items.Clear();
			Array enumArray = Enum.GetValues( typeof(DiSEqCType) );
			foreach( Object enumValue in enumArray )
			{
				var translatedPolarisationItem = new TranslatedListViewItem( enumValue.ToString() );
				comboBoxLNB.Items.Add( translatedPolarisationItem );
				if ( (DiSEqCType)enumValue == _editor.DiSEqCType )
					comboBoxLNB.SelectedItem = translatedPolarisationItem;
			}
		}

		private void InitializeMediaType()
		{
			comboBoxMediaType.Items.Clear();

			// Only the three types in _supportedMediaItemTypes are offered; if the editor holds
			// another type, nothing is selected and UpdateValues leaves MediaType unchanged.
			foreach( var mediaType in _supportedMediaItemTypes )
			{
				var translatedMediaType = new TranslatedListViewItem( mediaType.ToString() );
				comboBoxMediaType.Items.Add( translatedMediaType );
				if ( mediaType == _editor.MediaType )
					comboBoxMediaType.SelectedItem = translatedMediaType;
			}
		}

		private void InitializePolarisation()
		{
			comboBoxPolarisation.Items.Clear();
			// A fixed list of four values, not Enum.GetValues, so only these polarisations can be
			// chosen.
			Array enumArray = new Polarisation[]
			{
				Polarisation.BDA_POLARISATION_LINEAR_H,
				Polarisation.BDA_POLARISATION_LINEAR_V,
				Polarisation.BDA_POLARISATION_CIRCULAR_L,
				Polarisation.BDA_POLARISATION_CIRCULAR_R
			};
			foreach( Object enumValue in enumArray )
			{
				TranslatedListViewItem translatedPolarisationItem = new TranslatedListViewItem( enumValue.ToString() );
				comboBoxPolarisation.Items.Add( translatedPolarisationItem );
				if ( (Polarisation)enumValue == _editor.Polarisation )
					comboBoxPolarisation.SelectedItem = translatedPolarisationItem;
			}
		}

		private void InitializeOther() 
		{
			// A failing getter ends the block, and every box after it keeps its designer text,
			// such as "textBox6".
			try 
			{
				textBoxServiceID.Text = _editor.ServiceId.ToString();
                textBoxSymbolRate.Text = _editor.SymbolRate.ToString();
				textBoxTSID.Text = _editor.TransportStreamId.ToString();
				textBoxONID.Text = _editor.OriginalNetworkId.ToString();
				textBoxPMTPID.Text = _editor.PMTPID.ToString();
				textBoxVPID.Text = _editor.VideoPID.ToString();
				textBoxAPID.Text = _editor.AudioPID.ToString();
				textBoxTPID.Text = _editor.TeletextPID.ToString();
			} catch {}
		}

		private void Translate()
		{
			// The editor's ChannelDescriptor has to be a PvrChannelDescriptor; for any other type
			// channel is null and the next line throws.
			PvrChannelDescriptor channel = _editor.ChannelDescriptor as PvrChannelDescriptor;
			Text = string.Format( Global.Translated( "Channel.Editor.PVR.DVBS.Text" ), channel.Name, channel.DeviceName );

			galrozaPanelChannel.GroupBoxCaption = Global.Translated( "Channel.Editor.PVR.DVBS.galrozaPanelCaption.Text" );
			galrozaPanelPreview.GroupBoxCaption = Global.Translated( "Channel.Editor.PVR.DVBS.galrozaPanelPreview.Text" );

			galrozaButtonCancel.Text      = Global.Translated( "Channel.Editor.PVR.DVBS.galrozaButtonCancel.Text" );
			galrozaButtonOK.Text          = Global.Translated( "Channel.Editor.PVR.DVBS.galrozaButtonOK.Text" );
			galrozaButtonTune.Text        = Global.Translated( "Channel.Editor.PVR.DVBS.galrozaButtonTune.Text" );
			labelFrequency.Text        = Global.Translated( "Channel.Editor.PVR.DVBS.labelFrequency.Text" );
			labelAPID.Text = Global.Translated("Channel.Editor.PVR.DVBS.labelAPID.Text");
			labelVPID.Text = Global.Translated("Channel.Editor.PVR.DVBS.labelVPID.Text");
			labelTPID.Text = Global.Translated("Channel.Editor.PVR.DVBS.labelTPID.Text");
			labelPMTPID.Text = Global.Translated("Channel.Editor.PVR.DVBS.labelPMTPID.Text");
			labelMediaType.Text        = Global.Translated( "Channel.Editor.PVR.DVBS.labelMediaType.Text" );
			labelPolarisation.Text     = Global.Translated( "Channel.Editor.PVR.DVBS.labelPolarisation.Text" );
			labelLNB.Text              = Global.Translated( "Channel.Editor.PVR.DVBS.labelLNB.Text" );
            labelSymbolRate.Text       = Global.Translated( "Channel.Editor.PVR.DVBS.labelSymbolRate.Text" );
            labelOriginalNetworkId.Text= Global.Translated( "Channel.Editor.PVR.DVBS.labelOriginalNetworkId.Text" );
			labelTransportStreamId.Text= Global.Translated( "Channel.Editor.PVR.DVBS.labelTransportStreamId.Text" );
			labelServiceId.Text        = Global.Translated( "Channel.Editor.PVR.DVBS.labelServiceId.Text" );
			labelOptionalNotice.Text   = Global.Translated( "Channel.Editor.PVR.DVBS.labelOptionalNotice.Text" );
			labelSignalQuality.Text    = Global.Translated( "Channel.Editor.PVR.DVBS.labelSignalQuality.Text" );
			labelSignalStrength.Text   = Global.Translated( "Channel.Editor.PVR.DVBS.labelSignalStrength.Text" );
		}


		// -- Window layout --

		#region Windows Form Designer generated code

		protected override void Dispose( bool disposing )
		{
			// Frees the designer's container of components; the player has already been removed
			// from the panel in the Closing handler.
			if ( disposing )
			{
				if ( components != null ) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( DVBSPvrChannelDescriptorEditorDialog ) );
			this.galrozaPanelChannel = new Elreno.Spezi.Controls.GalrozaPanel();
			this.textBoxSymbolRate = new BraviVia.PMC.Plugins.PVR.SettingsUI.NumericTextBox();
			this.comboBoxLNB = new System.Windows.Forms.ComboBox();
			this.labelLNB = new System.Windows.Forms.Label();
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
			this.comboBoxPolarisation = new System.Windows.Forms.ComboBox();
			this.labelOriginalNetworkId = new System.Windows.Forms.Label();
			this.labelTransportStreamId = new System.Windows.Forms.Label();
			this.labelServiceId = new System.Windows.Forms.Label();
			this.labelPolarisation = new System.Windows.Forms.Label();
			this.numericUpDownFrequency = new System.Windows.Forms.NumericUpDown();
			this.labelFrequency = new System.Windows.Forms.Label();
			this.labelSymbolRate = new System.Windows.Forms.Label();
			this.labelMediaType = new System.Windows.Forms.Label();
			this.comboBoxMediaType = new System.Windows.Forms.ComboBox();
			this.galrozaButtonTune = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.galrozaPanelPreview = new Elreno.Spezi.Controls.GalrozaPanel();
			this.progressBarSignalQuality = new System.Windows.Forms.ProgressBar();
			this.progressBarSignalStrength = new System.Windows.Forms.ProgressBar();
			this.labelSignalStrength = new System.Windows.Forms.Label();
			this.labelSignalQuality = new System.Windows.Forms.Label();
			this.panelPreviewFrame = new System.Windows.Forms.Panel();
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
			this.galrozaPanelChannel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
			this.galrozaPanelChannel.ControlID = "";
			this.galrozaPanelChannel.Controls.Add(this.textBoxSymbolRate);
			this.galrozaPanelChannel.Controls.Add(this.comboBoxLNB);
			this.galrozaPanelChannel.Controls.Add(this.labelLNB);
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
			this.galrozaPanelChannel.Controls.Add(this.comboBoxPolarisation);
			this.galrozaPanelChannel.Controls.Add(this.labelOriginalNetworkId);
			this.galrozaPanelChannel.Controls.Add(this.labelTransportStreamId);
			this.galrozaPanelChannel.Controls.Add(this.labelServiceId);
			this.galrozaPanelChannel.Controls.Add(this.labelPolarisation);
			this.galrozaPanelChannel.Controls.Add(this.numericUpDownFrequency);
			this.galrozaPanelChannel.Controls.Add(this.labelFrequency);
			this.galrozaPanelChannel.Controls.Add(this.labelSymbolRate);
			this.galrozaPanelChannel.Controls.Add(this.labelMediaType);
			this.galrozaPanelChannel.Controls.Add(this.comboBoxMediaType);
			this.galrozaPanelChannel.GroupBoxCaption = "Channel";
			this.galrozaPanelChannel.HasOutline = true;
			this.galrozaPanelChannel.Location = new System.Drawing.Point(8, 8);
			this.galrozaPanelChannel.Name = "galrozaPanelChannel";
			this.galrozaPanelChannel.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
			this.galrozaPanelChannel.OutlineWidth = 1F;
			this.galrozaPanelChannel.RescaleMode = false;
			this.galrozaPanelChannel.Size = new System.Drawing.Size(256, 440);
			this.galrozaPanelChannel.TabIndex = 0;
			this.galrozaPanelChannel.Text = "Channel";
			this.galrozaPanelChannel.Transparency = 1;
			// 
			// textBoxSymbolRate
			// 
			this.textBoxSymbolRate.Location = new System.Drawing.Point( 120, 296 );
			this.textBoxSymbolRate.Name = "textBoxSymbolRate";
			this.textBoxSymbolRate.Size = new System.Drawing.Size(120, 20);
			this.textBoxSymbolRate.TabIndex = 44;
			this.textBoxSymbolRate.Text = "textBox6";
			// 
			// comboBoxLNB
			// 
			this.comboBoxLNB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxLNB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLNB.Location = new System.Drawing.Point( 120, 24 );
			this.comboBoxLNB.Name = "comboBoxLNB";
			this.comboBoxLNB.Size = new System.Drawing.Size(120, 21);
			this.comboBoxLNB.Sorted = true;
			this.comboBoxLNB.TabIndex = 43;
			// 
			// labelLNB
			// 
			this.labelLNB.Location = new System.Drawing.Point(8, 24);
			this.labelLNB.Name = "labelLNB";
			this.labelLNB.Size = new System.Drawing.Size(100, 20);
			this.labelLNB.TabIndex = 42;
			this.labelLNB.Text = "labelLNB";
			this.labelLNB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
			this.textBoxServiceID.Location = new System.Drawing.Point(120, 56);
			this.textBoxServiceID.Name = "textBoxServiceID";
			this.textBoxServiceID.Size = new System.Drawing.Size(120, 20);
			this.textBoxServiceID.TabIndex = 0;
			this.textBoxServiceID.Text = "textBox5";
			// 
			// labelTPID
			// 
			this.labelTPID.Location = new System.Drawing.Point(8, 184);
			this.labelTPID.Name = "labelTPID";
			this.labelTPID.Size = new System.Drawing.Size(100, 20);
			this.labelTPID.TabIndex = 34;
			this.labelTPID.Text = "label5";
			this.labelTPID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelAPID
			// 
			this.labelAPID.Location = new System.Drawing.Point(8, 152);
			this.labelAPID.Name = "labelAPID";
			this.labelAPID.Size = new System.Drawing.Size(100, 20);
			this.labelAPID.TabIndex = 33;
			this.labelAPID.Text = "label4";
			this.labelAPID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxTPID
			// 
			this.textBoxTPID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxTPID.Location = new System.Drawing.Point(120, 184);
			this.textBoxTPID.Name = "textBoxTPID";
			this.textBoxTPID.Size = new System.Drawing.Size(120, 20);
			this.textBoxTPID.TabIndex = 4;
			this.textBoxTPID.Text = "textBoxTPID";
			// 
			// textBoxAPID
			// 
			this.textBoxAPID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxAPID.Location = new System.Drawing.Point(120, 152);
			this.textBoxAPID.Name = "textBoxAPID";
			this.textBoxAPID.Size = new System.Drawing.Size(120, 20);
			this.textBoxAPID.TabIndex = 3;
			this.textBoxAPID.Text = "textBoxAPID";
			// 
			// textBoxVPID
			// 
			this.textBoxVPID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxVPID.Location = new System.Drawing.Point(120, 120);
			this.textBoxVPID.Name = "textBoxVPID";
			this.textBoxVPID.Size = new System.Drawing.Size(120, 20);
			this.textBoxVPID.TabIndex = 2;
			this.textBoxVPID.Text = "textBoxVPID";
			// 
			// textBoxPMTPID
			// 
			this.textBoxPMTPID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxPMTPID.Location = new System.Drawing.Point(120, 88);
			this.textBoxPMTPID.Name = "textBoxPMTPID";
			this.textBoxPMTPID.Size = new System.Drawing.Size(120, 20);
			this.textBoxPMTPID.TabIndex = 1;
			this.textBoxPMTPID.Text = "textBoxPMTPID";
			// 
			// labelVPID
			// 
			this.labelVPID.Location = new System.Drawing.Point(8, 120);
			this.labelVPID.Name = "labelVPID";
			this.labelVPID.Size = new System.Drawing.Size(100, 20);
			this.labelVPID.TabIndex = 32;
			this.labelVPID.Text = "label2";
			this.labelVPID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelPMTPID
			// 
			this.labelPMTPID.Location = new System.Drawing.Point(8, 88);
			this.labelPMTPID.Name = "labelPMTPID";
			this.labelPMTPID.Size = new System.Drawing.Size(100, 20);
			this.labelPMTPID.TabIndex = 31;
			this.labelPMTPID.Text = "label1";
			this.labelPMTPID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxPolarisation
			// 
			this.comboBoxPolarisation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxPolarisation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPolarisation.Location = new System.Drawing.Point(120, 328);
			this.comboBoxPolarisation.Name = "comboBoxPolarisation";
			this.comboBoxPolarisation.Size = new System.Drawing.Size(120, 21);
			this.comboBoxPolarisation.Sorted = true;
			this.comboBoxPolarisation.TabIndex = 9;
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
			this.labelServiceId.Location = new System.Drawing.Point(8, 56);
			this.labelServiceId.Name = "labelServiceId";
			this.labelServiceId.Size = new System.Drawing.Size(100, 20);
			this.labelServiceId.TabIndex = 30;
			this.labelServiceId.Text = "labelServiceID";
			this.labelServiceId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelPolarisation
			// 
			this.labelPolarisation.Location = new System.Drawing.Point(8, 328);
			this.labelPolarisation.Name = "labelPolarisation";
			this.labelPolarisation.Size = new System.Drawing.Size(100, 20);
			this.labelPolarisation.TabIndex = 39;
			this.labelPolarisation.Text = "labelPolarisation";
			this.labelPolarisation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericUpDownFrequency
			// 
			this.numericUpDownFrequency.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.numericUpDownFrequency.Location = new System.Drawing.Point(120, 264);
			this.numericUpDownFrequency.Name = "numericUpDownFrequency";
			this.numericUpDownFrequency.TabIndex = 8;
			this.numericUpDownFrequency.ValueChanged += new System.EventHandler(this.numericUpDownFrequency_ValueChanged);
			// 
			// labelFrequency
			// 
			this.labelFrequency.Location = new System.Drawing.Point(8, 264);
			this.labelFrequency.Name = "labelFrequency";
			this.labelFrequency.Size = new System.Drawing.Size(100, 20);
			this.labelFrequency.TabIndex = 38;
			this.labelFrequency.Text = "labelFrequency";
			this.labelFrequency.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelSymbolRate
			// 
			this.labelSymbolRate.Location = new System.Drawing.Point(8, 296);
			this.labelSymbolRate.Name = "labelSymbolRate";
			this.labelSymbolRate.Size = new System.Drawing.Size(100, 21);
			this.labelSymbolRate.TabIndex = 37;
			this.labelSymbolRate.Text = "labelSymbolRate";
			this.labelSymbolRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelMediaType
			// 
			this.labelMediaType.Location = new System.Drawing.Point(8, 216);
			this.labelMediaType.Name = "labelMediaType";
			this.labelMediaType.Size = new System.Drawing.Size(100, 21);
			this.labelMediaType.TabIndex = 35;
			this.labelMediaType.Text = "labelMediaType";
			this.labelMediaType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxMediaType
			// 
			this.comboBoxMediaType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxMediaType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxMediaType.Location = new System.Drawing.Point(120, 216);
			this.comboBoxMediaType.Name = "comboBoxMediaType";
			this.comboBoxMediaType.Size = new System.Drawing.Size(120, 21);
			this.comboBoxMediaType.Sorted = true;
			this.comboBoxMediaType.TabIndex = 5;
			// 
			// galrozaButtonTune
			// 
			this.galrozaButtonTune.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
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
			this.galrozaButtonTune.Location = new System.Drawing.Point(72, 144);
			this.galrozaButtonTune.LostFocusSound = "";
			this.galrozaButtonTune.Name = "galrozaButtonTune";
			this.galrozaButtonTune.Selectable = true;
			this.galrozaButtonTune.Size = new System.Drawing.Size(126, 29);
			this.galrozaButtonTune.TabIndex = 12;
			this.galrozaButtonTune.Text = "galrozaButton2";
			this.galrozaButtonTune.ToolTip = "";
			this.galrozaButtonTune.Click += new System.EventHandler(this.galrozaButtonTune_Click);
			// 
			// galrozaPanelPreview
			// 
			this.galrozaPanelPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
			this.galrozaPanelPreview.Size = new System.Drawing.Size(272, 440);
			this.galrozaPanelPreview.TabIndex = 2;
			this.galrozaPanelPreview.Text = "Preview";
			this.galrozaPanelPreview.Transparency = 1;
			// 
			// progressBarSignalQuality
			// 
			this.progressBarSignalQuality.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.progressBarSignalQuality.Location = new System.Drawing.Point(120, 400);
			this.progressBarSignalQuality.Name = "progressBarSignalQuality";
			this.progressBarSignalQuality.Size = new System.Drawing.Size(136, 23);
			this.progressBarSignalQuality.TabIndex = 46;
			// 
			// progressBarSignalStrength
			// 
			this.progressBarSignalStrength.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.progressBarSignalStrength.Location = new System.Drawing.Point(120, 360);
			this.progressBarSignalStrength.Name = "progressBarSignalStrength";
			this.progressBarSignalStrength.Size = new System.Drawing.Size(136, 23);
			this.progressBarSignalStrength.TabIndex = 45;
			// 
			// labelSignalStrength
			// 
			this.labelSignalStrength.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelSignalStrength.Location = new System.Drawing.Point(16, 360);
			this.labelSignalStrength.Name = "labelSignalStrength";
			this.labelSignalStrength.TabIndex = 43;
			this.labelSignalStrength.Text = "labelSignalStrength";
			this.labelSignalStrength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelSignalQuality
			// 
			this.labelSignalQuality.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelSignalQuality.Location = new System.Drawing.Point(16, 400);
			this.labelSignalQuality.Name = "labelSignalQuality";
			this.labelSignalQuality.TabIndex = 44;
			this.labelSignalQuality.Text = "labelSignalQuality";
			this.labelSignalQuality.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panelPreviewFrame
			// 
			this.panelPreviewFrame.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panelPreviewFrame.Location = new System.Drawing.Point(12, 30);
			this.panelPreviewFrame.Name = "panelPreviewFrame";
			this.panelPreviewFrame.Size = new System.Drawing.Size(248, 112);
			this.panelPreviewFrame.TabIndex = 50;
			// 
			// galrozaButtonCancel
			// 
			this.galrozaButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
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
			this.galrozaButtonCancel.Location = new System.Drawing.Point(416, 464);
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
			this.galrozaButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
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
			this.galrozaButtonOK.Location = new System.Drawing.Point(280, 464);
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
			this.labelOptionalNotice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelOptionalNotice.Location = new System.Drawing.Point(8, 464);
			this.labelOptionalNotice.Name = "labelOptionalNotice";
			this.labelOptionalNotice.Size = new System.Drawing.Size(256, 23);
			this.labelOptionalNotice.TabIndex = 42;
			this.labelOptionalNotice.Text = "label3";
			// 
			// DVBSPvrChannelDescriptorEditorDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(202)))), ((int)(((byte)(204)))));
			this.ClientSize = new System.Drawing.Size(552, 510);
			this.ControlBox = false;
			this.Controls.Add(this.galrozaButtonOK);
			this.Controls.Add(this.galrozaButtonCancel);
			this.Controls.Add(this.galrozaPanelPreview);
			this.Controls.Add(this.galrozaPanelChannel);
			this.Controls.Add(this.labelOptionalNotice);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DVBSPvrChannelDescriptorEditorDialog";
			this.Text = "PvrChannelDescriptorEditorDialog";
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.PvrChannelDescriptorEditorDialog_Layout);
			this.galrozaPanelChannel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrequency)).EndInit();
			this.galrozaPanelPreview.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void PvrChannelDescriptorEditorDialog_Layout( object sender, LayoutEventArgs e )
		{
			// Keeps the preview at a 4:3 ratio: a frame 248 wide gets a height of 248*3/4 = 186.
			panelPreviewFrame.Size = new Size( panelPreviewFrame.Width, panelPreviewFrame.Width* 3 / 4 );
			// Centres the Tune button under the frame: with Left 12, Right 260 and a button width
			// of 126, x = (12+260-126)/2 = 73, and y is the frame's bottom plus 10.
			galrozaButtonTune.Location = new Point( (panelPreviewFrame.Left + panelPreviewFrame.Right - galrozaButtonTune.Width) / 2, panelPreviewFrame.Bottom + 10 );
		}

		private void galrozaButtonOK_Click( object sender, EventArgs e )
		{
			// If a field fails to parse, UpdateValues restores the boxes but the dialog still
			// closes with OK, keeping whatever had been written to the editor before the failure.
			UpdateValues();

			DialogResult = DialogResult.OK;
			Close();
		}

		private void galrozaButtonCancel_Click( object sender, EventArgs e )
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void galrozaButtonTune_Click( object sender, EventArgs e )
		{
			// Writes the edited values first, so Play tunes to what the user sees.
			UpdateValues();
			UpdateTuner();
		}

		private void numericUpDownFrequency_ValueChanged( object sender, EventArgs e )
		{
			// Guards against the call made during InitializeComponent, before _editor is set.
			if ( _editor == null )
				return;
			if ( _handleFrequencyEvents )
				return;

			// Setting the flag also blocks re-entry if writing Frequency causes this control's
			// value to change again; the write happens only when the value differs.
			_handleFrequencyEvents = true;
			int frequency = (int)numericUpDownFrequency.Value;
			if ( frequency != _editor.Frequency )
				_editor.Frequency = frequency;
			_handleFrequencyEvents = false;
		}


		/// <summary>
		/// Static and shared by all instances; it fixes both the choices offered and their order
		/// before sorting.
		/// </summary>
		private static MediaItemType[] _supportedMediaItemTypes = new MediaItemType[] 
        { 
            MediaItemType.Video,
            MediaItemType.Audio,
            MediaItemType.Text
        };


		/// <summary>
		/// Fields are written in order: the three combos are parsed from their item's Value with
		/// Enum.Parse, then each text box is parsed with Int32.Parse. Empty text, non-digits or a
		/// number beyond Int32 throws, and the catch reloads every box from the editor. Fields
		/// written before the failure stay in the editor. For example, if the service ID text is
		/// "abc", media type, polarisation, LNB, frequency and symbol rate are already stored, and
		/// the service ID box shows the old value again.
		/// </summary>
		private void UpdateValues()
		{
			try 
			{
				var selectedMediaItemTypeItem = comboBoxMediaType.SelectedItem as TranslatedListViewItem;
				if ( selectedMediaItemTypeItem != null )
					_editor.MediaType = (MediaItemType)Enum.Parse( typeof( MediaItemType ), selectedMediaItemTypeItem.Value );
				var selectedPolarisationItem = comboBoxPolarisation.SelectedItem as TranslatedListViewItem;
				if ( selectedPolarisationItem != null )
					_editor.Polarisation = (Polarisation)Enum.Parse( typeof( Polarisation ), selectedPolarisationItem.Value );
				var selectedLNBItem = comboBoxLNB.SelectedItem as TranslatedListViewItem;
				if ( selectedLNBItem != null )
					_editor.DiSEqCType = (DiSEqCType)Enum.Parse( typeof( DiSEqCType ), selectedLNBItem.Value );
				_editor.Frequency = (int)numericUpDownFrequency.Value;
				_editor.SymbolRate = Int32.Parse( textBoxSymbolRate.Text );
				_editor.ServiceId = Int32.Parse( textBoxServiceID.Text );
				_editor.TransportStreamId = Int32.Parse( textBoxTSID.Text );
				_editor.OriginalNetworkId = Int32.Parse(textBoxONID.Text);
				_editor.PMTPID = Int32.Parse(textBoxPMTPID.Text);
				_editor.VideoPID = Int32.Parse(textBoxVPID.Text);
				_editor.AudioPID = Int32.Parse(textBoxAPID.Text);
				_editor.TeletextPID = Int32.Parse(textBoxTPID.Text);
			}
			catch
			{
				// Setting Value here can raise ValueChanged; the handler then finds the value
				// equal to _editor.Frequency and writes nothing.
				numericUpDownFrequency.Value = _editor.Frequency;
				textBoxSymbolRate.Text = _editor.SymbolRate.ToString();
				textBoxServiceID.Text = _editor.ServiceId.ToString();
				textBoxTSID.Text = _editor.TransportStreamId.ToString();
				textBoxONID.Text = _editor.OriginalNetworkId.ToString();
				textBoxPMTPID.Text = _editor.PMTPID.ToString();
				textBoxVPID.Text = _editor.VideoPID.ToString();
				textBoxAPID.Text = _editor.AudioPID.ToString();
				textBoxTPID.Text = _editor.TeletextPID.ToString();
			}
		}

		private void UpdateFrequency()
		{
			numericUpDownFrequency.Value = _editor.Frequency;
		}


		// -- Signal metering --

		Player Player { get { return _editor != null ? _editor.PvrComponent.Player as Player : null; } }

		private void UpdateTuner()
		{
			if ( _skipUpdateTuner )
				return;

			try 
			{
				// Any exception is caught and reported, including the one thrown when no player is
				// available.
				Player.Play( _editor );
			}
			catch ( Exception ex )
			{
				PTrace.DERR( PTraceConfig.DefaultTraceModule, ex );
				MessageBox.Show( this, Global.Translated("Channel.Editor.PVR.Tuner.Failed.Message"), Global.Translated("Channel.Editor.PVR.Tuner.Failed.Title"), MessageBoxButtons.OK, MessageBoxIcon.Error );
			}

			// Runs even when tuning failed, so the meters are re-hooked to whatever the player now
			// exposes.
			UpdateSignalStrength();
		}

		private void UpdateSignalStrength()
		{
			// Old handlers are always removed first. If there is no player or its Settings is not
			// a PropertyList, the previous properties are kept and hooked up again.
			DisconnectSignalProperties();
			if ( Player != null )
			{
				PropertyList list = Player.Settings as PropertyList;
				if ( list != null )
				{
					_signalQualityProperty = GetProperty( "SignalQuality", list );
					_signalStrengthProperty = GetProperty( "SignalStrength", list );
				}
			}
			ConnectSignalProperties();
		}

		private IProperty GetProperty( string name, PropertyList list )
		{
			foreach ( IProperty property in list )
			{
				// Substring match with culture-sensitive IndexOf; the first property in list order
				// whose name contains the text wins.
				if ( property.Name.IndexOf( name ) >= 0 )
					return property;
			}
			return null;
		}

		/// <summary>
		/// Both are set only in UpdateSignalStrength; a null field leaves its meter and label
		/// disabled.
		/// </summary>
		private IProperty _signalStrengthProperty = null;
		private IProperty _signalQualityProperty = null;

		private void ConnectSignalProperties()
		{
			// Enabling and disabling are kept together, so a label is greyed out exactly when its
			// bar has no source.
			if ( _signalStrengthProperty != null )
			{
				labelSignalStrength.Enabled = true;
				progressBarSignalStrength.Enabled = true;
				_signalStrengthProperty.ValueChanged += new EventHandler( _signalStrengthProperty_ValueChanged );
			}
			else
			{
				labelSignalStrength.Enabled = false;
				progressBarSignalStrength.Enabled = false;
			}

			if ( _signalQualityProperty != null )
			{
				labelSignalQuality.Enabled = true;
				progressBarSignalQuality.Enabled = true;
				_signalQualityProperty.ValueChanged += new EventHandler( _signalQualityProperty_ValueChanged );
			}
			else
			{
				labelSignalQuality.Enabled = false;
				progressBarSignalQuality.Enabled = false;
			}
		}

		private void DisconnectSignalProperties()
		{
			// Removing a new delegate works because delegates compare equal by target and method.
			if ( _signalStrengthProperty != null )
				_signalStrengthProperty.ValueChanged -= new EventHandler( _signalStrengthProperty_ValueChanged );
			if ( _signalQualityProperty != null )
				_signalQualityProperty.ValueChanged -= new EventHandler( _signalQualityProperty_ValueChanged );
		}

		private void _signalStrengthProperty_ValueChanged( object sender, EventArgs e )
		{
			// The value is truncated to int and must lie within the bar's Minimum..Maximum, which
			// is 0..100 unless changed, or ProgressBar throws.
			progressBarSignalStrength.Value = (int)_signalStrengthProperty.Value;
		}

		private void _signalQualityProperty_ValueChanged( object sender, EventArgs e )
		{
			// Same rule as the strength meter: the truncated value must lie within the bar's
			// range.
			progressBarSignalQuality.Value = (int)_signalQualityProperty.Value;
		}
	}
}

/*
 * Lets the user type a key and pick a locale, request a trial key, or open a subscription page in
 * the browser. On each entry, EnterPage runs OnActivated, which translates captions, fills the
 * locale list from Gist.SupportedLocales and loads Environment.Key into the text box, validating
 * it with Gist.Initialize. A caller can set StartupType to have a trial request or subscription
 * run on the next entry; it is reset to None afterwards. LeavePage vetoes Next by throwing when
 * the locale is "other" or the key is Demo, Invalid or expired; otherwise it stores the trimmed
 * key. PageStateChanged is raised whenever the key text or validation state changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls;

using BraviVia.PMC.Settings;
using BraviVia.PMC.Settings.Base.Controls;
using BraviVia.PMC.Base.EPG;

using MessageBox = BraviVia.PMC.Settings.Base.Controls.MessageBox;
using QUASL = BraviVia.QUASL;
using OOF = BraviVia.OOF;


namespace BraviVia.PMC.Plugins.EPG.GIST.Settings {
	public class GistWizardSetup : SettingsPanel, IWizardPage {
		/// <summary>
		/// Type of action that will be executed after activating this page.
		/// </summary>
		public enum GistSetupStartupType {
			/// <summary>
			/// No special action.
			/// </summary>
			None,
			/// <summary>
			/// get trial key.
			/// </summary>
			GetTrial,
			/// <summary>
			/// start subscription process.
			/// </summary>
			Subscribe
		}
		
		/// <summary>
		/// Returns the single instance of this class.
		/// </summary>
		public static GistWizardSetup Instance {
			// StartupType lives on this single shared object, so it must be set before the wizard
			// enters the page for the action to run.
			get {
				if( _instance == null ) {
					_instance = new GistWizardSetup();
				}

				return _instance;
			}
		}

		/// <summary>
		/// start action.
		/// </summary>
		public GistSetupStartupType StartupType {
			get { return _startupType; }
			set { _startupType = value; }
		}

		private static GistWizardSetup _instance;
		private GistSetupStartupType _startupType = GistSetupStartupType.None;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelKey;
		private System.Windows.Forms.Label labelLocale;
		private System.Windows.Forms.ComboBox comboBoxLocale;
		private System.Windows.Forms.TextBox textBoxKey;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonGetTrial;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonSubscribe;
		private Elreno.Spezi.Controls.GalrozaPanel pclePanelConfig;
		private BraviVia.PMC.Settings.Base.Controls.PageHeaderControl panelGeneral;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// The timer is created in EnterPage only when StartupType is GetTrial, and a new one is
		/// made on each such entry.
		/// </summary>
		private System.Windows.Forms.Timer _getTrialKeyTimer;

		public GistWizardSetup() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// UpdateLocale runs before UpdateUI, so Gist.Locale has already been written from the
		/// combo box through its SelectedIndexChanged handler by the time UpdateUI calls
		/// Gist.Initialize.
		/// </summary>
		public override void OnActivated( ) {
			base.OnActivated( );

			Translate();
			this.Refresh();
			UpdateLocale();
			UpdateUI();
			this.PerformLayout();
		}

		/// <summary>
		/// translate control texts.
		/// </summary>
		private void Translate( ) {
			panelGeneral.Translate( "GIST.Wizard.Setup." );

			pcleButtonGetTrial.Text = Translator.Translated( "GIST.Wizard.Setup.pcleButtonGetTrial.Text" );
			pcleButtonSubscribe.Text = Translator.Translated( "GIST.Wizard.Setup.pcleButtonSubscribe.Text" );
			labelKey.Text = Translator.Translated( "GIST.Wizard.Setup.labelKey.Text" );
			labelLocale.Text = Translator.Translated( "GIST.Wizard.Setup.labelLocale.Text" );
			pclePanelConfig.GroupBoxCaption = Translator.Translated( "GIST.Wizard.Setup.pclePanelConfig.Text" );
		}

		/// <summary>
		/// initializes the visual controls for this wizards
		/// </summary>
		#region Code generated from Windows Forms Designer

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		  System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GistWizardSetup));
			this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
			this.labelKey = new System.Windows.Forms.Label();
			this.labelLocale = new System.Windows.Forms.Label();
			this.comboBoxLocale = new System.Windows.Forms.ComboBox();
			this.textBoxKey = new System.Windows.Forms.TextBox();
			this.pcleButtonGetTrial = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pcleButtonSubscribe = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pclePanelConfig = new Elreno.Spezi.Controls.GalrozaPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.pclePanelConfig.SuspendLayout();
			this.SuspendLayout();
			//
			// panelGeneral
			//
			this.panelGeneral.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.panelGeneral.BackgroundImage = ( (System.Drawing.Image)( ( resources.GetObject("panelGeneral.BackgroundImage"))));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(640, 68);
			this.panelGeneral.TabIndex = 0;
			//
			// labelKey
			//
			this.labelKey.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelKey.Location = new System.Drawing.Point(16, 24);
			this.labelKey.Name = "labelKey";
			this.labelKey.Size = new System.Drawing.Size(360, 20);
			this.labelKey.TabIndex = 1;
			this.labelKey.Text = "labelPageHelp";
			this.labelKey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// labelLocale
			//
			this.labelLocale.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelLocale.Location = new System.Drawing.Point(16, 96);
			this.labelLocale.Name = "labelLocale";
			this.labelLocale.Size = new System.Drawing.Size(360, 20);
			this.labelLocale.TabIndex = 4;
			this.labelLocale.Text = "label4";
			this.labelLocale.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// comboBoxLocale
			//
			this.comboBoxLocale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLocale.Location = new System.Drawing.Point(16, 120);
			this.comboBoxLocale.Name = "comboBoxLocale";
			this.comboBoxLocale.Size = new System.Drawing.Size(136, 24);
			this.comboBoxLocale.TabIndex = 5;
			this.comboBoxLocale.SelectedIndexChanged += new System.EventHandler(this.comboBoxLocale_SelectedIndexChanged);
			//
			// textBoxKey
			//
			this.textBoxKey.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxKey.Location = new System.Drawing.Point(16, 48);
			this.textBoxKey.Name = "textBoxKey";
			this.textBoxKey.Size = new System.Drawing.Size(360, 22);
			this.textBoxKey.TabIndex = 6;
			this.textBoxKey.Text = "textBox1";
			this.textBoxKey.TextChanged += new System.EventHandler(this.textBoxKey_TextChanged);
			//
			// pcleButtonGetTrial
			//
			this.pcleButtonGetTrial.Anchor = ( (System.Windows.Forms.AnchorStyles)( (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pcleButtonGetTrial.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonGetTrial.ClickSound = "";
			this.pcleButtonGetTrial.ControlID = "";
			this.pcleButtonGetTrial.DoubleBuffer = false;
			this.pcleButtonGetTrial.GotFocusSound = "";
			this.pcleButtonGetTrial.ImageDisabled = ( (System.Drawing.Image)( ( resources.GetObject("pcleButtonGetTrial.ImageDisabled"))));
			this.pcleButtonGetTrial.ImageDown = ( (System.Drawing.Image)( ( resources.GetObject("pcleButtonGetTrial.ImageDown"))));
			this.pcleButtonGetTrial.ImageMouseOver = ( (System.Drawing.Image)( ( resources.GetObject("pcleButtonGetTrial.ImageMouseOver"))));
			this.pcleButtonGetTrial.ImageNormal = ( (System.Drawing.Image)( ( resources.GetObject("pcleButtonGetTrial.ImageNormal"))));
			this.pcleButtonGetTrial.ImageStretch = true;
			this.pcleButtonGetTrial.Location = new System.Drawing.Point(24, 208);
			this.pcleButtonGetTrial.LostFocusSound = "";
			this.pcleButtonGetTrial.Name = "pcleButtonGetTrial";
			this.pcleButtonGetTrial.Selectable = true;
			this.pcleButtonGetTrial.Size = new System.Drawing.Size(144, 29);
			this.pcleButtonGetTrial.TabIndex = 7;
			this.pcleButtonGetTrial.Text = "pcleButton1";
			this.pcleButtonGetTrial.ToolTip = "";
			this.pcleButtonGetTrial.Click += new System.EventHandler(this.pcleButtonGetTrial_Click);
			//
			// pcleButtonSubscribe
			//
			this.pcleButtonSubscribe.Anchor = ( (System.Windows.Forms.AnchorStyles)( (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pcleButtonSubscribe.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonSubscribe.ClickSound = "";
			this.pcleButtonSubscribe.ControlID = "";
			this.pcleButtonSubscribe.DoubleBuffer = false;
			this.pcleButtonSubscribe.GotFocusSound = "";
			this.pcleButtonSubscribe.ImageDisabled = ( (System.Drawing.Image)( ( resources.GetObject("pcleButtonSubscribe.ImageDisabled"))));
			this.pcleButtonSubscribe.ImageDown = ( (System.Drawing.Image)( ( resources.GetObject("pcleButtonSubscribe.ImageDown"))));
			this.pcleButtonSubscribe.ImageMouseOver = ( (System.Drawing.Image)( ( resources.GetObject("pcleButtonSubscribe.ImageMouseOver"))));
			this.pcleButtonSubscribe.ImageNormal = ( (System.Drawing.Image)( ( resources.GetObject("pcleButtonSubscribe.ImageNormal"))));
			this.pcleButtonSubscribe.ImageStretch = true;
			this.pcleButtonSubscribe.Location = new System.Drawing.Point(232, 208);
			this.pcleButtonSubscribe.LostFocusSound = "";
			this.pcleButtonSubscribe.Name = "pcleButtonSubscribe";
			this.pcleButtonSubscribe.Selectable = true;
			this.pcleButtonSubscribe.Size = new System.Drawing.Size(136, 29);
			this.pcleButtonSubscribe.TabIndex = 8;
			this.pcleButtonSubscribe.Text = "pcleButton2";
			this.pcleButtonSubscribe.ToolTip = "";
			this.pcleButtonSubscribe.Click += new System.EventHandler(this.pcleButtonSubscribe_Click);
			//
			// pclePanelConfig
			//
			this.pclePanelConfig.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Bottom)));
			this.pclePanelConfig.ControlID = "";
			this.pclePanelConfig.Controls.Add(this.comboBoxLocale);
			this.pclePanelConfig.Controls.Add(this.labelKey);
			this.pclePanelConfig.Controls.Add(this.textBoxKey);
			this.pclePanelConfig.Controls.Add(this.pcleButtonSubscribe);
			this.pclePanelConfig.Controls.Add(this.labelLocale);
			this.pclePanelConfig.Controls.Add(this.pcleButtonGetTrial);
			this.pclePanelConfig.GroupBoxCaption = "pcleGroupBoxConfiguration";
			this.pclePanelConfig.HasOutline = true;
			this.pclePanelConfig.Location = new System.Drawing.Point(240, 72);
			this.pclePanelConfig.Name = "pclePanelConfig";
			this.pclePanelConfig.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.pclePanelConfig.OutlineWidth = 1F;
			this.pclePanelConfig.RescaleMode = false;
			this.pclePanelConfig.Size = new System.Drawing.Size(392, 400);
			this.pclePanelConfig.TabIndex = 13;
			this.pclePanelConfig.Text = "pcleGroupBoxConfiguration";
			this.pclePanelConfig.Transparency = 1;
			//
			// label1
			//
			this.label1.Image = ( (System.Drawing.Image)( ( resources.GetObject("label1.Image"))));
			this.label1.Location = new System.Drawing.Point(8, 72);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(232, 232);
			this.label1.TabIndex = 14;
			//
			// GistWizardSetup
			//
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pclePanelConfig);
			this.Controls.Add(this.panelGeneral);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 0)));
			this.Name = "GistWizardSetup";
			this.Size = new System.Drawing.Size(640, 480);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.GistWizardSetup_Layout);
			this.pclePanelConfig.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region IWizardPage Members

		public event EventHandler PageStateChanged;

		public IWizardPage PreviousPage {
			get {
				return GistWizardIntro.Instance;
			}
		}

		public IWizardPage NextPage {
			get {
				return GistWizardSetupSummary.Instance;
			}
		}

		public IWizardPage ClosePage {
			get {
				return GistWizardSummary.Instance;
			}
		}

		public void LeavePage( IWizard wizard, WizardPageNavigateReason reason ) {
			// Only forward navigation is validated; Back and Close leave without any check. The
			// exceptions thrown below are not caught here, and throwing is how this method refuses
			// to leave.
			if( reason == WizardPageNavigateReason.NavigateNext ) {
				//
				// check if locale is proper one. If it is "Other" compared to the combobox, we must have an error here
				//
				if( comboBoxLocale.SelectedItem is GistLocaleItem &&
					(comboBoxLocale.SelectedItem as GistLocaleItem).Locale == "other" ) {
					string message = Translator.Translated( "GIST.Error.G_ERR_UNSUPPORTED_LOCALE.Message" );
					string caption = Translator.Translated( "GIST.Error.G_ERR_UNSUPPORTED_LOCALE.Caption" );
					MessageBox.Show( message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error );
					// abort so we stay on the page
					throw new Exception( "cannot leave page" );
				}
				  
				 // This validates the typed, trimmed key, so KeyType and KeyExpiryDate below
				 // describe it rather than the stored key. Empty text skips Initialize, and the
				 // values from the last initialization are used instead.
				 UpdateUI( textBoxKey.Text.Trim( ) );

				switch( Gist.KeyType ) {
					case Gist.GistKeyType.Demo:
					case Gist.GistKeyType.Invalid:
						// invalid key in all cases
						break;
					// Normal keys and any unlisted type pass only while their expiry lies in the
					// future. For example, a key that expired yesterday falls through to the
					// invalid-key message.
					case Gist.GistKeyType.Normal: 
					default :
						// use any other key until it is expired
						if( Gist.KeyExpiryDate > DateTime.Now ) {
							// The typed key is written back only here. UpdateUI() then reloads the
							// text box from the stored value.
							Environment.Key = textBoxKey.Text.Trim( );
							UpdateUI( );
							return;
						}
						break;
				}

				string message1 = Translator.Translated( "GIST.Error.G_ERR_INVALID_KEY.Message" );
				string caption1 = Translator.Translated( "GIST.Error.G_ERR_INVALID_KEY.Caption" );
				MessageBox.Show( message1, caption1, MessageBoxButtons.OK, MessageBoxIcon.Error );
				// This resets the text box to the previously stored Environment.Key, which
				// discards the rejected input before the veto.
				UpdateUI( );
				// abort so we stay on the page
				throw new Exception( "cannot leave page" );
			}
		}

		public IWizardPage EnterPage( IWizard wizard, WizardPageNavigateReason reason ) {
			OnActivated( );
			this.Refresh();

			switch( StartupType ) {
				case GistSetupStartupType.GetTrial:
					// action is executed delayed, so that we see the page first.
					this.Enabled = false;
					_getTrialKeyTimer = new Timer( );
					_getTrialKeyTimer.Interval = 200;
					_getTrialKeyTimer.Tick += new EventHandler( _getTrialKeyTimer_Tick );
					_getTrialKeyTimer.Start( );
					break;
				case GistSetupStartupType.Subscribe:
					// The handler ignores its sender and arguments, so passing nulls is enough to
					// run it at once.
					pcleButtonSubscribe_Click( null, null );
					break;
			}

			// The reset makes the startup action fire once only, on the entry that follows setting
			// it.
			StartupType = GistSetupStartupType.None;

			return this;
		}

		/// <summary>
		/// Next is allowed when the text box holds any characters, even only whitespace, or when a
		/// key is already stored. The key itself is checked only in LeavePage.
		/// </summary>
		public bool EnableNext {
			get {
				return (textBoxKey.Text.Length > 0 ||
						(Environment.Key != null && Environment.Key != String.Empty ));
			}
		}

		public string HelpText {
			get {
				return null;
			}
		}
		#endregion

		/// <summary>
		/// The sequence is: a locale dialog, then a warning confirmation that defaults to Cancel,
		/// then Gist.GetTrialKey with the chosen locale. Cancelling either dialog ends the method
		/// with no change. A null key counts as failure, and its text is looked up by the key
		/// GIST.Error., then Gist.LastErrorString, then .Message or .Caption.
		/// </summary>
		private void pcleButtonGetTrial_Click( object sender, EventArgs e ) {
			string message = Translator.Translated( "GIST.GetTrial.Message" );
			string caption = Translator.Translated( "GIST.GetTrial.Caption" );

			GistLocaleSelectDialog localeDlg = new GistLocaleSelectDialog( );
			if( localeDlg.ShowDialog( ) != DialogResult.OK )
				return;

			string locale = localeDlg.Locale;

			if( MessageBox.Show( message, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2 ) ==	DialogResult.OK ) {
				//
				// trial key request
				//
				string key = Gist.GetTrialKey( locale );
				if( key != null ) {
					Environment.Key = key;
					// UpdateUI puts the new key into the text box and initializes Gist with it.
					// The explicit raise below updates the wizard buttons even if that
					// initialization returns false.
					UpdateUI( );

					// update wizard buttons
					if( PageStateChanged != null ) {
						// Exceptions from subscribers are discarded so that a failing handler
						// cannot abort the trial flow.
						try {
							PageStateChanged( this, EventArgs.Empty );
						}
						catch { }
					}
				}
				else {
					message = Translator.Translated( "GIST.Error." + Gist.LastErrorString + ".Message" );
					caption = Translator.Translated( "GIST.Error." + Gist.LastErrorString + ".Caption" );
					MessageBox.Show( message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
			}
		}

		private void pcleButtonSubscribe_Click( object sender, EventArgs e ) {
			try {
				// Locale values are escaped so that characters such as spaces or ampersands cannot
				// break the query string, and a null locale becomes an empty value.
				string iLang = Uri.EscapeDataString( Environment.Locale ?? String.Empty );
				string iCountry = Uri.EscapeDataString( Environment.Locale ?? String.Empty );

				System.Diagnostics.Process.Start( "http://www.epgdata.com?action=newSubscription&iLang=" + iLang + "&iCountry=" + iCountry + "&iOEM=YOUR_OEM_ID" );
			}
			catch {
				// Any failure to start the browser process shows a translated error instead of
				// propagating.
				string message = Translator.Translated( "GIST.LaunchIEError.Message" );
				string caption = Translator.Translated( "GIST.LaunchIEError.Caption" );
				MessageBox.Show( message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}


		/// <summary>
		/// updates page controls.
		/// </summary>
		private void UpdateUI( ) {
			string key = Environment.Key;
			textBoxKey.Text = key;

			UpdateUI( key );
		}
		/// <summary>
		/// updates page controls.
		/// </summary>
		/// <param name="key">key to use with initialization.</param>
		private void UpdateUI( string key ) {
			try {
				if( key != null && key != String.Empty ) {
					// The data directory is the PMC.GIST folder under the system temp path; the
					// trailing backslash keeps it a directory path.
					if( Gist.Initialize( System.IO.Path.GetTempPath( ) + @"PMC.GIST\", key ) ) {
						DateTime expire = Gist.KeyExpiryDate;
						Gist.GistKeyType keyType = Gist.KeyType;
						if( PageStateChanged != null ) {
							try {
								PageStateChanged( this, EventArgs.Empty );
							}
							catch { }
						}
					}
				}
			}
			catch( Exception ex ){
				QUASL.PTrace.DERR( PTraceConfig.DefaultTraceModule, ex );

				string message = Translator.Translated( "GIST.Error." + Gist.LastErrorString + ".Message" );
				string caption = Translator.Translated( "GIST.Error." + Gist.LastErrorString + ".Caption" );
				MessageBox.Show( message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// transfers locale infos to the combobox.
		/// </summary>
		private void UpdateLocale( ) {
			comboBoxLocale.Items.Clear( );
			object defaultItem = null;
			foreach( string locale in Gist.SupportedLocales ) {
				GistLocaleItem item = new GistLocaleItem( locale );
				comboBoxLocale.Items.Add( item );

				if( locale == Gist.Locale ) {
					defaultItem = item;
				}
			}

			//
			// add "other" dummy as last entry. If this one is selected leave wizard page is forbidden.
			//
			comboBoxLocale.Items.Add( new GistLocaleItem( "other" ) );

			if( defaultItem == null ) {
				// init with first entry
				defaultItem = comboBoxLocale.Items[0];
			}

			comboBoxLocale.SelectedItem = defaultItem;
		}

		/// <summary>
		/// When nothing is selected, the as-cast yields null and the member access throws. That
		/// exception and any thrown by the setter are discarded.
		/// </summary>
		private void comboBoxLocale_SelectedIndexChanged(object sender, System.EventArgs e) {
			try {
				Gist.Locale = (comboBoxLocale.SelectedItem as GistLocaleItem).Locale;
			}
			catch { }
		}

		/// <summary>
		/// Raised on every edit so the wizard can re-read EnableNext and enable or disable its
		/// buttons.
		/// </summary>
		private void textBoxKey_TextChanged(object sender, System.EventArgs e) {
			if( PageStateChanged != null ) {
				try {
					PageStateChanged( this, EventArgs.Empty );
				}
				catch { }
			}
		}

		/// <summary>
		/// Trigger to perform get trial key action.
		/// </summary>
		private void _getTrialKeyTimer_Tick( object sender, EventArgs e ) {
			// The timer is stopped first because the click handler shows modal dialogs, which keep
			// processing messages and would otherwise let further ticks start the request again.
			_getTrialKeyTimer.Stop( );

			pcleButtonGetTrial_Click( null, null );

			// This undoes the disabling done in EnterPage once the request flow returns.
			this.Enabled = true;
		}

		private void GistWizardSetup_Layout(object sender, System.Windows.Forms.LayoutEventArgs e) {
			// At the designed 640x480 size, with label1 232 wide and a header 68 high, the panel
			// becomes 392 by 396. The buttons straddle the panel centre with a 10 px gap: Get
			// Trial goes to 392/2 - 144 - 5 = 47, and Subscribe goes to 47 + 144 + 10 = 201.
			pclePanelConfig.Size = new System.Drawing.Size( this.Width - 16 - label1.Width, this.Height - 16 - panelGeneral.Height );

			int buttonWidth = pcleButtonGetTrial.Width;

			pcleButtonGetTrial.Location = new System.Drawing.Point( pclePanelConfig.Width / 2 - buttonWidth - 5, pcleButtonGetTrial.Top );
			pcleButtonSubscribe.Location = new System.Drawing.Point( pcleButtonGetTrial.Right + 10, pcleButtonGetTrial.Top );
		}

	}
}

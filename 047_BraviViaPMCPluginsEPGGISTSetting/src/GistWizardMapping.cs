/*
 * Shows the channel mapping list inside an outlined panel below a header, as one page of a wizard.
 * The page is a singleton created on first use through Instance. Each time the wizard enters the
 * page, EnterPage runs OnActivated, which translates the captions and then reloads the list view
 * and starts its initial edit. Navigation goes back to GistWizardDownload and goes forward or
 * closes to GistWizardSummary, and Next is never disabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BraviVia.PMC.Settings;

using QUASL = BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.EPG.GIST.Settings {
	public class GistWizardMapping : SettingsPanel, IWizardPage {
		/// <summary>
		/// Returns the single instance of this class.
		/// </summary>
		public static GistWizardMapping Instance {
			// The page is built on first access and the same object is returned on every later
			// call, so the list control and its contents persist between visits.
			get {
				if( _instance == null ) {
					_instance = new GistWizardMapping();
				}

				return _instance;
			}
		}
		private static GistWizardMapping _instance;

		private ChannelMappingListView channelMappingListView1;
		private Elreno.Spezi.Controls.GalrozaPanel pclePanel1;
        private BraviVia.PMC.Settings.Base.Controls.PageHeaderControl panelGeneral;
	  
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public GistWizardMapping() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Captions are translated before the list is reloaded and put into edit mode. The wizard
		/// reaches this method on every entry through EnterPage.
		/// </summary>
		public override void OnActivated( ) {
			base.OnActivated( );

			Translate( );
			channelMappingListView1.UpdateListView( );
			channelMappingListView1.InitialEdit( );
		}

		private void Translate( ) {
			panelGeneral.Translate( "GIST.Wizard.Mapping." );

			pclePanel1.GroupBoxCaption = Translator.Translated( "GIST.Wizard.Mapping.pclePanelMapping.Text" );
			channelMappingListView1.Translate( );
		}

		#region Code generated from Windows Forms Designer

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GistWizardMapping));
			this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
			this.channelMappingListView1 = new ChannelMappingListView();
			this.pclePanel1 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.pclePanel1.SuspendLayout();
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
			// channelMappingListView1
			// 
			this.channelMappingListView1.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( (( (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)))));
			this.channelMappingListView1.Location = new System.Drawing.Point(8, 24);
			this.channelMappingListView1.Name = "channelMappingListView1";
			this.channelMappingListView1.Size = new System.Drawing.Size(608, 360);
			this.channelMappingListView1.TabIndex = 14;
			this.channelMappingListView1.View = System.Windows.Forms.View.Details;
			// 
			// pclePanel1
			// 
			this.pclePanel1.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( (( (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)))));
			this.pclePanel1.ControlID = "";
			this.pclePanel1.Controls.Add(this.channelMappingListView1);
			this.pclePanel1.GroupBoxCaption = "pclePaneChannellMapping";
			this.pclePanel1.HasOutline = true;
			this.pclePanel1.Location = new System.Drawing.Point(8, 80);
			this.pclePanel1.Name = "pclePanel1";
			this.pclePanel1.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.pclePanel1.OutlineWidth = 1F;
			this.pclePanel1.RescaleMode = false;
			this.pclePanel1.Size = new System.Drawing.Size(624, 392);
			this.pclePanel1.TabIndex = 15;
			this.pclePanel1.Text = "pclePaneChannellMapping";
			this.pclePanel1.Transparency = 1;
			// 
			// GistWizardMapping
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.pclePanel1);
			this.Controls.Add(this.panelGeneral);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 0)));
			this.Name = "GistWizardMapping";
			this.Size = new System.Drawing.Size(640, 480);
			this.pclePanel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region IWizardPage Members

		public event EventHandler PageStateChanged;

		public IWizardPage PreviousPage {
			get {
				return GistWizardDownload.Instance;
			}
		}

		public IWizardPage NextPage {
			get {
				return GistWizardSummary.Instance;
			}
		}

		public IWizardPage ClosePage {
			get {
				return GistWizardSummary.Instance;
			}
		}

		/// <summary>
		/// There are no checks here, so leaving this page by any navigation reason always succeeds.
		/// </summary>
		public void LeavePage( IWizard wizard, WizardPageNavigateReason reason ) {
		}

		public IWizardPage EnterPage( IWizard wizard, WizardPageNavigateReason reason ) {
			OnActivated( );

			return this;
		}

		public bool EnableNext {
			get {
				return true;
			}
		}

		public string HelpText {
			get {
				return null;
			}
		}
		#endregion

	}
}

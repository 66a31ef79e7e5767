/*
 * Shows the first page of the GIST wizard: a header, a picture and, when one can be loaded, a
 * content provider logo with a caption. On each activation it retranslates, reloads the logo and
 * lays the page out. The layout handler branches on whether the logo label has a background image.
 * It has no previous page, and Next, which is always enabled, leads to the setup start dialog.
 */
namespace BraviVia.PMC.Plugins.EPG.GIST.Settings
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using BraviVia.PMC.Settings;
	using BraviVia.PMC.Plugins.EPG.GIST.Settings;

	/// <summary>
	/// Summary description for GistWizardIntro.
	/// </summary>
	public class GistWizardIntro : BraviVia.PMC.Settings.SettingsPanel, IWizardPage
	{
		private System.Windows.Forms.Label labelContentProvided;
		private System.Windows.Forms.Label labelContentProviderLogo;
		private BraviVia.PMC.Settings.Base.Controls.PageHeaderControl panelGeneral;
        private Label label1;

		private static GistWizardIntro _instance = null;
		/// <summary>
		/// Created on first access and shared by every caller.
		/// </summary>
		public static GistWizardIntro Instance
		{
			get
			{
				if(null == _instance)
					_instance = new GistWizardIntro();
				return _instance;
			}
		}
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public GistWizardIntro()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// UpdateProviderLogo runs before layout because the layout handler decides on the logo
        /// label's BackgroundImage.
        /// </summary>
        public override void OnActivated()
		{
			base.OnActivated();
			Translate();

			UpdateProviderLogo();

			PerformLayout();
			GistWizardIntro_Layout( null, null );
		}

		private void Translate()
		{
			panelGeneral.Translate( "GIST.Wizard.Intro." );
			labelContentProvided.Text = Translator.Translated( "GIST.Wizard.Intro.labelContentProvided.Text" );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GistWizardIntro));
			this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
			this.labelContentProvided = new System.Windows.Forms.Label();
			this.labelContentProviderLogo = new System.Windows.Forms.Label();
			this.label1 = new Label();
			this.SuspendLayout();
			// 
			// panelGeneral
			// 
			this.panelGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(640, 68);
			this.panelGeneral.TabIndex = 0;
			// 
			// labelContentProvided
			// 
			this.labelContentProvided.Location = new System.Drawing.Point(376, 440);
			this.labelContentProvided.Name = "labelContentProvided";
			this.labelContentProvided.Size = new System.Drawing.Size(128, 24);
			this.labelContentProvided.TabIndex = 1;
			this.labelContentProvided.Text = "label1";
			this.labelContentProvided.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelContentProviderLogo
			// 
			this.labelContentProviderLogo.Location = new System.Drawing.Point(520, 440);
			this.labelContentProviderLogo.Name = "labelContentProviderLogo";
			this.labelContentProviderLogo.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
			this.label1.Location = new System.Drawing.Point(184, 96);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(232, 232);
			this.label1.TabIndex = 3;
			// 
			// GistWizardIntro
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.label1);
			this.Controls.Add(this.labelContentProviderLogo);
			this.Controls.Add(this.labelContentProvided);
			this.Controls.Add(this.panelGeneral);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.Name = "GistWizardIntro";
			this.Size = new System.Drawing.Size(640, 480);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.GistWizardIntro_Layout);
			this.ResumeLayout(false);

		}
		#endregion

		#region IWizardPage Members

		public event System.EventHandler PageStateChanged;

		public IWizardPage PreviousPage
		{
			get { return null; }
		}

		public IWizardPage NextPage
		{
			get { return GistWizardSetupStartDialog.Instance; }
		}

		public IWizardPage ClosePage
		{
			get { return GistWizardSummary.Instance; }
		}


		public void LeavePage(IWizard wizard, WizardPageNavigateReason reason)
		{		
		}	

		/// <summary>
		/// Unlike the download page, the wizard is not stored here.
		/// </summary>
		public IWizardPage EnterPage(IWizard wizard, WizardPageNavigateReason reason)
		{
			OnActivated();
			return this;
		}

		public bool EnableNext
		{
			get { return true; }
		}

		public string HelpText
		{
			get{ return null; }
		}
		#endregion

		/// <summary>
		/// With no logo, the picture is centred at y 72 (x 204 for a 640-wide page and a 232-wide
		/// picture) and both logo labels are hidden. Otherwise the picture moves to (8, 72), the
		/// logo sits 10 px from the bottom-right corner and the caption fills from x 10 to 10 px
		/// left of the logo: with a 640x480 client area and a 100x40 logo, the logo is at (530,
		/// 430) and the caption is 510 wide.
		/// </summary>
		private void GistWizardIntro_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			if(this.labelContentProviderLogo.BackgroundImage == null)
			{
				label1.Location = new System.Drawing.Point( (this.Width - label1.Width) / 2, 72 );
				labelContentProviderLogo.Visible = false;
				labelContentProvided.Visible = false;
			}
			else
			{
				label1.Location = new System.Drawing.Point( 8, 72 );
				labelContentProviderLogo.Location = new System.Drawing.Point(
					ClientSize.Width - 10 - labelContentProviderLogo.BackgroundImage.Width,
					ClientSize.Height - 10 - labelContentProviderLogo.BackgroundImage.Height );
				labelContentProvided.Location = new System.Drawing.Point(
					10,
					ClientSize.Height - 10 - labelContentProvided.Height );
				labelContentProvided.Size = new System.Drawing.Size(
					labelContentProviderLogo.Left - 20, 
					labelContentProvided.Height );
				labelContentProviderLogo.Visible = true;
				labelContentProvided.Visible = true;
			}			
		}
		
		/// <summary>
		/// A null path, a missing file or a failed load (the exception is swallowed) all leave
		/// providerLogo null and hide both labels.
		/// </summary>
		private void UpdateProviderLogo()
		{
			Image providerLogo = null;

			string logoPath = Gist.GetProviderLogoPath( Gist.GistLogoType.Normal );
			if( logoPath != null )
			{
					if( System.IO.File.Exists( logoPath ) )
					{
						try
						{
							providerLogo = Image.FromFile( logoPath );
						}
						catch {}
					}
			}

			// there is no provider/supplier logo, so hide the logo label
			if( providerLogo == null )
			{
				labelContentProvided.Visible = false;
				labelContentProviderLogo.Visible = false;
			}
			else
			{
				labelContentProvided.Visible = true;
				labelContentProviderLogo.Visible = true;
				labelContentProviderLogo.BackgroundImage = providerLogo;
				// The label is sized to the image, which the layout handler also uses for
				// placement.
				labelContentProviderLogo.Size = providerLogo.Size;
			}
		}
	}
}

/*
 * Shows the GIST wizard's start page, which offers a trial or a subscription. EnterPage keeps the
 * IWizard for later navigation. If Environment.Key is already set, it returns the GistWizardSetup
 * page instead; otherwise it translates and lays out this page. Each button writes its startup
 * type into the shared GistWizardSetup instance and makes that page current.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls;

using BraviVia.PMC.Settings;
using BraviVia.PMC.Settings.Base.Controls;

namespace BraviVia.PMC.Plugins.EPG.GIST.Settings
{
    public class GistWizardSetupStartDialog : SettingsPanel, IWizardPage 
	{
		#region Singelton/Ctor

        /// <summary>
        /// Created on the first read of Instance. The constructor stays public, so other instances
        /// can still be made with new.
        /// </summary>
        private static GistWizardSetupStartDialog _instance;
        public static GistWizardSetupStartDialog Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new GistWizardSetupStartDialog();
                return _instance;
            }
        }

		public GistWizardSetupStartDialog()
		{
			InitializeComponent();
		}

		#endregion

		#region Overridables

        public override void OnActivated()
        {
            base.OnActivated();
            Translate();
            PerformLayout();
            // Calls the resize handler directly after PerformLayout. The handler reads neither
            // argument, so passing nulls is fine.
            GistWizardSetupStartDialog_Layout(null, null);
        }

		#endregion

		#region Translate
		
		public void Translate()
		{
			panelGeneral.Translate("GIST.Wizard.Setup.");
			label1.Text = Translator.Translated("GIST.Wizard.Setup.StartInfo.Text");
			pcleButtonGetTrial.Text = Translator.Translated("GIST.Wizard.Setup.pcleButtonGetTrial.Text");
			pcleButtonSubscribe.Text = Translator.Translated("GIST.Wizard.Setup.pcleButtonSubscribe.Text");
            pclePanelConfig.GroupBoxCaption = Translator.Translated("GIST.Wizard.Setup.pclePanelConfig.Text");
        }

		#endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Designer generated code

        private IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GistWizardSetupStartDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.pcleButtonSubscribe = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.pcleButtonGetTrial = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.panelGeneral = new PageHeaderControl();
            this.label3 = new System.Windows.Forms.Label();
            this.pclePanelConfig = new Elreno.Spezi.Controls.GalrozaPanel();
            this.pclePanelConfig.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(16, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(376, 80);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            // 
            // pcleButtonSubscribe
            // 
            this.pcleButtonSubscribe.BackColor = System.Drawing.Color.Transparent;
            this.pcleButtonSubscribe.ClickSound = "";
            this.pcleButtonSubscribe.ControlID = "";
            this.pcleButtonSubscribe.DoubleBuffer = false;
            this.pcleButtonSubscribe.GotFocusSound = "";
            this.pcleButtonSubscribe.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonSubscribe.ImageDisabled")));
            this.pcleButtonSubscribe.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonSubscribe.ImageDown")));
            this.pcleButtonSubscribe.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonSubscribe.ImageMouseOver")));
            this.pcleButtonSubscribe.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonSubscribe.ImageNormal")));
            this.pcleButtonSubscribe.ImageStretch = true;
            this.pcleButtonSubscribe.Location = new System.Drawing.Point(224, 144);
            this.pcleButtonSubscribe.LostFocusSound = "";
            this.pcleButtonSubscribe.Name = "pcleButtonSubscribe";
            this.pcleButtonSubscribe.Selectable = true;
            this.pcleButtonSubscribe.Size = new System.Drawing.Size(152, 29);
            this.pcleButtonSubscribe.TabIndex = 3;
            this.pcleButtonSubscribe.Text = "pcleButton2";
            this.pcleButtonSubscribe.ToolTip = "";
            this.pcleButtonSubscribe.Click += new System.EventHandler(this.pcleButtonSubscribe_Click);
            // 
            // pcleButtonGetTrial
            // 
            this.pcleButtonGetTrial.BackColor = System.Drawing.Color.Transparent;
            this.pcleButtonGetTrial.ClickSound = "";
            this.pcleButtonGetTrial.ControlID = "";
            this.pcleButtonGetTrial.DoubleBuffer = false;
            this.pcleButtonGetTrial.GotFocusSound = "";
            this.pcleButtonGetTrial.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonGetTrial.ImageDisabled")));
            this.pcleButtonGetTrial.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonGetTrial.ImageDown")));
            this.pcleButtonGetTrial.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonGetTrial.ImageMouseOver")));
            this.pcleButtonGetTrial.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonGetTrial.ImageNormal")));
            this.pcleButtonGetTrial.ImageStretch = true;
            this.pcleButtonGetTrial.Location = new System.Drawing.Point(32, 144);
            this.pcleButtonGetTrial.LostFocusSound = "";
            this.pcleButtonGetTrial.Name = "pcleButtonGetTrial";
            this.pcleButtonGetTrial.Selectable = true;
            this.pcleButtonGetTrial.Size = new System.Drawing.Size(144, 29);
            this.pcleButtonGetTrial.TabIndex = 4;
            this.pcleButtonGetTrial.Text = "pcleButton3";
            this.pcleButtonGetTrial.ToolTip = "";
            this.pcleButtonGetTrial.Click += new System.EventHandler(this.pcleButtonGetTrial_Click);
            // 
            // panelGeneral
            // 
            this.panelGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
            this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
            this.panelGeneral.Location = new System.Drawing.Point(0, 0);
            this.panelGeneral.Name = "panelGeneral";
            this.panelGeneral.Size = new System.Drawing.Size(656, 68);
            this.panelGeneral.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.Image = ((System.Drawing.Image)(resources.GetObject("label3.Image")));
            this.label3.Location = new System.Drawing.Point(8, 72);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(232, 232);
            this.label3.TabIndex = 6;
            // 
            // pclePanelConfig
            // 
            this.pclePanelConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pclePanelConfig.ControlID = "";
            this.pclePanelConfig.Controls.Add(this.label1);
            this.pclePanelConfig.Controls.Add(this.pcleButtonSubscribe);
            this.pclePanelConfig.Controls.Add(this.pcleButtonGetTrial);
            this.pclePanelConfig.GroupBoxCaption = "pcleGroupBoxConfiguration";
            this.pclePanelConfig.HasOutline = true;
            this.pclePanelConfig.Location = new System.Drawing.Point(240, 72);
            this.pclePanelConfig.Name = "pclePanelConfig";
            this.pclePanelConfig.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
            this.pclePanelConfig.OutlineWidth = 1F;
            this.pclePanelConfig.RescaleMode = false;
            this.pclePanelConfig.Size = new System.Drawing.Size(408, 312);
            this.pclePanelConfig.TabIndex = 14;
            this.pclePanelConfig.Text = "pcleGroupBoxConfiguration";
            this.pclePanelConfig.Transparency = 1;
            // 
            // GistWizardSetupStartDialog
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
            this.Controls.Add(this.pclePanelConfig);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.panelGeneral);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
            this.Name = "GistWizardSetupStartDialog";
            this.Size = new System.Drawing.Size(656, 390);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.GistWizardSetupStartDialog_Layout);
            this.pclePanelConfig.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private Label label1;
        private GalrozaButton pcleButtonSubscribe;
        private GalrozaButton pcleButtonGetTrial;
        private PageHeaderControl panelGeneral;
        private Label label3;
        private GalrozaPanel pclePanelConfig;
        private IWizard _wizard;

		#region Eventhandlers

        /// <summary>
        /// Sets the startup type on the shared GistWizardSetup instance before that same instance
        /// becomes the current page.
        /// </summary>
        private void pcleButtonGetTrial_Click(object sender, EventArgs e)
        {
            GistWizardSetup.Instance.StartupType = GistWizardSetup.GistSetupStartupType.GetTrial;
            GotoPage(GistWizardSetup.Instance);
        }

        private void pcleButtonSubscribe_Click(object sender, EventArgs e)
        {
            GistWizardSetup.Instance.StartupType = GistWizardSetup.GistSetupStartupType.Subscribe;
            GotoPage(GistWizardSetup.Instance);
        }
		
		#endregion

		#region Implementation

		/// <summary>
		/// Does nothing until EnterPage has stored a wizard, so a click before the page is entered
		/// is ignored.
		/// </summary>
		private void GotoPage(IWizardPage page)
		{
            if (_wizard == null)
                return;
            _wizard.CurrentPage = page;
        }
		#endregion

        /// <summary>
        /// The panel gets the control's size minus the image label or header and a 16 px margin. At
        /// the designer size 656x390, with label3 232 wide and the header 68 high, the panel is
        /// 408x306. The trial button then goes to 408/2 - 144 - 5 = 55 and the subscribe button to
        /// 55 + 144 + 10 = 209, so the 10 px gap is centred on x 204.
        /// </summary>
        private void GistWizardSetupStartDialog_Layout(object sender, LayoutEventArgs e)
        {
            pclePanelConfig.Size = new Size(Width - 16 - label3.Width, Height - 16 - panelGeneral.Height);
            int bw = pcleButtonGetTrial.Width;
            pcleButtonGetTrial.Location = new Point(pclePanelConfig.Width / 2 - bw - 5, pcleButtonGetTrial.Top);
            pcleButtonSubscribe.Location = new Point(pcleButtonGetTrial.Right + 10, pcleButtonGetTrial.Top);
        }

        #region IWizardPage Members

        public event EventHandler PageStateChanged;
        
		public IWizardPage PreviousPage
		{
			get { return GistWizardIntro.Instance; }
		}
		
		public IWizardPage NextPage
		{
			get { return GistWizardSetup.Instance; }
		}

		public IWizardPage ClosePage
		{
			get { return GistWizardSummary.Instance; }
		}


		public void LeavePage(IWizard wizard, WizardPageNavigateReason reason)
		{
		}


		public IWizardPage EnterPage(IWizard wizard, WizardPageNavigateReason reason)
		{
            _wizard = wizard;
            // With a non-empty key this page is skipped: GistWizardSetup is returned in its place
            // without activating this page, though _wizard is still stored.
            if (Environment.Key != null && Environment.Key != string.Empty)
            {
                return GistWizardSetup.Instance;
            }
            OnActivated();
			return this;
		}

		public bool EnableNext
		{
			get { return true; }
		}

        public string HelpText
		{
			get { return null; }
		}



		#endregion
    }
}

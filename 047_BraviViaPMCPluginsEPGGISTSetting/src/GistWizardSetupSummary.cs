/*
 * Shows a summary of the GIST key: the key, the locale, the key type and the expiry date. Every
 * EnterPage runs OnActivated, which translates the captions and fills the values through UpdateUI.
 * UpdateUI initializes Gist with Environment.Key and a folder under the temp path. On success it
 * shows the expiry and the type and raises PageStateChanged. Otherwise it clears those two values,
 * and after an exception it first shows a translated error box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls;

using BraviVia.PMC.Settings;
using BraviVia.PMC.Base.EPG;
using BraviVia.QUASL;


using BraviVia.PMC.Settings.Base.Controls;

namespace BraviVia.PMC.Plugins.EPG.GIST.Settings
{
    public class GistWizardSetupSummary : SettingsPanel, IWizardPage 
	{
        #region Singelton/Ctor

        private static GistWizardSetupSummary _instance;
        public static GistWizardSetupSummary Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new GistWizardSetupSummary();
                return _instance;
            }
        }

		public GistWizardSetupSummary()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Overridables

		/// <summary>
		/// Layout runs last, so it works on both the translated captions and the freshly filled
		/// values.
		/// </summary>
		public override void OnActivated()
        {
        	base.OnActivated();
			Translate();
            Refresh();
            UpdateUI();
            PerformLayout();
        }
		#endregion

		#region Translate
		
		private void Translate()
		{
			panelGeneral.Translate("GIST.Wizard.Setup.");
			labelExpireDate.Text = Translator.Translated("GIST.Wizard.Setup.labelExpireDate.Text");
			labelKey.Text = Translator.Translated("GIST.Wizard.Setup.labelKey.Text");
			labelKeyType.Text = Translator.Translated("GIST.Wizard.Setup.labelKeyType.Text");
			labelLocale.Text = Translator.Translated("GIST.Wizard.Setup.labelLocale.Text");
			pclePanelSummary.GroupBoxCaption = Translator.Translated("GIST.Wizard.Setup.pclePanelSummary.Text");
		}
		#endregion

		#region Designer generated code
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GistWizardSetupSummary));
            this.panelGeneral = new PageHeaderControl();
            this.labelKey = new System.Windows.Forms.Label();
            this.labelKeyValue = new System.Windows.Forms.Label();
            this.labelKeyType = new System.Windows.Forms.Label();
            this.labelExpireDate = new System.Windows.Forms.Label();
            this.labelLocale = new System.Windows.Forms.Label();
            this.labelLocaleValue = new System.Windows.Forms.Label();
            this.labelKeyTypeValue = new System.Windows.Forms.Label();
            this.labelExpireDateValue = new System.Windows.Forms.Label();
            this.pclePanelSummary = new Elreno.Spezi.Controls.GalrozaPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.pclePanelSummary.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelGeneral
            // 
            this.panelGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
            this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
            this.panelGeneral.Location = new System.Drawing.Point(0, 0);
            this.panelGeneral.Name = "panelGeneral";
            this.panelGeneral.Size = new System.Drawing.Size(640, 68);
            this.panelGeneral.TabIndex = 0;
            // 
            // labelKey
            // 
            this.labelKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelKey.Location = new System.Drawing.Point(16, 24);
            this.labelKey.Name = "labelKey";
            this.labelKey.Size = new System.Drawing.Size(360, 20);
            this.labelKey.TabIndex = 4;
            this.labelKey.Text = "labelKey";
            this.labelKey.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // labelKeyValue
            // 
            this.labelKeyValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelKeyValue.Location = new System.Drawing.Point(16, 48);
            this.labelKeyValue.Name = "labelKeyValue";
            this.labelKeyValue.Size = new System.Drawing.Size(360, 20);
            this.labelKeyValue.TabIndex = 9;
            this.labelKeyValue.Text = "labelKeyValue";
            this.labelKeyValue.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // labelKeyType
            // 
            this.labelKeyType.Location = new System.Drawing.Point(16, 120);
            this.labelKeyType.Name = "labelKeyType";
            this.labelKeyType.Size = new System.Drawing.Size(112, 20);
            this.labelKeyType.TabIndex = 2;
            this.labelKeyType.Text = "label2";
            this.labelKeyType.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // labelExpireDate
            // 
            this.labelExpireDate.Location = new System.Drawing.Point(16, 152);
            this.labelExpireDate.Name = "labelExpireDate";
            this.labelExpireDate.Size = new System.Drawing.Size(112, 20);
            this.labelExpireDate.TabIndex = 3;
            this.labelExpireDate.Text = "label3";
            this.labelExpireDate.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // labelLocale
            // 
            this.labelLocale.Location = new System.Drawing.Point(16, 88);
            this.labelLocale.Name = "labelLocale";
            this.labelLocale.Size = new System.Drawing.Size(112, 20);
            this.labelLocale.TabIndex = 4;
            this.labelLocale.Text = "label4";
            this.labelLocale.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // labelLocaleValue
            // 
            this.labelLocaleValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLocaleValue.Location = new System.Drawing.Point(136, 88);
            this.labelLocaleValue.Name = "labelLocaleValue";
            this.labelLocaleValue.Size = new System.Drawing.Size(248, 20);
            this.labelLocaleValue.TabIndex = 9;
            this.labelLocaleValue.Text = "labelLocaleValue";
            this.labelLocaleValue.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // labelKeyTypeValue
            // 
            this.labelKeyTypeValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelKeyTypeValue.Location = new System.Drawing.Point(136, 120);
            this.labelKeyTypeValue.Name = "labelKeyTypeValue";
            this.labelKeyTypeValue.Size = new System.Drawing.Size(248, 20);
            this.labelKeyTypeValue.TabIndex = 9;
            this.labelKeyTypeValue.Text = "labelPageHelp";
            this.labelKeyTypeValue.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // labelExpireDateValue
            // 
            this.labelExpireDateValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelExpireDateValue.Location = new System.Drawing.Point(136, 152);
            this.labelExpireDateValue.Name = "labelExpireDateValue";
            this.labelExpireDateValue.Size = new System.Drawing.Size(248, 20);
            this.labelExpireDateValue.TabIndex = 10;
            this.labelExpireDateValue.Text = "label2";
            this.labelExpireDateValue.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // pclePanelSummary
            // 
            this.pclePanelSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pclePanelSummary.ControlID = "";
            this.pclePanelSummary.Controls.Add(this.labelKeyValue);
            this.pclePanelSummary.Controls.Add(this.labelKey);
            this.pclePanelSummary.Controls.Add(this.labelLocaleValue);
            this.pclePanelSummary.Controls.Add(this.labelLocale);
            this.pclePanelSummary.Controls.Add(this.labelKeyTypeValue);
            this.pclePanelSummary.Controls.Add(this.labelKeyType);
            this.pclePanelSummary.Controls.Add(this.labelExpireDateValue);
            this.pclePanelSummary.Controls.Add(this.labelExpireDate);
            this.pclePanelSummary.GroupBoxCaption = "pcleGroupBoxSummary";
            this.pclePanelSummary.HasOutline = true;
            this.pclePanelSummary.Location = new System.Drawing.Point(240, 72);
            this.pclePanelSummary.Name = "pclePanelSummary";
            this.pclePanelSummary.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
            this.pclePanelSummary.OutlineWidth = 1F;
            this.pclePanelSummary.RescaleMode = false;
            this.pclePanelSummary.Size = new System.Drawing.Size(392, 400);
            this.pclePanelSummary.TabIndex = 12;
            this.pclePanelSummary.Text = "pcleGroupBoxSummary";
            this.pclePanelSummary.Transparency = 1;
            // 
            // label3
            // 
            this.label3.Image = ((System.Drawing.Image)(resources.GetObject("label3.Image")));
            this.label3.Location = new System.Drawing.Point(8, 72);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(232, 232);
            this.label3.TabIndex = 13;
            // 
            // GistWizardSetupSummary
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pclePanelSummary);
            this.Controls.Add(this.panelGeneral);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
            this.Name = "GistWizardSetupSummary";
            this.Size = new System.Drawing.Size(640, 480);
            this.pclePanelSummary.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		#region Private data

		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelKeyType;
        private System.Windows.Forms.Label labelExpireDate;
        private System.Windows.Forms.Label labelLocale;
        private System.Windows.Forms.Label labelKey;
        private System.Windows.Forms.Label labelKeyValue;
        private System.Windows.Forms.Label labelLocaleValue;
        private System.Windows.Forms.Label labelKeyTypeValue;
        private System.Windows.Forms.Label labelExpireDateValue;

		#endregion
        private GalrozaPanel pclePanelSummary;
        private System.Windows.Forms.Label label3;
        private PageHeaderControl panelGeneral;
		#region IWizardPage Members

        public event EventHandler PageStateChanged;
	
		public IWizardPage PreviousPage
		{
			get { return GistWizardSetup.Instance; }
		}
		
		public IWizardPage NextPage
		{
			get { return GistWizardDownload.Instance; }
		}

		public IWizardPage ClosePage
		{
			get { return GistWizardSummary.Instance; }
		}


		public void LeavePage(IWizard wizard, WizardPageNavigateReason reason)
		{
		}


		/// <summary>
		/// Returns itself on every entry, so Gist.Initialize runs again each time the page is
		/// shown.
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
			get { return null; }
		}

		#endregion

        #region Implementation

        /// <summary>
        /// Reads the key from Environment and hands it to the overload that does the work.
        /// </summary>
        void UpdateUI()
        {
            string key = Environment.Key;
            labelKeyValue.Text = key;
            UpdateUI(key);
        }

        /// <summary>
        /// The locale label is filled first, before any key check, so it is set on every path.
        /// </summary>
        void UpdateUI(string key)
        {
            labelKeyValue.Text = key;
            labelLocaleValue.Text = Translator.Translated("GIST.Locale." + Gist.Locale);
            try
            {
                // The && chain skips Gist.Initialize for a null or empty key. The cache folder is
                // PMC.GIST\ appended to the temp path, so C:\Temp\ gives C:\Temp\PMC.GIST\.
                if (key != null && key != string.Empty && Gist.Initialize(System.IO.Path.GetTempPath() + @"PMC.GIST\", key))
                {
                    DateTime d = Gist.KeyExpiryDate;
                    // DateTime.ToString() formats with the current culture.
                    labelExpireDateValue.Text = d.ToString();
                    Gist.GistKeyType type = Gist.KeyType;
                    labelKeyTypeValue.Text = Translator.Translated("GIST.KeyType." + type.ToString());
                    if (PageStateChanged != null)
                    {
                        // Exceptions from subscribers are swallowed, so a failing handler cannot
                        // reach the outer catch and show the error box.
                        try
                        {
                            PageStateChanged(this, EventArgs.Empty);
                        }
                        catch
                        { }
                    }
                    // Returning here keeps the filled expiry and type; every other path falls
                    // through and clears them.
                    return;
                }
            }
            catch (Exception exc)
            {
                PTrace.DERR(PTraceConfig.DefaultTraceModule, exc);
                // The error texts are looked up by Gist.LastErrorString, so which message appears
                // depends on what Gist recorded for the failure.
                string message = Translator.Translated("GIST.Error." + Gist.LastErrorString + ".Message");
                string caption = Translator.Translated("GIST.Error." + Gist.LastErrorString + ".Caption");
                BraviVia.PMC.Settings.Base.Controls.MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            labelExpireDateValue.Text = "";
            labelKeyTypeValue.Text = Translator.Translated("");
        }
        #endregion
    }
}

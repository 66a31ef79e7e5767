/*
 * Settings panel for a key handled by the Gist class. It lets the user enter, check and store that
 * key, request a trial key, open a subscription web page, toggle content override and run an EPG
 * download. OnActivated translates the texts, lays out the panel, reloads the stored key state
 * through UpdateUI, then loads the provider logo, whose image size the Layout handler uses to
 * place the logo and its caption. The key and the override flag live in Environment; UpdateUI
 * reads them back into the controls after every key action. The download runs on one worker thread
 * that changes controls only through the Invoke wrappers SetUIStates, UpdateDownloadState and
 * ShowError.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

using BraviVia.QUASL;

using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
using PTraceConfig = BraviVia.PMC.Base.EPG.PTraceConfig;

using BraviVia.PMC.Settings;
using BraviVia.PMC.Settings.Base.Controls;

using Elreno.Spezi.Controls;

using MessageBox = BraviVia.PMC.Settings.Base.Controls.MessageBox;


namespace BraviVia.PMC.Plugins.EPG.GIST.Settings
{

	public class GISTSettingsPanel : SettingsPanel
	{
		#region member variables
		private BraviVia.PMC.Settings.Base.Controls.PageHeaderControl panelGeneral;
		private GalrozaPanel groupBoxGIST;
		private System.Windows.Forms.TextBox textBoxKey;
		private System.Windows.Forms.Label labelKey;
		private GalrozaButton buttonOpenSubscriptionPage;
		private GalrozaButton buttonGetTrialKey;
		private GalrozaButton buttonValidateKey;
		private System.Windows.Forms.Label labelKeyType;
		private System.Windows.Forms.Label labelExpiryDate;
		private System.Windows.Forms.Label labelKeyTypeValue;
		private System.Windows.Forms.Label labelExpiryDateValue;

		private System.Windows.Forms.Label labelProviderText;
		private System.Windows.Forms.Control ctrlProviderLogo;
		private GalrozaCheckBox checkBoxOverrideContent;
		private GalrozaPanel pclePanelDownload;
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.Label labelDownload;
		private GalrozaButton pcleButtonDownload;
		private System.Windows.Forms.ProgressBar progressBarDownload;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Worker thread running DownloadMethod; null while no download runs, and set back to null
		/// by the thread itself as its last step.
		/// </summary>
		private Thread _downloadThread;

		/// <summary>
		/// Localized texts set by Translate; UpdateDownloadStateInternal swaps the internal labels
		/// "download", "cleanup" and "update:" for them, so Translate must have run before a
		/// download reports progress.
		/// </summary>
		private string strDownload = null;
		private string strUpdate = null;
		private string strCleanup = null;

      #endregion
      #region Construction and Destruction
      /// <summary>
      /// constructor
      /// </summary>
      public GISTSettingsPanel()
		{
			InitializeComponent();
		}

      /// <summary>
      /// Releases the resources used by the panel.
      /// </summary>
      /// <param name="disposing"></param>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }

         base.Dispose(disposing);
      }
      #endregion
      #region Implement abstract SettingsPanel members
      /// <summary>
      /// Called when the panel is displayed
      /// </summary>
      public override void OnActivated()
      {
         base.OnActivated();

         Translate();

         // Runs GISTSettingsPanel_Layout, which places or hides the logo and caption according to
         // the image currently set on ctrlProviderLogo.
         PerformLayout();

         UpdateUI();

         UpdateProviderLogo();
      }
      #endregion
      #region private methods
      /// <summary>
		/// Initialize GUI with text in current language.
		/// </summary>
		private void Translate()
		{
			panelGeneral.Translate("GIST.");
			groupBoxGIST.GroupBoxCaption	= Translator.Translated("GIST.groupBoxGist.Text");

			checkBoxOverrideContent.Text	= Translator.Translated("GIST.checkBoxOverrideContent.Text");

			labelExpiryDate.Text			= Translator.Translated("GIST.labelExpiryDate.Text");
			labelKeyType.Text				= Translator.Translated("GIST.labelKeyType.Text");

			buttonValidateKey.Text			= Translator.Translated("GIST.buttonValidateKey.Text");
			buttonGetTrialKey.Text			= Translator.Translated("GIST.buttonGetTrialKey.Text");
			buttonOpenSubscriptionPage.Text	= Translator.Translated("GIST.buttonOpenSubscriptionPage.Text");

			labelKey.Text					= Translator.Translated("GIST.labelKey.Text");

			labelProviderText.Text			= Translator.Translated("GIST.labelProviderText.Text");

			pclePanelDownload.GroupBoxCaption = Translator.Translated("GIST.pclePanelDownload.Text");
			pcleButtonDownload.Text			  = Translator.Translated("GIST.pcleButtonDownload.Text");
			labelInfo.Text					  = Translator.Translated("GIST.labelInfo.Text");

			strDownload						  = Translator.Translated("GIST.Download.Text");
			strUpdate						  = Translator.Translated("GIST.Update.Text");
			strCleanup						  = Translator.Translated("GIST.Cleanup.Text");
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
         this.components = new Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GISTSettingsPanel));
         ctrlProviderLogo = new System.Windows.Forms.Control();
            this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
            this.groupBoxGIST = new Elreno.Spezi.Controls.GalrozaPanel();
            this.checkBoxOverrideContent = new Elreno.Spezi.Controls.GalrozaCheckBox();
            this.labelExpiryDateValue = new System.Windows.Forms.Label();
            this.labelKeyTypeValue = new System.Windows.Forms.Label();
            this.labelExpiryDate = new System.Windows.Forms.Label();
            this.labelKeyType = new System.Windows.Forms.Label();
            this.buttonValidateKey = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.buttonGetTrialKey = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.buttonOpenSubscriptionPage = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.textBoxKey = new System.Windows.Forms.TextBox();
            this.labelKey = new System.Windows.Forms.Label();
            this.pclePanelDownload = new Elreno.Spezi.Controls.GalrozaPanel();
            this.labelInfo = new System.Windows.Forms.Label();
            this.labelDownload = new System.Windows.Forms.Label();
            this.pcleButtonDownload = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.progressBarDownload = new System.Windows.Forms.ProgressBar();
            this.labelProviderText = new System.Windows.Forms.Label();
            this.groupBoxGIST.SuspendLayout();
            this.pclePanelDownload.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelGeneral
            // 
            this.panelGeneral.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
            this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(202)))), ((int)(((byte)(204)))));
            this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
            this.panelGeneral.Location = new System.Drawing.Point(0, 0);
            this.panelGeneral.Name = "panelGeneral";
            this.panelGeneral.Size = new System.Drawing.Size(704, 68);
            this.panelGeneral.TabIndex = 8;
            // 
            // groupBoxGIST
            // 
            this.groupBoxGIST.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
            this.groupBoxGIST.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxGIST.ControlID = "";
            this.groupBoxGIST.Controls.Add(this.labelExpiryDateValue);
            this.groupBoxGIST.Controls.Add(this.labelKeyTypeValue);
            this.groupBoxGIST.Controls.Add(this.labelExpiryDate);
            this.groupBoxGIST.Controls.Add(this.labelKeyType);
            this.groupBoxGIST.Controls.Add(this.textBoxKey);
            this.groupBoxGIST.Controls.Add(this.labelKey);
            this.groupBoxGIST.GroupBoxCaption = "groupBox1";
            this.groupBoxGIST.HasOutline = true;
            this.groupBoxGIST.Location = new System.Drawing.Point(8, 72);
            this.groupBoxGIST.Name = "groupBoxGIST";
            this.groupBoxGIST.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.groupBoxGIST.OutlineWidth = 1F;
            this.groupBoxGIST.RescaleMode = false;
            this.groupBoxGIST.Size = new System.Drawing.Size(688, 160);
            this.groupBoxGIST.TabIndex = 1;
            this.groupBoxGIST.Text = "groupBox1";
            this.groupBoxGIST.Transparency = 1F;
            // 
            // checkBoxOverrideContent
            // 
            this.checkBoxOverrideContent.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
            this.checkBoxOverrideContent.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxOverrideContent.CaptionHorizontalAlign = StringAlignment.Near;
            this.checkBoxOverrideContent.CaptionVerticalAlign = StringAlignment.Near;
            this.checkBoxOverrideContent.Checked = false;
            this.checkBoxOverrideContent.ClickSound = "";
            this.checkBoxOverrideContent.ControlID = "";
            this.checkBoxOverrideContent.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
            this.checkBoxOverrideContent.DoubleBuffer = false;
            this.checkBoxOverrideContent.GotFocusSound = "";
            this.checkBoxOverrideContent.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkBoxOverrideContent.ImageChecked")));
            this.checkBoxOverrideContent.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkBoxOverrideContent.ImageCheckedDisabled")));
            this.checkBoxOverrideContent.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkBoxOverrideContent.ImageCheckedDown")));
            this.checkBoxOverrideContent.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkBoxOverrideContent.ImageCheckedMouseOver")));
            this.checkBoxOverrideContent.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkBoxOverrideContent.ImageDisabled")));
            this.checkBoxOverrideContent.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkBoxOverrideContent.ImageDown")));
            this.checkBoxOverrideContent.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkBoxOverrideContent.ImageMouseOver")));
            this.checkBoxOverrideContent.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkBoxOverrideContent.ImageNormal")));
            this.checkBoxOverrideContent.Location = new System.Drawing.Point(16, 120);
            this.checkBoxOverrideContent.LostFocusSound = "";
            this.checkBoxOverrideContent.Name = "checkBoxOverrideContent";
            this.checkBoxOverrideContent.Offset = new System.Drawing.Point(25, 5);
            this.checkBoxOverrideContent.OffsetDown = new System.Drawing.Point(1, 1);
            this.checkBoxOverrideContent.OffsetDownChecked = new System.Drawing.Point(1, 1);
            this.checkBoxOverrideContent.Selectable = true;
            this.checkBoxOverrideContent.Size = new System.Drawing.Size(304, 24);
            this.checkBoxOverrideContent.TabIndex = 9;
            this.checkBoxOverrideContent.Text = "checkBoxOverrideContent";
            this.checkBoxOverrideContent.ToolTip = "";
            this.checkBoxOverrideContent.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkBoxOverrideContent_CheckedChanged);
            // 
            // labelExpiryDateValue
            // 
            this.labelExpiryDateValue.Location = new System.Drawing.Point(112, 88);
            this.labelExpiryDateValue.Name = "labelExpiryDateValue";
            this.labelExpiryDateValue.Size = new System.Drawing.Size(288, 23);
            this.labelExpiryDateValue.TabIndex = 8;
            this.labelExpiryDateValue.Text = "label5";
            // 
            // labelKeyTypeValue
            // 
            this.labelKeyTypeValue.Location = new System.Drawing.Point(112, 64);
            this.labelKeyTypeValue.Name = "labelKeyTypeValue";
            this.labelKeyTypeValue.Size = new System.Drawing.Size(288, 23);
            this.labelKeyTypeValue.TabIndex = 7;
            this.labelKeyTypeValue.Text = "label4";
            // 
            // labelExpiryDate
            // 
            this.labelExpiryDate.Location = new System.Drawing.Point(16, 88);
            this.labelExpiryDate.Name = "labelExpiryDate";
            this.labelExpiryDate.Size = new System.Drawing.Size(88, 23);
            this.labelExpiryDate.TabIndex = 6;
            this.labelExpiryDate.Text = "label3";
            // 
            // labelKeyType
            // 
            this.labelKeyType.Location = new System.Drawing.Point(16, 64);
            this.labelKeyType.Name = "labelKeyType";
            this.labelKeyType.Size = new System.Drawing.Size(88, 23);
            this.labelKeyType.TabIndex = 5;
            this.labelKeyType.Text = "label2";
            // 
            // buttonValidateKey
            // 
            this.buttonValidateKey.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.buttonValidateKey.BackColor = System.Drawing.Color.Transparent;
            this.buttonValidateKey.ClickSound = "";
            this.buttonValidateKey.ControlID = null;
            this.buttonValidateKey.DoubleBuffer = false;
            this.buttonValidateKey.GotFocusSound = "";
            this.buttonValidateKey.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonValidateKey.ImageDisabled")));
            this.buttonValidateKey.ImageDown = ((System.Drawing.Image)(resources.GetObject("buttonValidateKey.ImageDown")));
            this.buttonValidateKey.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("buttonValidateKey.ImageMouseOver")));
            this.buttonValidateKey.ImageNormal = ((System.Drawing.Image)(resources.GetObject("buttonValidateKey.ImageNormal")));
            this.buttonValidateKey.ImageStretch = true;
            this.buttonValidateKey.Location = new System.Drawing.Point(344, 120);
            this.buttonValidateKey.LostFocusSound = "";
            this.buttonValidateKey.Name = "buttonValidateKey";
            this.buttonValidateKey.Selectable = true;
            this.buttonValidateKey.Size = new System.Drawing.Size(100, 30);
            this.buttonValidateKey.TabIndex = 4;
            this.buttonValidateKey.Text = "button3";
            this.buttonValidateKey.ToolTip = "";
            this.buttonValidateKey.Click += new System.EventHandler(this.buttonValidateKey_Click);
            // 
            // buttonGetTrialKey
            // 
            this.buttonGetTrialKey.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.buttonGetTrialKey.BackColor = System.Drawing.Color.Transparent;
            this.buttonGetTrialKey.ClickSound = "";
            this.buttonGetTrialKey.ControlID = null;
            this.buttonGetTrialKey.DoubleBuffer = false;
            this.buttonGetTrialKey.GotFocusSound = "";
            this.buttonGetTrialKey.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonGetTrialKey.ImageDisabled")));
            this.buttonGetTrialKey.ImageDown = ((System.Drawing.Image)(resources.GetObject("buttonGetTrialKey.ImageDown")));
            this.buttonGetTrialKey.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("buttonGetTrialKey.ImageMouseOver")));
            this.buttonGetTrialKey.ImageNormal = ((System.Drawing.Image)(resources.GetObject("buttonGetTrialKey.ImageNormal")));
            this.buttonGetTrialKey.ImageStretch = true;
            this.buttonGetTrialKey.Location = new System.Drawing.Point(456, 120);
            this.buttonGetTrialKey.LostFocusSound = "";
            this.buttonGetTrialKey.Name = "buttonGetTrialKey";
            this.buttonGetTrialKey.Selectable = true;
            this.buttonGetTrialKey.Size = new System.Drawing.Size(100, 30);
            this.buttonGetTrialKey.TabIndex = 3;
            this.buttonGetTrialKey.Text = "button2";
            this.buttonGetTrialKey.ToolTip = "";
            this.buttonGetTrialKey.Click += new System.EventHandler(this.buttonGetTrialKey_Click);
            // 
            // buttonOpenSubscriptionPage
            // 
            this.buttonOpenSubscriptionPage.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.buttonOpenSubscriptionPage.BackColor = System.Drawing.Color.Transparent;
            this.buttonOpenSubscriptionPage.ClickSound = "";
            this.buttonOpenSubscriptionPage.ControlID = null;
            this.buttonOpenSubscriptionPage.DoubleBuffer = false;
            this.buttonOpenSubscriptionPage.GotFocusSound = "";
            this.buttonOpenSubscriptionPage.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonOpenSubscriptionPage.ImageDisabled")));
            this.buttonOpenSubscriptionPage.ImageDown = ((System.Drawing.Image)(resources.GetObject("buttonOpenSubscriptionPage.ImageDown")));
            this.buttonOpenSubscriptionPage.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("buttonOpenSubscriptionPage.ImageMouseOver")));
            this.buttonOpenSubscriptionPage.ImageNormal = ((System.Drawing.Image)(resources.GetObject("buttonOpenSubscriptionPage.ImageNormal")));
            this.buttonOpenSubscriptionPage.ImageStretch = true;
            this.buttonOpenSubscriptionPage.Location = new System.Drawing.Point(568, 120);
            this.buttonOpenSubscriptionPage.LostFocusSound = "";
            this.buttonOpenSubscriptionPage.Name = "buttonOpenSubscriptionPage";
            this.buttonOpenSubscriptionPage.Selectable = true;
            this.buttonOpenSubscriptionPage.Size = new System.Drawing.Size(100, 30);
            this.buttonOpenSubscriptionPage.TabIndex = 2;
            this.buttonOpenSubscriptionPage.Text = "button1";
            this.buttonOpenSubscriptionPage.ToolTip = "";
            this.buttonOpenSubscriptionPage.Click += new System.EventHandler(this.buttonOpenSubscriptionPage_Click);
            // 
            // textBoxKey
            // 
            this.textBoxKey.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
            this.textBoxKey.Location = new System.Drawing.Point(112, 24);
            this.textBoxKey.Name = "textBoxKey";
            this.textBoxKey.Size = new System.Drawing.Size(560, 22);
            this.textBoxKey.TabIndex = 1;
            this.textBoxKey.Text = "textBox1";
            // 
            // labelKey
            // 
            this.labelKey.Location = new System.Drawing.Point(16, 24);
            this.labelKey.Name = "labelKey";
            this.labelKey.Size = new System.Drawing.Size(88, 23);
            this.labelKey.TabIndex = 0;
            this.labelKey.Text = "label2";
            // 
            // pclePanelDownload
            // 
            this.pclePanelDownload.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
            this.pclePanelDownload.ControlID = "";
            this.pclePanelDownload.Controls.Add(this.labelInfo);
            this.pclePanelDownload.Controls.Add(this.labelDownload);
            this.pclePanelDownload.Controls.Add(this.progressBarDownload);
            this.pclePanelDownload.GroupBoxCaption = "pclePanelDownload";
            this.pclePanelDownload.HasOutline = true;
            this.pclePanelDownload.Location = new System.Drawing.Point(8, 240);
            this.pclePanelDownload.Name = "pclePanelDownload";
            this.pclePanelDownload.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.pclePanelDownload.OutlineWidth = 1F;
            this.pclePanelDownload.RescaleMode = false;
            this.pclePanelDownload.Size = new System.Drawing.Size(688, 80);
            this.pclePanelDownload.TabIndex = 13;
            this.pclePanelDownload.Text = "pclePanelDownload";
            this.pclePanelDownload.Transparency = 1F;
            // 
            // labelInfo
            // 
            this.labelInfo.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.labelInfo.Location = new System.Drawing.Point(8, 24);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(528, 48);
            this.labelInfo.TabIndex = 12;
            this.labelInfo.Text = "labelInfo";
            // 
            // labelDownload
            // 
            this.labelDownload.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.labelDownload.Location = new System.Drawing.Point(8, 40);
            this.labelDownload.Name = "labelDownload";
            this.labelDownload.Size = new System.Drawing.Size(528, 23);
            this.labelDownload.TabIndex = 10;
            this.labelDownload.Text = "labelInfo";
            this.labelDownload.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // pcleButtonDownload
            // 
            this.pcleButtonDownload.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.pcleButtonDownload.BackColor = System.Drawing.Color.Transparent;
            this.pcleButtonDownload.ClickSound = "";
            this.pcleButtonDownload.ControlID = "";
            this.pcleButtonDownload.DoubleBuffer = false;
            this.pcleButtonDownload.GotFocusSound = "";
            this.pcleButtonDownload.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonDownload.ImageDisabled")));
            this.pcleButtonDownload.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonDownload.ImageDown")));
            this.pcleButtonDownload.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonDownload.ImageMouseOver")));
            this.pcleButtonDownload.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonDownload.ImageNormal")));
            this.pcleButtonDownload.ImageStretch = true;
            this.pcleButtonDownload.Location = new System.Drawing.Point(568, 24);
            this.pcleButtonDownload.LostFocusSound = "";
            this.pcleButtonDownload.Name = "pcleButtonDownload";
            this.pcleButtonDownload.Selectable = true;
            this.pcleButtonDownload.Size = new System.Drawing.Size(100, 30);
            this.pcleButtonDownload.TabIndex = 9;
            this.pcleButtonDownload.Text = "pcleButtonDownload";
            this.pcleButtonDownload.ToolTip = "";
            this.pcleButtonDownload.Click += new System.EventHandler(this.pcleButtonDownload_Click);
            // 
            // progressBarDownload
            // 
            this.progressBarDownload.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.progressBarDownload.Location = new System.Drawing.Point(8, 24);
            this.progressBarDownload.Name = "progressBarDownload";
            this.progressBarDownload.Size = new System.Drawing.Size(528, 16);
            this.progressBarDownload.TabIndex = 11;
            // 
            // labelProviderText
            // 
            this.labelProviderText.Location = new System.Drawing.Point(8, 40);
            this.labelProviderText.Name = "labelProviderText";
            this.labelProviderText.Size = new System.Drawing.Size(300, 23);
            this.labelProviderText.TabIndex = 10;
            this.labelProviderText.Text = "labelProviderText";
            this.labelProviderText.TextAlign = ContentAlignment.MiddleRight;
            // 
            // ctrlProviderLogo
            // 
            this.ctrlProviderLogo.Location = new System.Drawing.Point(0, 0);
            this.ctrlProviderLogo.Name = "ctrlProviderLogo";
            this.ctrlProviderLogo.TabIndex = 14;
            // 
            // GISTSettingsPanel
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(202)))), ((int)(((byte)(204)))));
            this.Controls.Add(this.pclePanelDownload);
            this.Controls.Add(this.groupBoxGIST);
            this.Controls.Add(this.panelGeneral);
            this.Controls.Add(this.labelProviderText);
            this.Controls.Add(this.ctrlProviderLogo);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "GISTSettingsPanel";

            this.Size = new System.Drawing.Size(704, 414);
            this.Layout += new LayoutEventHandler(this.GISTSettingsPanel_Layout);
            this.groupBoxGIST.ResumeLayout(false);
            this.pclePanelDownload.ResumeLayout(false);
            this.ResumeLayout(false);

		}
      #endregion
		#region Event handling
		/// <summary>
		/// Handles Click event of validate key button.
		/// </summary>
		private void buttonValidateKey_Click(object sender, EventArgs e)
		{
			// Tries the typed key without storing it: UpdateUI(string) initializes Gist with it,
			// so Gist.KeyType below describes the new key.
			UpdateUI(textBoxKey.Text.Trim());

			switch (Gist.KeyType)
			{
				case Gist.GistKeyType.Invalid:
				{
					string message = Translator.Translated("GIST.Error.G_ERR_INVALID_KEY.Message");
					string caption = Translator.Translated("GIST.Error.G_ERR_INVALID_KEY.Caption");

					MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);

					// Reinitializes Gist with the stored Environment.Key and puts that key back
					// into the text box.
					UpdateUI();
					
					break;
				}

				default :
				{
					string message = Translator.Translated("GIST.UseValidKey.Message");
					string caption = Translator.Translated("GIST.UseValidKey.Caption");

					// The confirmation defaults to Cancel; only OK stores the trimmed key, and
					// UpdateUI below then shows whichever key is stored.
					if (MessageBox.Show(message, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.OK)
					{
						Environment.Key = textBoxKey.Text.Trim();
					}

					UpdateUI();
					
					break;
				}
			}
		}

		/// <summary>
		/// Asks for a locale, confirms, then requests a trial key; a null result is reported
		/// through the error texts named by Gist.LastErrorString.
		/// </summary>
		private void buttonGetTrialKey_Click(object sender, EventArgs e)
		{
			string message		  = Translator.Translated("GIST.GetTrial.Message");
			string caption		  = Translator.Translated("GIST.GetTrial.Caption");

			GistLocaleSelectDialog dlg = new GistLocaleSelectDialog();

			if(dlg.ShowDialog() != DialogResult.OK)
				return;		// no language

			string locale = dlg.Locale;

			if (MessageBox.Show(message, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.OK)
			{
				string key = Gist.GetTrialKey(locale);

				if (key != null)
				{
					Environment.Key = key;
					UpdateUI();
					return;
				}

				// The error text key is built from Gist.LastErrorString, for example "X" gives
				// "GIST.Error.X.Message".
				message = Translator.Translated("GIST.Error."+Gist.LastErrorString+".Message");
				caption = Translator.Translated("GIST.Error."+Gist.LastErrorString+".Caption");

				MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void buttonOpenSubscriptionPage_Click(object sender, EventArgs e)
		{
			try
			{
				string language = Environment.Locale;
				string country = Environment.Locale;

				// Any exception from Process.Start falls to the catch, which shows a localized
				// error instead.
				Process.Start("http://www.epgdata.com?action=newSubscription&iLang=" + language + "&iCountry=" + country + "&iOEM=OEM_ID_PLACEHOLDER");
			}
			catch
			{
				string message = Translator.Translated("GIST.LaunchIEError.Message");
				string caption = Translator.Translated("GIST.LaunchIEError.Caption");

				MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Handles CheckedChanged event of override content checkbox.
		/// </summary>
		private void checkBoxOverrideContent_CheckedChanged(bool newValue)
		{
			// Stored at once, without the confirmation the key needs.
			Environment.OverrideContent = newValue;
		}

		private void decoder_ChannelSwitched(object sender, EPGDecoderEventArgs args)
		{
			// Each channel switch reports a fixed 50 percent, and the "update:" prefix makes
			// UpdateDownloadStateInternal format strUpdate with the channel name.
			UpdateDownloadState("update:" + args.Channel.Name, 50);
		}

		private void GISTSettingsPanel_Layout(object sender, LayoutEventArgs e)
		{
			// With no logo image, both the logo and its caption stay hidden.
			if (ctrlProviderLogo.BackgroundImage == null)
			{
				ctrlProviderLogo.Visible = false;
				labelProviderText.Visible = false;
				return;
			}

			// Anchors the logo 10 pixels from the bottom right corner, e.g. a 704x414 client and a
			// 200x50 image give (494, 354).
			ctrlProviderLogo.Location = new Point(ClientSize.Width - 10 - ctrlProviderLogo.BackgroundImage.Width, ClientSize.Height - 10 - ctrlProviderLogo.BackgroundImage.Height);

			labelProviderText.Location = new Point(10, ClientSize.Height - 10 - labelProviderText.Height);
			// The caption runs from x=10 to 10 pixels left of the logo: with the logo at 494 it is
			// 474 wide.
			labelProviderText.Size = new Size(ctrlProviderLogo.Left - 20, labelProviderText.Height);

			ctrlProviderLogo.Visible = true;
			labelProviderText.Visible = true;
		}
		#endregion Event handling

		/// <summary>
		/// Updates the user interface. Must be called before the dialog gets displayed.
		/// </summary>
		private void UpdateUI()
		{
			// Reloads the stored state, so any unsaved key typed into the text box is replaced.
			checkBoxOverrideContent.Checked = Environment.OverrideContent;

			string key = Environment.Key;
			textBoxKey.Text = key;
			UpdateUI(key);
		}

		/// <summary>
		/// Updates the user interface. Must be called when key changes.
		/// </summary>
		private void UpdateUI(string key)
		{
			try
			{
				// A null or empty key skips Gist entirely and falls through to clearing the
				// fields.
				if(key != null && key != string.Empty)
				{
					// Gist is initialized with a folder under the temp path and the key; only a
					// true result fills in the expiry date and translated key type.
					if(Gist.Initialize(Path.GetTempPath() + @"PMC.GIST\", key) == true)
					{
						DateTime expiryDate = Gist.KeyExpiryDate;

						labelExpiryDateValue.Text = expiryDate.ToString();

						Gist.GistKeyType keyType = Gist.KeyType;
					
						labelKeyTypeValue.Text = Translator.Translated("GIST.KeyType." + keyType.ToString());

						// A trial key can be requested only once the current key's expiry date has
						// passed.
						buttonGetTrialKey.Enabled = expiryDate > DateTime.Now ? false : true;
						return;
					}
				}
			}
			catch(Exception ex)
			{
				// Exceptions are logged and shown with the texts named by Gist.LastErrorString,
				// then the fields are cleared as for a failed key.
				PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
			
				string message = Translator.Translated("GIST.Error." + Gist.LastErrorString + ".Message");
				string caption = Translator.Translated("GIST.Error." + Gist.LastErrorString + ".Caption");

				MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}

			// Reached for an empty key, a false Initialize or an exception.
			labelExpiryDateValue.Text = "";
			labelKeyTypeValue.Text = Translator.Translated("");

			buttonGetTrialKey.Enabled = true;
		}

		void UpdateProviderLogo()
		{
			Image providerLogo = null;

			string logoPath = Gist.GetProviderLogoPath(Gist.GistLogoType.WideScreen);

			// A null path, a missing file or an image that fails to load all leave providerLogo
			// null, which hides the logo and caption.
			if (logoPath != null && File.Exists(logoPath) == true)
			{
				try
				{
					providerLogo = Image.FromFile(logoPath);
				}
				catch
				{
				}
			}

			if (providerLogo == null)
			{
				labelProviderText.Visible = false;
				ctrlProviderLogo.Visible  = false;
				return;
			}

			labelProviderText.Visible = true;
			ctrlProviderLogo.Visible = true;

			ctrlProviderLogo.BackgroundImage = providerLogo;
			// Sizing the control to the image keeps it matching the image size the Layout handler
			// uses to place it.
			ctrlProviderLogo.Size = providerLogo.Size;
		}

		private void pcleButtonDownload_Click(object sender, EventArgs e)
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Start EPGDecode with GIST");

			// A second click while a download runs is ignored until the thread clears the field.
			if (_downloadThread == null)
			{
				_downloadThread = new Thread(DownloadMethod);
				_downloadThread.Start();
			}
		}

		private delegate void SetUIStatesMethod(bool enable);
		private delegate void UpdateDownloadStateMethod(string label, int progress);
		private delegate void ShowErrorMethod(string errorString);

		/// <summary>
		/// downloading thread.
		/// </summary>
		private void DownloadMethod()
		{		
			// Disables the key group and button, and swaps the info text for the progress label
			// and bar.
			SetUIStates(false);

			// Only the first EPGDecoder component found is used.
			ArrayList		decoderList = BraviVia.PMC.Base.PluginManager.Instance.FindComponents(typeof(EPGDecoder));

			if (decoderList != null && decoderList.Count > 0)
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "cleanup");

				UpdateDownloadState("cleanup", 0);

				EPGSyncProcess mismatchProcess = new EPGSyncProcess();
	
				mismatchProcess.Mode = EPGDecoderMode.Cleanup;

				// Runs a cleanup sync first and polls every 100 ms until it ends; this blocks the
				// worker thread, not the UI.
				mismatchProcess.Start();

				while (mismatchProcess.IsRunning() == true)
				{
					System.Threading.Thread.Sleep(100);
				}

				IEPGDecoder decoder = decoderList[0] as IEPGDecoder;
			
				if (decoder != null)
				{
					UpdateDownloadState("download", 10);

					decoder.ChannelSwitched += new EPGDecoderEventHandler(decoder_ChannelSwitched);

					try
					{
						PTrace.D2(PTraceConfig.DefaultTraceModule, "decode all channels");
						// An exception here is logged and shown, and the UI is re-enabled below
						// either way.
						decoder.StartEPGDecodeAllChannels(EPGDecoderMode.Normal);
					}
					catch(Exception ex)
					{
						PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);

						ShowError(ex.Message);
					}
				}
				else
				{
					PTrace.DERR(PTraceConfig.DefaultTraceModule, "NoDecoderError");

					// Passed as a key fragment that ShowErrorInternal turns into
					// "GIST.Error.NoDecoderError.Message".
					ShowError("NoDecoderError");
				}
			}
			else
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, "NoDecoderError");

				ShowError("NoDecoderError");
			}

			SetUIStates(true);

			// Cleared last, after the UI is re-enabled, so the download button can start a new
			// thread.
			_downloadThread = null;
		}

		void SetUIStates(bool enable)
		{
			// Invoke runs the method on the UI thread and blocks the worker until it has finished.
			Invoke(new SetUIStatesMethod(SetUIStatesInternal), new object[]{enable});
		}

		void SetUIStatesInternal(bool enable)
		{
			groupBoxGIST.Enabled	 = enable;

			pcleButtonDownload.Enabled = enable;

			// labelInfo overlaps the progress bar and labelDownload, so only one group is shown at
			// a time.
			labelInfo.Visible	 		= enable;
			labelDownload.Visible	 	= !enable;
			progressBarDownload.Visible	= !enable;


			// Reloads the provider logo once the download has ended.
			if (enable == true)
				UpdateProviderLogo();
		}

		void UpdateDownloadState(string label, int progress)
		{
			Invoke(new UpdateDownloadStateMethod(UpdateDownloadStateInternal), new object[]{label, progress});
		}

		void UpdateDownloadStateInternal(string label, int progress)
		{
			// Maps internal labels to localized text, e.g. "update:News" becomes
			// string.Format(strUpdate, "News"); any other label is shown as given.
			if (label == "download")
				label = strDownload;
			else if (label == "cleanup")
				label = strCleanup;
			else if (label.StartsWith("update:") == true)
				label = string.Format(strUpdate, label.Substring("update:".Length));

			labelDownload.Text = label;

			// Callers pass 0, 10 or 50, inside the ProgressBar's range, which throws for values
			// outside Minimum and Maximum.
			progressBarDownload.Value = progress;
		}

		void ShowError(string errorString)
		{
			Invoke(new ShowErrorMethod(ShowErrorInternal), new object[]{errorString});
		}

		void ShowErrorInternal(string errorString)
		{
			// The error string is used as part of the translation keys for both message and
			// caption.
			string message = Translator.Translated("GIST.Error." + errorString + ".Message");
			string caption = Translator.Translated("GIST.Error." + errorString + ".Caption");

			MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
   }
}

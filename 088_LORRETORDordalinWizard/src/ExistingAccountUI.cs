/*
 * Wizard page that asks whether the user already has an account, with two radio buttons and the
 * new-account choice checked at start. Texts come from the language manager after the designer
 * builds the controls, and callers read the answer through IsExistingAccount.
 */
namespace LORRETOR.Dordalin.Wizard {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class ExistingAccountUI : System.Windows.Forms.Form
	{
		private dordalinWizardPage page;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioExistingAccount;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioNewAccount;
		private Elreno.Spezi.Controls.GalrozaTextControl ExplainText;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ExistingAccountUI()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Titles, footer and explanation are set after InitializeComponent, so the translated
			// strings replace the designer's texts; the back button is turned off on this page.
			page.SetHeaderTitle(BraviVia.Translation.LanguageManager.GetInstance().GetString("USER_ACCOUNT_SETUP"));
			page.SetHeaderText(BraviVia.Translation.LanguageManager.GetInstance().GetString("NEED_ACCOUNT"));
			page.FooterTextForPage(BraviVia.Translation.LanguageManager.GetInstance().GetString("CHOOSE_BUTTON"));
			page.EnableBackButton(false);
			ExplainText.Text= BraviVia.Translation.LanguageManager.GetInstance().GetString("ACTIVE_ACCOUNT_EXPLAIN");

			this.Text = BraviVia.Translation.LanguageManager.GetInstance().GetString("WIZARD_TITLE");
			BraviVia.Translation.LanguageManager.GetInstance().SetControlText(this);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// True only when the existing-account button is checked, so it gives false for the
		/// starting state.
		/// </summary>
		public bool IsExistingAccount()
		{
			return radioExistingAccount.Checked;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ExistingAccountUI));
			this.page = new dordalinWizardPage();
			this.radioExistingAccount = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.radioNewAccount = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.ExplainText = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.SuspendLayout();
			// 
			// page
			// 
			this.page.Location = new System.Drawing.Point(0, 0);
			this.page.Name = "page";
			this.page.Size = new System.Drawing.Size(544, 376);
			this.page.TabIndex = 0;
			this.page.Load += new System.EventHandler(this.page_Load);
			// 
			// radioExistingAccount
			// 
			this.radioExistingAccount.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.radioExistingAccount.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.radioExistingAccount.Checked = false;
			this.radioExistingAccount.ControlID = null;
			this.radioExistingAccount.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioExistingAccount.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioExistingAccount.ImageChecked")));
			this.radioExistingAccount.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioExistingAccount.ImageCheckedDisabled")));
			this.radioExistingAccount.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioExistingAccount.ImageCheckedDown")));
			this.radioExistingAccount.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioExistingAccount.ImageCheckedMouseOver")));
			this.radioExistingAccount.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioExistingAccount.ImageDisabled")));
			this.radioExistingAccount.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioExistingAccount.ImageDown")));
			this.radioExistingAccount.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioExistingAccount.ImageMouseOver")));
			this.radioExistingAccount.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioExistingAccount.ImageNormal")));
			this.radioExistingAccount.Location = new System.Drawing.Point(88, 183);
			this.radioExistingAccount.Name = "radioExistingAccount";
			this.radioExistingAccount.Offset = new System.Drawing.Point(100, 0);
			this.radioExistingAccount.Size = new System.Drawing.Size(344, 24);
			this.radioExistingAccount.TabIndex = 1;
			this.radioExistingAccount.Text = "Existing account";
			// 
			// radioNewAccount
			// 
			this.radioNewAccount.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.radioNewAccount.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.radioNewAccount.Checked = true;
			this.radioNewAccount.ControlID = null;
			this.radioNewAccount.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioNewAccount.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioNewAccount.ImageChecked")));
			this.radioNewAccount.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioNewAccount.ImageCheckedDisabled")));
			this.radioNewAccount.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioNewAccount.ImageCheckedDown")));
			this.radioNewAccount.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioNewAccount.ImageCheckedMouseOver")));
			this.radioNewAccount.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioNewAccount.ImageDisabled")));
			this.radioNewAccount.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioNewAccount.ImageDown")));
			this.radioNewAccount.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioNewAccount.ImageMouseOver")));
			this.radioNewAccount.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioNewAccount.ImageNormal")));
			this.radioNewAccount.Location = new System.Drawing.Point(88, 143);
			this.radioNewAccount.Name = "radioNewAccount";
			this.radioNewAccount.Offset = new System.Drawing.Point(100, 0);
			this.radioNewAccount.Size = new System.Drawing.Size(344, 24);
			this.radioNewAccount.TabIndex = 2;
			this.radioNewAccount.Text = "New account";
			// 
			// ExplainText
			// 
			this.ExplainText.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.ExplainText.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.ExplainText.ControlID = null;
			this.ExplainText.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ExplainText.ForeColor = System.Drawing.Color.Black;
			this.ExplainText.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.ExplainText.Location = new System.Drawing.Point(16, 80);
			this.ExplainText.Name = "ExplainText";
			this.ExplainText.Size = new System.Drawing.Size(520, 40);
			this.ExplainText.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.ExplainText.TabIndex = 3;
			this.ExplainText.Text = "Have active account";
			this.ExplainText.TextTransparency = 1;
			this.ExplainText.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// ExistingAccountUI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(544, 373);
			this.ControlBox = false;
			this.Controls.Add(this.ExplainText);
			this.Controls.Add(this.radioNewAccount);
			this.Controls.Add(this.radioExistingAccount);
			this.Controls.Add(this.page);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ExistingAccountUI";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ExistingAccountUI";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		private void page_Load(object sender, System.EventArgs e)
		{
		
		}
	}
}

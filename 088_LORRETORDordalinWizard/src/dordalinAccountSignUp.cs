/*
 * Presents a wizard step that asks whether the user has already signed up for an account, using
 * three radio buttons on top of a shared wizard page. Write-only properties pass caption text to
 * the radio buttons or to the page's header and footer. The constructor sets the window title from
 * the language manager and disables the page's Back button. It then runs the language manager's
 * control-text pass over the form. Callers read the answer through IsAccountCreated.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Elreno.Spezi.Controls;
using BraviVia.Translation;

namespace LORRETOR.Dordalin.Wizard
{
	public class dordalinAccountSignUp : System.Windows.Forms.Form
	{
		private dordalinWizardPage page;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioCompletedSignUp;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioAccountNotActivated;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioNoAccount;
		private Elreno.Spezi.Controls.GalrozaTextControl textSignUp;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public string TextForCompletedSignUp 
		{
			set
			{
				radioCompletedSignUp.Text = value;
			}
		}
		public string TextForAccountNotActivated 
		{
			set
			{
				radioAccountNotActivated.Text = value;
			}
		}
		public string TextForNoAccount 
		{
			set
			{
				radioNoAccount.Text = value;
			}
		}
		public string HeaderTextForPage 
		{
			set
			{
				// The page control is created in InitializeComponent, so these page setters work
				// only after construction.
				page.SetHeaderText(value);
			}
		}
		public string HeaderTitleForPage 
		{
			set
			{
				page.SetHeaderTitle(value);
			}
		}
		public string FooterTextForPage 
		{
			set
			{
				page.FooterTextForPage(value);
			}
		}

		public dordalinAccountSignUp()
		{
			InitializeComponent();

			this.Text = LanguageManager.GetInstance().GetString("WIZARD_TITLE");
			// Back is off because this form disables it for its page.
			page.EnableBackButton(false);

			// Runs last, after the title and page setup, so any text it assigns to the form's
			// controls wins over the designer defaults.
			LanguageManager.GetInstance().SetControlText(this);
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(dordalinAccountSignUp));
      this.page = new dordalinWizardPage();
      this.radioCompletedSignUp = new Elreno.Spezi.Controls.GalrozaRadioButton();
      this.radioAccountNotActivated = new Elreno.Spezi.Controls.GalrozaRadioButton();
      this.radioNoAccount = new Elreno.Spezi.Controls.GalrozaRadioButton();
      this.textSignUp = new Elreno.Spezi.Controls.GalrozaTextControl();
      this.SuspendLayout();
      // 
      // page
      // 
      this.page.Location = new System.Drawing.Point(0, 0);
      this.page.Name = "page";
      this.page.Size = new System.Drawing.Size(544, 376);
      this.page.TabIndex = 0;
      // 
      // radioCompletedSignUp
      // 
      this.radioCompletedSignUp.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
      this.radioCompletedSignUp.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
      this.radioCompletedSignUp.Checked = true;
      this.radioCompletedSignUp.ControlID = null;
      this.radioCompletedSignUp.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.radioCompletedSignUp.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioCompletedSignUp.ImageChecked")));
      this.radioCompletedSignUp.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioCompletedSignUp.ImageCheckedDisabled")));
      this.radioCompletedSignUp.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioCompletedSignUp.ImageCheckedDown")));
      this.radioCompletedSignUp.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioCompletedSignUp.ImageCheckedMouseOver")));
      this.radioCompletedSignUp.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioCompletedSignUp.ImageDisabled")));
      this.radioCompletedSignUp.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioCompletedSignUp.ImageDown")));
      this.radioCompletedSignUp.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioCompletedSignUp.ImageMouseOver")));
      this.radioCompletedSignUp.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioCompletedSignUp.ImageNormal")));
      this.radioCompletedSignUp.Location = new System.Drawing.Point(88, 136);
      this.radioCompletedSignUp.Name = "radioCompletedSignUp";
      this.radioCompletedSignUp.Offset = new System.Drawing.Point(100, 0);
      this.radioCompletedSignUp.Size = new System.Drawing.Size(432, 24);
      this.radioCompletedSignUp.TabIndex = 1;
      this.radioCompletedSignUp.Text = "Yes, I have completed the sign-up procedure";
      // 
      // radioAccountNotActivated
      // 
      this.radioAccountNotActivated.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
      this.radioAccountNotActivated.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
      this.radioAccountNotActivated.Checked = false;
      this.radioAccountNotActivated.ControlID = null;
      this.radioAccountNotActivated.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.radioAccountNotActivated.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioAccountNotActivated.ImageChecked")));
      this.radioAccountNotActivated.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioAccountNotActivated.ImageCheckedDisabled")));
      this.radioAccountNotActivated.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioAccountNotActivated.ImageCheckedDown")));
      this.radioAccountNotActivated.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioAccountNotActivated.ImageCheckedMouseOver")));
      this.radioAccountNotActivated.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioAccountNotActivated.ImageDisabled")));
      this.radioAccountNotActivated.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioAccountNotActivated.ImageDown")));
      this.radioAccountNotActivated.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioAccountNotActivated.ImageMouseOver")));
      this.radioAccountNotActivated.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioAccountNotActivated.ImageNormal")));
      this.radioAccountNotActivated.Location = new System.Drawing.Point(88, 176);
      this.radioAccountNotActivated.Name = "radioAccountNotActivated";
      this.radioAccountNotActivated.Offset = new System.Drawing.Point(100, 0);
      this.radioAccountNotActivated.Size = new System.Drawing.Size(424, 24);
      this.radioAccountNotActivated.TabIndex = 2;
      this.radioAccountNotActivated.Text = "Yes, account not activated yet";
      // 
      // radioNoAccount
      // 
      this.radioNoAccount.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
      this.radioNoAccount.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
      this.radioNoAccount.Checked = false;
      this.radioNoAccount.ControlID = null;
      this.radioNoAccount.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.radioNoAccount.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioNoAccount.ImageChecked")));
      this.radioNoAccount.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioNoAccount.ImageCheckedDisabled")));
      this.radioNoAccount.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioNoAccount.ImageCheckedDown")));
      this.radioNoAccount.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioNoAccount.ImageCheckedMouseOver")));
      this.radioNoAccount.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioNoAccount.ImageDisabled")));
      this.radioNoAccount.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioNoAccount.ImageDown")));
      this.radioNoAccount.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioNoAccount.ImageMouseOver")));
      this.radioNoAccount.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioNoAccount.ImageNormal")));
      this.radioNoAccount.Location = new System.Drawing.Point(88, 216);
      this.radioNoAccount.Name = "radioNoAccount";
      this.radioNoAccount.Offset = new System.Drawing.Point(100, 0);
      this.radioNoAccount.Size = new System.Drawing.Size(424, 24);
      this.radioNoAccount.TabIndex = 3;
      this.radioNoAccount.Text = "No account";
      // 
      // textSignUp
      // 
      this.textSignUp.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
      this.textSignUp.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
      this.textSignUp.ControlID = null;
      this.textSignUp.HorizontalAlign = System.Drawing.StringAlignment.Near;
      this.textSignUp.Location = new System.Drawing.Point(16, 80);
      this.textSignUp.Name = "textSignUp";
      this.textSignUp.Size = new System.Drawing.Size(512, 40);
      this.textSignUp.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
      this.textSignUp.TabIndex = 4;
      this.textSignUp.Text = "Do You have successfully completed the sign-up procedure";
      this.textSignUp.TextTransparency = 1;
      this.textSignUp.VerticalAlign = System.Drawing.StringAlignment.Center;
      // 
      // dordalinAccountSignUp
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(544, 373);
      this.ControlBox = false;
      this.Controls.Add(this.textSignUp);
      this.Controls.Add(this.radioNoAccount);
      this.Controls.Add(this.radioAccountNotActivated);
      this.Controls.Add(this.radioCompletedSignUp);
      this.Controls.Add(this.page);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "dordalinAccountSignUp";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "dordalinAccountSignUp";
      this.ResumeLayout(false);

    }
		#endregion

		/// <summary>
		/// Both "completed" and "not activated yet" count as having an account; only the "No
		/// account" choice yields false. The completed option starts checked, so a user who changes
		/// nothing gets true.
		/// </summary>
		public bool IsAccountCreated()
		{
			return 
				radioCompletedSignUp.Checked || radioAccountNotActivated.Checked;
		}
	}
}

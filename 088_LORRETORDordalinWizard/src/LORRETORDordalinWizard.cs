/*
 * Two wizard dialogs are defined here: UserDataUI collects a user name and password for a wizard
 * page, and WaitFormUI shows a status message beside an image. Each lays out its controls first
 * and then passes itself to LanguageManager to translate their text. UserDataUI's constructor
 * subscribes OnNext to the page's Next, which takes a CanProceedHandler, so a mismatched password
 * confirmation returns false there.
 */
namespace LORRETOR.Dordalin.Wizard
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
    using Elreno.Spezi.Controls;
    using BraviVia.Translation;

    public class UserDataUI : System.Windows.Forms.Form
    {
        #region Controlls
        /// <summary>
        /// Hosts the header, title and footer text; the HeaderTextForPage, HeaderTitleForPage and
        /// SetFooterText setters forward their values to it.
        /// </summary>
        private dordalinWizardPage page;
        private System.Windows.Forms.ComboBox comboServiceName;
        private GalrozaTextControl textUserName;
        private GalrozaTextControl textUserData;
        private GalrozaTextControl textPassword;
        private GalrozaTextControl textConfirmPassword;
        private GalrozaTextControl textServiceName;
        private System.Windows.Forms.TextBox textBoxUserName;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.TextBox textBoxConfirmPassword;
        private System.ComponentModel.Container components = null;

        public string UserDataText
        {
            set { textUserData.Text = value; }
        }
        public string HeaderTextForPage
        {
            set
            {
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
        public string UserName
        {
            get { return textBoxUserName.Text; }
            set { textBoxUserName.Text = value; }
        }
        public string Password
        {
            get { return textBoxPassword.Text; }
            set { textBoxPassword.Text = value; }
        }
        /// <summary>
        /// Write-only; the confirmation text is read back only by OnNext, which compares it with
        /// the password.
        /// </summary>
        public string PasswordConfirmation
        {
            set { textBoxConfirmPassword.Text = value; }
        }
        public string ServiceName
        {
            get
            {
                // Reads no control, comboServiceName included, and always returns the fixed string
                // "32".
                return "32";
            }

        }
        public string ExplanatoryText
        {
            set { textUserData.Text = value; }
        }
        public string SetFooterText
        {
            set {
                page.FooterTextForPage(value);
                }
        }

        #endregion
        public UserDataUI()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Runs after InitializeComponent because the controls must exist before their text can
            // be set.
            LanguageManager.GetInstance().SetControlText(this);

            this.textBoxUserName.Text = "";
            this.textBoxPassword.Text = "";
            this.textBoxConfirmPassword.Text = "";
            // Leaves no service selected until SetServiceNames fills the list.
            this.comboServiceName.SelectedIndex = -1;

            // Replaces the designer caption "UserDataUI" with the WIZARD_TITLE string, after
            // SetControlText has already run.
            this.Text = LanguageManager.GetInstance().GetString("WIZARD_TITLE");
            this.textBoxUserName.Select();
            // The page's Next takes this check, so advancing depends on OnNext's result.
            page.Next += new CanProceedHandler(OnNext);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

        /// <summary>
        /// An empty array returns at once, so SelectedIndex stays -1. Otherwise the names are
        /// appended after any items already in the list and the first item is selected. For
        /// example, {"a","b"} on an empty list adds two items and selects "a". A null array throws
        /// at Length.
        /// </summary>
        public void SetServiceNames(string[] serviceNames)
        {
            if (serviceNames.Length <= 0) return;

            foreach (string _name in serviceNames)
            {
                this.comboServiceName.Items.Add(_name);
            }
            this.comboServiceName.SelectedIndex = 0;
        }

        /// <summary>
        /// Uses exact, case-sensitive string equality. For example, "Abc" against "abc" shows the
        /// PASSWORDS_DONT_MATCH message and returns false, while two empty boxes count as a match
        /// and return true.
        /// </summary>
        private bool OnNext() {
            if (textBoxPassword.Text != textBoxConfirmPassword.Text) {
                MessageBox.Show(LanguageManager.GetInstance().GetString("PASSWORDS_DONT_MATCH"));
                return false;
            }
            return true;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UserDataUI));
            this.page = new dordalinWizardPage();
            this.comboServiceName = new System.Windows.Forms.ComboBox();
            this.textUserName = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.textPassword = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.textConfirmPassword = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.textServiceName = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.textUserData = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.textBoxConfirmPassword = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // page
            // 
            this.page.BackColor = System.Drawing.Color.White;
            this.page.Location = new System.Drawing.Point(0, 0);
            this.page.Name = "page";
            this.page.Size = new System.Drawing.Size(544, 376);
            this.page.TabIndex = 0;
            // 
            // comboServiceName
            // 
            this.comboServiceName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboServiceName.Enabled = false;
            this.comboServiceName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboServiceName.Location = new System.Drawing.Point(240, 218);
            this.comboServiceName.Name = "comboServiceName";
            this.comboServiceName.Size = new System.Drawing.Size(232, 21);
            this.comboServiceName.TabIndex = 4;
            this.comboServiceName.TabStop = false;
            // 
            // textUserName
            // 
            this.textUserName.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textUserName.BackColor = System.Drawing.Color.FromArgb(((byte)(202)), ((byte)(202)), ((byte)(204)));
            this.textUserName.ControlID = null;
            this.textUserName.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textUserName.Location = new System.Drawing.Point(48, 128);
            this.textUserName.Name = "textUserName";
            this.textUserName.Size = new System.Drawing.Size(176, 24);
            this.textUserName.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textUserName.TabIndex = 5;
            this.textUserName.Text = "User name: ";
            this.textUserName.TextTransparency = 1;
            this.textUserName.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // textPassword
            // 
            this.textPassword.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textPassword.BackColor = System.Drawing.Color.FromArgb(((byte)(202)), ((byte)(202)), ((byte)(204)));
            this.textPassword.ControlID = null;
            this.textPassword.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textPassword.Location = new System.Drawing.Point(48, 158);
            this.textPassword.Name = "textPassword";
            this.textPassword.Size = new System.Drawing.Size(176, 24);
            this.textPassword.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textPassword.TabIndex = 6;
            this.textPassword.Text = "Password: ";
            this.textPassword.TextTransparency = 1;
            this.textPassword.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // textConfirmPassword
            // 
            this.textConfirmPassword.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textConfirmPassword.BackColor = System.Drawing.Color.FromArgb(((byte)(202)), ((byte)(202)), ((byte)(204)));
            this.textConfirmPassword.ControlID = null;
            this.textConfirmPassword.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textConfirmPassword.Location = new System.Drawing.Point(48, 188);
            this.textConfirmPassword.Name = "textConfirmPassword";
            this.textConfirmPassword.Size = new System.Drawing.Size(176, 24);
            this.textConfirmPassword.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textConfirmPassword.TabIndex = 7;
            this.textConfirmPassword.Text = "Confirm password: ";
            this.textConfirmPassword.TextTransparency = 1;
            this.textConfirmPassword.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // textServiceName
            // 
            this.textServiceName.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textServiceName.BackColor = System.Drawing.Color.FromArgb(((byte)(202)), ((byte)(202)), ((byte)(204)));
            this.textServiceName.ControlID = null;
            this.textServiceName.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textServiceName.Location = new System.Drawing.Point(48, 218);
            this.textServiceName.Name = "textServiceName";
            this.textServiceName.Size = new System.Drawing.Size(176, 24);
            this.textServiceName.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textServiceName.TabIndex = 8;
            this.textServiceName.Text = "Service name: ";
            this.textServiceName.TextTransparency = 1;
            this.textServiceName.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // textUserData
            // 
            this.textUserData.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textUserData.BackColor = System.Drawing.Color.FromArgb(((byte)(202)), ((byte)(202)), ((byte)(204)));
            this.textUserData.ControlID = null;
            this.textUserData.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textUserData.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textUserData.Location = new System.Drawing.Point(16, 80);
            this.textUserData.Name = "textUserData";
            this.textUserData.Size = new System.Drawing.Size(512, 40);
            this.textUserData.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textUserData.TabIndex = 9;
            this.textUserData.Text = "Please type in the user account information you used to subscribe to dordalin servic" +
                "es";
            this.textUserData.TextTransparency = 1;
            this.textUserData.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // textBoxUserName
            // 
            this.textBoxUserName.Location = new System.Drawing.Point(240, 130);
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.Size = new System.Drawing.Size(232, 20);
            this.textBoxUserName.TabIndex = 1;
            this.textBoxUserName.Text = "";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(240, 160);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(232, 20);
            this.textBoxPassword.TabIndex = 2;
            this.textBoxPassword.Text = "";
            // 
            // textBoxConfirmPassword
            // 
            this.textBoxConfirmPassword.Location = new System.Drawing.Point(240, 190);
            this.textBoxConfirmPassword.Name = "textBoxConfirmPassword";
            this.textBoxConfirmPassword.PasswordChar = '*';
            this.textBoxConfirmPassword.Size = new System.Drawing.Size(232, 20);
            this.textBoxConfirmPassword.TabIndex = 3;
            this.textBoxConfirmPassword.Text = "";
            // 
            // UserDataUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(544, 373);
            this.ControlBox = false;
            this.Controls.Add(this.textBoxConfirmPassword);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.textBoxUserName);
            this.Controls.Add(this.textUserData);
            this.Controls.Add(this.textServiceName);
            this.Controls.Add(this.textConfirmPassword);
            this.Controls.Add(this.textPassword);
            this.Controls.Add(this.textUserName);
            this.Controls.Add(this.comboServiceName);
            this.Controls.Add(this.page);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "UserDataUI";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "UserDataUI";
            this.TopMost = true;
            this.ResumeLayout(false);

        }
        #endregion

    }

    /// <summary>
    /// Has no Next handler. Its only runtime input is SetMessage, and LanguageManager sets its text
    /// at construction.
    /// </summary>
    public class WaitFormUI : System.Windows.Forms.Form
    {
        #region Controlls
        private Elreno.Spezi.Controls.GalrozaTextControl textPleaseWait;
        private System.Windows.Forms.PictureBox pictureBox1;
        #endregion
        private System.ComponentModel.Container components = null;

        public WaitFormUI()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            LanguageManager.GetInstance().SetControlText(this);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
        public void SetMessage(string aMessage)
        {
            // Overwrites the "Please wait" text set by the designer or the translation pass.
            textPleaseWait.Text = aMessage;
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WaitFormUI));
            this.textPleaseWait = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // textPleaseWait
            // 
            this.textPleaseWait.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textPleaseWait.BackColor = System.Drawing.Color.Transparent;
            this.textPleaseWait.ControlID = null;
            this.textPleaseWait.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.textPleaseWait.Location = new System.Drawing.Point(80, 8);
            this.textPleaseWait.Name = "textPleaseWait";
            this.textPleaseWait.Size = new System.Drawing.Size(264, 48);
            this.textPleaseWait.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textPleaseWait.TabIndex = 0;
            this.textPleaseWait.Text = "Please wait";
            this.textPleaseWait.TextTransparency = 1;
            this.textPleaseWait.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(16, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(56, 48);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // WaitFormUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((byte)(202)), ((byte)(202)), ((byte)(204)));
            this.ClientSize = new System.Drawing.Size(346, 71);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.textPleaseWait);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaitFormUI";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WaitFormUI";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Wired to pictureBox1.Click in InitializeComponent; clicking the image does nothing.
        /// </summary>
        private void pictureBox1_Click(object sender, System.EventArgs e)
        {
		
        }
    }
}

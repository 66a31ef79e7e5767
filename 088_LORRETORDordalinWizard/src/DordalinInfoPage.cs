/*
 * Shows a fixed, centered, always-on-top dialog with no control box, holding one dordalinEntryPage
 * that fills its client area. Its write-only properties and methods pass text and picture or
 * bottom-text visibility straight through to that page. The constructor builds the page, sets the
 * window title from the WIZARD_TITLE string, then passes the form to
 * LanguageManager.SetControlText.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using BraviVia.Translation;

namespace LORRETOR.Dordalin.Wizard
{
	/// <summary>
	/// Summary description for InfoPage.
	/// </summary>
	public class dordalinInfoPage : System.Windows.Forms.Form
	{
        /// <summary>
        /// Created in InitializeComponent; every property and method below forwards to it, so none
        /// of them can be used before the constructor has run.
        /// </summary>
        private dordalinEntryPage page;
		private System.ComponentModel.Container components = null;

		public dordalinInfoPage()
		{			
			InitializeComponent();
            
            // Replaces the designer caption set in InitializeComponent, so it has to follow that
            // call.
            this.Text = LanguageManager.GetInstance().GetString("WIZARD_TITLE");

            LanguageManager.GetInstance().SetControlText(this);
		}


        public string ExplanationTextForPage
        {
            // Goes through the page's SetExplanationText method instead of a property; like the
            // other setters here it is write-only, so the text cannot be read back from this form.
            set { page.SetExplanationText(value); }
        }


        public string TextForButton
        {
            set { page.TextForButton = value; }
        }
        
        public string TextForBottom
        {
            set { page.TextForBottom = value; }
        }

        public string TextForHeader
        {
            set { page.TextForHeader = value; }
        }

        public void ShowPictureSign(bool value)
        {
            page.ShowPictureSign(value);
        }

        public void ShowPictureInfo(bool value)
        {
            page.ShowPictureInfo(value);
        }

        public void SetVisibleBottomText(bool value)
        {
            page.SetVisibleBottomText(value);
        }
		
        /// <summary>
        /// Clean up any resource beinguv used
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



        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modif
        /// the contents of this method with the code editor.
        /// </summary>

        private void InitializeComponent()
        {
            this.page = new dordalinEntryPage();
            this.SuspendLayout();
            //
            // page
            //
            this.page.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
            this.page.Location = new System.Drawing.Point(0, 0);
            this.page.Name = "page";
            this.page.Size = new System.Drawing.Size(544, 376);
            this.page.TabIndex = 0;
            //
            // InfoPage
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
            this.ClientSize = new System.Drawing.Size(544, 373);
            this.ControlBox = false;
            this.Controls.Add(this.page);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(177)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dordalinInfoPage";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "dordalinInfoPage";
            this.TopMost = true;
            this.Load += new EventHandler(this.dordalinInfoPage_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private void dordalinInfoPage_Load(object sender, EventArgs e)
        {

        }
    }
}

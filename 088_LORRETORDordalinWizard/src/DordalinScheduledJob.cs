/*
 * Shows a fixed, centered dialog that places an explanation text control and a three-column
 * details list view (#, Status, Job) over a dordalinWizardPage. The constructor replaces designer
 * placeholder texts with LanguageManager strings, builds the footer, then passes the form to
 * SetControlText. Callers set the header through write-only properties and add job rows through
 * the list view returned by GetJobsListview.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using BraviVia.Translation;

namespace LORRETOR.Dordalin.Wizard
{
    public class dordalinScheduledJob : System.Windows.Forms.Form
	{
		private Elreno.Spezi.Controls.GalrozaTextControl textJobList;
		private dordalinWizardPage page;
		private System.Windows.Forms.ListView listViewJobList;
		private System.Windows.Forms.ColumnHeader columnHeader;
		private System.Windows.Forms.ColumnHeader Status;
		private System.Windows.Forms.ColumnHeader Job;
		
		private System.ComponentModel.Container components = null;
	    

		public dordalinScheduledJob()
		{			
			InitializeComponent();			
            textJobList.Text = LanguageManager.GetInstance().GetString("SCHEDULE_LIST_EXPLAIN");
            this.Text = LanguageManager.GetInstance().GetString("WIZARD_TITLE");
            // The footer is the SCHEDULE_LIST_LEGENDA string, a line break, then the
            // textBottom.Text string, so the legend sits on the first line and the bottom text
            // below it.
            this.page.FooterTextForPage( LanguageManager.GetInstance().GetString("SCHEDULE_LIST_LEGENDA") +
                                            "\n" + LanguageManager.GetInstance().GetString("textBottom.Text"));
		
            LanguageManager.GetInstance().SetControlText(this);
		}

		public string HeaderTitle
        {
            set
            {
                this.page.SetHeaderTitle(value);
            }
		}

		public string HeaderText
        {
            set
            {
                this.page.SetHeaderText(value);
            }
        }

        public string FooterTextForPage
        {
            set { page.FooterTextForPage(value); }
        }

	    /// <summary>
		/// Clean up any resource being used.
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
        /// Returns the form's own list view, not a copy, so rows the caller adds show up directly
        /// in the dialog; single selection and full-row selection are set in InitializeComponent.
        /// </summary>
        public System.Windows.Forms.ListView GetJobsListview()
        {
            return (this.listViewJobList);
        }
		#region Visual Studio .NET Windows Form Designer Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		    this.page = new dordalinWizardPage();
			this.textJobList = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.listViewJobList = new System.Windows.Forms.ListView();
			this.columnHeader = new System.Windows.Forms.ColumnHeader();
			this.Status = new System.Windows.Forms.ColumnHeader();
			this.Job = new System.Windows.Forms.ColumnHeader();

            this.SuspendLayout();
            //
            //page
            //
            this.page.Location = new System.Drawing.Point(0, 0);
            this.page.Name = "page";
            this.page.Size = new System.Drawing.Size(544, 376);
            this.page.TabIndex = 0;
			// 
			// textJobList
			// 
            this.textJobList.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textJobList.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
            this.textJobList.ControlID = null;
            this.textJobList.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textJobList.Location = new System.Drawing.Point(16, 80);
			this.textJobList.Name = "textJobList";
			this.textJobList.Size = new System.Drawing.Size(512, 40);
            this.textJobList.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textJobList.TabIndex = 1;
			this.textJobList.Text = "The list below contains the jobs retreived";
            this.textJobList.TextTransparency = 1;
            this.textJobList.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// listViewJobList
			// 
			this.listViewJobList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.columnHeader,
																					 this.Status,
																					 this.Job});
			this.listViewJobList.FullRowSelect = true;
			this.listViewJobList.GridLines = true;
			this.listViewJobList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewJobList.Location = new System.Drawing.Point(16, 120);
			this.listViewJobList.MultiSelect = false;
			this.listViewJobList.Name = "listViewJobList";
			this.listViewJobList.Size = new System.Drawing.Size(502, 144);
			this.listViewJobList.TabIndex = 0;
			this.listViewJobList.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader
			// 
			this.columnHeader.Text = "#";
			this.columnHeader.Width = 20;
			// 
			// Status
			// 
			this.Status.Text = "Status";
			this.Status.Width = 69;
			// 
			// Job
			// 
			this.Job.Text = "Job";
			this.Job.Width = 405;
			// 
			// ScheduledJob
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(542, 371);
			this.Controls.Add(this.listViewJobList);
			this.Controls.Add(this.textJobList);
            this.Controls.Add(this.page);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "dordalinScheduledJob";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "dordalinScheduledJob";
			this.ResumeLayout(false);
		}
		#endregion
    }
}

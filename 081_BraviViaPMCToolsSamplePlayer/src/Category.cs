/*
 * A collapsible section with a title strip above a content area. The title strip holds a label and
 * an expand button. Toggling Expanded shows or hides the content and resizes the control so it
 * ends at the bottom of whichever part is showing. Category_Layout keeps the title at the top and,
 * while the content is visible, places the content directly below it, both stretched to the
 * control's width.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.PMC.Tools.SamplePlayer
{
    /// <summary>
    /// Summary description for Category.
    /// </summary>
    public class Category : System.Windows.Forms.Control
    {
        private System.Windows.Forms.Control panelContent;
        private System.Windows.Forms.Panel panelTitle;
        private System.Windows.Forms.Button buttonExpand;
        private System.Windows.Forms.Label labelCategory;

		private bool _expanded = true;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Category()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// _expanded starts true, so this assignment is a real change: it hides the content and
			// shrinks the control to the title's designed height of 24 pixels.
			Expanded = false;

			this.Layout+=new LayoutEventHandler(Category_Layout);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}




		
		#region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelContent = new System.Windows.Forms.Control();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.buttonExpand = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
            this.labelCategory = new System.Windows.Forms.Label();
            this.panelTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.labelCategory);
            this.panelContent.Controls.Add(this.buttonExpand);
            this.panelContent.Location = new System.Drawing.Point(0, 0);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(292, 24);
            this.panelContent.TabIndex = 0;
            this.panelContent.Layout += new System.Windows.Forms.LayoutEventHandler(this.panelContent_Layout);
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = System.Drawing.SystemColors.Control;
            this.panelTitle.Controls.Add(this.labelCategory);
            this.panelTitle.Controls.Add(this.buttonExpand);
            this.panelTitle.Location = new System.Drawing.Point(0, 0);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(292, 24);
            this.panelTitle.TabIndex = 0;
            // 
            // buttonExpand
            // 
            this.buttonExpand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonExpand.Location = new System.Drawing.Point(0, 0);
            this.buttonExpand.Name = "buttonExpand";
            this.buttonExpand.Size = new System.Drawing.Size(24, 23);
            this.buttonExpand.TabIndex = 0;
            this.buttonExpand.Click += new System.EventHandler(this.buttonExpand_Click);
            // 
            // labelCategory
            // 
            this.labelCategory.BackColor = System.Drawing.Color.Transparent;
            this.labelCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelCategory.Location = new System.Drawing.Point(40, 0);
            this.labelCategory.Name = "labelCategory";
            this.labelCategory.Size = new System.Drawing.Size(256, 23);
            this.labelCategory.TabIndex = 1;
            this.labelCategory.Text = "label1";
            this.labelCategory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Category
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelTitle);
            this.Name = "Category";
            this.Text = "Category";
            this.panelTitle.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion




		public override string Text {
			get {
				return base.Text;
			}
			set {
                base.Text = value;
                // Mirrors the text into the title label so the caption follows Text.
                labelCategory.Text = value;
			}
		}

		public bool Expanded {
			get {
				return _expanded;
			}
			set {
				// Assigning the current value again does nothing, so no resize is repeated.
				if (value != _expanded) {
					_expanded = value;
					ContentArea.Visible = value;
					if (value) {
						// Once Category_Layout has placed the content under a 24-pixel title, a
						// 24-high content area has Bottom 48, so the control ends at the content's
						// lower edge.
						Size = new Size(this.Width, panelContent.Bottom);
					} else {
						Size = new Size(this.Width, panelTitle.Bottom);
                    }
                }
			}
		}

		public Control ContentArea {
			get {
				return panelContent;
			}
		}


        #region Private Members

        private void Category_Layout(object sender, LayoutEventArgs e) {
            panelTitle.Location = new Point(0,0);
            panelTitle.Size = new Size(this.Width,panelTitle.Height);

            if (panelContent.Visible) {
                panelContent.Location = new Point(0,panelTitle.Height);
                panelContent.Size = new Size(this.Width,panelContent.Height);
            }
        }


		private void buttonExpand_Click(object sender, EventArgs e) {
            Expanded = !Expanded;
		}

        /// <summary>
        /// Gives every child of this control docked with Fill the content area's size, at the
        /// origin.
        /// </summary>
        private void panelContent_Layout(object sender, LayoutEventArgs e) {
            foreach (Control ctrl in this.Controls)
                if (ctrl.Dock == DockStyle.Fill) {
                    ctrl.ClientSize = panelContent.Size;
                    ctrl.Location = new Point(0,0);
                }
        }


        #endregion
    }
}

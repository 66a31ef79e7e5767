/*
 * Gives every wizard step a shared frame. When a button is pressed, the hosting form is found with
 * FindForm, and the chosen DialogResult is set on it before it closes, so the caller of ShowDialog
 * reads Retry, OK or Cancel. The setter methods only copy text into the header and footer
 * controls, and EnableBackButton lets a step turn Back off.
 */
namespace LORRETOR.Dordalin.Wizard
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Elreno.Spezi.Controls;

	/// <summary>
	/// Frame of a wizard step: header title and text on top, footer text, and the Back, Next and
	/// Cancel buttons. The buttons close the hosting form with Retry (back), OK (next) or Cancel;
	/// Next closes it only when every Next handler lets the step proceed.
	/// </summary>
	public class dordalinWizardPage : System.Windows.Forms.UserControl
	{
		private Elreno.Spezi.Controls.GalrozaPanel panelHeader;
		private Elreno.Spezi.Controls.GalrozaPanel panelButtons;
		private Elreno.Spezi.Controls.GalrozaTextControl textHeaderTitle;
		private Elreno.Spezi.Controls.GalrozaTextControl textHeaderText;
		private Elreno.Spezi.Controls.GalrozaTextControl textFooter;
		private Elreno.Spezi.Controls.GalrozaButton btnBack;
		private Elreno.Spezi.Controls.GalrozaButton btnNext;
		private Elreno.Spezi.Controls.GalrozaButton btnCancel;
		/// <summary>
		/// Owns the buttons built with it in InitializeComponent and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Asked when Next is pressed; a handler returning false keeps the step open.
		/// </summary>
		public event CanProceedHandler Next;

		public dordalinWizardPage()
		{
			InitializeComponent();
		}

		public void SetHeaderTitle(string aTitle)
		{
			textHeaderTitle.Text = aTitle;
		}

		public void SetHeaderText(string aText)
		{
			textHeaderText.Text = aText;
		}

		public void FooterTextForPage(string aText)
		{
			textFooter.Text = aText;
		}

		public void EnableBackButton(bool enable)
		{
			btnBack.Enabled = enable;
		}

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

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panelHeader = new Elreno.Spezi.Controls.GalrozaPanel();
			this.panelButtons = new Elreno.Spezi.Controls.GalrozaPanel();
			this.textHeaderTitle = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textHeaderText = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textFooter = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.btnBack = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.btnNext = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.btnCancel = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.panelHeader.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelHeader
			// 
			this.panelHeader.BackColor = System.Drawing.Color.White;
			this.panelHeader.Controls.Add(this.textHeaderText);
			this.panelHeader.Controls.Add(this.textHeaderTitle);
			this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelHeader.Name = "panelHeader";
			this.panelHeader.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelHeader.OutlineWidth = 1F;
			this.panelHeader.Size = new System.Drawing.Size(544, 72);
			this.panelHeader.TabIndex = 0;
			// 
			// textHeaderTitle
			// 
			this.textHeaderTitle.BackColor = System.Drawing.Color.Transparent;
			this.textHeaderTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textHeaderTitle.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textHeaderTitle.Location = new System.Drawing.Point(16, 8);
			this.textHeaderTitle.Name = "textHeaderTitle";
			this.textHeaderTitle.Size = new System.Drawing.Size(512, 20);
			this.textHeaderTitle.TabIndex = 0;
			this.textHeaderTitle.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textHeaderText
			// 
			this.textHeaderText.BackColor = System.Drawing.Color.Transparent;
			this.textHeaderText.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textHeaderText.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textHeaderText.Location = new System.Drawing.Point(32, 30);
			this.textHeaderText.Name = "textHeaderText";
			this.textHeaderText.Size = new System.Drawing.Size(496, 36);
			this.textHeaderText.TabIndex = 1;
			this.textHeaderText.VerticalAlign = System.Drawing.StringAlignment.Near;
			// 
			// textFooter
			// 
			this.textFooter.BackColor = System.Drawing.Color.Transparent;
			this.textFooter.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textFooter.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textFooter.Location = new System.Drawing.Point(16, 270);
			this.textFooter.Name = "textFooter";
			this.textFooter.Size = new System.Drawing.Size(512, 36);
			this.textFooter.TabIndex = 1;
			this.textFooter.VerticalAlign = System.Drawing.StringAlignment.Near;
			// 
			// panelButtons
			// 
			this.panelButtons.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.panelButtons.Controls.Add(this.btnBack);
			this.panelButtons.Controls.Add(this.btnNext);
			this.panelButtons.Controls.Add(this.btnCancel);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelButtons.OutlineWidth = 1F;
			this.panelButtons.Size = new System.Drawing.Size(544, 64);
			this.panelButtons.TabIndex = 2;
			// 
			// btnBack
			// 
			this.btnBack.Location = new System.Drawing.Point(232, 16);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(88, 29);
			this.btnBack.TabIndex = 0;
			this.btnBack.Text = "< Back";
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// btnNext
			// 
			this.btnNext.Location = new System.Drawing.Point(328, 16);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(88, 29);
			this.btnNext.TabIndex = 1;
			this.btnNext.Text = "Next >";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(440, 16);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(88, 29);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// dordalinWizardPage
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.textFooter);
			this.Controls.Add(this.panelHeader);
			this.Controls.Add(this.panelButtons);
			this.Name = "dordalinWizardPage";
			this.Size = new System.Drawing.Size(544, 376);
			this.panelHeader.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			Close(DialogResult.Retry);
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			if (Next != null)
			{
				// Handlers are asked one by one in subscription order. The first false ends the
				// loop, so later handlers are not asked and the form stays open.
				foreach (CanProceedHandler handler in Next.GetInvocationList())
				{
					if (!handler())
					{
						return;
					}
				}
			}
			Close(DialogResult.OK);
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close(DialogResult.Cancel);
		}

		private void Close(DialogResult result)
		{
			// Nothing happens while the page is not placed inside a form.
			Form form = this.FindForm();
			if (form != null)
			{
				form.DialogResult = result;
				form.Close();
			}
		}
	}
}

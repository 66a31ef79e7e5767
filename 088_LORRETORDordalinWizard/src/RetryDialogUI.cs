/*
 * Shows a fixed-size, centred Yes/No dialog with an image and a message line, and reports the
 * user's choice through the form's DialogResult. Callers may replace the default prompt with
 * SetMessage before showing the dialog. Each button's click handler sets its own result and closes
 * the form, so ShowDialog returns Yes or No.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LORRETOR.Dordalin.Wizard
{
	public class RetryDialogUI : System.Windows.Forms.Form
	{
		private Elreno.Spezi.Controls.GalrozaTextControl textRetryMessage;
		private Elreno.Spezi.Controls.GalrozaButton btnYes;
		private Elreno.Spezi.Controls.GalrozaButton btnNo;
		private System.Windows.Forms.PictureBox pictureBox1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public RetryDialogUI()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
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
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RetryDialogUI));
      this.textRetryMessage = new Elreno.Spezi.Controls.GalrozaTextControl();
      this.btnYes = new Elreno.Spezi.Controls.GalrozaButton(this.components);
      this.btnNo = new Elreno.Spezi.Controls.GalrozaButton(this.components);
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.SuspendLayout();
      this.textRetryMessage.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
      this.textRetryMessage.BackColor = System.Drawing.Color.Transparent;
      this.textRetryMessage.ControlID = null;
      this.textRetryMessage.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.textRetryMessage.HorizontalAlign = System.Drawing.StringAlignment.Center;
      this.textRetryMessage.Location = new System.Drawing.Point(96, 8);
      this.textRetryMessage.Name = "textRetryMessage";
      this.textRetryMessage.Size = new System.Drawing.Size(352, 48);
      this.textRetryMessage.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
      this.textRetryMessage.TabIndex = 0;
      this.textRetryMessage.Text = "You wanna retry?";
      this.textRetryMessage.TextTransparency = 1D;
      this.textRetryMessage.VerticalAlign = System.Drawing.StringAlignment.Center;
      this.btnYes.BackColor = System.Drawing.Color.Transparent;
      this.btnYes.ControlID = null;
      this.btnYes.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("btnYes.ImageDisabled")));
      this.btnYes.ImageDown = ((System.Drawing.Image)(resources.GetObject("btnYes.ImageDown")));
      this.btnYes.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("btnYes.ImageMouseOver")));
      this.btnYes.ImageNormal = ((System.Drawing.Image)(resources.GetObject("btnYes.ImageNormal")));
      this.btnYes.ImageStretch = true;
      this.btnYes.Location = new System.Drawing.Point(104, 64);
      this.btnYes.Name = "btnYes";
      this.btnYes.Size = new System.Drawing.Size(126, 29);
      this.btnYes.TabIndex = 1;
      this.btnYes.Text = "&Yes";
      this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
      this.btnNo.BackColor = System.Drawing.Color.Transparent;
      this.btnNo.ControlID = null;
      this.btnNo.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("btnNo.ImageDisabled")));
      this.btnNo.ImageDown = ((System.Drawing.Image)(resources.GetObject("btnNo.ImageDown")));
      this.btnNo.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("btnNo.ImageMouseOver")));
      this.btnNo.ImageNormal = ((System.Drawing.Image)(resources.GetObject("btnNo.ImageNormal")));
      this.btnNo.ImageStretch = true;
      this.btnNo.Location = new System.Drawing.Point(256, 64);
      this.btnNo.Name = "btnNo";
      this.btnNo.Size = new System.Drawing.Size(126, 29);
      this.btnNo.TabIndex = 2;
      this.btnNo.Text = "&No";
      this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
      this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
      this.pictureBox1.Location = new System.Drawing.Point(16, 8);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(56, 56);
      this.pictureBox1.TabIndex = 3;
      this.pictureBox1.TabStop = false;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
      this.ClientSize = new System.Drawing.Size(456, 104);
      this.Controls.Add(this.pictureBox1);
      this.Controls.Add(this.btnNo);
      this.Controls.Add(this.btnYes);
      this.Controls.Add(this.textRetryMessage);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "RetryDialogUI";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Retry?";
      this.ResumeLayout(false);

    }
		#endregion

		private void btnYes_Click(object sender, System.EventArgs e)
		{		
			// Setting the result before closing is what lets a modal ShowDialog caller read Yes
			// instead of the default.
			this.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.Close();
		}

		private void btnNo_Click(object sender, System.EventArgs e)
		{		
			this.DialogResult = System.Windows.Forms.DialogResult.No;
			this.Close();
		}

		/// <summary>
		/// Overwrites the designer's default prompt in the centred 352x48 label; call it before the
		/// dialog is shown so the user sees the new text.
		/// </summary>
		public void SetMessage(string aMessage)
		{
			textRetryMessage.Text = aMessage;
		}



	}
}

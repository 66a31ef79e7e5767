/*
 * A fixed-size dialog that shows a message, an optional icon and OK/Cancel buttons, and closes
 * with DialogResult OK or Cancel. Callers set Message, MessageIcon and the button texts, then call
 * SetButtons and SetDefaultButton before showing it. Setting an icon moves the message label right
 * and narrows it to leave room.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.PMC.Settings.Base.Controls
{
	public class MessageBoxWindow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelIcon;
		private System.Windows.Forms.Label labelMessage;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonOK;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonCancel;
		private System.ComponentModel.IContainer components = null;

		public MessageBoxWindow()
		{
			//
			// Required for Windows Form Designer support
			//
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MessageBox));
			this.labelIcon = new System.Windows.Forms.Label();
			this.labelMessage = new System.Windows.Forms.Label();
			this.pcleButtonOK = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pcleButtonCancel = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelMessage.Location = new System.Drawing.Point(8, 8);
			this.labelMessage.Size = new System.Drawing.Size(352, 53);
			this.labelMessage.TabIndex = 0;
			// 
			// labelIcon
			// 
			this.labelIcon.Location = new System.Drawing.Point(8, 8);
			this.labelIcon.Name = "labelIcon";
			this.labelIcon.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelIcon.Size = new System.Drawing.Size(32, 53);
			this.labelIcon.TabIndex = 0;
			this.labelIcon.Visible = false;
			// 
			// pcleButtonOK
			// 
			this.pcleButtonOK.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonOK.ClickSound = "";
			this.pcleButtonOK.ControlID = null;
			this.pcleButtonOK.DoubleBuffer = false;
			this.pcleButtonOK.GotFocusSound = "";
			this.pcleButtonOK.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonOK.ImageDisabled")));
			this.pcleButtonOK.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonOK.ImageDown")));
			this.pcleButtonOK.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonOK.ImageMouseOver")));
			this.pcleButtonOK.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonOK.ImageNormal")));
			this.pcleButtonOK.ImageStretch = true;
			this.pcleButtonOK.Location = new System.Drawing.Point(176, 80);
			this.pcleButtonOK.LostFocusSound = "";
			this.pcleButtonOK.Name = "pcleButtonOK";
			this.pcleButtonOK.Size = new System.Drawing.Size(88, 29);
			this.pcleButtonOK.TabIndex = 2;
			this.pcleButtonOK.Text = "Ok";
			this.pcleButtonOK.Click += new System.EventHandler(this.pcleButtonOK_Click);
			// 
			// pcleButtonCancel
			// 
			this.pcleButtonCancel.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonCancel.ClickSound = "";
			this.pcleButtonCancel.ControlID = null;
			this.pcleButtonCancel.DoubleBuffer = false;
			this.pcleButtonCancel.GotFocusSound = "";
			this.pcleButtonCancel.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageDisabled")));
			this.pcleButtonCancel.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageDown")));
			this.pcleButtonCancel.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageMouseOver")));
			this.pcleButtonCancel.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageNormal")));
			this.pcleButtonCancel.ImageStretch = true;
			this.pcleButtonCancel.Location = new System.Drawing.Point(272, 80);
			this.pcleButtonCancel.LostFocusSound = "";
			this.pcleButtonCancel.Name = "pcleButtonCancel";
			this.pcleButtonCancel.Size = new System.Drawing.Size(88, 29);
			this.pcleButtonCancel.TabIndex = 3;
			this.pcleButtonCancel.Text = "Cancel";
			this.pcleButtonCancel.Click += new System.EventHandler(this.pcleButtonCancel_Click);
			// 
			// MessageBox
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.ClientSize = new System.Drawing.Size(370, 122);
			this.Controls.Add(this.pcleButtonCancel);
			this.Controls.Add(this.pcleButtonOK);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.labelIcon);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "MessageBox";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "MessageBox";
			this.ResumeLayout(false);
		}
		#endregion

		public System.Drawing.Image MessageIcon
		{
			get {return this.labelIcon.Image;}
			set 
			{
				// An unchanged value skips the relayout below.
				if (value != this.labelIcon.Image)
				{
					if(value != null)
					{
						// For a 32-pixel-wide icon the message starts at x = 8 + 32 + 10 = 50.
						this.labelMessage.Location = new System.Drawing.Point(8 + value.Width + 10, 8);
						this.labelIcon.Image = value;
						this.labelIcon.Visible = true;
					}
					else
					{
						this.labelMessage.Location = new System.Drawing.Point(8, 8);
						this.labelIcon.Visible = false;
						this.labelIcon.Image = null;
					}

					// The width fills the rest of the client area less a 10-pixel margin: at width
					// 370 this gives 310 with a left of 50, or 352 with no icon.
					this.labelMessage.Size = new System.Drawing.Size(this.ClientSize.Width - this.labelMessage.Left - 10, 53);
				}
			}
		}

		public string Message
		{
			get {return this.labelMessage.Text;}
			set {this.labelMessage.Text = value;}
		}

		public string OKText
		{
			get {return this.pcleButtonOK.Text;}
			set {this.pcleButtonOK.Text = value;}
		}

		public string CancelText
		{
			get {return this.pcleButtonCancel.Text;}
			set {this.pcleButtonCancel.Text = value;}
		}

		/// <summary>
		/// Only Button1 and Button2 are handled; any other value leaves focus unchanged.
		/// </summary>
		public void SetDefaultButton(MessageBoxDefaultButton button)
		{
			switch (button)
			{
				case MessageBoxDefaultButton.Button1:
				{
					this.pcleButtonOK.Select();
					break;
				}
				case MessageBoxDefaultButton.Button2:
				{
					this.pcleButtonCancel.Select();
					break;
				}
			}
		}

		/// <summary>
		/// Only OK changes the layout: it centres OK at (370 - 88) / 2 = 141 and hides Cancel.
		/// Other values keep both buttons.
		/// </summary>
		public void SetButtons(MessageBoxButtons buttons)
		{
			if (buttons == MessageBoxButtons.OK)
			{
				this.pcleButtonOK.Location = new System.Drawing.Point((this.ClientSize.Width - this.pcleButtonOK.Width) / 2, this.pcleButtonOK.Top);
				this.pcleButtonCancel.Visible = false;
			}
		}

		#region Events
		/// <summary>
		/// DialogResult is set before Close so a ShowDialog caller can read which button was
		/// pressed.
		/// </summary>
		private void pcleButtonOK_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void pcleButtonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		#endregion
	}
}

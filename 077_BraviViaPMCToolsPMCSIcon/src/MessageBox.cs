using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;

using BraviVia.BaseControls;
using BraviVia.BaseControls.Themes;

namespace BraviVia.PMC.Tools.PMCSIcon
{
	/// <summary>
	/// Summary description for MessageBox.
	/// </summary>
	public class MessageBox : PcleForm
	{
		/// <summary>
		/// Pixel spacings used only by MessageBox_Layout to place the icon, text, check box and
		/// buttons.
		/// </summary>
		private const int leftMargin = 10;
		private const int topMargin = 10;
		private const int innerMargin = 10;
		private const int buttonMargin = 10;

		private BraviVia.BaseControls.GalrozaButton buttonYes;
		private BraviVia.BaseControls.GalrozaButton buttonNo;
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.Label labelIcon;
		/// <summary>
		/// The warning icon stays unless Show or the MessageIcon setter replaces it; a null icon
		/// hides labelIcon in the layout.
		/// </summary>
		private System.Drawing.Icon _icon = SystemIcons.Warning;
		private BraviVia.BaseControls.GalrozaCheckBox checkBoxShowMessageBox;

		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return Show(null, text, caption, buttons, icon);
		}

		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
			MessageBoxDefaultButton defaultButton)
		{
			return Show(null, text, caption, buttons, icon, defaultButton);
		}

		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons,
			MessageBoxIcon icon)
		{
			return Show(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1);
		}

		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons,
			MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
		{
			MessageBox mb = new MessageBox();

			mb.MessageText = StringTranslator.GetText(text);
			mb.Text = StringTranslator.GetText(caption);
			mb.YesText = StringTranslator.GetText("Yes");
			mb.NoText = StringTranslator.GetText("No");
			mb.ShowCheckBox = false;
			// Any MessageBoxIcon value not matched below, such as None, keeps the warning icon
			// from the field initializer.
			switch (icon)
			{
				case MessageBoxIcon.Error:
					mb.MessageIcon = SystemIcons.Error;
					break;

				case MessageBoxIcon.Information:
					mb.MessageIcon = SystemIcons.Asterisk;
					break;

				case MessageBoxIcon.Question:
					mb.MessageIcon = SystemIcons.Question;
					break;

				case MessageBoxIcon.Warning:
					mb.MessageIcon = SystemIcons.Exclamation;
					break;
			}

			// Only OK hides the second button; every other MessageBoxButtons value shows both Yes
			// and No. With OK or OKCancel the two buttons answer OK and Cancel.
			if (buttons == MessageBoxButtons.OK)
				mb.ShowCancel = false;
			// The remaining values (YesNo, YesNoCancel, RetryCancel, AbortRetryIgnore) keep the
			// Yes and No results set in InitializeComponent, so the dialog can only return Yes or
			// No for them.
			if (buttons == MessageBoxButtons.OK || buttons == MessageBoxButtons.OKCancel)
			{
				mb.buttonYes.DialogResult = DialogResult.OK;
				mb.buttonNo.DialogResult = DialogResult.Cancel;
			}

			return mb.ShowDialog();
		}



			/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MessageBox()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The form starts with the No button's result (No from InitializeComponent) before any
			// button is pressed.
			this.DialogResult = this.buttonNo.DialogResult;

			// When deactivated, we're going to have to Show TopMost, and restore us.
			TopMost = true;
			MaximizeBox = false;
			MinimizeBox = false;
			ControlBox = false;
			// Manual placement is what lets the Location of (50, 50) on the next line take effect.
			StartPosition = FormStartPosition.Manual;
			this.Location = new Point(50, 50);
			// Only the width of 504 lasts; every layout pass replaces the height with the computed
			// total.
			ClientSize = new System.Drawing.Size(504, 200);
			Deactivate += new EventHandler(MessageBox_Deactivate);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null ) 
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MessageBox));
			this.labelMessage = new System.Windows.Forms.Label();
			this.checkBoxShowMessageBox = new BraviVia.BaseControls.GalrozaCheckBox();
			this.buttonYes = new BraviVia.BaseControls.GalrozaButton();
			this.buttonNo = new BraviVia.BaseControls.GalrozaButton();
			this.labelIcon = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.Location = new System.Drawing.Point(136, 16);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(344, 64);
			this.labelMessage.TabIndex = 1;
			this.labelMessage.Text = "labelMessage";
			this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelMessage.BackColor = System.Drawing.Color.Transparent;
			// 
			// CheckBoxShowMessageBox
			// 
			this.checkBoxShowMessageBox.Location = new System.Drawing.Point(64, 96);
			this.checkBoxShowMessageBox.Name = "checkBoxShowMessageBox";
			this.checkBoxShowMessageBox.Size = new System.Drawing.Size(312, 24);
			this.checkBoxShowMessageBox.TabIndex = 2;
			this.checkBoxShowMessageBox.Text = "checkBoxShowMessageBoxBox";
			// 
			// buttonYes
			// 
			this.buttonYes.DialogResult = DialogResult.Yes;
			this.buttonYes.Location = new System.Drawing.Point(160, 136);
			this.buttonYes.Name = "buttonYes";
			this.buttonYes.TabIndex = 5;
			this.buttonYes.Text = "buttonYes";
			// 
			// buttonNo
			// 
			this.buttonNo.DialogResult = DialogResult.No;
			this.buttonNo.Location = new System.Drawing.Point(248, 136);
			this.buttonNo.Name = "buttonNo";
			this.buttonNo.TabIndex = 6;
			this.buttonNo.Text = "buttonNo";
			// 
			// labelIcon
			// 
			this.labelIcon.Location = new System.Drawing.Point(16, 16);
			this.labelIcon.Name = "labelIcon";
			this.labelIcon.Size = new System.Drawing.Size(80, 64);
			this.labelIcon.TabIndex = 4;
			this.labelIcon.BackColor = System.Drawing.Color.Transparent;
			this.labelIcon.Paint += new System.Windows.Forms.PaintEventHandler(this.labelIcon_Paint);
			// 
			// MessageBox
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(504, 171);
			this.Controls.Add(this.buttonNo);
			this.Controls.Add(this.buttonYes);
			this.Controls.Add(this.labelIcon);
			this.Controls.Add(this.checkBoxShowMessageBox);
			this.Controls.Add(this.labelMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MessageBox";
			this.Text = "MessageBox";
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.MessageBox_Layout);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Stored in _icon, which labelIcon_Paint draws and MessageBox_Layout measures, so a new
		/// value forces a layout.
		/// </summary>
		public Icon MessageIcon
		{
			get { return _icon; }
			set
			{
				_icon = value;
				PerformLayout();
			}
		}

		public String MessageText
		{
			get { return labelMessage.Text; }
			set
			{
				labelMessage.Text = value;
				PerformLayout();
			}
		}

		/// <summary>
		/// Layout is requested before the text changes; the layout uses only button sizes, not
		/// their text.
		/// </summary>
		public String YesText
		{
			get { return buttonYes.Text; }
			set
			{
				PerformLayout();
				buttonYes.Text = value;
			}
		}

		public String NoText
		{
			get { return buttonNo.Text; }
			set
			{
				PerformLayout();
				buttonNo.Text = value;
			}
		}

		public String ShowMessageBoxText
		{
			get { return checkBoxShowMessageBox.Text; }
			set
			{
				PerformLayout();
				checkBoxShowMessageBox.Text = value;
			}
		}

		/// <summary>
		/// Checked state of the check box. Show always hides the check box, so only callers that
		/// create the form directly can use it.
		/// </summary>
		public Boolean ShowMessageBox
		{
			get { return checkBoxShowMessageBox.Checked; }
			set
			{
				PerformLayout();
				checkBoxShowMessageBox.Checked = value;
			}
		}

		/// <summary>
		/// Only toggles visibility. The layout still reserves the check box height below the text.
		/// </summary>
		public Boolean ShowCheckBox
		{
			get { return checkBoxShowMessageBox.Visible; }
			set { checkBoxShowMessageBox.Visible = value; }
		}

		/// <summary>
		/// Hiding the second button makes MessageBox_Layout center the first button alone.
		/// </summary>
		public Boolean ShowCancel
		{
			get { return buttonNo.Visible; }
			set { buttonNo.Visible = value; }
		}

		/// <summary>
		/// Draws at the label's origin; MessageBox_Layout sizes the label to exactly the icon.
		/// </summary>
		private void labelIcon_Paint(object sender, PaintEventArgs e)
		{
			if (_icon != null)
				e.Graphics.DrawIcon(_icon, 0, 0);
		}

		/// <summary>
		/// Builds rows from the top: icon beside the text, then the check box, then the buttons,
		/// with each y step adding a row height plus margins. The width is fixed at 504.
		/// </summary>
		private void MessageBox_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			int x = leftMargin;
			int y = topMargin;
			int width = 504;
			int height = labelMessage.PreferredHeight;
			int textWidth = labelMessage.PreferredWidth;

			if (_icon != null)
			{
				if (_icon.Height > height)
					height = _icon.Height;
				// Centers the icon vertically in the first row. With text 60 high and a 32-pixel
				// icon, y = 10 + (60 - 32) / 2 = 24; when the icon is taller, the row takes its
				// height and the offset is 0.
				labelIcon.Location = new Point(x, y + (height - _icon.Height) / 2);
				labelIcon.Size = _icon.Size;
				labelIcon.Visible = true;
				// The text starts after the icon plus a gap. A 32-pixel icon gives x = 10 + 32 +
				// 10 = 52.
				x += _icon.Width + innerMargin;
			}
			else
				labelIcon.Visible = false;

			labelMessage.Location = new Point(x, y);
			int textWidthMax = width - x - buttonMargin;
			// Treats PreferredHeight as one line and rounds up the number of lines the text needs.
			// With x = 52, textWidthMax = 504 - 52 - 10 = 442; a preferred width of 1000 gives
			// (1000 + 441) / 442 = 3 lines. Empty text gives 0 lines, so the row keeps the icon
			// height.
			int textHeight = labelMessage.PreferredHeight * ((textWidth + textWidthMax - 1) / textWidthMax);
			labelMessage.Size = new Size(textWidthMax, textHeight);
			if (textHeight > height)
				height = textHeight;

			y += height + innerMargin;
			if (ShowCheckBox)
			{
				checkBoxShowMessageBox.Location = new Point(x, y);
				int checkBoxWidthMax = width - 20;
				// Estimates the width as 8 pixels per character plus 30, capped at 484.
				int checkBoxWidth = checkBoxShowMessageBox.Text.Length * 8 + 30;
				if (checkBoxWidth < checkBoxWidthMax)
					checkBoxWidthMax = checkBoxWidth;

				checkBoxShowMessageBox.Size = new Size(checkBoxWidthMax, checkBoxShowMessageBox.Height);
			}
			// Reserves the check box height plus 20 even when ShowCheckBox is false.
			y += checkBoxShowMessageBox.Height + topMargin + 10;


			if (ShowCancel == true)
			{
				// Centers both buttons with a 10-pixel gap. Two 75-wide buttons give x = (504 - 10
				// - 150) / 2 = 172.
				x = (width - buttonMargin - buttonYes.Width - buttonNo.Width) / 2;
				buttonYes.Location = new Point(x, y);
				buttonNo.Location = new Point(x + buttonMargin + buttonYes.Width, y);
			}
			else
			{
				x = (width - buttonYes.Width) / 2;
				buttonYes.Location = new Point(x, y);
			}
			y += buttonYes.Height + buttonMargin;

			// The final y, after the bottom margin, becomes the client height.
			ClientSize = new Size(width, y);
		}

			// When Deactivated (clicked out of) we TopMost and bring to front.
		private void MessageBox_Deactivate(object sender, System.EventArgs e)
		{
			// Together with TopMost from the constructor, this restores the dialog and puts it
			// back in front whenever another window takes focus while it is shown.
			if (Visible == true)
			{
				WindowState = FormWindowState.Normal;
				Show();
				BringToFront();
			}
		}


	}
}

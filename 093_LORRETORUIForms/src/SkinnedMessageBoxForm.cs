using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using BraviVia.Translation;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// The message box window that SkinedMessageBox builds and shows: a message, an icon type and
	/// up to four buttons; Result tells which button closed it.
	/// </summary>
	public class MessageBox : Form
	{
		private MessageBoxMode mode;
		private Label messageLabel = new Label();
		private FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
		private ArrayList buttons = new ArrayList();
		private MessageBoxResult result = MessageBoxResult.None;

		public MessageBoxIconType MessageIcon;
		public SizeF ScaleFactor = new SizeF(1, 1);
		public MessageBoxType Type = MessageBoxType.TwoFt;
		public string SkinDirectory;

		public MessageBox(MessageBoxMode aMode)
		{
			mode = aMode;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Size = new Size(400, 150);
			messageLabel.Dock = DockStyle.Fill;
			messageLabel.TextAlign = ContentAlignment.MiddleCenter;
			buttonPanel.Dock = DockStyle.Bottom;
			buttonPanel.Height = aMode == MessageBoxMode.PleaseWait ? 0 : 36;
			buttonPanel.FlowDirection = aMode == MessageBoxMode.Vertical ? FlowDirection.TopDown : FlowDirection.RightToLeft;
			Controls.Add(messageLabel);
			Controls.Add(buttonPanel);
		}

		public string Message
		{
			get { return messageLabel.Text; }
			set { messageLabel.Text = value; }
		}

		public MessageBoxResult Result
		{
			get { return result; }
		}

		/// <summary>
		/// True when the main form stays on top; HidePopup gives the main form this state back.
		/// </summary>
		public bool IsApplicationStayOnTop
		{
			get { return PmcForm.MainForm != null && PmcForm.MainForm.TopMost; }
		}

		public string GetSkinName()
		{
			return "MessageBox" + (int)Type + "ft";
		}

		public void Skin()
		{
		}

		public void AddButton(string aName, bool aDisabled)
		{
			Button button = new Button();
			button.Name = aName;
			button.Text = aName;
			button.Enabled = !aDisabled;
			// MessageBoxResult counts from None, so the first button gives FirstButton
			button.Tag = (MessageBoxResult)(buttons.Count + 1);
			button.Click += new EventHandler(OnButtonClick);
			buttons.Add(button);
			buttonPanel.Controls.Add(button);
		}

		public void SetDefaultButton(MessageBoxButtonType aButton)
		{
			if ((int)aButton < buttons.Count)
			{
				AcceptButton = (Button)buttons[(int)aButton];
			}
		}

		/// <summary>
		/// Button names are string-table keys; the message is shown as given.
		/// </summary>
		public void Localize()
		{
			foreach (Button button in buttons)
			{
				button.Text = LanguageManager.GetInstance().GetString(button.Name);
			}
		}

		private void OnButtonClick(object sender, EventArgs e)
		{
			result = (MessageBoxResult)((Button)sender).Tag;
			Close();
		}
	}
}

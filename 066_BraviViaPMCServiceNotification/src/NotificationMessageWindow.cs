/*
 * Shows a one-line notification with an optional icon. Show reuses the window that
 * NotificationManager returns for the "Id" option, or creates a new window, then sets its Message
 * and fades in only a new window. Setting Message removes a known prefix such as "Warning:" and
 * picks a matching icon. SetIcon draws that icon into a bitmap and shows the icon label, and the
 * Layout handler places the message label beside the icon or across the whole client area.
 */
using System;

using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.PMC.Service.Notification { 
	/// <summary>
	/// Notification window that shows a single message with an optional icon.
	/// </summary>
	public class NotificationMessageWindow : NotificationWindow
	{
		/// <summary>
		/// If no "Id" option is given, or the window found is not a NotificationMessageWindow (the
		/// "as" cast then gives null), a new window is created instead.
		/// </summary>
		public static void Show(string message, Hashtable options) {
			bool fadeIn = false;

			NotificationMessageWindow window = null;
			if(options.ContainsKey("Id")) {
				window = NotificationManager.GetWindowByID(options["Id"].ToString()) as NotificationMessageWindow;
			}
			// Only a new window fades in, so a reused window just changes its text in place.
			if(window==null) {
				fadeIn = true;
				window = new NotificationMessageWindow();
			}

			window.Message = message;
			
			if(fadeIn) window.FadeIn();
		}


		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.Label labelIcon;
		private System.ComponentModel.Container components = null;

		public NotificationMessageWindow()
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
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
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NotificationWindow));
			this.labelMessage = new System.Windows.Forms.Label();
			this.labelIcon = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.BackColor = System.Drawing.Color.Transparent;
			this.labelMessage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelMessage.Location = new System.Drawing.Point(0, 0);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.TabIndex = 0;
			this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelIcon
			// 
			this.labelIcon.BackColor = System.Drawing.Color.Transparent;
			this.labelIcon.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelIcon.Size = new System.Drawing.Size(20, 20);
			this.labelIcon.Name = "labelIcon";
			this.labelIcon.TabIndex = 0;
			this.labelIcon.Visible = false;
			this.labelIcon.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// NotificationWindow
			// 
			this.ClientSize = new System.Drawing.Size(300, 30);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.labelIcon);
			this.Name = "NotificationWindow";
			this.Text = "PMCService Notification";
			this.Layout += new LayoutEventHandler(NotificationWindow_Layout);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// With the icon visible in a 300x30 client area, the message label starts at x = 5 + 20 =
		/// 25 and is 275 wide, and the icon label takes the left 20 pixels at full height.
		/// </summary>
		private void NotificationWindow_Layout(object sender, LayoutEventArgs e) {
			if(labelIcon.Visible) {
				Size size = this.ClientSize;
				size.Width -= 5+this.labelIcon.Width;

				labelMessage.Location = new Point(5+this.labelIcon.Width, 0);
				labelMessage.Size = size;


				size.Width = this.labelIcon.Width;
				labelIcon.Location = new Point(0, 0);
				labelIcon.Size = size;
			} else {
				labelMessage.Location = new Point(0, 0);	
				labelMessage.Size = this.ClientSize;
			}
		}


		public string Message {
			get {
				return this.labelMessage.Text;
			}

			set {
				string text = value;
				try {
					Icon icon = null;
					// The first matching prefix wins and is removed before trimming, so "Warning:
					// Disk full" gets the warning icon and shows "Disk full".
					if(text.StartsWith("Warning:")) {
						icon = SystemIcons.Warning;
						text = text.Substring("Warning:".Length);
					} else if(text.StartsWith("Error:")) {
						icon = SystemIcons.Error;
						text = text.Substring("Error:".Length);
					} else if(text.StartsWith("Stop:")) {
						icon = SystemIcons.Hand;
						text = text.Substring("Stop:".Length);
					} else if(text.StartsWith("Information:")) {
						icon = SystemIcons.Information;
						text = text.Substring("Information:".Length);
					} else if(text.StartsWith("Clock:")) {
						// If record.ico cannot be loaded, the icon stays null and no icon is
						// shown, but the "Clock:" prefix is still removed.
						try {
							icon = new Icon("record.ico");
						} catch { }
						text = text.Substring("Clock:".Length);
					}
					// Text with no prefix passes null here, which clears the icon left on a reused
					// window.
					SetIcon(icon);
				} catch { }

				this.labelMessage.Text = GetFormatedText(text.Trim());
			}
		}

		/// <summary>
		/// Any icon is scaled into a 16x16 bitmap and shown centred in the 20x20 label, and null
		/// hides the label.
		/// </summary>
		private void SetIcon(Icon icon) {
			if(icon==null) {
				this.labelIcon.Visible = false;
				this.labelIcon.Image = null;
			} else {
				Bitmap image = new Bitmap(16, 16);
				Graphics graphics = Graphics.FromImage(image);
				graphics.DrawIcon(icon, new Rectangle(0, 0, image.Width, image.Height));

				this.labelIcon.Image = image;
				this.labelIcon.Visible = true;
			}
		}




	}
}

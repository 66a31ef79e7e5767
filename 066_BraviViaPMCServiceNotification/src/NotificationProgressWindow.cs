/*
 * Shows a notification with a message, a progress bar and an optional cancel button. Show reuses
 * the static _instanceToUse window or creates one and fades it in. It then applies the message and
 * the "progress" and "cancel" options and forces a layout. A Progress below 100 stores the window
 * as the shared instance, and 100 or more clears it and sets AutoHide, so a later Show starts a
 * new window. Closing the shared window also clears it. The layout keeps the bottom 25 pixels for
 * the bar and the button.
 */
using System;

using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.PMC.Service.Notification { 
	/// <summary>
	/// Notification window that shows a message with a progress bar and an optional cancel button.
	/// </summary>
	public class NotificationProgressWindow : NotificationWindow
	{
		/// <summary>
		/// "progress" goes through int.Parse, so text that is not an integer throws
		/// FormatException. ProgressBar.Value also throws for values outside its 0–100 range.
		/// </summary>
		public static void Show(string message, Hashtable options) {

			bool fadeIn = false;

			NotificationProgressWindow window = _instanceToUse;
			if(window==null) {
				fadeIn = true;
				window = new NotificationProgressWindow();
			}

			window.Message = message;

			if(options.ContainsKey("progress")) {
				window.Progress = int.Parse(options["progress"].ToString());
			}
			if(options.ContainsKey("cancel")) {
				window.CancelMessage = options["cancel"].ToString();
			}

			// Layout is forced here because CancelMessage may have shown or hidden the button,
			// which changes the bar width the Layout handler computes.
			window.PerformLayout();

			if(fadeIn) window.FadeIn();
		}

		/// <summary>
		/// Holds the window that later Show calls update. It is set while progress is below 100 and
		/// cleared when progress reaches 100 or that window closes.
		/// </summary>
		private static NotificationProgressWindow _instanceToUse = null;

		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.Label labelIcon;
		private System.Windows.Forms.ProgressBar progressBar;
		private BraviVia.BaseControls.GalrozaButton buttonCancel;
		private System.ComponentModel.Container components = null;

		public NotificationProgressWindow()
		{
			InitializeComponent();


			// Clearing the shared instance on close keeps Show from updating a closed window.
			this.Closed += new EventHandler(NotificationProgressWindow_Closed);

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
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.buttonCancel = new BraviVia.BaseControls.GalrozaButton();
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
			// progressBar
			// 
			this.progressBar.Minimum = 0;
			this.progressBar.Maximum = 100;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 0;
			this.buttonCancel.Visible = false;
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			// 
			// NotificationWindow
			// 
			this.ClientSize = new System.Drawing.Size(300, 50);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.labelIcon);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(buttonCancel);
			this.Name = "NotificationWindow";
			this.Text = "PMCService Notification";
			this.Layout += new LayoutEventHandler(NotificationWindow_Layout);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// In a 300x50 client area with the icon shown, the message is at x = 25 and sized 275x25,
		/// and the icon is 20x25. A visible button sits at x = 300 − 50 − 5 = 245 and y = 25, and
		/// the bar at (5, 25) is 245 − 10 = 235 wide. Without the button the bar is 290 wide.
		/// </summary>
		private void NotificationWindow_Layout(object sender, LayoutEventArgs e) {
			if(labelIcon.Visible) {
				Size size = this.ClientSize;
				size.Width -= 5+this.labelIcon.Width;
				size.Height -= 25;

				labelMessage.Location = new Point(5+this.labelIcon.Width, 0);
				labelMessage.Size = size;


				size.Width = this.labelIcon.Width;
				labelIcon.Location = new Point(0, 0);
				labelIcon.Size = size;
			} else {
				labelMessage.Location = new Point(0, 0);	

				Size size = this.ClientSize;
				size.Height -= 25;
				labelMessage.Size = size;
			}
			if(buttonCancel.Visible) {
				buttonCancel.Size = new Size(50, 15);
				buttonCancel.Location = new Point(this.ClientSize.Width-buttonCancel.Width-5, labelMessage.Bottom);

				progressBar.Location = new Point(5, labelMessage.Bottom);
				progressBar.Size = new Size(buttonCancel.Left-10, 15);
			} else {
				progressBar.Location = new Point(5, labelMessage.Bottom);
				progressBar.Size = new Size(this.ClientSize.Width-10, 15);
			}

		}

		private void buttonCancel_Click(object sender, EventArgs e) {
		}

		private void NotificationProgressWindow_Closed(object sender, EventArgs e) {
			// The identity check stops an older window's close from clearing a newer shared
			// window.
			if(this==_instanceToUse) {
				_instanceToUse = null;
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
						// If record.ico cannot be loaded, the generic application icon is used, so
						// a "Clock:" message still shows an icon.
						try {
							icon = new Icon("record.ico");
						} catch {
							icon = SystemIcons.Application;
						}
						text = text.Substring("Clock:".Length);
					}
					SetIcon(icon);
				} catch { }

				this.labelMessage.Text = GetFormatedText(text.Trim());
			}
		}

		private string _cancelMessage;
		public string CancelMessage {
			get {
				return _cancelMessage;
			}
			set {
				_cancelMessage = value;
				// Null or empty hides the button. The text itself is only stored here and is not
				// put on the button.
				this.buttonCancel.Visible = (_cancelMessage!=null && _cancelMessage!="");
			}
		}

		public int Progress {
			get {
				return progressBar.Value;
			}
			set {
				progressBar.Value = value;
				this.AutoHide = value>=100;

				// For example, Progress 40 makes this the window the next Show updates, and
				// Progress 100 releases it while AutoHide is set.
				if(value>=100) {
					_instanceToUse = null;
				} else {
					_instanceToUse = this;
				}
			}
		}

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

/*
 * Borderless toolbar whose buttons toggle the sample player's windows, which are held as static
 * members of MainAppEntry. Remote-control keys reuse the same buttons. InitializeComponent sizes
 * and captions the buttons from the compact-layout setting. The Layout handler then packs the
 * buttons left to right in the order they were added to Controls, so that order decides the
 * arrangement, not the designer locations.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.Remote;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.PMC.Tools.SamplePlayer;
using BraviVia.PMC.Base.MediaItems;
using System.Diagnostics;
using BraviVia.QUASL;

namespace BraviVia.LORRETOR.Tools.SamplePlayer
{
	public class MainMenuWindow : CustomizableToolbox
	{
		private System.Windows.Forms.Button buttonPlayerControls;
		private System.Windows.Forms.Button buttonBrowser;
		private System.Windows.Forms.Button buttonEPG;
		private System.Windows.Forms.Button buttonScheduledRecordings;
		private System.Windows.Forms.Button buttonTeletext;
		private System.Windows.Forms.Button buttonSettings;
		private System.Windows.Forms.Button buttonOnlineServices;
		private System.Windows.Forms.Button buttonFullScreen;
		private System.Windows.Forms.Button buttonExit;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button buttonFullscreen;
		private System.Windows.Forms.Button buttonSearch;
		private System.Windows.Forms.Button buttonInfo;


		/// <summary>
		/// The Layout handler is attached after InitializeComponent, so it takes over positioning
		/// from the designer values. The IRCManager subscription lets remote keys drive this menu.
		/// </summary>
		public MainMenuWindow()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.FormBorderStyle = FormBorderStyle.None;
			this.Layout += new LayoutEventHandler(MainMenuWindow_Layout);

			IRCManager.Instance.IRCKeyPressed += new IRCEventHandler(Instance_IRCKeyPressed);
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
			int buttonWidth = (Settings.Instance.CompactLayout ? 24 : 72);
			int buttonHeight = (Settings.Instance.CompactLayout ? 24 : 40);
			ResourceManager resources = new ResourceManager(typeof(MainMenuWindow));

			this.buttonPlayerControls = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
			this.buttonBrowser = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
			this.buttonEPG = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
			this.buttonScheduledRecordings = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
			this.buttonTeletext = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
			this.buttonSettings = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
			this.buttonFullscreen = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
			this.buttonExit = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
			this.buttonOnlineServices = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
			this.buttonSearch = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
			this.buttonInfo = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
			this.SuspendLayout();
			// 
			// buttonPlayerControls
			// 
			this.buttonPlayerControls.Image = ((System.Drawing.Image)(resources.GetObject("buttonPlayerControls.Image")));
			this.buttonPlayerControls.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.buttonPlayerControls.Location = new System.Drawing.Point(0, 0);
			this.buttonPlayerControls.Name = "buttonPlayerControls";
			this.buttonPlayerControls.Size = new System.Drawing.Size(buttonWidth, buttonHeight);
			this.buttonPlayerControls.TabIndex = 0;
			this.buttonPlayerControls.Text = (Settings.Instance.CompactLayout ? "" : "Player");
			this.buttonPlayerControls.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.buttonPlayerControls.Click += new System.EventHandler(this.buttonPlayerControls_Click);
			// 
			// buttonBrowser
			// 
			this.buttonBrowser.Image = ((System.Drawing.Image)(resources.GetObject("buttonBrowser.Image")));
			this.buttonBrowser.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.buttonBrowser.Location = new System.Drawing.Point(buttonWidth * 2, 0);
			this.buttonBrowser.Name = "buttonBrowser";
			this.buttonBrowser.Size = new System.Drawing.Size(buttonWidth, buttonHeight);
			this.buttonBrowser.TabIndex = 1;
			this.buttonBrowser.Text = (Settings.Instance.CompactLayout ? "" : "Browser");
			this.buttonBrowser.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.buttonBrowser.Click += new System.EventHandler(this.buttonBrowser_Click);
			// 
			// buttonEPG
			// 
			this.buttonEPG.Image = ((System.Drawing.Image)(resources.GetObject("buttonEPG.Image")));
			this.buttonEPG.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.buttonEPG.Location = new System.Drawing.Point(buttonWidth * 3, 0);
			this.buttonEPG.Name = "buttonEPG";
			this.buttonEPG.Size = new System.Drawing.Size(buttonWidth, buttonHeight);
			this.buttonEPG.TabIndex = 2;
			this.buttonEPG.Text = (Settings.Instance.CompactLayout ? "" : "EPG");
			this.buttonEPG.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.buttonEPG.Click += new System.EventHandler(this.buttonEPG_Click);
			// 
			// buttonScheduledRecordings
			// 
			this.buttonScheduledRecordings.Image = ((System.Drawing.Image)(resources.GetObject("buttonScheduledRecordings.Image")));
			this.buttonScheduledRecordings.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.buttonScheduledRecordings.Location = new System.Drawing.Point(buttonWidth * 4, 0);
			this.buttonScheduledRecordings.Name = "buttonScheduledRecordings";
			this.buttonScheduledRecordings.Size = new System.Drawing.Size(buttonWidth, buttonHeight);
			this.buttonScheduledRecordings.TabIndex = 3;
			this.buttonScheduledRecordings.Text = (Settings.Instance.CompactLayout ? "" : "Recordings");
			this.buttonScheduledRecordings.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.buttonScheduledRecordings.Click += new System.EventHandler(this.buttonScheduledRecordings_Click);
			// 
			// buttonTeletext
			// 
			this.buttonTeletext.Image = ((System.Drawing.Image)(resources.GetObject("buttonTeletext.Image")));
			this.buttonTeletext.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.buttonTeletext.Location = new System.Drawing.Point(buttonWidth * 5, 0);
			this.buttonTeletext.Name = "buttonTeletext";
			this.buttonTeletext.Size = new System.Drawing.Size(buttonWidth, buttonHeight);
			this.buttonTeletext.TabIndex = 4;
			this.buttonTeletext.Text = (Settings.Instance.CompactLayout ? "" : "Teletext");
			this.buttonTeletext.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.buttonTeletext.Click += new System.EventHandler(this.buttonTeletext_Click);
			// 
			// buttonSettings
			// 
			this.buttonSettings.Image = ((System.Drawing.Image)(resources.GetObject("buttonSettings.Image")));
			this.buttonSettings.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.buttonSettings.Location = new System.Drawing.Point(buttonWidth * 8, 0);
			this.buttonSettings.Name = "buttonSettings";
			this.buttonSettings.Size = new System.Drawing.Size(buttonWidth, buttonHeight);
			this.buttonSettings.TabIndex = 5;
			this.buttonSettings.Text = (Settings.Instance.CompactLayout ? "" : "Settings");
			this.buttonSettings.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.buttonSettings.Click += new System.EventHandler(this.buttonSettings_Click);
			// 
			// buttonFullscreen
			// 
			this.buttonFullscreen.Image = ((System.Drawing.Image)(resources.GetObject("buttonFullscreen.Image")));
			this.buttonFullscreen.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.buttonFullscreen.Location = new System.Drawing.Point(buttonWidth * 9, 0);
			this.buttonFullscreen.Name = "buttonFullscreen";
			this.buttonFullscreen.Size = new System.Drawing.Size(buttonWidth, buttonHeight);
			this.buttonFullscreen.TabIndex = 5;
			this.buttonFullscreen.Text = (Settings.Instance.CompactLayout ? "" : "FullScreen");
			this.buttonFullscreen.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.buttonFullscreen.Click += new System.EventHandler(this.buttonFullScreen_Click);
			// 
			// buttonExit
			// 
			this.buttonExit.Location = new System.Drawing.Point(buttonWidth * 10, 0);
			this.buttonExit.Name = "buttonExit";
			this.buttonExit.Size = new System.Drawing.Size(buttonWidth, buttonHeight);
			this.buttonExit.TabIndex = 5;
			this.buttonExit.Text = "Exit";
			this.buttonExit.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
			// 
			// buttonOnlineServices
			// 
			this.buttonOnlineServices.Image = ((System.Drawing.Image)(resources.GetObject("buttonOnlineServices.Image")));
			this.buttonOnlineServices.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.buttonOnlineServices.Location = new System.Drawing.Point(buttonWidth * 6, 0);
			this.buttonOnlineServices.Name = "buttonOnlineServices";
			this.buttonOnlineServices.Size = new System.Drawing.Size(buttonWidth, buttonHeight);
			this.buttonOnlineServices.TabIndex = 6;
			this.buttonOnlineServices.Text = (Settings.Instance.CompactLayout ? "" : "Online");
			this.buttonOnlineServices.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.buttonOnlineServices.Click += new System.EventHandler(this.buttonOnlineServices_Click);

			// 
			// buttonSearch
			// 
			this.buttonSearch.Image = ((System.Drawing.Image)(resources.GetObject("buttonSearch.Image")));
			this.buttonSearch.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.buttonSearch.Location = new System.Drawing.Point(buttonWidth * 7, 0);
			this.buttonSearch.Name = "buttonSearch";
			this.buttonSearch.Size = new System.Drawing.Size(buttonWidth, buttonHeight);
			this.buttonSearch.TabIndex = 7;
			this.buttonSearch.Text = (Settings.Instance.CompactLayout ? "" : "Search");
			this.buttonSearch.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);

			// 
			// buttonInfo
			// 
			this.buttonInfo.Image = ((System.Drawing.Image)(resources.GetObject("buttonInfo.Image")));
			this.buttonInfo.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.buttonInfo.Location = new System.Drawing.Point(buttonWidth * 1, 0);
			this.buttonInfo.Name = "buttonInfo";
			this.buttonInfo.Size = new System.Drawing.Size(buttonWidth, buttonHeight);
			this.buttonInfo.TabIndex = 8;
			this.buttonInfo.Text = (Settings.Instance.CompactLayout ? "" : "Info");
			this.buttonInfo.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.buttonInfo.Click += new System.EventHandler(this.buttonInfo_Click);

			// 
			// MainMenuWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 38);
			this.Controls.Add(this.buttonPlayerControls);
			this.Controls.Add(this.buttonInfo);
			this.Controls.Add(this.buttonBrowser);
			this.Controls.Add(this.buttonEPG);
			this.Controls.Add(this.buttonScheduledRecordings);
			this.Controls.Add(this.buttonTeletext);
			this.Controls.Add(this.buttonOnlineServices);
			this.Controls.Add(this.buttonSearch);
			this.Controls.Add(this.buttonSettings);
			this.Controls.Add(this.buttonFullscreen);
			this.Controls.Add(this.buttonExit);
			this.Name = "MainMenuWindow";
			this.Text = "MainMenuWindow";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Each toggle handler below flips a window held by MainAppEntry between shown and hidden,
		/// so a second click or remote key hides what the first one showed.
		/// </summary>
		private void buttonPlayerControls_Click(object sender, System.EventArgs e)
		{
			if (MainAppEntry.PlayerControlWindow.Visible) 
				MainAppEntry.PlayerControlWindow.Hide();
			else
				MainAppEntry.PlayerControlWindow.Show();
		}

		private void buttonBrowser_Click(object sender, System.EventArgs e)
		{
			if (MainAppEntry.BrowserWindow.Visible)
				MainAppEntry.BrowserWindow.Hide();
			else
				MainAppEntry.BrowserWindow.Show();
		}

		private void buttonEPG_Click(object sender, System.EventArgs e)
		{
			if (MainAppEntry.EPGBrowserWindow.Visible)
				MainAppEntry.EPGBrowserWindow.Hide();
			else
				MainAppEntry.EPGBrowserWindow.Show();
		}

		private void buttonScheduledRecordings_Click(object sender, System.EventArgs e)
		{
			if (MainAppEntry.ScheduledRecordingsWindow.Visible)
				MainAppEntry.ScheduledRecordingsWindow.Hide();
			else
				MainAppEntry.ScheduledRecordingsWindow.Show();
		}

		/// <summary>
		/// A new TeletextWindow is created on every click. Any exception while creating or showing
		/// it is traced and then reported to the user as a missing decoder.
		/// </summary>
		private void buttonTeletext_Click(object sender, System.EventArgs e)
		{
			try
			{
				TeletextWindow ttxWin = new TeletextWindow();
				ttxWin.Show();
			}
			catch (Exception ex)
			{
				PTrace.DERR(ex.Message);
				PTrace.D2(ex.StackTrace);

				MessageBox.Show(this, "No Teletext Decoder available", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Only an OK result from the selection dialog goes on. The plugin is assigned before Show,
		/// and an unreachable URL gives an error naming the plugin instead.
		/// </summary>
		private void buttonOnlineServices_Click(object sender, System.EventArgs e)
		{
			PluginSelectionWindow win = new PluginSelectionWindow();
			
			if (win.ShowDialog(this) == DialogResult.OK)
				if (CanConnect(win.Plugin.URL))
				{
					PluginWindow pwin = new PluginWindow();

					pwin.Plugin = win.Plugin;
					pwin.Show();
				}
				else
					MessageBox.Show(this, "Cannot connect to service " + win.Plugin.Name, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void buttonSettings_Click(object sender, System.EventArgs e)
		{
			SettingsWindow win = new SettingsWindow();

			win.ShowDialog(this);
		}

		private void buttonSearch_Click(object sender, System.EventArgs e)
		{
		}

		private void buttonFullScreen_Click(object sender, System.EventArgs e)
		{
			MainAppEntry.PlayerWindow.FullScreen = !MainAppEntry.PlayerWindow.FullScreen;
		}

		/// <summary>
		/// Closes the player window, not this menu.
		/// </summary>
		private void buttonExit_Click(object sender, System.EventArgs e)
		{
			MainAppEntry.PlayerWindow.Close();
		}

		private void buttonInfo_Click(object sender, System.EventArgs e)
		{
			if (MainAppEntry.PlayerInfoWindow.Visible)
				MainAppEntry.PlayerInfoWindow.Hide();
			else
				MainAppEntry.PlayerInfoWindow.Show();
		}

		/// <summary>
		/// Places controls side by side from x = 0, stretches each to the tallest one's height,
		/// then fits the client area to the total. In normal layout, eleven 72-by-40 buttons end at
		/// x = 792, giving 792 by 40. In compact layout they give 264 by 24.
		/// </summary>
		private void MainMenuWindow_Layout(object sender, LayoutEventArgs e)
		{
			int x = 0;
			int height = 0;

			foreach (Control control in this.Controls)
				if (control.Height > height) height = control.Height;

			foreach (Control control in this.Controls)
			{
				control.Location = new Point(x, 0);
				control.Size = new Size(control.Width, height);

				x += control.Width;
			}

			this.ClientSize = new Size(x, height);
		}

		/// <summary>
		/// Stop and any unlisted message change nothing here.
		/// </summary>
		private void Instance_IRCKeyPressed(object sender, IRCEventArgs args)
		{
			switch (args.Message)
			{
				case IRCMessage.Menu:		buttonBrowser.PerformClick(); break;
				case IRCMessage.Play:		buttonPlayerControls.PerformClick(); break;
				case IRCMessage.Help:	buttonInfo.PerformClick(); break;
				case IRCMessage.Stop:		break;
				case IRCMessage.EPG:		buttonEPG.PerformClick(); break;
			}
		}

		/// <summary>
		/// A completed request returns true. A WebException counts as unreachable only for
		/// name-resolution or connection failures. Any other WebException, such as an HTTP error
		/// status, means a server answered and returns true. Other exceptions, such as an
		/// unsupported URL scheme, are written to the console and return false.
		/// </summary>
		private bool CanConnect(string url)
		{
			try
			{
				System.Net.WebRequest request = System.Net.WebRequest.Create(url);
				System.Net.WebResponse response = request.GetResponse();
				response.Close();
				return true;
			}
			catch (System.Net.WebException ex)
			{
				if (ex.Status == System.Net.WebExceptionStatus.NameResolutionFailure ||
					ex.Status == System.Net.WebExceptionStatus.ConnectFailure)
					return false;

				return true;
			}
			catch (Exception ex)
			{
				Console.WriteLine("Error: " + ex.GetType().FullName);
				Console.WriteLine(ex.Message);
			}

			return false;
		}
	}
}

/*
 * A dialog that runs a channel scan on the shared channel finder process and reports its progress
 * until the scan ends. The constructor builds one list tab of all finders, plus a settings tab for
 * each finder that allows user configuration. When there are no finders it shows a placeholder tab
 * and disables scanning instead. Starting a scan locks the controls, mutes the player, subscribes
 * to the process's completion events and opens a progress dialog. Either completion event marshals
 * the teardown onto the UI thread and then refreshes the browser tree.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Processes;
using BraviVia.PMC.Tools.SamplePlayer.Controls;
using BraviVia.LORRETOR.Tools.SamplePlayer;

namespace BraviVia.PMC.Tools.SamplePlayer
{	
	public class ChannelScanWindow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonScan;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.TabControl tabControlChannelFinders;
		private System.ComponentModel.Container components = null;

		#region Private Fields
		private ProgressDialog _progressDialog = null;
		/// <summary>
		/// Player mute state captured in StartScan and written back in StopScan_internal, so the
		/// scan's forced mute does not outlive it.
		/// </summary>
		private bool _playerProcessMuteState = false;
		#endregion

		//-------------------------------------------------------------------------
		// Constructor
		//-------------------------------------------------------------------------
		public ChannelScanWindow()
		{
			InitializeComponent();

			// setup the tabs for all the channel finders
			ChannelFinderProcess cfp = ChannelFinderProcess.Instance;
			ICollection channelFinders = cfp.ChannelFinders;

			// Null and empty lists are treated alike; disabling Scan here means StartScan cannot
			// run without finders.
			if (channelFinders == null || channelFinders.Count == 0)
			{
				this.tabControlChannelFinders.TabPages.Add(new NoChannelFindersTabPage());

				buttonScan.Enabled = false;
			}
			else
			{
				ChannelFinderListTabPage tabPage = new ChannelFinderListTabPage();

				this.tabControlChannelFinders.TabPages.Add(tabPage);
				
				foreach(IChannelFinder finder in cfp.ChannelFinders)
				{
					tabPage.Add(finder);

					// Defaults to true, so a finder whose property read throws or fails the cast
					// still gets a configuration tab; the empty catch swallows that failure.
					bool allowUserConfig = true;
					try
					{
						allowUserConfig = (bool)PropertyHelper.GetValue(finder, "AllowUserConfiguration");
					}
					catch
					{
					}

					if(allowUserConfig)
					{
	
						ChannelFinderTabPage channelFinderPage = new ChannelFinderTabPage();

						channelFinderPage.ChannelFinder = finder;

						this.tabControlChannelFinders.TabPages.Add(channelFinderPage);
					}
				}
			}
		}

		#region Clean up any resources being used.
		/// <summary>
		/// Releases the designer container's components on explicit disposal, then lets the base
		/// form clean up.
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
		#endregion
		
		#region Windows Form Designer generated code
		//-------------------------------------------------------------------------
		// Windows Form Designer generated code
		//-------------------------------------------------------------------------
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControlChannelFinders = new System.Windows.Forms.TabControl();
			this.buttonClose = new ActionButton();
			this.buttonScan = new ActionButton();
			this.SuspendLayout();
			// 
			// tabControlChannelFinders
			// 
			this.tabControlChannelFinders.Location = new System.Drawing.Point(8, 16);
			this.tabControlChannelFinders.Name = "tabControlChannelFinders";
			this.tabControlChannelFinders.SelectedIndex = 0;
			this.tabControlChannelFinders.Size = new System.Drawing.Size(488, 328);
			this.tabControlChannelFinders.TabIndex = 0;
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new System.Drawing.Point(416, 400);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.TabIndex = 1;
			this.buttonClose.Text = "Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// buttonScan
			// 
			this.buttonScan.Location = new System.Drawing.Point(328, 400);
			this.buttonScan.Name = "buttonScan";
			this.buttonScan.TabIndex = 2;
			this.buttonScan.Text = "Scan";
			this.buttonScan.Click += new System.EventHandler(this.buttonScan_Click);
			// 
			// ChannelScanWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(504, 440);
			this.Controls.Add(buttonScan);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.tabControlChannelFinders);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ChannelScanWindow";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ChannelScanWindow";
			this.ResumeLayout(false);

		}
		#endregion

		//-------------------------------------------------------------------------
		// Start the scan process running
		//-------------------------------------------------------------------------
		private void buttonScan_Click(object sender, System.EventArgs e)
		{
			StartScan();
		}

		//-------------------------------------------------------------------------
		// Close window button pressed
		//-------------------------------------------------------------------------
		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		//-------------------------------------------------------------------------
		// process reports that it has completed
		//-------------------------------------------------------------------------
		private void process_WorkerDone(object sender, System.EventArgs e)
		{
			StopScan();
			UpdateBrowserWindow();
		}

		/// <summary>
		/// Same teardown as WorkerDone; StopScan_internal removes both handlers, so once one has
		/// run, later raises of the other no longer reach this form.
		/// </summary>
		private void process_ProcessEnding(object sender, System.EventArgs e)
		{
			StopScan();
			UpdateBrowserWindow();
		}

		//-------------------------------------------------------------------------
		// start the channel finding
		//-------------------------------------------------------------------------
		private void StartScan()
		{
			// Single-player mode holds for the scan and is set back to false, not to its earlier
			// value, in StopScan_internal.
			MainAppEntry.PlayerWindow.SinglePlayer = true;
			buttonClose.Enabled = false;
			buttonScan.Enabled = false;
			tabControlChannelFinders.Enabled = false;

			ChannelFinderProcess cfp = ChannelFinderProcess.Instance;
			cfp.ScanMode = ChannelFinderScanMode.Smart;
			// Handlers are attached per scan; removal in StopScan_internal uses new delegate
			// instances, which still match because removal compares target and method.
			cfp.ProcessEnding += new EventHandler(this.process_ProcessEnding);
			cfp.WorkerDone += new System.EventHandler(this.process_WorkerDone);

			_progressDialog = new ProgressDialog();
			_progressDialog.CurrentProgress = cfp.Progress;
			_progressDialog.Show();
			_progressDialog.Aborted += new EventHandler(_progressDialog_Aborted);
			
			IAudioControl audioControl = PlayerProcess.Instance;
			if (audioControl != null)
			{
				// The current state is saved before forcing mute, so the user's setting, not true,
				// is restored when the scan stops.
				_playerProcessMuteState = audioControl.Mute;
				audioControl.Mute = true;
			}

			// The process starts only after handlers, dialog and mute are in place, so an early
			// completion finds everything ready to tear down.
			cfp.Start();
		}

		//-------------------------------------------------------------------------
		// stop the channel finding (used from a thread)
		//-------------------------------------------------------------------------
		private void StopScan()
		{
			// Invoke blocks the calling thread until the UI thread has finished the teardown, so
			// the handlers refresh the browser only afterwards.
			Invoke(new VoidMethodDelegate(StopScan_internal));
		}

		//-------------------------------------------------------------------------
		// stop the channel finding
		//-------------------------------------------------------------------------
		private void StopScan_internal()
		{
			// make sure to unregister to the worker done before stopping the processs
			ChannelFinderProcess cfp = ChannelFinderProcess.Instance;
			cfp.ProcessEnding -= new EventHandler(this.process_ProcessEnding);
			cfp.WorkerDone -= new System.EventHandler(this.process_WorkerDone);
		
			// enable the UI
			this.buttonScan.Enabled = true;
			this.buttonClose.Enabled = true;
			this.tabControlChannelFinders.Enabled = true;

			// The null check and reset make a repeated teardown skip closing the dialog a second
			// time.
			if (_progressDialog != null)
			{
				_progressDialog.Close();
				_progressDialog = null;
			}
			
			MainAppEntry.PlayerWindow.SinglePlayer = false;

			// if the current media is a ChannelFinder close the player
			if (PlayerProcess.Instance.CurrentObject is IChannelFinder)
				PlayerProcess.Instance.CloseActivePlayer();

			// The stored state is restored even if the scan ended through the progress dialog's
			// Abort.
			IAudioControl audioControl = PlayerProcess.Instance;
			if (audioControl != null)
				audioControl.Mute = _playerProcessMuteState;
		}

		//-------------------------------------------------------------------------
		// update the browser tree
		//-------------------------------------------------------------------------
		private void UpdateBrowserWindow()
		{
			// Runs UpdateTreeView on the browser window's own UI thread and waits for it, since
			// the caller may be a worker thread.
			MainAppEntry.BrowserWindow.Invoke(new BrowserWindow.UpdateTreeViewDelegate(MainAppEntry.BrowserWindow.UpdateTreeView));
		}
		
		//-------------------------------------------------------------------------
		// progress dialog cancel button clicked
		//-------------------------------------------------------------------------
		private void _progressDialog_Aborted(object sender, EventArgs e)
		{
			ChannelFinderProcess cfp = ChannelFinderProcess.Instance;
			// Stop runs only while the process is running; restoring the UI is left to the
			// ProcessEnding and WorkerDone handlers.
			if (cfp.IsRunning())
			{
				cfp.Stop();
				UpdateBrowserWindow();
			}
		}

		/// <summary>
		/// Parameterless delegate used to pass StopScan_internal to Control.Invoke.
		/// </summary>
		private delegate void VoidMethodDelegate();
	}
}

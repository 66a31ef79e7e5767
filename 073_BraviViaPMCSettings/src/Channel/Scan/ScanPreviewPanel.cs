/*
 * Shows a running channel scan in a user control: a progress bar, a status line, a list of found
 * channels and a frame that can hold a player window. OnActivated subscribes handlers to the
 * ChannelFinderProcess singleton's events. Each handler marshals its work onto the control's
 * thread through Invoke or BeginInvoke, reaching UpdateView, UpdateChannelPreview, UpdateProgress,
 * UpdateChannelFoundList or RaiseScanFinishedEvent. The flags _stopping, _scanFinishedRaised,
 * _enableChannelFoundMessages and _enableMessages are shared by these workers and decide which
 * updates still reach the screen. OnDeactivated closes the player and detaches the same handlers.
 * ScanFinished fires at most once per instance.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls;
using Elreno.Spezi.Controls.Frame;
using Elreno.Spezi.Controls.ImageList;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using PlayerProcess = BraviVia.LORRETOR.Base.Player.PlayerProcess;
using BraviVia.PMC.Settings.Base;
using PTraceConfig = BraviVia.PMC.Settings.Base.PTraceConfig;
using BraviVia.PMC.Settings.Controls;
using BraviVia.QUASL;


namespace BraviVia.PMC.Settings.Channel.Scan
{
	public class ScanPreviewPanel : System.Windows.Forms.UserControl
	{
		private GalrozaPanel pclePanel1;
    	private GalrozaButton buttonStop;
    	private GalrozaButton buttonSkip;
		private ColumnHeader columnHeaderName;
    	private GalrozaTextControl pcleTextControlScanInfo;
		private ProgressBar pcleProgressBarScanProgress;
		private ListView2005 listView2005Channels;
		private FrameControl frameControlPreview;
		private GalrozaPanel pclePanel2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Set only by the Stop button and never reset. Once true, the state, preview, progress and
		/// channel-found handlers drop their updates, so the translated "stopping" text stays on
		/// screen.
		/// </summary>
		private bool _stopping = false;
		/// <summary>
		/// Set by the first RaiseScanFinishedEvent call so ScanFinished fires once. Afterwards
		/// view, preview and list updates are skipped, and progress text only updates for
		/// "Channel.Scan." descriptions.
		/// </summary>
		private bool _scanFinishedRaised = false;
		/// <summary>
		/// True only while the current channel finder is in ChannelFindersToAnnounce. Channels
		/// reported by other finders are not listed.
		/// </summary>
		private bool _enableChannelFoundMessages = false;

		/// <summary>
		/// True only when the process has no current finder. It gates the merging and station-logo
		/// messages in UpdateProgress.
		/// </summary>
		private bool _enableMessages = true;
		/// <summary>
		/// Lazily built cache behind ChannelFindersToAnnounce. UpdateView sets it back to null when
		/// the process is not running, so the next scan rebuilds it.
		/// </summary>
		private ArrayList _channelFindersToAnnounce = null;

		// For some reason, the last message tells that no channels were found
		// we always repeat the getProgress with the default value, 
		// so we have to filter it out!!!
		private string lastProgressMessage = null;

		/// <summary>
		/// The control that is used to display the PlayerWindow.
		/// This field is set in the constructor 
		/// </summary>
		private PlayerControl _playerControl = null;

		public ScanPreviewPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// An empty frame gets a new PlayerControl filling it. Otherwise the first child is
			// handed to the player process as its allocator.
			if (frameControlPreview.Controls.Count == 0)
			{
				// We need to create a playercontrol to overwrite the default details view
				_playerControl = new PlayerControl();
				_playerControl.Dock = DockStyle.Fill;

				// Add a single designer created player window to the form
				frameControlPreview.Controls.Add(_playerControl);
			}
			else
			{
				// Find out if the designer added a player window to the form
				IPlayerAllocator allocator = frameControlPreview.Controls[0] as IPlayerAllocator;
				// The as-cast yields null for a child that does not implement IPlayerAllocator, so
				// the allocator is then cleared.
				PlayerProcess.Instance.PlayerAllocator = allocator;
			}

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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScanPreviewPanel));
			this.pclePanel1 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.listView2005Channels = new Elreno.Spezi.Controls.ImageList.ListView2005();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.frameControlPreview = new Elreno.Spezi.Controls.Frame.FrameControl();
			this.buttonStop = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.buttonSkip = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pcleTextControlScanInfo = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.pcleProgressBarScanProgress = new System.Windows.Forms.ProgressBar();
			this.pclePanel2 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.pclePanel1.SuspendLayout();
			this.pclePanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// pclePanel1
			// 
			this.pclePanel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte) (202)), ((System.Byte) (202)), ((System.Byte) (204)));
			this.pclePanel1.ControlID = "";
			this.pclePanel1.Controls.Add(this.listView2005Channels);
			this.pclePanel1.Controls.Add(this.frameControlPreview);
			this.pclePanel1.GroupBoxCaption = "Scan.Preview";
			this.pclePanel1.HasOutline = true;
			this.pclePanel1.Location = new System.Drawing.Point(8, 8);
			this.pclePanel1.Name = "pclePanel1";
			this.pclePanel1.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte) (144)), ((System.Byte) (145)), ((System.Byte) (153)));
			this.pclePanel1.OutlineWidth = 1F;
			this.pclePanel1.RescaleMode = false;
			this.pclePanel1.Size = new System.Drawing.Size(584, 176);
			this.pclePanel1.TabIndex = 0;
			this.pclePanel1.Text = "Scan.Preview";
			this.pclePanel1.Transparency = 1;
			// 
			// listView2005Channels
			// 
			this.listView2005Channels.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																									this.columnHeaderName});
			this.listView2005Channels.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView2005Channels.Location = new System.Drawing.Point(24, 24);
			this.listView2005Channels.MultiSelect = false;
			this.listView2005Channels.Name = "listView2005Channels";
			this.listView2005Channels.Size = new System.Drawing.Size(352, 128);
			this.listView2005Channels.TabIndex = 1;
			this.listView2005Channels.View = System.Windows.Forms.View.Details;
			// 
			// columnHeaderName
			// 
			this.columnHeaderName.Text = "Channels found ";
			this.columnHeaderName.Width = 348;
			// 
			// frameControlPreview
			// 
			this.frameControlPreview.BackColor = System.Drawing.Color.Black;
			this.frameControlPreview.BackgroundImageFocus = null;
			this.frameControlPreview.ControlID = null;
			this.frameControlPreview.DoubleBuffer = true;
			this.frameControlPreview.Location = new System.Drawing.Point(400, 24);
			this.frameControlPreview.Name = "frameControlPreview";
			this.frameControlPreview.Selectable = true;
			this.frameControlPreview.Size = new System.Drawing.Size(160, 128);
			this.frameControlPreview.TabIndex = 0;
			this.frameControlPreview.Text = "frameControl1";
			this.frameControlPreview.ToolTip = "";
			// 
			// buttonStop
			// 
			this.buttonStop.BackColor = System.Drawing.Color.Transparent;
			this.buttonStop.ClickSound = "";
			this.buttonStop.ControlID = null;
			this.buttonStop.DoubleBuffer = false;
			this.buttonStop.GotFocusSound = "";
			this.buttonStop.ImageDisabled = ((System.Drawing.Image) (resources.GetObject("buttonStop.ImageDisabled")));
			this.buttonStop.ImageDown = ((System.Drawing.Image) (resources.GetObject("buttonStop.ImageDown")));
			this.buttonStop.ImageMouseOver = ((System.Drawing.Image) (resources.GetObject("buttonStop.ImageMouseOver")));
			this.buttonStop.ImageNormal = ((System.Drawing.Image) (resources.GetObject("buttonStop.ImageNormal")));
			this.buttonStop.ImageStretch = true;
			this.buttonStop.Location = new System.Drawing.Point(432, 80);
			this.buttonStop.LostFocusSound = "";
			this.buttonStop.Name = "buttonStop";
			this.buttonStop.Selectable = true;
			this.buttonStop.Size = new System.Drawing.Size(104, 32);
			this.buttonStop.TabIndex = 4;
			this.buttonStop.Text = "Stop";
			this.buttonStop.ToolTip = "";
			this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
			// 
			// buttonSkip
			// 
			this.buttonSkip.BackColor = System.Drawing.Color.Transparent;
			this.buttonSkip.ClickSound = "";
			this.buttonSkip.ControlID = null;
			this.buttonSkip.DoubleBuffer = false;
			this.buttonSkip.GotFocusSound = "";
			this.buttonSkip.ImageDisabled = ((System.Drawing.Image) (resources.GetObject("buttonSkip.ImageDisabled")));
			this.buttonSkip.ImageDown = ((System.Drawing.Image) (resources.GetObject("buttonSkip.ImageDown")));
			this.buttonSkip.ImageMouseOver = ((System.Drawing.Image) (resources.GetObject("buttonSkip.ImageMouseOver")));
			this.buttonSkip.ImageNormal = ((System.Drawing.Image) (resources.GetObject("buttonSkip.ImageNormal")));
			this.buttonSkip.ImageStretch = true;
			this.buttonSkip.Location = new System.Drawing.Point(432, 80);
			this.buttonSkip.LostFocusSound = "";
			this.buttonSkip.Name = "buttonSkip";
			this.buttonSkip.Selectable = true;
			this.buttonSkip.Size = new System.Drawing.Size(104, 32);
			this.buttonSkip.TabIndex = 4;
			this.buttonSkip.Text = "Skip";
			this.buttonSkip.ToolTip = "";
			this.buttonSkip.Click += new System.EventHandler(this.buttonSkip_Click);
			// 
			// pcleTextControlScanInfo
			// 
			this.pcleTextControlScanInfo.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.pcleTextControlScanInfo.BackColor = System.Drawing.Color.Transparent;
			this.pcleTextControlScanInfo.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.pcleTextControlScanInfo.ControlID = null;
			this.pcleTextControlScanInfo.DoubleBuffer = true;
			this.pcleTextControlScanInfo.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.pcleTextControlScanInfo.Location = new System.Drawing.Point(32, 40);
			this.pcleTextControlScanInfo.MaxVisibleLines = 1;
			this.pcleTextControlScanInfo.Name = "pcleTextControlScanInfo";
			this.pcleTextControlScanInfo.Offset = new System.Drawing.Point(0, 0);
			this.pcleTextControlScanInfo.Selectable = false;
			this.pcleTextControlScanInfo.Size = new System.Drawing.Size(448, 23);
			this.pcleTextControlScanInfo.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.pcleTextControlScanInfo.TabIndex = 3;
			this.pcleTextControlScanInfo.Text = "pcleTextControl1";
			this.pcleTextControlScanInfo.TextTransparency = 1;
			this.pcleTextControlScanInfo.ToolTip = "";
			this.pcleTextControlScanInfo.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// pcleProgressBarScanProgress
			// 
			this.pcleProgressBarScanProgress.Location = new System.Drawing.Point(32, 16);
			this.pcleProgressBarScanProgress.Maximum = 1000;
			this.pcleProgressBarScanProgress.Name = "pcleProgressBarScanProgress";
			this.pcleProgressBarScanProgress.Size = new System.Drawing.Size(448, 17);
			this.pcleProgressBarScanProgress.Step = 1;
			this.pcleProgressBarScanProgress.TabIndex = 2;
			this.pcleProgressBarScanProgress.Text = "pcleProgressBar1";
			// 
			// pclePanel2
			// 
			this.pclePanel2.ControlID = "";
			this.pclePanel2.Controls.Add(this.pcleProgressBarScanProgress);
			this.pclePanel2.Controls.Add(this.pcleTextControlScanInfo);
			this.pclePanel2.Controls.Add(this.buttonStop);
			this.pclePanel2.Controls.Add(this.buttonSkip);
			this.pclePanel2.GroupBoxCaption = "Scan.Progress";
			this.pclePanel2.HasOutline = true;
			this.pclePanel2.Location = new System.Drawing.Point(8, 248);
			this.pclePanel2.Name = "pclePanel2";
			this.pclePanel2.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte) (144)), ((System.Byte) (145)), ((System.Byte) (153)));
			this.pclePanel2.OutlineWidth = 1F;
			this.pclePanel2.RescaleMode = false;
			this.pclePanel2.Size = new System.Drawing.Size(584, 136);
			this.pclePanel2.TabIndex = 1;
			this.pclePanel2.Text = "Scan.Progress";
			this.pclePanel2.Transparency = 1;
			// 
			// ScanPreviewPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte) (202)), ((System.Byte) (202)), ((System.Byte) (204)));
			this.Controls.Add(this.pclePanel2);
			this.Controls.Add(this.pclePanel1);
			this.Font = new System.Drawing.Font("Arial", 9.75F);
			this.Name = "ScanPreviewPanel";
			this.Size = new System.Drawing.Size(600, 488);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ScanPreviewPanel_Layout);
			this.pclePanel1.ResumeLayout(false);
			this.pclePanel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region public methods

		/// <summary>
		/// Each call adds another set of handlers. Calling it twice without OnDeactivated in
		/// between would run every update twice.
		/// </summary>
		public void OnActivated() 
		{
			// Global.Initialize runs before any Global.Translated lookup in Translate.
			Global.Initialize();

			ChannelFinderProcess process = ChannelFinderProcess.Instance;

			process.ProcessStarting += new EventHandler(process_StateChanges);
			// WorkerDone and ProcessEnding each get two handlers, a view refresh and a finish
			// notice. _scanFinishedRaised keeps the second finish notice from raising ScanFinished
			// again.
			process.WorkerDone      += new EventHandler(process_StateChanges);
			process.WorkerDone      += new EventHandler(process_WorkerDone);
			process.ProcessEnding   += new EventHandler(process_StateChanges);
			process.ProcessEnding   += new EventHandler(process_ProcessEnding);
			process.CurrentChannelFinderChanged += new EventHandler(process_CurrentChannelFinderChanged);
			process.ChannelFound    += new ChannelFoundEventHandler(process_ChannelFound);
			process.Progress.ProgressChange  += new ProgressChangeEventHandler(Progress_ProgressChange);

			Translate();
		}

		/// <summary>
		/// Replaces the designer placeholder captions with translated texts looked up by key, and
		/// resets the status line to the init message.
		/// </summary>
		private void Translate()
		{
			pclePanel1.Text       = Global.Translated("Channel.Scan.Preview.Upper.Text");
			pclePanel2.Text       = Global.Translated("Channel.Scan.Preview.Lower.Text");
			buttonStop.Text       = Global.Translated("Channel.Scan.Preview.buttonStop.Text");
			columnHeaderName.Text = Global.Translated("Channel.Scan.Preview.ChannelList.Name");

			pcleTextControlScanInfo.Text = Global.Translated("Channel.Scan.Preview.ScanInit.Text");
		}

		/// <summary>
		/// Closes the player and clears the allocator before disposing the player control. It then
		/// removes the handlers added in OnActivated.
		/// </summary>
		public void OnDeactivated() 
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Deactivate and Disconnect");
			
			// As this window has games like rescaling the used playerwindow
			// and putting it into overlaymode, we are cleaning up our mess here.

			PlayerProcess.Instance.CloseActivePlayer();

			PlayerProcess.Instance.PlayerAllocator = null;

			this._playerControl.Dispose();

			ChannelFinderProcess process = ChannelFinderProcess.Instance;

			// Removing with a new delegate works because delegates compare equal when their target
			// and method match.
			process.Progress.ProgressChange  -= new ProgressChangeEventHandler(Progress_ProgressChange);
			process.ChannelFound             -= new ChannelFoundEventHandler(process_ChannelFound);
			process.ProcessStarting          -= new EventHandler(process_StateChanges);
			process.WorkerDone               -= new EventHandler(process_StateChanges);
			process.WorkerDone               -= new EventHandler(process_WorkerDone);
			process.ProcessEnding            -= new EventHandler(process_StateChanges);
			process.ProcessEnding            -= new EventHandler(process_ProcessEnding);
			process.CurrentChannelFinderChanged -= new EventHandler(process_CurrentChannelFinderChanged);
			
			PTrace.D2(PTraceConfig.DefaultTraceModule, "done");
		}

		public event EventHandler ScanFinished;

		/// <summary>
		/// Builds the list on first read: every enabled finder that is not an IComponentProxy and
		/// whose AllowUserConfiguration value is true. Its index and count feed the "n of m" status
		/// text.
		/// </summary>
		public ArrayList ChannelFindersToAnnounce
		{
			get 
			{
				if (_channelFindersToAnnounce == null)
				{
					_channelFindersToAnnounce = new ArrayList();
					ICollection channelFinders = ChannelFinderProcess.Instance.ChannelFinders;
					if (channelFinders != null && channelFinders.Count > 0)
					{
						foreach (IChannelFinder finder in channelFinders)
						{
							PTrace.D2(PTraceConfig.DefaultTraceModule, "ChannelFinder: " + finder.Name + " (Enabled=" + finder.Enabled + ")");

							// Now we just pull out the ones that the user can select and config
							if (!(finder is IComponentProxy) && finder.Enabled)
							{
								// Defaults to true, so a finder whose property lookup or bool cast
								// throws is still announced.
								bool allowUserConfiguration = true;
								try
								{
									allowUserConfiguration = (bool) PropertyHelper.GetValue(finder, "AllowUserConfiguration");
								}
								catch{}
								
								if (allowUserConfiguration)
								{
									PTrace.D2(PTraceConfig.DefaultTraceModule, "ChannelFinder: " + finder.Name + " added for announcement");
									_channelFindersToAnnounce.Add(finder);
								}
							}
						}
					}
				}

				return _channelFindersToAnnounce;
			}
		}

		#endregion

		#region component designer events
		public event EventHandler StopPressed;

		/// <summary>
		/// Asks the process to skip the current finder. Any exception is traced rather than
		/// propagated to the UI.
		/// </summary>
		private void buttonSkip_Click(object sender, System.EventArgs e)
		{
			try
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "skip channel finder");

				ChannelFinderProcess.Instance.Skip();
			}
			catch (Exception ex)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, ex.Message);
				PTrace.D2(PTraceConfig.DefaultTraceModule, ex.StackTrace);
			}

		}

		/// <summary>
		/// _stopping is set before StopPressed and Stop run, so events raised while stopping no
		/// longer change the display. Exceptions from StopPressed subscribers are swallowed so Stop
		/// is still reached.
		/// </summary>
		private void buttonStop_Click(object sender, System.EventArgs e)
		{
			try
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "stop channel finder");

				// raise stop event that also tells ourselves not to hander further display updates
				_stopping = true;
				pcleTextControlScanInfo.Text = Global.Translated("Channel.Scan.Preview.Stopping");
				if (StopPressed != null)
				{
					try
					{
						StopPressed(this, EventArgs.Empty);
					}
					catch{}
				}

				ChannelFinderProcess.Instance.Stop();
			}
			catch (Exception ex)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, ex.Message);
				PTrace.D2(PTraceConfig.DefaultTraceModule, ex.StackTrace);
			}
		}
		#endregion

		/// <summary>
		/// Sizes the lower panel as 50 plus the heights of the button, progress bar and text, and
		/// docks it at the bottom at full width. The upper panel takes the remaining height.
		/// </summary>
		private void ScanPreviewPanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			// Calculate sizes and layout everything
			int curY = 50;
			curY += this.buttonStop.Height;
			curY += this.pcleProgressBarScanProgress.Height;
			curY += this.pcleTextControlScanInfo.Height;

			this.pclePanel2.Size = new System.Drawing.Size(this.ClientSize.Width, curY);

			// Stop sits 10 px from the lower panel's bottom-right corner, and Skip sits 10 px to
			// its left. The text line goes above them and the progress bar 5 px above the text.
			this.buttonStop.Location             = new System.Drawing.Point(this.pclePanel2.Width - this.buttonStop.Width - 10, this.pclePanel2.Height - this.buttonStop.Height - 10);
			this.buttonSkip.Location             = new System.Drawing.Point(this.buttonStop.Left - this.buttonSkip.Width - 10, this.pclePanel2.Height - this.buttonSkip.Height - 10);

			this.pcleTextControlScanInfo.Location = new System.Drawing.Point(20, this.buttonStop.Top - this.pcleTextControlScanInfo.Height - 10);
			this.pcleTextControlScanInfo.Size     = new System.Drawing.Size(this.pclePanel2.Width - 40, this.pcleTextControlScanInfo.Height);

			this.pcleProgressBarScanProgress.Location = new System.Drawing.Point(20, this.pcleTextControlScanInfo.Top - 5 - this.pcleProgressBarScanProgress.Height);
			this.pcleProgressBarScanProgress.Size     = new System.Drawing.Size(this.pclePanel2.Width - 40, this.pcleProgressBarScanProgress.Height);

			this.pclePanel1.Location = new System.Drawing.Point(0, 0);
			this.pclePanel1.Size     = new Size(this.ClientSize.Width, this.ClientSize.Height - this.pclePanel2.Height);

			this.pclePanel2.Location = new System.Drawing.Point(0, this.ClientSize.Height - this.pclePanel2.Height);
	
			this.listView2005Channels.Location = new System.Drawing.Point(10, 20);
			int panelHeight = this.pclePanel1.Height-30;
			this.listView2005Channels.Size     = new Size(this.pclePanel1.Width-30-160, panelHeight);

			// Caps the preview at 160x120, otherwise keeps 4:3. For example, panelHeight 90 gives
			// a 120x90 frame.
			if (panelHeight > 120) // want to preserve aspect ratio
				this.frameControlPreview.Size = new Size(160, 120);
			else
				this.frameControlPreview.Size = new Size((4*panelHeight)/3, panelHeight);

			// Centres the frame vertically. With panelHeight 146 and a 120-high frame, top is 13.
			// The chained assignment also overwrites panelHeight with that offset.
			int top = panelHeight = (panelHeight-this.frameControlPreview.Height)/2;
			// For a 160-wide frame, left is 160, which puts the frame's right edge 10 px inside
			// the upper panel.
			int left = this.frameControlPreview.Width/2 + 80;
			this.frameControlPreview.Location = new Point(this.pclePanel1.Width - 10 - left, 20 + top);
			if (this.frameControlPreview.Controls.Count>0)
			{
				foreach (Control subControl in this.frameControlPreview.Controls)
				{
					// Insets each child 2 px on every side of the frame.
					subControl.Location = new Point(2,2);
					subControl.Size = new Size(this.frameControlPreview.Width-4,this.frameControlPreview.Height-4);
				}
			}

			// After all that placement the frame is hidden and the list is widened to the full
			// panel width less 20.
			this.frameControlPreview.Visible = false;
			this.listView2005Channels.Size     = new Size(this.pclePanel1.Width-20, this.listView2005Channels.Height);
		}

		#region processevent handling
		private void process_CurrentChannelFinderChanged(object sender, EventArgs e)
		{
			if (_stopping)
				return;
			// Invoke blocks the raising thread until the update has run on the control's thread.
			Invoke(new UpdateDelegate(UpdateChannelPreview));
		}

		private void process_StateChanges(object sender, EventArgs e)
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "process state changed");

			if (_stopping)
				return;
			Invoke(new UpdateDelegate(UpdateView));
		}

		private void Progress_ProgressChange(object sender, ProgressChangeEventArgs args)
		{
			if (_stopping)
				return;

			Invoke(new UpdateDelegate(UpdateProgress));
		}

		private void process_ChannelFound(object sender, ChannelFoundEventArgs args)
		{
			if (_stopping)
				return;

			// BeginInvoke queues the list addition without waiting, passing the found object as
			// the single argument.
			BeginInvoke(new UpdateChannelFoundListDelegate(UpdateChannelFoundList), new object[] { args.ObjectFound });
		}

		private void process_WorkerDone(object sender, EventArgs e)
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "worker done");

			// Not gated by _stopping, so ScanFinished still fires after Stop.
			Invoke(new UpdateDelegate(RaiseScanFinishedEvent));
		}

		private void process_ProcessEnding(object sender, EventArgs e)
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "process ending");

			Invoke(new UpdateDelegate(RaiseScanFinishedEvent));
		}
		#endregion

		#region private processevent workers
		/// <summary>
		/// Closes the active player before notifying subscribers. Subscriber exceptions are
		/// swallowed.
		/// </summary>
		private void RaiseScanFinishedEvent()
		{
			if (_scanFinishedRaised)
				return;
			_scanFinishedRaised = true;
			PlayerProcess.Instance.CloseActivePlayer();

			if (ScanFinished != null)
			{
				try
				{
					PTrace.D2(PTraceConfig.DefaultTraceModule, "raise scan finished");
					ScanFinished(this, EventArgs.Empty);
				}
				catch{}
			}
		}

		private delegate void UpdateDelegate();
		private void UpdateView()
		{
			if (_scanFinishedRaised)
				return;

			ChannelFinderProcess process = ChannelFinderProcess.Instance;

			// The progress bar and status text are visible only while the process reports it is
			// running.
			pcleProgressBarScanProgress.Visible = process.IsRunning();
			pcleTextControlScanInfo.Visible     = process.IsRunning();

			if (!process.IsRunning())
			{
				_channelFindersToAnnounce = null;
			}
		}

		private void UpdateChannelPreview()
		{
			if (_scanFinishedRaised)
				return;

			ChannelFinderProcess process = ChannelFinderProcess.Instance;

			// IndexOf returns -1 for a finder outside the announce list, which turns off channel
			// listing. For the third of five announced finders, the status text gets "3" and 5.
			int current = ChannelFindersToAnnounce.IndexOf(process.CurrentChannelFinder);
			if (current >=0)
			{
				_enableChannelFoundMessages = true;
				pcleTextControlScanInfo.Text = string.Format(Global.Translated("Channel.Scan.Preview.Progress"), Global.Translated(process.CurrentChannelFinder.Name), (current+1).ToString(), ChannelFindersToAnnounce.Count);
			} 
			else
				_enableChannelFoundMessages = false;

			_enableMessages = null == process.CurrentChannelFinder;
		}

		private void UpdateProgress()
		{
			IProgress progress = ChannelFinderProcess.Instance.Progress;

			// After the finish, only "Channel.Scan." descriptions may still move the bar and text.
			if (_scanFinishedRaised)
			{
				if (!progress.LargeDescription.StartsWith("Channel.Scan."))
				{
					return;
				}
			}

			// Scales the fractional progress to the bar maximum of 1000. For example, 0.25 sets
			// the value to 250.
			pcleProgressBarScanProgress.Value = (int)(progress.Progress * pcleProgressBarScanProgress.Maximum);

			// Text is recomputed only when the description changes, since the same description can
			// repeat.
			if (lastProgressMessage != progress.LargeDescription)
			{
				string msg = "";
				lastProgressMessage = progress.LargeDescription;

				// Merging keys are translated in lower case.
				if (_enableMessages && lastProgressMessage.StartsWith("ChannelFinder.merging"))
					msg = Global.Translated(lastProgressMessage.ToLower());
				else if (_enableMessages && lastProgressMessage.StartsWith("ChannelFinder.updateStationLogos"))
				{
					// For a description such as "ChannelFinder.connecting@X", the text after the
					// first "@" fills the translated format. idx must be above 0.
					int idx = lastProgressMessage.IndexOf("@");
					if (idx>0)
						msg = string.Format(Global.Translated("channelfinder.updatestationlogo"), lastProgressMessage.Substring(idx+1));
				}
				else if (lastProgressMessage.StartsWith("ChannelFinder.connecting"))
				{
					int idx = lastProgressMessage.IndexOf("@");
					if (idx>0)
						msg = string.Format(Global.Translated("channelfinder.connecting"), lastProgressMessage.Substring(idx+1));
				}
				else if (lastProgressMessage.StartsWith("Channel.Scan."))
					msg = Global.Translated(lastProgressMessage);

				// Unrecognised descriptions leave msg empty, so the previous text stays unless the
				// description itself is empty.
				if (msg != "" || lastProgressMessage == "")
					pcleTextControlScanInfo.Text = msg;
			}
		}

		private delegate void UpdateChannelFoundListDelegate(object objectFound);
		/// <summary>
		/// Only non-auxiliary channels are listed. Channel objects use their IsAuxilary flag, while
		/// descriptors are tested by name. After each call the list scrolls to its last item.
		/// </summary>
		private void UpdateChannelFoundList(object objectFound)
		{
			if (_scanFinishedRaised)
				return;

			if (!_enableChannelFoundMessages)
				return;

			if (objectFound is PMC.Base.MediaItems.Channel)
			{
				PMC.Base.MediaItems.Channel channel = objectFound as PMC.Base.MediaItems.Channel;
				if (!channel.IsAuxilary)
				{
					string channelType = Global.Translated("Channel.MediaType." + channel.MediaType);
					string text = string.Format(Global.Translated("Channel.Scan.Preview.ResultItem"), channel.Name, channelType);
					this.listView2005Channels.Items.Add(text);
				}
			}
			else if (objectFound is IChannelDescriptor)
			{
				IChannelDescriptor channel = objectFound as IChannelDescriptor;
				if (!IsAuxilary(channel.Name))
				{
					string channelType = Global.Translated("Channel.MediaType." + channel.MediaType);
					string text = string.Format(Global.Translated("Channel.Scan.Preview.ResultItem"), channel.Name, channelType);
					this.listView2005Channels.Items.Add(text);
				}
			}
			if (this.listView2005Channels.Items.Count>0)
				this.listView2005Channels.EnsureVisible(this.listView2005Channels.Items.Count-1);
		}

		/// <summary>
		/// Case-insensitive substring test. For example, "Composite 1" and "SVideo" are auxiliary,
		/// while "S-Video" is not.
		/// </summary>
		private bool IsAuxilary(string channelName)
		{
			string lowName = channelName.ToLower();
			if (lowName.IndexOf("composite")>=0 || lowName.IndexOf("svideo")>=0)
				return true;
			return false;
		}
		#endregion
	}
}

/*
 * Shows a running channel scan: a list of channels found, a small player preview, a progress bar
 * with status text, and Stop and Skip buttons. OnActivated subscribes handlers to the events of
 * the ChannelFinderProcess singleton, and OnDeactivated removes them and releases the player. Each
 * handler passes its work through Invoke to an Update method, which runs on the control's thread
 * while the raising thread waits. A stopping flag silences most updates once Stop is pressed. A
 * finished flag makes ScanFinished fire at most once and turns the Update methods into no-ops
 * afterwards.
 */
namespace BraviVia.PMC.Settings.Channel.Scan
{
    #region usings
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;

    using BraviVia.QUASL;
    using BraviVia.PMC.Base;
    using BraviVia.PMC.Base.Player;
    using BraviVia.PMC.Base.MediaItems;
    using BraviVia.PMC.Settings.Controls;

    #endregion
    /// <summary>
    /// Panel for scanning channels
    /// </summary>
    public class ScanPreviewPanel : System.Windows.Forms.UserControl
    {
        #region Private Variables

        private Elreno.Spezi.Controls.GalrozaPanel galrozaPanel1;
        private Elreno.Spezi.Controls.GalrozaButton buttonStop;
        private Elreno.Spezi.Controls.GalrozaButton buttonSkip;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private Elreno.Spezi.Controls.GalrozaTextControl galrozaTextControlScanInfo;
        private System.Windows.Forms.ProgressBar galrozaProgressBarScanProgress;
        private Elreno.Spezi.Controls.ImageList.ListView2005 listView2005Channels;
        private Elreno.Spezi.Controls.Frame.FrameControl frameControlPreview;
        private Elreno.Spezi.Controls.GalrozaPanel galrozaPanel2;
        /// <summary>
        /// Set by buttonStop_Click and not cleared anywhere in this class. The state, finder,
        /// progress and channel handlers then ignore events, but the two finishing handlers do not
        /// check it, so ScanFinished still fires.
        /// </summary>
        private bool _stopping = false;
        /// <summary>
        /// RaiseScanFinishedEvent can be reached from both WorkerDone and ProcessEnding, and this
        /// flag lets only the first call through. Once it is set, every Update method returns at
        /// once.
        /// </summary>
        private bool _scanFinishedRaised = false;
        /// <summary>
        /// Lazily built cache behind ChannelFindersToAnnounce. Null means it is rebuilt on next
        /// access, and UpdateView resets it to null whenever the process is not running.
        /// </summary>
        private ArrayList _channelFindersToAnnounce;
        private BraviVia.PMC.Settings.Controls.PlayerControl _playerControl;

        /// <summary>
        /// Set by UpdateChannelPreview: true only while the current finder is in the announced
        /// list. UpdateChannelFoundList drops found items while it is false.
        /// </summary>
        private bool _enableChannelFoundMessages = false;
        /// <summary>
        /// True only while the process has no current finder. This keeps UpdateProgress from
        /// overwriting the finder position text that UpdateChannelPreview writes.
        /// </summary>
        private bool _enableMessages = true;
        /// <summary>
        /// The last LargeDescription handled, so an unchanged description is not translated again.
        /// It starts as null, so the first description always counts as new.
        /// </summary>
        private string lastProgressMessage = null;

        private EventHandler ScanFinishedEvent;


        #endregion

        #region Delegates

        /// <summary>
        /// Both delegate types exist so handlers can pass parameterless or one-argument update
        /// methods to Invoke.
        /// </summary>
        delegate void UpdateDelegate();
        delegate void UpdateChannelFoundListDelegate(object objectFound);

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ScanPreviewPanel()
        {
            // The designer code adds no child to frameControlPreview, so after this call the first
            // branch normally runs and creates the embedded player.
            this.InitializeComponent();
            if (frameControlPreview.Controls.Count == 0)
            {
                _playerControl = new PlayerControl();
                _playerControl.Dock = DockStyle.Fill;
                frameControlPreview.Controls.Add(_playerControl);
            }
            else
            {
                // The as cast yields null if the existing child is not an IPlayerAllocator, and
                // that null is what gets registered.
                IPlayerAllocator player = frameControlPreview.Controls[0] as IPlayerAllocator;
                PlayerProcess.Instance.PlayerAllocator=player;
            }
        }

        #endregion

        #region Public methods

        public void OnActivated()
        {
			// Global must be initialized before Translate below reads texts through
			// Global.Translated.
			Global.Initialize();


            ChannelFinderProcess process = ChannelFinderProcess.Instance;
            // Multicast delegates run in subscription order. On WorkerDone and ProcessEnding,
            // process_StateChanges (and so UpdateView) therefore runs before the finishing
            // handler. Calling this twice without OnDeactivated would subscribe every handler
            // twice.
            process.ProcessStarting += new EventHandler(process_StateChanges);
            process.WorkerDone += new EventHandler(process_StateChanges);
            process.WorkerDone += new EventHandler(process_WorkerDone);
            process.ProcessEnding += new EventHandler(process_StateChanges);
            process.ProcessEnding += new EventHandler(process_ProcessEnding);

            process.CurrentChannelFinderChanged += new EventHandler(process_CurrentChannelFinderChanged);
            process.ChannelFound += new ChannelFoundEventHandler(process_ChannelFound);
            process.Progress.ProgressChange += new ProgressChangeEventHandler(this.Progress_ProgressChange);

            this.Translate();
        }

        private void Translate()
        {
            // Replaces the designer placeholder captions with translated texts looked up by key.
            this.galrozaPanel1.Text = Global.Translated("Channel.Scan.Preview.Upper.Text");
            this.galrozaPanel2.Text = Global.Translated("Channel.Scan.Preview.Lower.Text");
            this.buttonStop.Text = Global.Translated("Channel.Scan.Preview.buttonStop.Text");
            this.columnHeaderName.Text = Global.Translated("Channel.Scan.Preview.ChannelList.Name");
            this.galrozaTextControlScanInfo.Text = Global.Translated("Channel.Scan.Preview.ScanInit.Text");
        }

        public void OnDeactivated()
        {
            PTrace.D2("Deactivate and Disconnect");
            // The active player is closed and the allocator cleared before the player control is
            // disposed.
            PlayerProcess.Instance.CloseActivePlayer();
            PlayerProcess.Instance.PlayerAllocator = null;
            _playerControl.Dispose();

            ChannelFinderProcess process = ChannelFinderProcess.Instance;

            // Removing with a fresh delegate works because delegates compare equal by target and
            // method.
            process.Progress.ProgressChange -= new ProgressChangeEventHandler(this.Progress_ProgressChange);
            process.ChannelFound -= new ChannelFoundEventHandler(process_ChannelFound);
            process.ProcessStarting -= new EventHandler(process_StateChanges);
            process.WorkerDone -= new EventHandler(process_StateChanges);
            process.WorkerDone -= new EventHandler(process_WorkerDone);
            process.ProcessEnding -= new EventHandler(process_StateChanges);
            process.ProcessEnding -= new EventHandler(process_ProcessEnding);

            process.CurrentChannelFinderChanged -= new EventHandler(process_CurrentChannelFinderChanged);
            PTrace.D2("done");
        }


        public event EventHandler ScanFinished
        {
            // Subscribers are stored in ScanFinishedEvent. The synchronized accessors lock the
            // instance while adding or removing.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add{ScanFinishedEvent+=value;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove{ScanFinishedEvent-=value;}
        }

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the component container is disposed here; the child controls go through
            // base.Dispose.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private System.EventHandler StopPressedEvent;

        /// <summary>
        /// Returns a list of all channel finders that will be processed.
        /// </summary>
        public ArrayList ChannelFindersToAnnounce
        {
            get
            {
                // Built once per scan. It keeps each finder that is Enabled and whose
                // AllowUserConfiguration reads true. If that read throws for any reason, including
                // a failed cast to bool, the default of true stands. Example: A is enabled but not
                // configurable, B is enabled and its read throws, C is disabled; the result is
                // [B].
                if (_channelFindersToAnnounce == null)
                {
                    _channelFindersToAnnounce = new ArrayList();
                    ICollection enabledFinders = ChannelFinderProcess.Instance.ChannelFinders;
                    // A null or empty finder collection still caches an empty, non-null list, so
                    // callers never get null.
                    if ((enabledFinders != null) && (enabledFinders.Count > 0))
                    {
                        foreach (IChannelFinder finder in enabledFinders)
                        {
                            if (finder.Enabled)
                            {
                                bool isUserConfigurable = true;
                                try
                                {
                                    isUserConfigurable = (bool)PropertyHelper.GetValue(finder, "AllowUserConfiguration");
                                }
                                catch { }
                                if (isUserConfigurable)
                                {
                                    _channelFindersToAnnounce.Add(finder);
                                }
                            }
                        }
                    }
                }
                return _channelFindersToAnnounce;
            }
        }

        #region Designer generated code

        /// <summary>
        /// Designer layout only. ScanPreviewPanel_Layout recomputes the real positions and sizes.
        /// The bar Maximum of 1000 is the scale UpdateProgress uses.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScanPreviewPanel));
            this.galrozaPanel1 = new Elreno.Spezi.Controls.GalrozaPanel();
            this.listView2005Channels = new Elreno.Spezi.Controls.ImageList.ListView2005();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.frameControlPreview = new Elreno.Spezi.Controls.Frame.FrameControl();
            this.buttonStop = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.buttonSkip = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.galrozaTextControlScanInfo = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.galrozaProgressBarScanProgress = new System.Windows.Forms.ProgressBar();
            this.galrozaPanel2 = new Elreno.Spezi.Controls.GalrozaPanel();
            this.galrozaPanel1.SuspendLayout();
            this.galrozaPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // galrozaPanel1
            // 
            this.galrozaPanel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
            this.galrozaPanel1.ControlID = "";
            this.galrozaPanel1.Controls.Add(this.listView2005Channels);
            this.galrozaPanel1.Controls.Add(this.frameControlPreview);
            this.galrozaPanel1.GroupBoxCaption = "Scan.Preview";
            this.galrozaPanel1.HasOutline = true;
            this.galrozaPanel1.Location = new System.Drawing.Point(8, 8);
            this.galrozaPanel1.Name = "galrozaPanel1";
            this.galrozaPanel1.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
            this.galrozaPanel1.OutlineWidth = 1f;
            this.galrozaPanel1.RescaleMode = false;
            this.galrozaPanel1.Size = new System.Drawing.Size(584, 176);
            this.galrozaPanel1.TabIndex = 0;
            this.galrozaPanel1.Text = "Scan.Preview";
            this.galrozaPanel1.Transparency = 1;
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
            this.buttonStop.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonStop.ImageDisabled")));
            this.buttonStop.ImageDown = ((System.Drawing.Image)(resources.GetObject("buttonStop.ImageDown")));
            this.buttonStop.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("buttonStop.ImageMouseOver")));
            this.buttonStop.ImageNormal = ((System.Drawing.Image)(resources.GetObject("buttonStop.ImageNormal")));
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
            this.buttonSkip.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonSkip.ImageDisabled")));
            this.buttonSkip.ImageDown = ((System.Drawing.Image)(resources.GetObject("buttonSkip.ImageDown")));
            this.buttonSkip.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("buttonSkip.ImageMouseOver")));
            this.buttonSkip.ImageNormal = ((System.Drawing.Image)(resources.GetObject("buttonSkip.ImageNormal")));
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
            // galrozaTextControlScanInfo
            // 
            this.galrozaTextControlScanInfo.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Normal;
            this.galrozaTextControlScanInfo.BackColor = System.Drawing.Color.Transparent;
            this.galrozaTextControlScanInfo.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.galrozaTextControlScanInfo.ControlID = null;
            this.galrozaTextControlScanInfo.DoubleBuffer = true;
            this.galrozaTextControlScanInfo.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.galrozaTextControlScanInfo.Location = new System.Drawing.Point(32, 40);
            this.galrozaTextControlScanInfo.MaxVisibleLines = 1;
            this.galrozaTextControlScanInfo.Name = "galrozaTextControlScanInfo";
            this.galrozaTextControlScanInfo.Offset = new System.Drawing.Point(0, 0);
            this.galrozaTextControlScanInfo.Selectable = false;
            this.galrozaTextControlScanInfo.Size = new System.Drawing.Size(448, 23);
            this.galrozaTextControlScanInfo.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.WidthOnly;
            this.galrozaTextControlScanInfo.TabIndex = 3;
            this.galrozaTextControlScanInfo.Text = "galrozaTextControl1";
            this.galrozaTextControlScanInfo.TextTransparency = 1;
            this.galrozaTextControlScanInfo.ToolTip = "";
            this.galrozaTextControlScanInfo.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // galrozaProgressBarScanProgress
            // 
            this.galrozaProgressBarScanProgress.Location = new System.Drawing.Point(32, 16);
            this.galrozaProgressBarScanProgress.Maximum = 1000;
            this.galrozaProgressBarScanProgress.Name = "galrozaProgressBarScanProgress";
            this.galrozaProgressBarScanProgress.Size = new System.Drawing.Size(448, 17);
            this.galrozaProgressBarScanProgress.Step = 1;
            this.galrozaProgressBarScanProgress.TabIndex = 2;
            this.galrozaProgressBarScanProgress.Text = "galrozaProgressBar1";
            // 
            // galrozaPanel2
            // 
            this.galrozaPanel2.ControlID = "";
            this.galrozaPanel2.Controls.Add(this.galrozaProgressBarScanProgress);
            this.galrozaPanel2.Controls.Add(this.galrozaTextControlScanInfo);
            this.galrozaPanel2.Controls.Add(this.buttonStop);
            this.galrozaPanel2.Controls.Add(this.buttonSkip);
            this.galrozaPanel2.GroupBoxCaption = "Scan.Progress";
            this.galrozaPanel2.HasOutline = true;
            this.galrozaPanel2.Location = new System.Drawing.Point(8, 248);
            this.galrozaPanel2.Name = "galrozaPanel2";
            this.galrozaPanel2.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
            this.galrozaPanel2.OutlineWidth = 1f;
            this.galrozaPanel2.RescaleMode = false;
            this.galrozaPanel2.Size = new System.Drawing.Size(584, 136);
            this.galrozaPanel2.TabIndex = 1;
            this.galrozaPanel2.Text = "Scan.Progress";
            this.galrozaPanel2.Transparency = 1;
            // 
            // ScanPreviewPanel
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
            this.Controls.Add(this.galrozaPanel2);
            this.Controls.Add(this.galrozaPanel1);
            this.Font = new System.Drawing.Font("Arial", 9.75F);
            this.Name = "ScanPreviewPanel";
            this.Size = new System.Drawing.Size(600, 488);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ScanPreviewPanel_Layout);
            this.galrozaPanel1.ResumeLayout(false);
            this.galrozaPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }


		#endregion

        public event EventHandler StopPressed
        {
            // Subscribers are stored in StopPressedEvent, with the same synchronized accessors as
            // ScanFinished.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add{StopPressedEvent+=value;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove{StopPressedEvent-=value;}
        }

        #region private event handler
        /// <summary>
        /// Handler for skip button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSkip_Click(object sender, EventArgs e)
        {
            // Exceptions are logged instead of reaching the message loop.
            try
            {
                PTrace.D2("skip channel finder");
                ChannelFinderProcess process = ChannelFinderProcess.Instance;
                process.Skip();
            }
            catch (Exception ex)
            {
                PTrace.DERR(ex.Message);
                PTrace.D2(ex.StackTrace);
            }
        }

        /// <summary>
        /// Handler for stop button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonStop_Click(object sender, EventArgs e)
        {
            try
            {
                PTrace.D2("stop channel finder");
                // Set before anything else, so events raised while the process stops are ignored
                // by the update handlers.
                _stopping = true;
                this.galrozaTextControlScanInfo.Text = Global.Translated("Channel.Scan.Preview.Stopping");
                if (StopPressedEvent != null)
                {
                    // A throwing StopPressed subscriber is ignored, so process.Stop below is still
                    // reached.
                    try
                    {
                        StopPressedEvent(this, EventArgs.Empty);
                    }
                    catch { }
                }
                ChannelFinderProcess process = ChannelFinderProcess.Instance;
                process.Stop();
            }
            catch (Exception ex)
            {
                PTrace.DERR(ex.Message);
                PTrace.D2(ex.StackTrace);
            }
        }

        private void ScanPreviewPanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            // The lower panel's height is 50 plus the heights of the button, bar and text. With
            // the designer sizes, 32 + 17 + 23 gives 122.
            int height = 50;
            height += this.buttonStop.Height;
            height += this.galrozaProgressBarScanProgress.Height;
            height += this.galrozaTextControlScanInfo.Height;
            this.galrozaPanel2.Size = new Size(this.ClientSize.Width, height);
            // Stop sits 10 pixels in from the lower panel's bottom-right corner, and Skip sits 10
            // pixels to its left. The text goes 10 pixels above the buttons and the bar 5 pixels
            // above the text, both 20 pixels in from each side.
            this.buttonStop.Location=new Point(this.galrozaPanel2.Width -this.buttonStop.Width-10,this.galrozaPanel2.Height - this.buttonStop.Height-10);
            this.buttonSkip.Location=new Point(this.buttonStop.Left-this.buttonSkip.Width-10,this.galrozaPanel2.Height - this.buttonSkip.Height-10);
            this.galrozaTextControlScanInfo.Location=new Point(20,this.buttonStop.Top-this.galrozaTextControlScanInfo.Height-10);
            this.galrozaTextControlScanInfo.Size=new Size(this.galrozaPanel2.Width-40,this.galrozaTextControlScanInfo.Height);
            this.galrozaProgressBarScanProgress.Location=new Point(20,this.galrozaTextControlScanInfo.Top-5-this.galrozaProgressBarScanProgress.Height);
            this.galrozaProgressBarScanProgress.Size=new Size(this.galrozaPanel2.Width-40,this.galrozaProgressBarScanProgress.Height);

            this.galrozaPanel1.Location = new Point(0, 0);
            // The upper panel takes whatever height the lower panel leaves. For a 600x488 client
            // area, the lower panel sits at y 366 and the upper panel is 366 high.
            this.galrozaPanel1.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - this.galrozaPanel2.Height);
            this.galrozaPanel2.Location = new Point(0, this.ClientSize.Height - this.galrozaPanel2.Height);

            this.listView2005Channels.Location = new Point(10, 20);
            // The list gets the upper panel's width minus 190, which leaves room for the preview
            // on the right.
            int itemHeight = this.galrozaPanel1.Height - 30;
            this.listView2005Channels.Size = new Size(this.galrozaPanel1.Width - 30 - 160, itemHeight);	
            // The preview is capped at 160x120; below that it keeps a 4:3 shape from the available
            // height. Example: itemHeight 336 gives 160x120, while itemHeight 90 gives 120x90.
            if (itemHeight > 120)
            {
                this.frameControlPreview.Size = new Size(160, 120);
            }
            else
            {
                this.frameControlPreview.Size = new Size(4 * itemHeight / 3, itemHeight);
            }
            // The preview is centred vertically, and horizontally centred on a point 90 pixels
            // from the right edge. Example: 600 wide, 160x120 preview and itemHeight 336 give
            // xPosition 160, so the preview lands at (430, 128).
            int topOffset = (itemHeight - this.frameControlPreview.Height) / 2;
            int xPosition = this.frameControlPreview.Width / 2 + 80;
            this.frameControlPreview.Location = new Point(this.galrozaPanel1.Width - 10 - xPosition, 20 + topOffset);
            if (this.frameControlPreview.Controls.Count > 0)
            {
                foreach (Control control in this.frameControlPreview.Controls)
                {
                    // Each embedded control is inset 2 pixels on every side of the frame.
                    control.Location = new Point(2, 2);
                    control.Size = new Size(this.frameControlPreview.Width - 4, this.frameControlPreview.Height - 4);
                }
            }

        }
        #endregion

        #region event handlers

        void process_CurrentChannelFinderChanged(object sender, EventArgs e)
        {
            // Invoke blocks the raising thread until UpdateChannelPreview has finished on the UI
            // thread.
            if (_stopping) return;
            this.Invoke(new UpdateDelegate(UpdateChannelPreview));
        }

        void process_StateChanges(object sender, EventArgs e)
        {
            PTrace.D2("process state changed");
            if (_stopping) return;
            this.Invoke(new UpdateDelegate(UpdateView));
        }

        void Progress_ProgressChange(object sender, ProgressChangeEventArgs args)
        {
            if (_stopping) return;
            this.Invoke(new UpdateDelegate(UpdateProgress));
        }

        void process_ChannelFound(object sender, ChannelFoundEventArgs args)
        {
            if (_stopping) return;
            this.Invoke(new UpdateChannelFoundListDelegate(UpdateChannelFoundList), new object[] { args.ObjectFound });
        }

        /// <summary>
        /// This handler and process_ProcessEnding skip the _stopping check, so finishing is
        /// reported even after Stop.
        /// </summary>
        void process_WorkerDone(object sender, EventArgs e)
        {
            PTrace.D2("worker done");
            this.Invoke(new UpdateDelegate(RaiseScanFinishedEvent));
        }
        void process_ProcessEnding(object sender, EventArgs e)
        {
            PTrace.D2("process ending");
            this.Invoke(new UpdateDelegate(RaiseScanFinishedEvent));
        }
        /// <summary>
        /// The player is closed before subscribers are told, and any exception a subscriber throws
        /// is swallowed.
        /// </summary>
        private void RaiseScanFinishedEvent()
        {
            if (_scanFinishedRaised == true)
            {
                return;
            }
            _scanFinishedRaised = true;
            PlayerProcess.Instance.CloseActivePlayer();
            if (ScanFinishedEvent != null)
            {
                try
                {
                    PTrace.D2("raise scan finished");
                    ScanFinishedEvent(this, EventArgs.Empty);
                }
                catch { }
            }
        }

        #endregion event handlers

        #region Private/Protected methods

        private void UpdateView()
        {
            if (_scanFinishedRaised == true)
            {
                return;
            }
            ChannelFinderProcess process = ChannelFinderProcess.Instance;
          
            // The progress bar and status text are shown only while the process reports it is
            // running.
            this.galrozaProgressBarScanProgress.Visible = process.IsRunning();
            this.galrozaTextControlScanInfo.Visible = process.IsRunning();

            if (!process.IsRunning())
            {
                // Dropping the cache makes the next scan rebuild the announced finder list from
                // the current finder settings.
                _channelFindersToAnnounce = null;
            }
        }

        private void UpdateChannelPreview()
        {
            if (_scanFinishedRaised == true)
            {
                return;
            }
            ChannelFinderProcess process = ChannelFinderProcess.Instance;
            // A finder that is disabled, not user configurable, or null gives -1, which turns
            // found-channel messages off. Example: for the second of three announced finders, the
            // text gets position "2" and count 3.
            int currentIndex = ChannelFindersToAnnounce.IndexOf(process.CurrentChannelFinder);
            if (currentIndex >= 0)
            {
                _enableChannelFoundMessages=true;
                this.galrozaTextControlScanInfo.Text =
                    System.String.Format(Global.Translated("Channel.Scan.Preview.Progress"),
                    Global.Translated(process.CurrentChannelFinder.Name), (currentIndex + 1).ToString(), ChannelFindersToAnnounce.Count);
            }
            else
            {
                _enableChannelFoundMessages=false;
            }

            // Status messages from UpdateProgress are allowed only between finders, when no finder
            // is current.
            _enableMessages=(process.CurrentChannelFinder == null);
        }

        private void UpdateProgress()
        {
            if (_scanFinishedRaised == true)
            {
                return;
            }
            IProgress progress = ChannelFinderProcess.Instance.Progress;
            // Progress is scaled to the bar's range of 0 to 1000 and truncated; for example 0.4567
            // becomes 456. The value must lie between 0 and 1 to fit that range.
            this.galrozaProgressBarScanProgress.Value = (int) (progress.Progress * this.galrozaProgressBarScanProgress.Maximum);

            if (lastProgressMessage != progress.LargeDescription && _enableMessages)
            {
                string transLastProgessMessage = "";
                // The description is remembered even when it produces no text, so it is not
                // handled again.
                lastProgressMessage = progress.LargeDescription;
                // A merging message is translated with its lower-cased text as the key.
                if (lastProgressMessage.StartsWith("ChannelFinder.merging"))
                {
                    transLastProgessMessage = Global.Translated(lastProgressMessage.ToLower());
                }
                else if (lastProgressMessage.StartsWith("ChannelFinder.updateStationLogos"))
                {
                    int pos = lastProgressMessage.IndexOf("@");
                    // The text after the first '@' is formatted into the translated template. With
                    // no '@', or one at index 0, nothing is shown.
                    if (pos > 0)
                    {
                        transLastProgessMessage = String.Format(Global.Translated("channelfinder.updatestationlogo"),
                            lastProgressMessage.Substring(pos + 1));
                    }
                }
                // Descriptions of any other kind leave the status text as it was.
                if (transLastProgessMessage != "")
                {
                    this.galrozaTextControlScanInfo.Text = transLastProgessMessage;
                }
            }
        }

        void UpdateChannelFoundList(object objectFound)
        {
            if (_scanFinishedRaised == true)
            {
                return;
            }
            if (!_enableChannelFoundMessages)
            {
                return;
            }
            // Channels are filtered by their own IsAuxilary flag, while descriptors are filtered
            // by name through IsAuxilary below.
            if (objectFound is IChannel)
            {
                IChannel channel = objectFound as IChannel;
                if (!channel.IsAuxilary)
                {
                    string channelType = Global.Translated("Channel.MediaType." + channel.MediaType.ToString());
                    string itemText = String.Format(Global.Translated("Channel.Scan.Preview.ResultItem"),
                        channel.Name, channelType);
                    listView2005Channels.Items.Add(itemText);
                }
            }
            else if (objectFound is IChannelDescriptor)
            {
                IChannelDescriptor channelDescriptor = objectFound as IChannelDescriptor;
                if (!IsAuxilary(channelDescriptor.Name))
                {
                    string channelType = Global.Translated("Channel.MediaType." + channelDescriptor.MediaType.ToString());
                    string itemText = String.Format(Global.Translated("Channel.Scan.Preview.ResultItem"),
                        channelDescriptor.Name, channelType);
                    listView2005Channels.Items.Add(itemText);
                }
            }
            // Scrolls the list so the newest entry is visible.
            if (listView2005Channels.Items.Count > 0)
            {
                listView2005Channels.EnsureVisible(listView2005Channels.Items.Count - 1);
            }
        }

        private bool IsAuxilary(string channelName)
        {
            // A case-insensitive substring test: "SVideo 1" and "Composite" match, but "S-Video"
            // does not.
            string lowerChannelName = channelName.ToLower();
            if (lowerChannelName.IndexOf("composite") >= 0 || lowerChannelName.IndexOf("svideo") >= 0)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}

/*
 * Shows a settings page for calibrating an antenna through an IChannelFinderCalibration object: a
 * list of channels that object accepts, a video preview, and live signal strength and quality
 * bars. OnActivated creates the player, fills the list, subscribes to the signal value events and
 * translates the captions. OnDeactivated stops a running scan, waits for the worker thread,
 * unsubscribes and removes the player, so the two are meant to be called in pairs. Signal events
 * are passed to the UI thread with Invoke before any control is touched. Double-clicking an entry
 * plays its channel descriptor, and a finished calibration scan either replaces the list with the
 * channel it found or shows a warning.
 */
using Elreno.Spezi.Controls;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.Scheduler;
using BraviVia.QUASL;
using System;
using System.Windows.Forms;
using Elreno.Spezi.Controls.Frame;
using System.Threading;
using BraviVia.PMC.Settings.Controls;

namespace BraviVia.PMC.Settings.Channel.Scan.AntennaCalibration
{
    using Channel = BraviVia.PMC.Base.MediaItems.Channel;

    public partial class CalibrationPanel : SettingsPanel
    {
        /// <summary>
        /// Parameterless delegate used to hand UpdateSignalStrength and UpdateSignalQuality to
        /// Control.Invoke.
        /// </summary>
        private delegate void UpdateSignalMethod();

        /// <summary>
        /// Device being calibrated; it supplies the signal parameters, the antenna setting, the
        /// scan and the found channel. OnActivated and most handlers dereference it without a null
        /// check.
        /// </summary>
        private IChannelFinderCalibration _channelFinderCalibration;
        private BraviVia.PMC.Settings.Controls.PageHeaderControl panelGeneral;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private GalrozaPanel pclePanelChannels;
        private GalrozaPanel pclePanelPreview;
        /// <summary>
        /// Created in OnActivated and cleared in OnDeactivated; the layout handler resizes it only
        /// while it is not null.
        /// </summary>
        private BraviVia.PMC.Settings.Controls.PlayerControl _playerControl = null;
        private FrameControl frameControl1;
        private Label labelSignalStrength;
        private Label labelSignalQuality;
        private GalrozaButton pcleButtonScan;
        private ListView listViewChannels;
        private GalrozaCheckBox pcleCheckBoxSelfPoweredAntenna;
        /// <summary>
        /// Thread that carries out the scan; OnDeactivated polls it until it ends.
        /// </summary>
        private Thread _workerThread;
        /// <summary>
        /// True while a calibration scan runs; the scan-finished handler resets it, and
        /// OnDeactivated reads it to decide whether to stop the scan.
        /// </summary>
        private bool _running = false;
        private ProgressBar progressBarSignalStrength;
        private ProgressBar progressBarSignalQuality;
        private System.ComponentModel.IContainer components;

        public CalibrationPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only this constructor sets _channelFinderCalibration; it is null if the object does not
        /// implement IChannelFinderCalibration or the parameterless constructor is used.
        /// </summary>
        public CalibrationPanel( object objectToConfigure )
            : this()
        {
            _channelFinderCalibration = objectToConfigure as IChannelFinderCalibration;
        }

        /// <summary>
        /// Disposes the designer component container, which owns pcleButtonScan because it was
        /// constructed with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        public override void OnActivated()
        {
            base.OnActivated();

            // Global is initialized before the player is created and before any translated text is
            // read in Translate.
            Global.Initialize();

            _playerControl = new PlayerControl();
            _playerControl.Dock = DockStyle.Fill;
            // The player fills the frame; the layout handler later adjusts it to the frame size
            // minus a 2-pixel border on each side.
            frameControl1.Controls.Add( _playerControl );     

            // UpdateChannels also disables and resets the signal view, so the bars start at 0
            // until a channel plays.
            UpdateChannels();

            // Each signal parameter is optional; a missing one leaves its label and bar disabled
            // because AdjustInfoView enables them only when the parameter exists.
            if (_channelFinderCalibration.SignalStrength != null)
            {
                _channelFinderCalibration.SignalStrength.ValueChanged += new EventHandler( SignalStrength_ValueChanged );
            }

            if (_channelFinderCalibration.SignalQuality != null)
            {
                _channelFinderCalibration.SignalQuality.ValueChanged += new EventHandler( SignalQuality_ValueChanged );
            }

            // check if the antenna parameter is available:
            if (_channelFinderCalibration.SelfPoweredAntenna != null)
            {
                pcleCheckBoxSelfPoweredAntenna.Enabled = true;
                // The cast needs the parameter value to be a boxed bool, otherwise it throws
                // InvalidCastException.
                pcleCheckBoxSelfPoweredAntenna.Checked = (bool)_channelFinderCalibration.SelfPoweredAntenna.Value;
            }
            else
            {
                pcleCheckBoxSelfPoweredAntenna.Enabled = false;
                pcleCheckBoxSelfPoweredAntenna.Checked = false;
            }

            Translate();
        }

        private void Translate()
        {
            // The device name is translated first because panelGeneral's header text includes it.
            string translatedDeviceName = Global.TranslateDeviceName( _channelFinderCalibration.Name );
            
            // The header looks up its own texts under this key prefix.
            panelGeneral.Translate("Channel.Calibrate.Device.", translatedDeviceName );
            pclePanelChannels.GroupBoxCaption =   Global.Translated("Channel.Calibrate.Device.pclePanelChannels.Text") ;
            pclePanelPreview.GroupBoxCaption = Global.Translated("Channel.Calibrate.Device.pclePanelPreview.Text");
            labelSignalQuality.Text = Global.Translated("Channel.Calibrate.Device.labelSignalQuality.Text");
            labelSignalStrength.Text = Global.Translated("Channel.Calibrate.Device.labelSignalStrength.Text");
            pcleCheckBoxSelfPoweredAntenna.Text = Global.Translated("Channel.Calibrate.Device.SelfPoweredAntenna.Text");
            // The scan button starts with the Start caption; the scan-finished handler puts the
            // same caption back.
            pcleButtonScan.Text = Global.Translated("Channel.Calibrate.Device.Scan.Start.Text" );
        }

        public override void OnDeactivated()
        {
            // A running scan is stopped before the player is closed and the handlers are removed,
            // and this loop blocks the UI thread, checking every 100 ms until the worker thread
            // ends.
            if (_running)
            {
                // running at the moment
                _channelFinderCalibration.StopCalibrationScan();
                // wait for the termination of the worker thread
                while ((_workerThread != null) && _workerThread.IsAlive) Thread.Sleep( 100 );
                _workerThread = null;
            }

            if (_channelFinderCalibration.SignalStrength != null)
            {
                // Removing a new delegate of the same method and target takes off the one added in
                // OnActivated, so repeated activations do not stack handlers.
                _channelFinderCalibration.SignalStrength.ValueChanged -= new EventHandler( SignalStrength_ValueChanged );
            }

            if (_channelFinderCalibration.SignalQuality != null)
            {
                _channelFinderCalibration.SignalQuality.ValueChanged -= new EventHandler( SignalQuality_ValueChanged );
            }

            // Closes any preview started by a double-click and clears the allocator before the
            // player control goes away.
            PlayerProcess.Instance.CloseActivePlayer();
            PlayerProcess.Instance.PlayerAllocator = null;

            // Removes _playerControl from the frame; setting the field to null stops the layout
            // handler from resizing it.
            frameControl1.Controls.Clear();
            _playerControl = null;


            base.OnDeactivated();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CalibrationPanel));
            this.panelGeneral = new BraviVia.PMC.Settings.Controls.PageHeaderControl();
            this.pclePanelChannels = new Elreno.Spezi.Controls.GalrozaPanel();
            this.pcleCheckBoxSelfPoweredAntenna = new Elreno.Spezi.Controls.GalrozaCheckBox();
            this.pcleButtonScan = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.listViewChannels = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.pclePanelPreview = new Elreno.Spezi.Controls.GalrozaPanel();
            this.labelSignalQuality = new System.Windows.Forms.Label();
            this.labelSignalStrength = new System.Windows.Forms.Label();
            this.frameControl1 = new Elreno.Spezi.Controls.Frame.FrameControl();
            this.progressBarSignalStrength = new System.Windows.Forms.ProgressBar();
            this.progressBarSignalQuality = new System.Windows.Forms.ProgressBar();
            this.panelGeneral.SuspendLayout();
            this.pclePanelChannels.SuspendLayout();
            this.pclePanelPreview.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelGeneral
            // 
            this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
            this.panelGeneral.Location = new System.Drawing.Point(0, 0);
            this.panelGeneral.Name = "panelGeneral";
            this.panelGeneral.Size = new System.Drawing.Size(616, 68);
            this.panelGeneral.TabIndex = 7;
            // 
            // pclePanelChannels
            // 
            this.pclePanelChannels.ControlID = "";
            this.pclePanelChannels.Controls.Add(this.pcleCheckBoxSelfPoweredAntenna);
            this.pclePanelChannels.Controls.Add(this.pcleButtonScan);
            this.pclePanelChannels.Controls.Add(this.listViewChannels);
            this.pclePanelChannels.GroupBoxCaption = "Channels";
            this.pclePanelChannels.HasOutline = true;
            this.pclePanelChannels.Location = new System.Drawing.Point(0, 80);
            this.pclePanelChannels.Name = "pclePanelChannels";
            this.pclePanelChannels.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.pclePanelChannels.OutlineWidth = 1F;
            this.pclePanelChannels.RescaleMode = false;
            this.pclePanelChannels.Size = new System.Drawing.Size(304, 408);
            this.pclePanelChannels.TabIndex = 9;
            this.pclePanelChannels.Text = "Channels";
            this.pclePanelChannels.Transparency = 1;
            // 
            // pcleCheckBoxSelfPoweredAntenna
            // 
            this.pcleCheckBoxSelfPoweredAntenna.BackColor = System.Drawing.Color.Transparent;
            this.pcleCheckBoxSelfPoweredAntenna.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
            this.pcleCheckBoxSelfPoweredAntenna.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
            this.pcleCheckBoxSelfPoweredAntenna.Checked = false;
            this.pcleCheckBoxSelfPoweredAntenna.ClickSound = "";
            this.pcleCheckBoxSelfPoweredAntenna.ControlID = "";
            this.pcleCheckBoxSelfPoweredAntenna.DisplayMode = Elreno.Spezi.Controls.DisplayMode.SeeThrough;
            this.pcleCheckBoxSelfPoweredAntenna.DoubleBuffer = false;
            this.pcleCheckBoxSelfPoweredAntenna.GotFocusSound = "";
            this.pcleCheckBoxSelfPoweredAntenna.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxSelfPoweredAntenna.ImageChecked")));
            this.pcleCheckBoxSelfPoweredAntenna.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxSelfPoweredAntenna.ImageCheckedDisabled")));
            this.pcleCheckBoxSelfPoweredAntenna.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxSelfPoweredAntenna.ImageCheckedDown")));
            this.pcleCheckBoxSelfPoweredAntenna.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxSelfPoweredAntenna.ImageCheckedMouseOver")));
            this.pcleCheckBoxSelfPoweredAntenna.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxSelfPoweredAntenna.ImageDisabled")));
            this.pcleCheckBoxSelfPoweredAntenna.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxSelfPoweredAntenna.ImageDown")));
            this.pcleCheckBoxSelfPoweredAntenna.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxSelfPoweredAntenna.ImageMouseOver")));
            this.pcleCheckBoxSelfPoweredAntenna.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxSelfPoweredAntenna.ImageNormal")));
            this.pcleCheckBoxSelfPoweredAntenna.Location = new System.Drawing.Point(8, 336);
            this.pcleCheckBoxSelfPoweredAntenna.LostFocusSound = "";
            this.pcleCheckBoxSelfPoweredAntenna.Name = "pcleCheckBoxSelfPoweredAntenna";
            this.pcleCheckBoxSelfPoweredAntenna.Offset = new System.Drawing.Point(25, 5);
            this.pcleCheckBoxSelfPoweredAntenna.OffsetDown = new System.Drawing.Point(1, 1);
            this.pcleCheckBoxSelfPoweredAntenna.OffsetDownChecked = new System.Drawing.Point(1, 1);
            this.pcleCheckBoxSelfPoweredAntenna.Selectable = true;
            this.pcleCheckBoxSelfPoweredAntenna.Size = new System.Drawing.Size(288, 30);
            this.pcleCheckBoxSelfPoweredAntenna.TabIndex = 2;
            this.pcleCheckBoxSelfPoweredAntenna.Text = "pcleCheckBox1";
            this.pcleCheckBoxSelfPoweredAntenna.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.pcleCheckBoxSelfPoweredAntenna_CheckedChanged);
            // 
            // pcleButtonScan
            // 
            this.pcleButtonScan.BackColor = System.Drawing.Color.Transparent;
            this.pcleButtonScan.ClickSound = "";
            this.pcleButtonScan.ControlID = "";
            this.pcleButtonScan.DoubleBuffer = false;
            this.pcleButtonScan.GotFocusSound = "";
            this.pcleButtonScan.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonScan.ImageDisabled")));
            this.pcleButtonScan.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonScan.ImageDown")));
            this.pcleButtonScan.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonScan.ImageMouseOver")));
            this.pcleButtonScan.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonScan.ImageNormal")));
            this.pcleButtonScan.ImageStretch = true;
            this.pcleButtonScan.Location = new System.Drawing.Point(160, 368);
            this.pcleButtonScan.LostFocusSound = "";
            this.pcleButtonScan.Name = "pcleButtonScan";
            this.pcleButtonScan.Selectable = true;
            this.pcleButtonScan.Size = new System.Drawing.Size(104, 29);
            this.pcleButtonScan.TabIndex = 1;
            this.pcleButtonScan.Text = "pcleButton1";
            this.pcleButtonScan.Click += new System.EventHandler(this.pcleButtonScan_Click);
            // 
            // listViewChannels
            // 
            this.listViewChannels.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName});
            this.listViewChannels.Location = new System.Drawing.Point(8, 32);
            this.listViewChannels.Name = "listViewChannels";
            this.listViewChannels.Size = new System.Drawing.Size(288, 296);
            this.listViewChannels.TabIndex = 0;
            this.listViewChannels.View = System.Windows.Forms.View.Details;
            this.listViewChannels.MultiSelect = false;
            this.listViewChannels.HideSelection = false;
            this.listViewChannels.FullRowSelect = true;
            this.listViewChannels.Sorting = SortOrder.Ascending;
            this.listViewChannels.DoubleClick += new System.EventHandler(this.listViewChannels_DoubleClick);
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "ChannelName";
            this.columnHeaderName.Width = 200;
            // 
            // pclePanelPreview
            // 
            this.pclePanelPreview.ControlID = "";
            this.pclePanelPreview.Controls.Add(this.progressBarSignalQuality);
            this.pclePanelPreview.Controls.Add(this.progressBarSignalStrength);
            this.pclePanelPreview.Controls.Add(this.labelSignalQuality);
            this.pclePanelPreview.Controls.Add(this.labelSignalStrength);
            this.pclePanelPreview.Controls.Add(this.frameControl1);
            this.pclePanelPreview.GroupBoxCaption = "Preview";
            this.pclePanelPreview.HasOutline = true;
            this.pclePanelPreview.Location = new System.Drawing.Point(312, 80);
            this.pclePanelPreview.Name = "pclePanelPreview";
            this.pclePanelPreview.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.pclePanelPreview.OutlineWidth = 1F;
            this.pclePanelPreview.RescaleMode = false;
            this.pclePanelPreview.Size = new System.Drawing.Size(304, 408);
            this.pclePanelPreview.TabIndex = 10;
            this.pclePanelPreview.Text = "Preview";
            this.pclePanelPreview.Transparency = 1;
            // 
            // labelSignalQuality
            // 
            this.labelSignalQuality.Location = new System.Drawing.Point(24, 312);
            this.labelSignalQuality.Name = "labelSignalQuality";
            this.labelSignalQuality.TabIndex = 2;
            this.labelSignalQuality.Text = "label2";
            // 
            // labelSignalStrength
            // 
            this.labelSignalStrength.Location = new System.Drawing.Point(24, 248);
            this.labelSignalStrength.Name = "labelSignalStrength";
            this.labelSignalStrength.TabIndex = 1;
            this.labelSignalStrength.Text = "label1";
            // 
            // frameControl1
            // 
            this.frameControl1.BackColor = System.Drawing.Color.Black;
            this.frameControl1.BackgroundImageFocus = null;
            this.frameControl1.ControlID = "";
            this.frameControl1.DoubleBuffer = true;
            this.frameControl1.Location = new System.Drawing.Point(24, 48);
            this.frameControl1.Name = "frameControl1";
            this.frameControl1.Selectable = true;
            this.frameControl1.Size = new System.Drawing.Size(256, 184);
            this.frameControl1.TabIndex = 0;
            this.frameControl1.Text = "frameControl1";
            // 
            // progressBarSignalStrength
            // 
            this.progressBarSignalStrength.Location = new System.Drawing.Point(40, 272);
            this.progressBarSignalStrength.Name = "progressBarSignalStrength";
            this.progressBarSignalStrength.Size = new System.Drawing.Size(208, 23);
            this.progressBarSignalStrength.TabIndex = 3;
            // 
            // progressBarSignalQuality
            // 
            this.progressBarSignalQuality.Location = new System.Drawing.Point(40, 336);
            this.progressBarSignalQuality.Name = "progressBarSignalQuality";
            this.progressBarSignalQuality.Size = new System.Drawing.Size(208, 23);
            this.progressBarSignalQuality.TabIndex = 4;
            // 
            // CalibrationPanel
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(202)))), ((int)(((byte)(204)))));
            this.Controls.Add(this.pclePanelPreview);
            this.Controls.Add(this.pclePanelChannels);
            this.Controls.Add(this.panelGeneral);
            this.Name = "CalibrationPanel";
            this.Font = new System.Drawing.Font("Arial", 9.75F);
            this.Size = new System.Drawing.Size(616, 512);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.CalibrationPanel_Layout);
            this.panelGeneral.ResumeLayout(false);
            this.pclePanelChannels.ResumeLayout(false);
            this.pclePanelPreview.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        /// <summary>
        /// Recomputes the whole page on each layout: header across the top, two equal columns below
        /// it, and a 4:3 video frame sized to fit above the signal labels and bars.
        /// </summary>
        private void CalibrationPanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            panelGeneral.Location = new System.Drawing.Point( 0, 0 );
            panelGeneral.Size = new System.Drawing.Size( ClientSize.Width, panelGeneral.Height );
            
            pclePanelChannels.Location = new System.Drawing.Point( 10, panelGeneral.Bottom + 10 );
            // With a 616 pixel client width each column is (616 - 30) / 2 = 293 pixels wide,
            // leaving 10-pixel margins at the left, between the columns and at the right.
            pclePanelChannels.Size = new System.Drawing.Size( ( ClientSize.Width - 30 ) / 2, ClientSize.Height - pclePanelChannels.Top );

            // The scan button sits in the bottom-right corner of the channel column; the checkbox
            // goes above it and the list fills the rest, so they must be placed in this order.
            pcleButtonScan.Location = new System.Drawing.Point( pclePanelChannels.Width - 10 - pcleButtonScan.Width, pclePanelChannels.Height - 10 - pcleButtonScan.Height );
            pcleCheckBoxSelfPoweredAntenna.Location = new System.Drawing.Point( 10, pcleButtonScan.Top - 10 - pcleCheckBoxSelfPoweredAntenna.Height );
            pcleCheckBoxSelfPoweredAntenna.Size = new System.Drawing.Size( pclePanelChannels.Width - 20, pcleCheckBoxSelfPoweredAntenna.Height );
            listViewChannels.Location = new System.Drawing.Point( 10, 20 );
            listViewChannels.Size = new System.Drawing.Size( pclePanelChannels.Width - 20, pcleCheckBoxSelfPoweredAntenna.Top - 20 - listViewChannels.Top );

            // Leaves 20 pixels of the list width for the vertical scroll bar.
            columnHeaderName.Width = listViewChannels.Width - 20;

            pclePanelPreview.Location = new System.Drawing.Point( pclePanelChannels.Right + 10, panelGeneral.Bottom + 10 );
            pclePanelPreview.Size = new System.Drawing.Size( ( ClientSize.Width - 30 ) / 2, ClientSize.Height - pclePanelPreview.Top );
            
            labelSignalStrength.Size = new System.Drawing.Size( pclePanelPreview.Width - 20, labelSignalStrength.Height );
            labelSignalQuality.Size = new System.Drawing.Size( pclePanelPreview.Width - 20, labelSignalQuality.Height );

            // The bar heights are fixed at 15 here because the video height calculation below
            // reads them.
            progressBarSignalStrength.Size = new System.Drawing.Size( pclePanelPreview.Width - 60, 15 );
            progressBarSignalQuality.Size = new System.Drawing.Size( pclePanelPreview.Width - 60, 15 );

            // Starts from three quarters of the usable column width, then caps it at the height
            // left after the labels, bars and 80 pixels of spacing. With a 293 pixel column, 23
            // pixel labels and 434 pixels of height: (293 - 40) * 3 / 4 = 189, the height limit is
            // 434 - 23 - 23 - 15 - 15 - 80 = 278, 189 stays, and the frame is 4 * 189 / 3 = 252
            // wide and 189 high, centred at x = 20.
            int videoWidth = ( pclePanelPreview.Width - 40 ) * 3 / 4;
            int videoHeight = pclePanelPreview.Height - labelSignalQuality.Height - labelSignalStrength.Height - progressBarSignalQuality.Height - progressBarSignalStrength.Height - 80;

            if ( videoHeight < videoWidth ) videoWidth = videoHeight;
            int width = 4 * videoWidth / 3;

            frameControl1.Location = new System.Drawing.Point( ( pclePanelPreview.Width - width ) / 2, 30 );
            frameControl1.Size = new System.Drawing.Size( width, videoWidth );
            if ( _playerControl != null )
            {
                _playerControl.Location = new System.Drawing.Point( 2, 2 );
                _playerControl.Size = new System.Drawing.Size( frameControl1.Width - 4, frameControl1.Height - 4 );
            }

            // The labels and bars are stacked under the frame, so they are placed after the frame
            // size is known.
            labelSignalStrength.Location = new System.Drawing.Point( 10, frameControl1.Bottom + 20 );
            progressBarSignalStrength.Location = new System.Drawing.Point( 30, labelSignalStrength.Bottom );

            labelSignalQuality.Location = new System.Drawing.Point( 10, progressBarSignalStrength.Bottom + 20 );
            progressBarSignalQuality.Location = new System.Drawing.Point( 30, labelSignalQuality.Bottom );
        }


        /// <summary>
        /// Handles the end of a scan, which may be called on the worker thread. It removes itself
        /// first, so each subscription is handled once.
        /// </summary>
        private void _channelFinderCalibration_CalibrationScanFinished( object sender, EventArgs e )
        {
            _channelFinderCalibration.CalibrationScanFinished -= new EventHandler( _channelFinderCalibration_CalibrationScanFinished );
            _running = false;
            pcleButtonScan.Text = Global.Translated("Channel.Calibrate.Device.Scan.Start.Text" );
            if (_channelFinderCalibration.CalibrationChannel != null)
            {
                // found
                listViewChannels.Items.Clear();
                // The list then holds only the found channel, built with the descriptor-only
                // constructor, so its Channel property is null.
                listViewChannels.Items.Add( new ChannelDescriptorListViewItem( _channelFinderCalibration.CalibrationChannel ) );
            }
            else
            {
                // not found
                string text = Global.Translated("Channel.Calibration.Device.ScanFailed.Message" );
                string caption = Global.Translated("Channel.Calibration.Device.ScanFailed.Title" );
                BraviVia.PMC.Settings.Controls.MessageBox.Show( this, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning );
            }
            // Both views are turned back on after the scan, whether or not a channel was found.
            AdjustInfoView( true );
            AdjustListView( true );
            PTrace.D2( "Calibration Scan done" );
        }

        /// <summary>
        /// Plays the selected entry's descriptor in the preview. Only the descriptor is used, so
        /// both kinds of list item work.
        /// </summary>
        private void listViewChannels_DoubleClick(object sender, System.EventArgs e)
        {
            if (listViewChannels.SelectedItems.Count == 0) return;

            ChannelDescriptorListViewItem channelDescriptorListViewItem = listViewChannels.SelectedItems[0] as ChannelDescriptorListViewItem;

            // Skips any selected item that is not a ChannelDescriptorListViewItem.
            if (channelDescriptorListViewItem == null ) return;

            try
            {
                // try to start the Playback
                PlayerProcess.Instance.AddPlaybackObject( channelDescriptorListViewItem.ChannelDescriptor );
                PlayerProcess.Instance.StartPlayback();
                AdjustInfoView( true );
            }
            catch
            {
                // Any exception from adding the object or starting playback ends up here; the
                // signal view is then disabled and reset to zero.
                PMC.Settings.Controls.MessageBox.Show( this, "Error.Playback.Failed", "PMC.Settings.Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                AdjustInfoView( false );
            }
        }

        /// <summary>
        /// Reads the checkbox's Checked property rather than the argument, and writes it only when
        /// the device has the antenna parameter.
        /// </summary>
        private void pcleCheckBoxSelfPoweredAntenna_CheckedChanged( bool newValue )
        {
            if (_channelFinderCalibration.SelfPoweredAntenna != null)
            {
                _channelFinderCalibration.SelfPoweredAntenna.Value = pcleCheckBoxSelfPoweredAntenna.Checked;
            }
        }

        private void SignalStrength_ValueChanged( object sender, EventArgs e )
        {
            // Invoke blocks until the UI thread has run the update, so the event source waits for
            // each repaint.
            Invoke( new UpdateSignalMethod( UpdateSignalStrength ) );
        }

        private void SignalQuality_ValueChanged( object sender, EventArgs e )
        {
            Invoke( new UpdateSignalMethod( UpdateSignalQuality ) );
        }

        private void UpdateSignalStrength()
        {
            // The value is read through its text form, so it must format as an integer. The
            // ProgressBar setter throws unless the result lies within the bar's Minimum to
            // Maximum, 0 to 100 by default here.
            int signalStrength = int.Parse( _channelFinderCalibration.SignalStrength.Value.ToString() );
            labelSignalStrength.Text = string.Format( Global.Translated("Channel.Calibrate.Device.labelSignalStrengthValued.Text"), signalStrength.ToString() );
            progressBarSignalStrength.Value = signalStrength;
        }

        private void UpdateSignalQuality()
        {
            int signalQuality = int.Parse( _channelFinderCalibration.SignalQuality.Value.ToString() );
            labelSignalQuality.Text = string.Format( Global.Translated("Channel.Calibrate.Device.labelSignalQualityValued.Text"), signalQuality.ToString() );
            progressBarSignalQuality.Value = signalQuality;
        }

        /// <summary>
        /// With false, it disables both signal rows and resets them to zero and the plain captions.
        /// With true, it enables only the rows whose parameter exists and leaves the others as they
        /// were.
        /// </summary>
        private void AdjustInfoView( bool enable )
        {
            if (!enable)
            {
                labelSignalQuality.Enabled = false;
                labelSignalStrength.Enabled = false;
                progressBarSignalQuality.Enabled = false;
                progressBarSignalStrength.Enabled = false;

                progressBarSignalQuality.Value = 0;
                progressBarSignalStrength.Value = 0;
                labelSignalQuality.Text = Global.Translated("Channel.Calibrate.Device.labelSignalQuality.Text" );
                labelSignalStrength.Text = Global.Translated("Channel.Calibrate.Device.labelSignalStrength.Text" );
                return;
            }

            if (_channelFinderCalibration.SignalQuality != null)
            {
                labelSignalQuality.Enabled = true;
                progressBarSignalQuality.Enabled = true;
            }

            if (_channelFinderCalibration.SignalStrength != null)
            {
                labelSignalStrength.Enabled = true;
                progressBarSignalStrength.Enabled = true;
            }
            labelSignalQuality.Text = Global.Translated("Channel.Calibrate.Device.labelSignalQuality.Text" );
            labelSignalStrength.Text = Global.Translated("Channel.Calibrate.Device.labelSignalStrength.Text" );
        }

        /// <summary>
        /// The list and the antenna checkbox are switched together; the checkbox is enabled even
        /// when the device has no antenna parameter.
        /// </summary>
        private void AdjustListView( bool enable )
        {
            listViewChannels.Enabled = enable;
            pcleCheckBoxSelfPoweredAntenna.Enabled = enable;
        }

        /// <summary>
        /// Rebuilds the list from every Channel the query returns, adding one item for each
        /// descriptor the device accepts. If the device is not an IObjectConsumer, or the query
        /// returns null or nothing, the list stays empty. The list sorts items by channel name in
        /// ascending order.
        /// </summary>
        private void UpdateChannels()
        {
            AdjustInfoView( false );
            listViewChannels.Items.Clear();    

            IObjectConsumer objectConsumer = _channelFinderCalibration as IObjectConsumer;
            if ( objectConsumer != null )
            {
                IQuery channelFinderQuery = new Query( typeof( Channel ) );
                IQueryResult queryResult = channelFinderQuery.Execute();
                if ( ( queryResult != null ) && ( queryResult.Count > 0 ) )
                {
                    foreach ( Channel searchedChannel in queryResult )
                    {
                        if ( searchedChannel.ChannelDescriptors != null )
                        {
                            foreach ( IChannelDescriptor searchedChannelDescriptor in searchedChannel.ChannelDescriptors )
                            {
                                // the Channel Finder is not interested in mapping channel, RFInput, etc. :
                                if ( objectConsumer.CanAccept( searchedChannelDescriptor ) )
                                {
                                    listViewChannels.Items.Add( new ChannelDescriptorListViewItem( searchedChannel, searchedChannelDescriptor ) );
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// List entry that carries the descriptor to play and, for queried entries, the owning
        /// channel. Its Text is what the list shows and sorts by.
        /// </summary>
        private class ChannelDescriptorListViewItem : ListViewItem
        {
            private Channel _channel;
            private IChannelDescriptor _channelDescriptor;

            /// <summary>
            /// Used for queried channels; the channel name becomes the displayed text.
            /// </summary>
            public ChannelDescriptorListViewItem( Channel channel, IChannelDescriptor channelDescriptor )
            {
                _channel = channel;
                _channelDescriptor = channelDescriptor;

                Text = channel.Name;
            }

            /// <summary>
            /// Used for the scan result; there is no channel, so Channel returns null and the text
            /// comes from a translated format string filled with the descriptor's name.
            /// </summary>
            public ChannelDescriptorListViewItem( IChannelDescriptor channelDescriptor )
            {
                _channelDescriptor = channelDescriptor;

                Text = string.Format( Global.Translated("Channel.Calibration.Device.CalibrationChannel"), channelDescriptor.Name );
            }

            public override string ToString()
            {
                return Text;
            }

            public Channel Channel
            {
                get { return _channel; }
            }

            public IChannelDescriptor ChannelDescriptor
            {
                get { return _channelDescriptor; }
            }
        }
    }
}

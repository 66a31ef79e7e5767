/*
 * Drives an antenna calibration page. It lists the channel descriptors the calibration object
 * accepts, starts and stops that object's calibration scan, plays a chosen descriptor in an
 * embedded player, and shows signal strength and quality as they change. OnActivated has to run
 * before the other handlers, because it creates the player control, fills the list and subscribes
 * to the signal events; OnDeactivated removes those subscriptions and the player. A scan spans two
 * calls: the scan button subscribes to CalibrationScanFinished and starts the scan, and the
 * finished handler unsubscribes, clears the running flag and shows the resulting calibration
 * channel.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Elreno.Spezi.Controls;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using PlayerProcess = BraviVia.LORRETOR.Base.Player.PlayerProcess;
using BraviVia.PMC.Settings.Base;
using PTraceConfig = BraviVia.PMC.Settings.Base.PTraceConfig;
using BraviVia.PMC.Settings.Base.Controls;
using BraviVia.PMC.Settings.Controls;
using BraviVia.QUASL;
using MB=BraviVia.PMC.Settings.Base.Controls.MessageBox;
using BraviVia.PMC.Base;using BraviVia.PMC.Base.MediaItems.Queries;

namespace BraviVia.PMC.Settings.Channel.Scan.AntennaCalibration {
	using Channel = BraviVia.PMC.Base.MediaItems.Channel;

	public partial class CalibrationPanel : SettingsPanel {

		/// <summary>
		/// Filled by the one-argument constructor with an "as" cast, so it is null when the object
		/// does not implement the interface; the other members of the panel assume it is set.
		/// </summary>
		private IChannelFinderCalibration _channelFinderCalibration;
		private PlayerControl _playerControl;
		private Thread _workerThread;
		/// <summary>
		/// True from a start click until CalibrationScanFinished arrives; it decides whether the
		/// scan button starts or stops, and whether OnDeactivated has to stop a scan.
		/// </summary>
		private bool _running = false;

		/// <summary>
		/// 	Constructor for the CalibrationPanel
		/// </summary>
		public CalibrationPanel() {
			InitializeComponent();
		}

		/// <summary>
		/// 	Constructor for the CalibrationPanel
		/// </summary>
		public CalibrationPanel( object objectToConfigure ) : this() {
			// The parameterless constructor runs first, so the designer controls exist before the
			// calibration object is stored.
			_channelFinderCalibration = objectToConfigure as IChannelFinderCalibration;
		}


		#region Member functions

		/// <summary>
		/// 	This member is called to do basic panel initializations.
		/// </summary>
		public override void OnActivated() {
			base.OnActivated();
			// Global is initialized before any translation or device-name lookup below uses it.
			Global.Initialize();
			// A fresh player control is created on each activation and filled into the frame; the
			// Layout handler sizes it once this field is non-null.
			_playerControl = new PlayerControl();
			_playerControl.Dock = DockStyle.Fill;
			frameControl1.Controls.Add( _playerControl );
			// Also calls AdjustInfoView(false), so the signal bars start disabled at 0 until a
			// playback or a finished scan enables them.
			UpdateChannels();
			// Each source is optional; only the ones present get a handler, and OnDeactivated
			// detaches under the same null checks.
			if( _channelFinderCalibration.SignalStrength != null )
				_channelFinderCalibration.SignalStrength.ValueChanged += SignalStrength_ValueChanged;
			if( _channelFinderCalibration.SignalQuality != null )
				_channelFinderCalibration.SignalQuality.ValueChanged += SignalQuality_ValueChanged;
			// The checkbox is usable only when the device exposes the setting, and it then mirrors
			// the stored boolean value.
			if( _channelFinderCalibration.SelfPoweredAntenna != null ) {
				pcleCheckBoxSelfPoweredAntenna.Enabled = true;
				pcleCheckBoxSelfPoweredAntenna.Checked = (bool)_channelFinderCalibration.SelfPoweredAntenna.Value;
			}
			else {
				pcleCheckBoxSelfPoweredAntenna.Enabled = false;
				pcleCheckBoxSelfPoweredAntenna.Checked = false;
			}
			Translate();
		}

		/// <summary>
		/// 	This member is called in translating the panel.
		/// </summary>
		private void Translate() {
			string deviceName = Global.TranslateDeviceName( _channelFinderCalibration.Name, false );
			panelGeneral.Translate( "Channel.Calibrate.Device.", deviceName );

			// Panel
			pclePanelChannels.GroupBoxCaption = Global.Translated( "Channel.Calibrate.Device.pclePanelChannels.Text" );
			pclePanelPreview.GroupBoxCaption = Global.Translated( "Channel.Calibrate.Device.pclePanelPreview.Text" );

			// Label
			labelSignalQuality.Text = Global.Translated( "Channel.Calibrate.Device.labelSignalQuality.Text" );
			labelSignalStrength.Text = Global.Translated( "Channel.Calibrate.Device.labelSignalStrength.Text" );

			// CheckBox
			pcleCheckBoxSelfPoweredAntenna.Text = Global.Translated( "Channel.Calibrate.Device.SelfPoweredAntenna.Text" );

			// Button
			pcleButtonScan.Text = Global.Translated( "Channel.Calibrate.Device.Scan.Start.Text" );
		}

		/// <summary>
		/// 	This member is called to close the panel.
		/// </summary>
		public override void OnDeactivated() {
			// A running scan is asked to stop, and the worker thread is polled every 100 ms until
			// it leaves the Running state.
			if( _running ) {
				_channelFinderCalibration.StopCalibrationScan();
				while( _workerThread != null && _workerThread.ThreadState == System.Threading.ThreadState.Running ) {
					Thread.Sleep( 100 );
				}
				_workerThread = null;
			}
			// The handlers are detached so that later value changes no longer call Invoke on this
			// panel.
			if( _channelFinderCalibration.SignalStrength != null )
				_channelFinderCalibration.SignalStrength.ValueChanged -= SignalStrength_ValueChanged;
			if( _channelFinderCalibration.SignalQuality != null )
				_channelFinderCalibration.SignalQuality.ValueChanged -= SignalQuality_ValueChanged;

			// The active player is closed and the frame emptied, so the next OnActivated can add a
			// new player control.
			PlayerProcess.Instance.CloseActivePlayer();
			PlayerProcess.Instance.PlayerAllocator = null;
			frameControl1.Controls.Clear();
			_playerControl = null;
			base.OnDeactivated();
		}

		private void _channelFinderCalibration_CalibrationScanFinished( object sender, EventArgs e ) {
			// The subscription is made per scan in pcleButtonScan_Click and removed here, so each
			// scan raises this handler once.
			_channelFinderCalibration.CalibrationScanFinished -= _channelFinderCalibration_CalibrationScanFinished;
			_running = false;
			pcleButtonScan.Text = Global.Translated( "Channel.Calibrate.Device.Scan.Start.Text" );
			// On success the list is replaced by one row built with the descriptor-only
			// constructor, so that row's Channel is null. A null result leaves the old list in
			// place and shows a warning.
			if( _channelFinderCalibration.CalibrationChannel != null ) {
				listViewChannels.Items.Clear();
				listViewChannels.Items.Add( new ChannelDescriptorListViewItem( _channelFinderCalibration.CalibrationChannel ) );
			}
			else {
				string msg = Global.Translated( "Channel.Calibration.Device.ScanFailed.Message" );
				string title = Global.Translated( "Channel.Calibration.Device.ScanFailed.Title" );
				MB.Show( this, msg, title, MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
			// Both views are re-enabled whether the scan succeeded or failed.
			AdjustInfoView( true );
			AdjustListView( true );
			PTrace.D2( PTraceConfig.DefaultTraceModule, "Calibration Scan done" );
		}

		#endregion


		#region Event processing

		private void listViewChannels_DoubleClick( object sender, EventArgs e ) {
			// MultiSelect is off, so at most one item is selected.
			if( listViewChannels.SelectedItems.Count == 0 )
				return;
			var selectedItem = listViewChannels.SelectedItems[0] as ChannelDescriptorListViewItem;
			if( selectedItem == null )
				return;
			// Any exception from queuing or starting playback is caught; the message box is shown
			// and the signal views stay disabled.
			try {
				PlayerProcess.Instance.AddPlaybackObject( selectedItem.ChannelDescriptor );
				PlayerProcess.Instance.StartPlayback();
				AdjustInfoView( true );
			}
			catch {
				MB.Show( this, "Error.Playback.Failed", /*Caption*/"PMC.Settings.Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
				AdjustInfoView( false );
			}
		}

		/// <summary>
		/// Starts the calibration scan of the device, or stops the running one; either way
		/// CalibrationScanFinished brings the views back.
		/// </summary>
		private void pcleButtonScan_Click( object sender, EventArgs e ) {
			// A second click while running only requests the stop; the views come back when
			// CalibrationScanFinished arrives.
			if( _running ) {
				_channelFinderCalibration.StopCalibrationScan();
				return;
			}
			_running = true;
			pcleButtonScan.Text = Global.Translated( "Channel.Calibrate.Device.Scan.Stop.Text" );
			// The signal views and the list are disabled for the length of the scan.
			AdjustInfoView( false );
			AdjustListView( false );
			_channelFinderCalibration.CalibrationScanFinished += _channelFinderCalibration_CalibrationScanFinished;
			_channelFinderCalibration.StartCalibrationScan();
		}

		/// <summary>
		/// The stored value is taken from the checkbox's Checked state.
		/// </summary>
		private void pcleCheckBoxSelfPoweredAntenna_CheckedChanged( bool newValue ) {
			if( _channelFinderCalibration.SelfPoweredAntenna != null )
				_channelFinderCalibration.SelfPoweredAntenna.Value = pcleCheckBoxSelfPoweredAntenna.Checked;
		}

		private void SignalStrength_ValueChanged( object sender, EventArgs e ) {
			// Control.Invoke runs the update on the thread that owns the panel and blocks until it
			// finishes.
			Invoke( new UpdateSignalMethod(UpdateSignalStrength) );
		}

		private void SignalQuality_ValueChanged( object sender, EventArgs e ) {
			Invoke( new UpdateSignalMethod(UpdateSignalQuality) );
		}

		private void UpdateSignalStrength() {
			// The value is read as text and parsed. For example, a value of 57 gives the caption
			// formatted with "57" and a bar at 57. The bar keeps its default range of 0 to 100,
			// and a value outside that range is rejected by the ProgressBar.
			int signalStrength = int.Parse( _channelFinderCalibration.SignalStrength.Value.ToString() );
			labelSignalStrength.Text = string.Format( Global.Translated( "Channel.Calibrate.Device.labelSignalStrengthValued.Text" ), signalStrength.ToString() );
			progressBarSignalStrength.Value = signalStrength;
		}


		#endregion

		/// <summary>
		/// A list row that carries the descriptor to play and, for rows from the channel query, its
		/// owning channel.
		/// </summary>
		private class ChannelDescriptorListViewItem : ListViewItem {
			public ChannelDescriptorListViewItem( Channel channel, IChannelDescriptor channelDescriptor ) {
				_channel = channel;
				_channelDescriptor = channelDescriptor;
				Text = channel.Name;
			}

			/// <summary>
			/// Used for the scan result, which has no channel; the row text is the translated
			/// format filled with the descriptor name.
			/// </summary>
			public ChannelDescriptorListViewItem( IChannelDescriptor channelDescriptor ) {
				_channelDescriptor = channelDescriptor;
				Text = string.Format( Global.Translated("Channel.Calibration.Device.CalibrationChannel"), channelDescriptor.Name );
			}

			public override string ToString() {
				return Text;
			}

			public Channel Channel {
				get { return _channel; }
			}

			public IChannelDescriptor ChannelDescriptor {
				get { return _channelDescriptor; }
			}

			private Channel _channel;
			private IChannelDescriptor _channelDescriptor;
		}
		/// <summary>
		/// Parameterless delegate handed to Invoke by the signal handlers.
		/// </summary>
		private delegate void UpdateSignalMethod();

		private void UpdateSignalQuality() {
			// Works like UpdateSignalStrength: for example, a value of 80 gives the caption with
			// "80" and the bar at 80.
			int signalQuality = int.Parse( _channelFinderCalibration.SignalQuality.Value.ToString() );
			labelSignalQuality.Text = string.Format( Global.Translated( "Channel.Calibrate.Device.labelSignalQualityValued.Text" ), signalQuality.ToString() );
			progressBarSignalQuality.Value = signalQuality;
		}

		private void AdjustInfoView( bool enable ) {
			// Disabling also resets both bars to 0 and restores the captions without a value.
			if( !enable ) {
				labelSignalQuality.Enabled = false;
				labelSignalStrength.Enabled = false;
				progressBarSignalQuality.Enabled = false;
				progressBarSignalStrength.Enabled = false;
				progressBarSignalQuality.Value = 0;
				progressBarSignalStrength.Value = 0;
				labelSignalQuality.Text = Global.Translated( "Channel.Calibrate.Device.labelSignalQuality.Text" );
				labelSignalStrength.Text = Global.Translated( "Channel.Calibrate.Device.labelSignalStrength.Text" );
			}
			else {
				// Enabling turns on only the rows whose signal source exists, so a device without
				// a quality source keeps that row disabled.
				if( _channelFinderCalibration.SignalQuality != null ) {
					labelSignalQuality.Enabled = true;
					progressBarSignalQuality.Enabled = true;
				}
				if( _channelFinderCalibration.SignalStrength != null ) {
					labelSignalStrength.Enabled = true;
					progressBarSignalStrength.Enabled = true;
				}
				labelSignalQuality.Text = Global.Translated( "Channel.Calibrate.Device.labelSignalQuality.Text" );
				labelSignalStrength.Text = Global.Translated( "Channel.Calibrate.Device.labelSignalStrength.Text" );
			}
		}

		/// <summary>
		/// The list and the antenna checkbox are enabled and disabled together.
		/// </summary>
		private void AdjustListView( bool enable ) {
			listViewChannels.Enabled = enable;
			pcleCheckBoxSelfPoweredAntenna.Enabled = enable;
		}

		private void UpdateChannels() {
			AdjustInfoView( false );
			listViewChannels.Items.Clear();
			// Without the IObjectConsumer interface nothing is accepted and the list stays empty.
			IObjectConsumer consumer = _channelFinderCalibration as IObjectConsumer;
			if( consumer != null ) {
				// All stored channels are queried. Each of their descriptors that the consumer
				// accepts becomes one row, so a channel with two accepted descriptors shows twice
				// under its name.
				IQuery query = new Query( typeof(Channel) );
				IQueryResult result = query.Execute();
				if( result != null && result.Count > 0 ) {
					foreach( Channel channel in result ) {
						if( channel.ChannelDescriptors != null ) {
							foreach( IChannelDescriptor channelDescriptor in channel.ChannelDescriptors ) {
								if( consumer.CanAccept( channelDescriptor ) ) {
									listViewChannels.Items.Add( new ChannelDescriptorListViewItem( channel, channelDescriptor ) );
								}
							}
						}
					}
				}
			}
		}
	}
}

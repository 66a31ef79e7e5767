/*
 * Runs a short calibration scan on one antenna input and keeps the channels the tuner finds. The
 * first of them serves as the calibration channel, alongside the signal strength, signal quality
 * and antenna power properties looked up in the component's configuration. StartCalibrationScan
 * locks a new hook, subscribes to tuner events, starts the graph if needed and asks the tuner for
 * a calibration scan. It then releases everything in Cleanup and raises CalibrationScanFinished.
 * The found-channel handler stops the tuner after three channels.
 */
namespace BraviVia.PMC.Plugins.PVR
{
	using System;
	using System.ComponentModel;
	using System.Collections;
	using System.Threading;

	using BraviVia.PMC.Base;
	using BraviVia.PMC.Base.MediaItems;
	using BraviVia.OOF;

	public class ChannelFinderCalibration : System.ComponentModel.Component, IChannelFinderCalibration, IObjectConsumer
	{
		private PvrComponent _pvrComponent = null;
		private PvrHook _pvrHook = null;
		private ArrayList _channelsFound = null;
		private int _antennaIndex = 0;
		/// <summary>
		/// Guards against overlapping StartCalibrationScan calls and is set around
		/// ExecuteChannelScan.
		/// </summary>
		private bool _running = false;
		private bool _stopping = false;
		/// <summary>
		/// True only when ExecuteChannelScan started the graph, so Cleanup stops it and restores
		/// the previous state.
		/// </summary>
		private bool _buildGraph = false;

		#region Construction
		public ChannelFinderCalibration(PvrComponent pvrComponent, int antennaIndex)
		{
			_pvrComponent = pvrComponent;
			_antennaIndex = antennaIndex;
		}
		#endregion

		#region Control Properties
		/// <summary>
		/// Gets the current PVR component
		/// </summary>
		public PvrComponent PvrComponent
		{
			get
			{
				return _pvrComponent;
			}
		}
		#endregion
		
		#region IObjectConsumer Members

		/// <summary>
		/// Checks whether this component can use an ObjectProvider (e.g. a Property, or IPluginComponent)
		/// </summary>
		/// <returns>true if this component can use obj as a provider</returns>
		public bool CanAccept(object obj)
		{
			// Accepts only channel descriptors that are already listed in the component's
			// ChannelDescriptors.
			if ((obj is IPvrChannelDescriptor) && _pvrComponent.ChannelDescriptors.Contains(obj))
			{
				return true;
			}
			return false;
		}

		#endregion

		#region IChannelFinderCalibration Members

		/// <summary>
		/// Gets Name of Calibration Finder
		/// </summary>
		public string Name
		{
			get
			{
				return _pvrComponent.FullName;
			}
		}

		/// <summary>
		/// Gets Signal Strength Property
		/// </summary>
		public IProperty SignalStrength
		{
			get
			{
				// Returns the first SignalStrengthProperty in PlayerSettings, or null when
				// PlayerSettings is not an ArrayList or holds none; SignalQuality and
				// SelfPoweredAntenna work the same way, the latter over ScanSettings.
				ArrayList properties = _pvrComponent.Configuration.PlayerSettings as ArrayList;
				if (properties != null)
				{
					foreach (object o in  properties)
					{
						if (o is BraviVia.PMC.Plugins.PVR.Properties.SignalStrengthProperty)
						{
							return o as IProperty;
						}
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Gets Signal Quality Property
		/// </summary>
		public IProperty SignalQuality
		{
			get
			{
				ArrayList properties = _pvrComponent.Configuration.PlayerSettings as ArrayList;
				if (properties != null)
				{
					foreach (object o in  properties)
					{
						if (o is BraviVia.PMC.Plugins.PVR.Properties.SignalQualityProperty)
						{
							return o as IProperty;
						}
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Gets Antenna Power Property
		/// </summary>
		public IProperty SelfPoweredAntenna
		{
			get
			{
				ArrayList properties = _pvrComponent.Configuration.ScanSettings as ArrayList;
				if (properties != null)
				{
					foreach (object o in  properties)
					{
						if (o is BraviVia.PMC.Plugins.PVR.Properties.SelfPoweredAntennaProperty)
						{
							return o as IProperty;
						}
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Gets Calibration Channel
		/// </summary>
		public IChannelDescriptor CalibrationChannel
		{
			get
			{
				// Returns the first channel found by the last calibration scan that got the graph
				// running, or null before any such scan.
				if (_channelsFound != null && _channelsFound.Count > 0)
				{
					return _channelsFound[0] as IChannelDescriptor;
				}
				
				return null;
			}
		}
		#endregion

		#region Calibration Scan Control

		/// <summary>
		/// Event CalibrationScanFinished
		/// </summary>
		public event System.EventHandler CalibrationScanFinished;
		private void RaiseCalibrationScanFinished()
		{
			if(this.CalibrationScanFinished != null)
			{
				// Listener exceptions are swallowed.
				try { CalibrationScanFinished(this, EventArgs.Empty); }
				catch {}
			}
		}

		/// <summary>
		/// Stop Calibration Scanning
		/// </summary>
		public void StopCalibrationScan()
		{
			if (!_running || _stopping)
				return;

			_stopping = true;
			// Requires the hook of a running scan.
			_pvrHook.Tuner.StopScan();
		}

		/// <summary>
		/// Start Calibration Scanning
		/// </summary>
		public void StartCalibrationScan()
		{
			if (_running)
				return;

			if(!_pvrComponent.Active)
			{
				// Nothing to do
				RaiseCalibrationScanFinished();
				return;
			}


			// we are now active
			_stopping = false;
			_running = true;

			// Failures are logged and swallowed; _running is cleared and the finished event is
			// raised on every path past the activity check.
			try
			{
				ExecuteChannelScan();
			}
			catch (Exception e)
			{
				QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
			}

			_running = false;
			RaiseCalibrationScanFinished();
		}

		private void ExecuteChannelScan()
		{
			// A new hook is created and locked on each call, without retries, and a failed lock
			// throws back to StartCalibrationScan.
			_pvrHook = _pvrComponent.CreateHook();
			if ((_pvrHook == null) || !_pvrHook.IsAvailable)
			{
				throw new Exception("PVR not available");
			}

			_pvrHook.Lock();
			PvrTuner pvrtuner = _pvrHook.Tuner;
			// Without a tuner the hook is released again before returning.
			if (pvrtuner == null)
			{
				_pvrHook.Unlock();
				_pvrHook.Reset();
				_pvrHook = null;
				return;
			}

			_pvrComponent.ActivateInGroup();

			ConnectTunerEvents();

			// Records whether the graph must be started here, which decides whether Cleanup stops
			// it again.
			_buildGraph = !_pvrHook.IsRunning;
			bool success = true;
			try
			{
				if (_buildGraph)
				{
					_pvrHook.StateManager.Set(new PvrStatePreview(null), _pvrHook.Pvr);
					success = _pvrHook.Run();
				}

				if (success)
				{
					// The found-channel list is replaced only when the graph is running, so a
					// failed start keeps the previous calibration channel.
					_channelsFound = new ArrayList();
					pvrtuner.StartScan(null, PvrTunerScanMode.Calibration, _antennaIndex);
				}
			}
			finally
			{
				// Cleanup runs on every path, including exceptions, so the hook is unlocked and
				// the events are disconnected.
				Cleanup();
			}
		}

		private void Cleanup()
		{
			if (_pvrHook != null)
			{
				if (_buildGraph)
				{
					QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "Stop graph");
					_pvrHook.Stop();
					_pvrHook.StateManager.Restore();
					_buildGraph = false;
				}

				DisconnectTunerEvents();

				_pvrHook.Unlock();
				_pvrHook.Reset();
				_pvrHook = null;
			}
		}

		#endregion

		#region Tuner Event Handler
		private void Tuner_ChannelFound(object sender, PvrTunerChannelFoundEventArgs e)
		{
			// Each found channel is appended, and the third one triggers StopScan on the tuner.
			_channelsFound.Add(e.ChannelDescriptor);

			if (_channelsFound.Count >= 3)
			{
				_pvrHook.Tuner.StopScan();
			}
		}

		private void Tuner_OnChannelScanEnd(object sender, EventArgs e)
		{
			// Raises CalibrationScanFinished when the tuner reports the end of the scan while the
			// events are still connected.
			RaiseCalibrationScanFinished();
		}

		PvrTunerChannelFoundEventHandler _channelFoundHandler;
		PvrTunerChannelFoundEventHandler ChannelFoundHandler
		{
			get
			{
				if (_channelFoundHandler == null)
				{
					_channelFoundHandler = new PvrTunerChannelFoundEventHandler(this.Tuner_ChannelFound);
				}
				return _channelFoundHandler;
			}
		}

		EventHandler _channelScanEndHandler;
		EventHandler ChannelScanEndHandler
		{
			get
			{
				if (_channelScanEndHandler == null)
				{
					_channelScanEndHandler = new EventHandler(this.Tuner_OnChannelScanEnd);
				}
				return _channelScanEndHandler;
			}
		}

		private void ConnectTunerEvents()
		{
			// Subscribes the cached handlers, which DisconnectTunerEvents removes again as the
			// same instances; both need _pvrHook to be set.
			PvrTuner tuner = _pvrHook.Tuner;
			tuner.ChannelFound += ChannelFoundHandler;
			tuner.ChannelScanEnded += ChannelScanEndHandler;
		}

		private void DisconnectTunerEvents()
		{
			PvrTuner tuner = _pvrHook.Tuner;
			tuner.ChannelFound -= ChannelFoundHandler;
			tuner.ChannelScanEnded -= ChannelScanEndHandler;
		}
		#endregion
	}
}

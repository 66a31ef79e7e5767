using System;
using System.Collections;
using BraviVia.QUASL;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Plugins.PVR.Configuration;
using Interop.TaldeVel;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// A channel found while scanning, as the descriptor the configuration made of it.
	/// </summary>
	public class PvrTunerChannelFoundEventArgs : EventArgs
	{
		private IPvrChannelDescriptor _channelDescriptor;

		public PvrTunerChannelFoundEventArgs(IPvrChannelDescriptor channelDescriptor)
		{
			_channelDescriptor = channelDescriptor;
		}

		public IPvrChannelDescriptor ChannelDescriptor
		{
			get { return _channelDescriptor; }
		}
	}

	/// <summary>
	/// Progress of a scan: Step of Max steps done.
	/// </summary>
	public class PvrTunerScanTickEventArgs : EventArgs
	{
		private int _step;
		private int _max;

		public PvrTunerScanTickEventArgs(int step, int max)
		{
			_step = step;
			_max = max;
		}

		public int Step
		{
			get { return _step; }
		}

		public int Max
		{
			get { return _max; }
		}
	}

	/// <summary>
	/// The tuner input of a hooked PVR: tunes it to channels and descriptors, scans it for
	/// channels and reads its signal. The tuner's events come through a tuner connection, which is
	/// connected to the input while a scan runs. A scan puts the channels it finds into the
	/// channel list whose id is set on the input (propTunerChannelListId); FinalizeScan commits
	/// that list.
	/// </summary>
	public class PvrTuner : IDisposable
	{
		private PvrHook _pvrHook;
		private TunerConnection3 _connection = null;
		private PvrChannelList _scanList = null;
		private PvrTunerScanMode _scanMode = PvrTunerScanMode.Normal;
		private string _scanSatelliteName = null;
		private Channel _currentChannel = null;
		private IPvrChannelDescriptor _currentChannelDescriptor = null;

		public event PvrTunerChannelFoundEventHandler ChannelFound;
		public event PvrTunerScanTickEventHandler ChannelScanTick;
		public event EventHandler ChannelScanEnded;
		public event EventHandler ChannelChanged;

		public PvrTuner(PvrHook pvrHook)
		{
			_pvrHook = pvrHook;
		}

		public void Disconnect()
		{
			DisconnectEvents();
			_pvrHook = null;
		}

		public void Dispose()
		{
			Disconnect();
		}

		#region Input

		/// <summary>
		/// The current input of the device source; null when there is none.
		/// </summary>
		public IInput Input
		{
			get
			{
				IDeviceSource source = _pvrHook.Pvr.Source as IDeviceSource;
				return source != null ? source.CurrentInput : null;
			}
		}

		/// <summary>
		/// The current input as a tuner (IAnalogTvTuner, IDVBTTuner, ...); null for an input
		/// without a tuner, such as composite video.
		/// </summary>
		public ITunerInput Tuner
		{
			get { return Input as ITunerInput; }
		}

		public IBands Bands
		{
			get { return Tuner.Bands; }
		}

		public int SignalStrength
		{
			get { return GetTunerParam(_TunerProperty.propTunerSignalStrength); }
		}

		public int SignalQuality
		{
			get { return GetTunerParam(_TunerProperty.propTunerSignalQuality); }
		}

		private int GetTunerParam(_TunerProperty id)
		{
			int value = 0;
			(Input as IGetSetParamDisp).GetLongParam((int)id, ref value);
			return value;
		}

		/// <summary>
		/// Puts the tuner's current readings into the playback information; a reading the input
		/// does not have is left out.
		/// </summary>
		public void UpdatePlaybackInformation(Hashtable information)
		{
			try { information["Tuner.Signal.Strength"] = SignalStrength; } catch {}
			try { information["Tuner.Signal.Quality"] = SignalQuality; } catch {}
		}

		#endregion

		#region Tuning

		/// <summary>
		/// The channel the tuner is on. Setting a channel tunes to this component's descriptor of
		/// it; when the component has none or the tuner refuses, the old channel stays, so the
		/// caller sees the change failed. Null just forgets the channel.
		/// </summary>
		public Channel CurrentChannel
		{
			get { return _currentChannel; }
			set
			{
				if (value == null)
				{
					_currentChannel = null;
					_currentChannelDescriptor = null;
					return;
				}
				IPvrChannelDescriptor channelDescriptor = _pvrHook.PvrComponent.GetChannelDescriptor(value);
				if (channelDescriptor == null)
				{
					PTrace.D2(PTraceConfig.DefaultTraceModule, _pvrHook.PvrComponent.FullName + " has no descriptor of " + value.Name);
					return;
				}
				if (Tune(channelDescriptor))
				{
					SetCurrent(value, channelDescriptor);
				}
			}
		}

		/// <summary>
		/// The descriptor the tuner is on; setting one tunes to it (a channel being edited has no
		/// channel yet).
		/// </summary>
		public IPvrChannelDescriptor CurrentChannelDescriptor
		{
			get { return _currentChannelDescriptor; }
			set
			{
				if (value == null)
				{
					_currentChannel = null;
					_currentChannelDescriptor = null;
					return;
				}
				if (Tune(value))
				{
					SetCurrent(null, value);
				}
			}
		}

		private bool Tune(IPvrChannelDescriptor channelDescriptor)
		{
			if (_pvrHook.PvrComponent.IsAuxilary)
			{
				// An auxiliary input has nothing to tune.
				return true;
			}
			IChannel channel = PvrChannelManager.Instance.GetChannel(_pvrHook.PvrComponent, channelDescriptor) as IChannel;
			ITunerInput tuner = Tuner;
			if (channel == null || tuner == null)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, "no tuner or channel for " + channelDescriptor.Name);
				return false;
			}
			return tuner.SetChannel(channel);
		}

		private void SetCurrent(Channel channel, IPvrChannelDescriptor channelDescriptor)
		{
			_currentChannel = channel;
			_currentChannelDescriptor = channelDescriptor;
			_pvrHook.PvrComponent.State.ChannelDescriptor = channelDescriptor as PvrChannelDescriptor;
			if (channel != null)
			{
				_pvrHook.PvrComponent.State.Channel = channel;
			}
			if (ChannelChanged != null)
			{
				try { ChannelChanged(this, EventArgs.Empty); } catch {}
			}
		}

		#endregion

		#region Scanning

		/// <summary>
		/// Starts a scan of the whole band range of the input, or of the LNB given, putting the
		/// channels into the component's channel list of that antenna. False when the input is no
		/// tuner or the tuner does not start.
		/// </summary>
		public bool StartScan(LNBSettings lnbSettings, PvrTunerScanMode scanMode, int antennaIndex)
		{
			ITunerInput tuner = Tuner;
			if (tuner == null)
				return false;

			_scanMode = scanMode;
			LNB lnb = GetLNB(lnbSettings);
			_scanList = PvrChannelManager.Instance.GetChannelList(_pvrHook.PvrComponent, lnb, antennaIndex) as PvrChannelList;
			// The satellite of the LNB scanned names the DVB-S channels found, as a file import names them.
			_scanSatelliteName = lnb != null ? Properties.Satellite.Get(lnb.SatelliteCode).Name : null;
			if (_scanList == null)
				return false;
			(tuner as IGetSetParamDisp).SetLongParam((int)_TunerProperty.propTunerChannelListId, _scanList.Id);

			_pvrHook.Configuration.ConfigureScan(_pvrHook, antennaIndex);

			ConnectEvents(tuner);

			IBands bands = tuner.Bands;
			tagTuningStrategy strategy = scanMode == PvrTunerScanMode.Calibration ? tagTuningStrategy.tsCalibration : tagTuningStrategy.tsExact;
			PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Scan " + bands.Count + " bands into channel list " + _scanList.Id);
			if (!tuner.StartScan(bands[1], bands[bands.Count], strategy))
			{
				DisconnectEvents();
				return false;
			}
			return true;
		}

		public void StopScan()
		{
			ITunerInput tuner = Tuner;
			if (tuner != null)
				tuner.StopScan();
		}

		/// <summary>
		/// Stores the channels the last scan put into the channel list.
		/// </summary>
		public void FinalizeScan()
		{
			if (_scanList == null)
				return;
			_scanList.Lock();
			_scanList.Commit();
			_scanList.Unlock();
			_scanList = null;
		}

		/// <summary>
		/// The LNB of the component's LNB list that the settings describe; null when scanning
		/// without LNB.
		/// </summary>
		private LNB GetLNB(LNBSettings lnbSettings)
		{
			if (lnbSettings == null)
				return null;
			PvrLNBList lnbList = PvrChannelManager.Instance.GetChannelList(_pvrHook.PvrComponent) as PvrLNBList;
			if (lnbList != null)
			{
				foreach (LNB lnb in lnbList.GetLNBs())
				{
					if (lnb.DiSEqC == lnbSettings.DiSEqC)
						return lnb;
				}
			}
			return null;
		}

		/// <summary>
		/// The channels of an auxiliary input: the input itself is its one channel, made once and
		/// kept by the component.
		/// </summary>
		public static ICollection GetChannelDescriptors(PvrComponent pvrComponent, int antennaIndex)
		{
			if (pvrComponent.ChannelDescriptors.Count == 0)
			{
				IPvrChannelDescriptor channelDescriptor = pvrComponent.Configuration.CreateChannelDescriptor(pvrComponent);
				channelDescriptor.AntennaIndex = antennaIndex;
				pvrComponent.ChannelDescriptors.Add(channelDescriptor);
			}
			return new ArrayList(pvrComponent.ChannelDescriptors);
		}

		private void ConnectEvents(ITunerInput tuner)
		{
			DisconnectEvents();
			_connection = new TunerConnection3Class();
			_connection.OnChannelFound3 += new _ITunerConnectionEvents3_OnChannelFound3EventHandler(Connection_ChannelFound);
			_connection.OnChannelScanEnd3 += new _ITunerConnectionEvents3_OnChannelScanEnd3EventHandler(Connection_ChannelScanEnd);
			_connection.OnScanInfoUpdate3 += new _ITunerConnectionEvents3_OnScanInfoUpdate3EventHandler(Connection_ScanInfoUpdate);
			_connection.Connect(tuner);
		}

		private void DisconnectEvents()
		{
			if (_connection == null)
				return;
			_connection.Disconnect();
			_connection.OnChannelFound3 -= new _ITunerConnectionEvents3_OnChannelFound3EventHandler(Connection_ChannelFound);
			_connection.OnChannelScanEnd3 -= new _ITunerConnectionEvents3_OnChannelScanEnd3EventHandler(Connection_ChannelScanEnd);
			_connection.OnScanInfoUpdate3 -= new _ITunerConnectionEvents3_OnScanInfoUpdate3EventHandler(Connection_ScanInfoUpdate);
			_connection = null;
		}

		private void Connection_ChannelFound(object channel)
		{
			IGetSetParamDisp paramDisp = channel as IGetSetParamDisp;
			if (paramDisp == null || ChannelFound == null)
				return;
			IPvrChannelDescriptor channelDescriptor = _pvrHook.Configuration.CreateChannelDescriptor(_pvrHook.PvrComponent, paramDisp, _scanMode);
			if (channelDescriptor is DVBSPvrChannelDescriptor)
				(channelDescriptor as DVBSPvrChannelDescriptor).SatelliteName = _scanSatelliteName;
			ChannelFound(this, new PvrTunerChannelFoundEventArgs(channelDescriptor));
		}

		private void Connection_ChannelScanEnd()
		{
			DisconnectEvents();
			if (ChannelScanEnded != null)
				ChannelScanEnded(this, EventArgs.Empty);
		}

		private void Connection_ScanInfoUpdate(IScanInfo scanInfo)
		{
			if (ChannelScanTick != null)
				ChannelScanTick(this, new PvrTunerScanTickEventArgs(scanInfo.CurrentPos - scanInfo.StartPos, scanInfo.EndPos - scanInfo.StartPos));
		}

		#endregion
	}
}

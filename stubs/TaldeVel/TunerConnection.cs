// Stands in for the COM classes TunerConnectionClass and TunerConnection3Class of the TaldeVel
// engine: connected to a tuner input (Connect), they raise its events (channel change, scan begin
// and end, channel found, scan progress) as .NET events.
using System;

namespace Interop.TaldeVel
{
	public class TunerConnectionClass : TunerConnection
	{
		private Tuner _tuner;

		/// <summary>
		/// Connects to a tuner input of the engine; false for any other object.
		/// </summary>
		public bool Connect(object pEventSource)
		{
			Disconnect();
			_tuner = pEventSource as Tuner;
			if (_tuner == null)
				return false;
			_tuner.Connect(this);
			return true;
		}

		public bool Disconnect()
		{
			if (_tuner == null)
				return false;
			_tuner.Disconnect(this);
			_tuner = null;
			return true;
		}

		internal void RaiseChannelChange(IChannel channel, bool end)
		{
			if (end && OnChannelChangeEnd != null)
				OnChannelChangeEnd(channel);
			if (!end && OnChannelChangeBegin != null)
				OnChannelChangeBegin(channel);
		}

		internal void RaiseScan(bool end)
		{
			if (end && OnChannelScanEnd != null)
				OnChannelScanEnd();
			if (!end && OnChannelScanBegin != null)
				OnChannelScanBegin();
		}

		internal void RaiseFound(IChannel channel)
		{
			if (OnChannelFound != null)
				OnChannelFound(channel);
		}

		internal void RaiseScanInfo(IScanInfo info)
		{
			if (OnScanInfoUpdate != null)
				OnScanInfoUpdate(info);
		}

		public event _ITunerConnectionEvents_OnChannelChangeBeginEventHandler OnChannelChangeBegin;
		public event _ITunerConnectionEvents_OnChannelChangeEndEventHandler OnChannelChangeEnd;
		public event _ITunerConnectionEvents_OnChannelScanBeginEventHandler OnChannelScanBegin;
		public event _ITunerConnectionEvents_OnChannelScanEndEventHandler OnChannelScanEnd;
		public event _ITunerConnectionEvents_OnChannelFoundEventHandler OnChannelFound;
		public event _ITunerConnectionEvents_OnScanInfoUpdateEventHandler OnScanInfoUpdate;
	}

	public class TunerConnection3Class : TunerConnection3
	{
		private Tuner _tuner;

		public bool Connect(object pEventSource)
		{
			Disconnect();
			_tuner = pEventSource as Tuner;
			if (_tuner == null)
				return false;
			_tuner.Connect(this);
			return true;
		}

		public bool Disconnect()
		{
			if (_tuner == null)
				return false;
			_tuner.Disconnect(this);
			_tuner = null;
			return true;
		}

		internal void RaiseChannelChange(object channel, bool end)
		{
			if (end && OnChannelChangeEnd3 != null)
				OnChannelChangeEnd3(channel);
			if (!end && OnChannelChangeBegin3 != null)
				OnChannelChangeBegin3(channel);
		}

		internal void RaiseScan(bool end)
		{
			if (end && OnChannelScanEnd3 != null)
				OnChannelScanEnd3();
			if (!end && OnChannelScanBegin3 != null)
				OnChannelScanBegin3();
		}

		internal void RaiseFound(object channel)
		{
			if (OnChannelFound3 != null)
				OnChannelFound3(channel);
		}

		internal void RaiseScanInfo(IScanInfo info)
		{
			if (OnScanInfoUpdate3 != null)
				OnScanInfoUpdate3(info);
		}

		public event _ITunerConnectionEvents3_OnChannelChangeBegin3EventHandler OnChannelChangeBegin3;
		public event _ITunerConnectionEvents3_OnChannelChangeEnd3EventHandler OnChannelChangeEnd3;
		public event _ITunerConnectionEvents3_OnChannelScanBegin3EventHandler OnChannelScanBegin3;
		public event _ITunerConnectionEvents3_OnChannelScanEnd3EventHandler OnChannelScanEnd3;
		public event _ITunerConnectionEvents3_OnChannelFound3EventHandler OnChannelFound3;
		public event _ITunerConnectionEvents3_OnScanInfoUpdate3EventHandler OnScanInfoUpdate3;
	}
}

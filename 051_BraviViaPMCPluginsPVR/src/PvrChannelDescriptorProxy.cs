/*
 * Presents one channel of a primary tuner as if it belonged to another component. The component,
 * device name and runtime id come from the component passed in. Every channel property, Commit and
 * UpdateChannel are forwarded to the wrapped primary descriptor, so the proxy holds no channel
 * state of its own and writes land on the primary. Equality and the hash key are the primary's,
 * which lets a proxy match its primary's channel.
 */
using System;
using System.Collections;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// A channel of a secondary tuner that receives the channels of its primary tuner: the
	/// channel data is the primary's descriptor, the device is the secondary. Changes go to the
	/// primary's descriptor.
	/// </summary>
	public class PvrChannelDescriptorProxy : IPvrChannelDescriptor
	{
		private PvrComponent _pvrComponent;
		private PvrChannelDescriptor _pvrChannelDescriptor;

		public PvrChannelDescriptorProxy(PvrComponent pvrComponent, PvrChannelDescriptor pvrChannelDescriptor)
		{
			_pvrComponent = pvrComponent;
			_pvrChannelDescriptor = pvrChannelDescriptor;
		}

		/// <summary>
		/// The primary's descriptor.
		/// </summary>
		public PvrChannelDescriptor PvrChannelDescriptor
		{
			get { return _pvrChannelDescriptor; }
		}

		#region IPvrChannelDescriptor

		public PvrComponent PvrComponent
		{
			get { return _pvrComponent; }
		}

		/// <summary>
		/// The secondary device; it cannot be set.
		/// </summary>
		public string DeviceName
		{
			get { return _pvrComponent.FullName; }
			// The device identity follows the component, so writes are ignored.
			set {}
		}

		public Guid RuntimeComponentId
		{
			get { return _pvrComponent.RuntimeComponentId; }
			set {}
		}

		public PvrChannelManagerListItemObjectID PvrId
		{
			get { return _pvrChannelDescriptor.PvrId; }
			set { _pvrChannelDescriptor.PvrId = value; }
		}

		public string Languages
		{
			get { return _pvrChannelDescriptor.Languages; }
			set { _pvrChannelDescriptor.Languages = value; }
		}

		public int AntennaIndex
		{
			get { return _pvrChannelDescriptor.AntennaIndex; }
			set { _pvrChannelDescriptor.AntennaIndex = value; }
		}

		public int Frequency
		{
			get { return _pvrChannelDescriptor.Frequency; }
			set { _pvrChannelDescriptor.Frequency = value; }
		}

		public bool IsCalibrationChannel
		{
			get { return _pvrChannelDescriptor.IsCalibrationChannel; }
		}

		public bool Scrambled
		{
			get { return _pvrChannelDescriptor.Scrambled; }
			set { _pvrChannelDescriptor.Scrambled = value; }
		}

		public Channel Channel
		{
			get { return _pvrChannelDescriptor.Channel; }
		}

		public EPGDataAvailabilty EPGSupported
		{
			get { return _pvrChannelDescriptor.EPGSupported; }
			set { _pvrChannelDescriptor.EPGSupported = value; }
		}

		public void Commit()
		{
			// The proxy has no state of its own, so committing saves the primary's descriptor.
			_pvrChannelDescriptor.Commit();
		}

		public bool IsEqual(IPvrChannelDescriptor cd)
		{
			PvrChannelDescriptorProxy proxy = cd as PvrChannelDescriptorProxy;
			// A proxy argument is unwrapped first, so two proxies compare by their primaries, and
			// the primary's type decides the rule.
			return _pvrChannelDescriptor.IsEqual(proxy != null ? proxy.PvrChannelDescriptor : cd);
		}

		/// <summary>
		/// The primary's information, with the secondary as device.
		/// </summary>
		public void UpdatePlaybackInformation(Hashtable information)
		{
			// The device name is written before the primary adds its entries.
			information["Device.FullName"] = _pvrComponent.FullName;
			_pvrChannelDescriptor.UpdatePlaybackInformation(information);
		}

		public string CreateHashkey()
		{
			// The key is the primary's, so a proxy and its primary produce the same key.
			return _pvrChannelDescriptor.CreateHashkey();
		}

		#endregion

		#region IChannelDescriptor

		public string Name
		{
			get { return _pvrChannelDescriptor.Name; }
			set { _pvrChannelDescriptor.Name = value; }
		}

		public string BandName
		{
			get { return _pvrChannelDescriptor.BandName; }
			set { _pvrChannelDescriptor.BandName = value; }
		}

		public MediaItemType MediaType
		{
			get { return _pvrChannelDescriptor.MediaType; }
		}

		public void UpdateChannel(Channel channel)
		{
			_pvrChannelDescriptor.UpdateChannel(channel);
		}

		#endregion
	}
}

/*
 * Keeps a read-only snapshot of one channel's details (PIP name, channel name, signal type, device
 * and antenna index), filled from an IChannelInfo by UpdatesAttributes. IsChannelInfoAvailable
 * tells callers whether that snapshot can be used. PipPlayerAttributes adds the PipContainerWindow
 * it was constructed with.
 */
using LORRETOR.Typedefs;

namespace LORRETOR.UI.Forms
{
	public class PlayerAttributes
	{
		private string completePipName;
		private string channelName;
		private SignalType signalType;
		private string deviceName;
		private int antennaIndex;
		private bool isChannelInfoAvailable;
		
		public PlayerAttributes () {
			this.isChannelInfoAvailable = false;
		}
		
		public bool IsChannelInfoAvailable {
			get { return isChannelInfoAvailable; }
		}
		
		public string CompletePipName {
			get { return this.completePipName; }
		}
		
		public string ChannelName {
			get { return this.channelName; }
		}
		
		public SignalType SignalType {
			get { return this.signalType; }
		}
		
		public string DeviceName {
			get { return this.deviceName; }
		}
		
		public int AntennaIndex {
			get { return this.antennaIndex; }
		}
		
		public void UpdatesAttributes (IChannelInfo aChannelInfo)
		{
			// The flag is cleared first so that a null argument leaves it false. Values from an
			// earlier update stay in the fields but should not be read while the flag is false.
			isChannelInfoAvailable = false;
			if (aChannelInfo == null)
				return;
			
			this.completePipName	= aChannelInfo.CompletePipName;
			this.channelName 		= aChannelInfo.ChannelName;
			this.signalType 		= aChannelInfo.SignalType;
			this.deviceName 		= aChannelInfo.DeviceName;
			this.antennaIndex 		= aChannelInfo.AntennaIndex.Value;
			// The flag is set only after every field is copied, so if a read above throws, the
			// attributes stay marked as unavailable.
			this.isChannelInfoAvailable = true;
		}
	}

	/// <summary>
	/// The container is fixed at construction and has no setter. Channel fields still come only
	/// from UpdatesAttributes.
	/// </summary>
	public class PipPlayerAttributes : PlayerAttributes
	{
		private PipContainerWindow container;
		
		public PipPlayerAttributes (PipContainerWindow aContainer) {
			this.container = aContainer;
		}
		
		public PipContainerWindow Container {
			get { return this.container; }
		}
	}
}

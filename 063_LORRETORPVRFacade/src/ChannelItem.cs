/*
 * Wraps a library channel as a browsable item with a display name, an optional parent folder, a
 * list index and a station logo. The shorter constructors all chain into the four-argument one.
 * That constructor loads the logo from disk only when the channel's own logo cache is empty and
 * stores it there, so later items for the same channel reuse it. Device lookups call
 * ChannelPlayerFacade.GetAvailableDevices on every access rather than keeping a list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using LORRETOR.Typedefs;

using BraviVia.Translation;
using BraviVia.PMC.Base.MediaItems;
using LORRETOR.Logging;

using BraviVia.PMC.Plugins.PVR;
using BraviVia.OOF;

namespace LORRETOR.PVR.Facade
{
	public class ChannelItem : IChannelItem
	{
		private Channel channel;
		private Image channelLogo;
		/// <summary>
		/// Stays 0 unless set through the index constructor or the Index setter.
		/// </summary>
		private int channelIndex;
		private IFolder parent;
		private string displayName;
		private string alternativeImage;
		
		public ChannelItem(IFolder aParent, Channel aChannel, string aName, string anAltImage)
		{
			channel = aChannel;
			parent = aParent;
			displayName = aName;
			alternativeImage = anAltImage;
			
			// A null channel leaves the logo null; the display name still comes from the chaining
			// constructor.
			if (channel != null)
			{
				if ((channel.StationLogoCache == null) &&
					(channel.StationLogoFilename != null)
					&&
					(channel.StationLogoFilename != string.Empty)) 
				{
					string path = channel.StationLogoFilename;
			
					// Relative logo names are resolved against the application's startup folder;
					// rooted paths are used as they are.
					if (!System.IO.Path.IsPathRooted(path))
					{
						path = System.IO.Path.Combine(Application.StartupPath, channel.StationLogoFilename);
					}
					// A missing or unreadable file is only logged and leaves the cache empty, so
					// the next item built for this channel tries loading again.
					try 
					{
						channel.StationLogoCache = Image.FromFile(path);
					}
					catch (Exception e)
					{
						Logger.GetLogger().Error("Could not load channel logo for channel " + channel.DisplayName + " image: " + e.Message);
					}
				}
                channelLogo = channel.StationLogoCache as Image;
			}
		}

		/// <summary>
		/// A null channel gets the localized "BROWSE_NO_CHANNEL" text as its name.
		/// </summary>
		public ChannelItem(IFolder aParent, Channel aChannel, int anIndex) :
			this(aParent, aChannel, aChannel == null ? LanguageManager.GetInstance().GetString("BROWSE_NO_CHANNEL") : aChannel.DisplayName, string.Empty)
		{
			channelIndex = anIndex;
		}

		public ChannelItem(IFolder aParent, Channel aChannel) :
			this(aParent, aChannel, aChannel == null ? LanguageManager.GetInstance().GetString("BROWSE_NO_CHANNEL") : aChannel.DisplayName, string.Empty)
		{
		}

		/// <summary>
		/// No parent folder here, and a null channel gets an empty name rather than the localized
		/// placeholder.
		/// </summary>
		public ChannelItem(Channel aChannel) :
			this(null, aChannel, aChannel != null ? aChannel.DisplayName : string.Empty, string.Empty)
		{
		}

		public Channel ItemChannel
		{
			get
			{
				return channel;
			}
		}
		
		public bool IsValidChannel
		{
			get
			{
				return !(channel == null);
			}
		}
		
		public Image ChannelLogo
		{
			get
			{
				return channelLogo;
			}
		}
		
		public IDeviceId[] Devices
		{
			get
			{
				return ChannelPlayerFacade.GetAvailableDevices(this.ItemChannel);
			}
		}
		
		public int Index
		{
			get
			{
				return this.channelIndex;
			}
			set 
			{
				this.channelIndex = value;
			}
		}
		
		public bool _ActiveChannel_ 
		{
			get
			{
				return this.channel.Active;
			}
		}
		
		
		public int _ChannelDescriptorsCount_
		{
			get
			{
				return this.channel.ChannelDescriptors.Count;
			}
		}

		/// <summary>
		/// Adds one line per descriptor: "(TypeName) " followed by the device name for PVR
		/// descriptors and proxies. Empty when there are none.
		/// </summary>
		public string _ChannelDescriptorsDescription_
		{
			get
			{
				string retVal = String.Empty;
			
				if ((this.channel.ChannelDescriptors != null) && (this.channel.ChannelDescriptors.Count >0))
				{
					foreach (IChannelDescriptor icd in this.channel.ChannelDescriptors)
					{
						retVal+= "("+ icd.GetType().Name + ") ";
						if (icd is PvrChannelDescriptor)
						{
							retVal += (icd as PvrChannelDescriptor).DeviceName;
						}
						if (icd is PvrChannelDescriptorProxy)
						{
							retVal += (icd as PvrChannelDescriptorProxy).DeviceName;
						}
						retVal += "\n";
						
					}
				}
				return retVal;
			}
		}

		public bool Active
		{
			get
			{
				return this.channel.Active;
			}
		}

		public int SerialNumber
		{
			get
			{
				return 0;
			}
		}
		public virtual bool IsPlayable
		{
			get
			{
				return true;
			}
		}
		
		public string DisplayName
		{
			get
			{
				return this.displayName;
			}
		}

		public string FullPath
		{
			get
			{
				return this.DisplayName;
			}
		}

		public IFolder Parent
		{
			get
			{
				return this.parent;
			}
		}
		
		public string AltImage
		{
			get
			{
				return this.alternativeImage;
			}
		}
		
		/// <summary>
		/// Matches only another ChannelItem whose non-null channel has an equal object ID; display
		/// names and indexes are ignored.
		/// </summary>
		public bool IsEqual(IItem anItem)
		{
			ChannelItem iItem=anItem as ChannelItem;

			if (anItem == null) 
			{
				return false;
			}
			
			if ((this.channel == null) || (iItem == null) || (iItem.ItemChannel == null)) 
			{
				return false;
			}

			return this.channel.ObjectID.IsEqual(iItem.ItemChannel.ObjectID);
		}

		/// <summary>
		/// Linear search with exact, case-sensitive name equality; returns null when no device
		/// matches.
		/// </summary>
		public IDeviceId GetDeviceByName(string aDeviceName)
		{
			IDeviceId[] devices = this.Devices;
			foreach (IDeviceId device in devices)
			{
				if (device.DeviceName == aDeviceName)
				{
					return device;
				}
			}
			return null;
		}

		/// <summary>
		/// The first device the facade lists is taken as the default; null when the list is null or
		/// empty.
		/// </summary>
		public IDeviceId GetDefaultDeviceId()
		{
			IDeviceId[] devices = this.Devices;
			if (devices == null || devices.Length == 0)
			{
				return null;
			}
			return devices[0];
		}
	}
}

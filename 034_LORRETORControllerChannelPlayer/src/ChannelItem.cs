/*
 * Wraps a channel as a browser item. It loads the station logo into the channel's shared cache and
 * exposes the recording devices that can receive the channel. Devices asks the player facade again
 * on every read and wraps each result in a new DeviceId. GetDeviceByName and GetDefaultDeviceId
 * both go through Devices, so each of their calls queries the facade. Equality compares the
 * channels' object IDs.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using System.IO;
using LORRETOR.Controller.Browser;
using LORRETOR.PVR.Facade;

using BraviVia.Translation;
using BraviVia.QUASL;
using BraviVia.LORRETOR.Base.MediaItems;

namespace LORRETOR.Controller.ChannelPlayer
{
	public class ChannelItem : BaseItem
	{
		public static readonly string ITEM_SEPARATOR = " - ";
		
		private Channel          channel;
		private System.Drawing.Image       channelLogo;
		private int              channelIndex;
		
		public ChannelItem(IFolder aParent, Channel aChannel, string aName, string aAltImage) :
			base(aParent, aName, aAltImage)
		{
			this.channel = aChannel;

			if (this.channel != null)
			{
				// The logo is loaded only when the channel has no cached logo and has a non-empty
				// file name, so later items for the same Channel object reuse the same image.
				if (channel.StationLogoCache == null && channel.StationLogoFilename != null && channel.StationLogoFilename != String.Empty)
				{
					string fullPathLogo = channel.StationLogoFilename;
					// A relative name is resolved under the application's startup folder; a rooted
					// name is used as given.
					if( !Path.IsPathRooted( fullPathLogo ) )
						fullPathLogo = Path.Combine( Application.StartupPath, channel.StationLogoFilename );						
						
					try
					{
						channel.StationLogoCache = Image.FromFile(fullPathLogo);
					}
					catch (Exception e)
					{
						// A missing or unreadable file is only logged. The cache stays null, so
						// ChannelLogo returns null for this item.
						PTrace.D1("Could not load channel logo for channel " + channel.DisplayName + " image: " + e.Message);
					}
				}
				this.channelLogo = channel.StationLogoCache as Image;
			}
		}
		
		/// <summary>
		/// Only this constructor sets Index. The others leave it at 0 until the setter is used.
		/// </summary>
		public ChannelItem(IFolder aParent, Channel aChannel, int anIndex):
			this(aParent, aChannel, (aChannel == null ? LanguageManager.GetInstance().GetString("BROWSE_NO_CHANNEL") : aChannel.DisplayName), String.Empty) 
		{
			this.channelIndex = anIndex;
		}
		
		public ChannelItem(IFolder aParent, Channel aChannel):
			this(aParent, aChannel, (aChannel == null ? LanguageManager.GetInstance().GetString("BROWSE_NO_CHANNEL") : aChannel.DisplayName), String.Empty) 
		{
		}
		
		/// <summary>
		/// A null channel gets an empty name here, whereas the folder-aware constructors use the
		/// translated no-channel text.
		/// </summary>
		public ChannelItem(Channel aChannel):
			this(null, aChannel, (aChannel != null ? aChannel.DisplayName: String.Empty), String.Empty) 
		{}

		public Channel ItemChannel
		{
			get {return this.channel;}
		}
		
		public Image ChannelLogo
		{
			get {return this.channelLogo;}
		}
		
		public DeviceId[] Devices
		{
			get	
			{
				FacadeDeviceId[] devIds =  ChannelPlayerFacade.GetAvailableDevices(this.ItemChannel);
				ArrayList res = new ArrayList();
				
				if (devIds == null || devIds.GetLength(0) == 0)
				{
					return new DeviceId[0];
				}
				
				foreach (FacadeDeviceId facadeDevId in devIds)
				{
					DeviceId id = new DeviceId();
					id.SetFacadeDeviceID(facadeDevId);
					res.Add(id);
				}
				return res.ToArray(typeof(DeviceId)) as DeviceId[];
			}
		}
		
		public int Index
		{
			get { return this.channelIndex; }
			set { this.channelIndex = value; }
		}
		
		public override bool IsEqual(IItem anItem)
		{
			ChannelItem chanItem = anItem as ChannelItem;
			if (anItem == null)
			{
				return false;
			}
			// An item with no channel on either side never matches, not even another item without
			// a channel.
			if (channel == null || chanItem == null || chanItem.ItemChannel == null)
			{
				return false;
			}
			return this.channel.ObjectID.IsEqual(chanItem.ItemChannel.ObjectID);
		}
		
		public DeviceId GetDeviceByName(string aDeviceName)
		{
			foreach (DeviceId d in this.Devices)
			{
				if (d.DeviceName == aDeviceName)
				{
					return d;
				}
			}
			return null;
		}
		
		public DeviceId GetDefaultDeviceId()
		{
			DeviceId[] devices = this.Devices;
			if (devices == null || devices.Length == 0)
			{
				return null;
			}
			// The first device the facade lists is taken as the default.
			return devices[0];
		}
	}
	
}

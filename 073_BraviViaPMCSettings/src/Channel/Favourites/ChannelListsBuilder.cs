using System;
using System.Collections;
using System.Diagnostics;

using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.QUASL;

namespace BraviVia.PMC.Settings.Channel.Favourites
{
	using Channel = BraviVia.PMC.Base.MediaItems.Channel;

	/// <summary>
	/// Builds system channel lists by device and by alphabet groups.
	/// </summary>
	public class ChannelListsBuilder
	{
		private IQueryResult channelsQuery;
		/// <summary>
		/// Each string is a group of first letters; every group becomes one list named prefix plus
		/// the string, e.g. "TV - ABC".
		/// </summary>
		private readonly string[] alphabetGroups = new string[] {"ABC", "DEF", "GHI", "JKL", "MNO", "PQR", "ST", "UVW", "XYZ"};
		private string otherChannelsListName = "Other";

		/// <summary>
		/// Constructor
		/// </summary>
		public ChannelListsBuilder()
		{
			// Query all channels
			IQuery channelsQuery = new ChannelQuery_All();
			// The query runs once here, so channels added later are not seen by this builder
			// instance.
			this.channelsQuery = channelsQuery.Execute();
		}

		/// <summary>
		/// Channel list building may take a very long time...
		/// </summary>
		public void CreateDeviceChannelLists()
		{
			ArrayList deviceList = GetDeviceList();
			foreach (string device in deviceList)
			{
				// A device whose name already exists as a list is skipped, so running this again
				// does not duplicate lists.
				if (!IsChannelList(device))
				{
					ArrayList channelsByDevice = GetChannelsByDevice(device);
					ChannelList channelList = new ChannelList();
					channelList.Name = device;
					PTrace.WriteLine("Created list " + device, TraceLevel.Info);
					foreach (Channel channel in channelsByDevice)
					{
						channelList.Add(channel);
						PTrace.WriteLine("Added channel " + channel.Name, TraceLevel.Info);
					}
					SaveList(channelList);
				}
			}
		}

		/// <summary>
		/// Channel list building may take a very long time...
		/// </summary>
		public void CreateAlphabetChannelLists()
		{
			if (channelsQuery == null)
				return;

			ArrayList tvChannelPool = new ArrayList();
			foreach (Channel channelItem in channelsQuery)
			{
				if (IsTvChannel(channelItem))
					tvChannelPool.Add(channelItem);
			}
			CreateChannelList(tvChannelPool, "TV - ");

			ArrayList radioChannelPool = new ArrayList();
			foreach (Channel channelItem in channelsQuery)
			{
				if (IsRadioChannel(channelItem))
					radioChannelPool.Add(channelItem);
			}
			CreateChannelList(radioChannelPool, "Radio - ");
		}

		#region Sorting
		/// <summary>
		/// IComparer for sorting
		/// </summary>
		internal class ChannelComparer : IComparer 
		{
			public int Compare(object a, object b)
			{
				Channel c1 = a as Channel;
				Channel c2 = b as Channel;
				// Non-channel items compare as equal, so they keep no defined order.
				if (c1 == null || c2 == null)
					return 0;

				// A null name on the first item compares as equal to anything.
				if (c1.Name == null)
					return 0;

				return c1.Name.CompareTo(c2.Name);
			}
		}

		/// <summary>
		/// Sort the channel list
		/// </summary>
		public static void SortChannelList(ChannelList aList)
		{
			// The channels are collected, cleared and re-added in name order, because the list
			// keeps its order by insertion.
			aList.Compact();

			ArrayList itemsToResort = new ArrayList(aList.Channels.Count);
			foreach (object aChannel in aList.Channels.Values)
			{
				if (aChannel is Channel)
					itemsToResort.Add(aChannel as Channel);
			}
			aList.Channels.Clear();
			itemsToResort.Sort(new ChannelComparer());
			for (int i = 0; i < itemsToResort.Count; i++)
				aList.Add(itemsToResort[i] as Channel);
			aList.Commit();
		}
		#endregion

		/// <summary>
		/// Gets a list of all channel devices
		/// </summary>
		private ArrayList GetDeviceList()
		{
			ArrayList deviceList = new ArrayList();

			if (channelsQuery == null)
				return deviceList;

			foreach (Channel mediumItem in channelsQuery)
			{
				if (mediumItem.Active)
				{
					foreach (IChannelDescriptor descriptor in mediumItem.ChannelDescriptors)
					{
						try
						{
							string deviceName = PropertyHelper.GetValue(descriptor, "DeviceName") as string;
							// Duplicates and special inputs are dropped, and a descriptor whose
							// property read throws is skipped.
							if (deviceName != null && deviceList.IndexOf(deviceName) == -1 && !IsSpecialDevice(deviceName))
								deviceList.Add(deviceName);
						}
						catch
						{
							// do nothing and go on
						}
					}
				}
			}
			return deviceList;
		}

		/// <summary>
		/// This can be used for lists like TV: Kabel Deutschland, TV: Premiere etc.
		/// </summary>
		private void CreateChannelList(ArrayList aChannelList, string prefix)
		{
			if (channelsQuery == null)
				return;

			foreach (string group in alphabetGroups)
			{
				ArrayList listedChannels = new ArrayList();
				CreateGroupList(prefix, group, aChannelList, listedChannels);
				foreach (Channel listedChannel in listedChannels)
				{
					// Removing each matched channel from the pool is what keeps it out of later
					// groups and out of the "Other" list, so every channel lands in at most one
					// alphabet list.
					aChannelList.Remove(listedChannel);
				}
			}

			// Whatever is left in the pool after all groups ran goes into the "Other" list, e.g.
			// names starting with a digit or a letter outside the groups.
			string name = prefix + otherChannelsListName;
			if (!IsChannelList(name))
			{
				ChannelList channelList = new ChannelList();
				channelList.Name = name;
				foreach (Channel channel in aChannelList)
					channelList.Add(channel);

				SaveList(channelList);
			}
		}

		/// <summary>
		/// Put all channels in this channelSet, where the name starts with any letter from "group"
		/// </summary>
		private void CreateGroupList(string prefix, string group, ArrayList channelPool, ArrayList addedChannels)
		{
			string name = prefix + group;
			// An existing list with this name is left untouched, and its channels also stay in the
			// pool, so they fall through into "Other".
			if (IsChannelList(name))
				return;

			if (channelPool == null)
				return;

			ChannelList channelList = new ChannelList();
			channelList.Name = name;
			foreach (Channel aChannel in channelPool)
			{
				if (aChannel.Name != null && aChannel.Name.Length > 0)
				{
					// Only the first character is matched, upper-cased, against the group letters;
					// channels with a null or empty name are never grouped.
					String channelName = aChannel.Name.Substring(0, 1).ToUpper();
					if (group.IndexOf(channelName) >= 0)
					{
						channelList.Add(aChannel);
						if (addedChannels != null)
							addedChannels.Add(aChannel);
					}
				}
			}
			SaveList(channelList);
		}

		/// <summary>
		/// Test if a device is a special device (e.g. Composite, or S-Video)
		/// </summary>
		private bool IsSpecialDevice(string deviceName)
		{
			if (deviceName == null)
				return false;

			// we will check for several special device names...
			if (deviceName.ToLower().IndexOf("composite") >= 0)
				return true; 
			if (deviceName.ToLower().IndexOf("svideo") >= 0)
				return true; 

			return false;
		}

		/// <summary>
		/// Checks if a channel is from type TV
		/// </summary>
		public static bool IsTvChannel(Channel aChannel)
		{
			if (aChannel == null)
				return false;

			if (aChannel.MediaType != MediaItemType.Video)
				return false;
	
			foreach (IChannelDescriptor descriptor in aChannel.ChannelDescriptors)
			{
				//NOTE: We will exclude all Svideo and Composite channels, from the Tv List!
				string devName = descriptor.Name.ToLower();
				if (devName.IndexOf("svideo") >= 0)
					return false;
				if (devName.IndexOf("composite") >= 0)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Checks if a channel is from type Radio
		/// </summary>
		public static bool IsRadioChannel(Channel aChannel)
		{
			if (aChannel == null)
				return false;

			if (aChannel.MediaType != MediaItemType.Audio)
				return false;

			return true;
		}

		/// <summary>
		/// Get all channel from a given device
		/// </summary>
		private ArrayList GetChannelsByDevice(string aDeviceName)
		{
			ArrayList resultChannels = new ArrayList();

			if (channelsQuery == null)
				return resultChannels;

			foreach (Channel mediumItem in channelsQuery)
			{
				if (mediumItem.Active)
				{
					foreach (IChannelDescriptor descriptor in mediumItem.ChannelDescriptors)
					{
						try
						{
							string deviceName = PropertyHelper.GetValue(descriptor, "DeviceName") as string;
							if (deviceName != null && deviceName == aDeviceName)
							{
								resultChannels.Add(mediumItem);
								// Stop after the first matching descriptor, so a channel with
								// several descriptors on one device is added once.
								break; // only insert once per device
							}
						}
						catch
						{
							// do nothing and go on
						}
					}
				}
			}
			resultChannels.Sort(new ChannelComparer());
			return resultChannels;
		}

		/// <summary>
		/// Test if "aListName" is already present in the DB
		/// </summary>
		private bool IsChannelList(string aListName)
		{
			IQueryResult channelLists = Global.GetChannelLists();
			if (channelLists == null)
				return false;

			// An empty result counts as no list present.
			if (channelLists.Count <= 0)
				return false;

			foreach (ChannelList list in channelLists)
			{
				if (list.Name == aListName)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Save the list in the database
		/// </summary>
		private void SaveList(ChannelList list)
		{
			if (list == null)
				return;
			// Empty lists are never saved, so an alphabet group with no channels gets no list.
			if (list.Channels.Count <= 0)
				return;

			// Now insert the list to DB
			list.Cleanup();
			list.Compact();
			// Lists built here are marked as system lists before they are created and committed.
			list.SystemList = true;
			list.Create();
			list.Commit();
		}
	}
}
namespace BraviVia.PMC.Settings.Channel.Favourites
{
    /// <summary>
    /// Settings implementation for channel favourites.
    /// </summary>
    public class FavouritesSettingsImpl : BraviVia.PMC.Settings.SettingsImpl 
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FavouritesSettingsImpl() 
            : base ("Channels.Favourites", typeof(FavouritesPanel))
        {
        }
    }
}

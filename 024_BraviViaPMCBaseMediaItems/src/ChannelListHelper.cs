/*
 * Builds and fills standard channel lists from all stored channels. All channels and all channel
 * lists are each loaded by query on first access and cached until Reset, and a query failure is
 * swallowed and leaves the cache empty. GetChannelList returns a cached list by name or creates,
 * commits and caches a new one, so the Create and Update methods add channels to lists that
 * persist. Device matching reads a "DeviceName" property from each channel descriptor.
 */
using System;
using System.Collections;
using BraviVia.OOF;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Base.MediaItems
{
	public class ChannelListHelper
	{
		private ArrayList _channels = null;
		private Hashtable _channelLists = null;

		/// <summary>
		/// Drops both caches so the next access queries storage again.
		/// </summary>
		public void Reset()
		{
			_channels = null;
			_channelLists = null;
		}

		public ArrayList Channels
		{
			get
			{
				if (_channels == null)
				{
					_channels = new ArrayList();
					// An exception leaves the empty list cached, and it is not retried until
					// Reset.
					try
					{
						IQuery q = new Query(typeof(Channel));
						IQueryResult qr = q.Execute();
						if (qr != null && qr.Count > 0)
						{
							_channels.AddRange(qr.Items);
						}
					}
					catch {}
				}
				return _channels;
			}
		}

		public Hashtable ChannelLists
		{
			get
			{
				if (_channelLists == null)
				{
					_channelLists = new Hashtable();
					try
					{
						IQuery q = new Query(typeof(ChannelList));
						IQueryResult qr = q.Execute();
						if (qr != null && qr.Count > 0)
						{
							foreach (ChannelList cl in qr)
							{
								// Lists are keyed by name, so a second stored list with the same
								// name is skipped and the first one is kept.
								if (!_channelLists.ContainsKey(cl.Name))
								{
									_channelLists.Add(cl.Name, cl);
								}
							}
						}
					}
					catch {}
				}
				return _channelLists;
			}
		}

		public void CreateChannelLists()
		{

		}

		/// <summary>
		/// Sorts channels by exact MediaType equality, so a channel whose type combines flags joins
		/// neither list. The lists are fetched with creation enabled, so both "AllVideo" and
		/// "AllAudio" exist after the call, even when empty.
		/// </summary>
		public void CreateAllChannelsLists()
		{
			foreach (Channel c in Channels)
			{
				if (c.MediaType == MediaItemType.Video)
				{
					ChannelList allVideo = GetChannelList("AllVideo");
					allVideo.Type = ChannelListType.SystemList;
					allVideo.EditMode = ChannelListEditMode.None;
					allVideo.Add(c);
				}
				else if (c.MediaType == MediaItemType.Audio)
				{
					ChannelList allAudio = GetChannelList("AllAudio");
					allAudio.Type = ChannelListType.SystemList;
					allAudio.EditMode = ChannelListEditMode.None;
					allAudio.Add(c);
				}
			}
			ChannelList l = GetChannelList("AllVideo");
			if (l != null)
			{
				l.Sort();
			}
			l = GetChannelList("AllAudio");
			if (l != null)
			{
				l.Sort();
			}
		}

		/// <summary>
		/// A channel with several descriptors on the same device is added repeatedly, but Add
		/// ignores duplicates. Only lists that received a channel are sorted. A null deviceName
		/// matches descriptors whose device name cannot be read.
		/// </summary>
		public void CreateDeviceChannelList(string deviceName)
		{
			ArrayList dirtyLists = new ArrayList();
			foreach (Channel c in Channels)
			{
				foreach (IChannelDescriptor cd in c.ChannelDescriptors)
				{
					string dcn = GetDeviceName(cd);
					if (deviceName == dcn)
					{
						ChannelList cl = GetChannelList(deviceName);
						cl.Type = ChannelListType.HardwareList;
						cl.EditMode = ChannelListEditMode.ReorderChannels;
						cl.Add(c);
						if (!dirtyLists.Contains(cl))
						{
							dirtyLists.Add(cl);
						}
					}
				}
			}
			foreach (ChannelList cl in dirtyLists)
			{
				cl.Sort();
			}
		}

		/// <summary>
		/// A channel whose descriptors name several devices lands in each of those lists; unlike
		/// CreateDeviceChannelList, no list is sorted afterwards.
		/// </summary>
		public void CreateDeviceAllChannelLists()
		{
			foreach (Channel c in Channels)
			{
				foreach (IChannelDescriptor cd in c.ChannelDescriptors)
				{
					string dcn = GetDeviceName(cd);
					if (dcn != null)
					{
						ChannelList cl = GetChannelList(dcn);
						cl.Type = ChannelListType.HardwareList;
						cl.EditMode = ChannelListEditMode.ReorderChannels;
						cl.Add(c);
					}
				}
			}
		}

		/// <summary>
		/// URL descriptors send audio and video channels to the streaming favourites and other
		/// descriptors to the plain favourites; channels of any other media type are skipped.
		/// </summary>
		public void UpdateFavourites(string deviceName)
		{
			foreach (Channel c in Channels)
			{
				foreach (IChannelDescriptor cd in c.ChannelDescriptors)
				{
					string dcn = GetDeviceName(cd);
					if (deviceName == dcn)
					{
						ChannelList cl = null;
						if (cd is URLChannelDescriptor)
						{
							if (c.MediaType == MediaItemType.Audio)
							{
								cl = GetChannelList("MyAudioStreamingFavourites");
							}
							else if (c.MediaType == MediaItemType.Video)
							{
								cl = GetChannelList("MyVideoStreamingFavourites");
							}
						}
						else if (c.MediaType == MediaItemType.Audio)
						{
							cl = GetChannelList("MyAudioFavourites");
						}
						else if (c.MediaType == MediaItemType.Video)
						{
							cl = GetChannelList("MyVideoFavourites");
						}
						if (cl != null)
						{
							cl.Type = ChannelListType.SystemList;
							cl.EditMode = ChannelListEditMode.Default;
							cl.Add(c);
						}
					}
				}
			}
		}

		/// <summary>
		/// Any failure, such as a missing property or a null value reaching ToString, returns null.
		/// </summary>
		public string GetDeviceName(IChannelDescriptor channelDescriptor)
		{
			try
			{
				return PropertyHelper.GetValue(channelDescriptor, "DeviceName").ToString();
			}
			catch
			{
				return null;
			}
		}

		public string GetSatelliteName(IChannelDescriptor channelDescriptor)
		{
			try
			{
				return PropertyHelper.GetValue(channelDescriptor, "SatelliteName").ToString();
			}
			catch
			{
				return null;
			}
		}

		public ChannelList GetChannelList(string name)
		{
			return GetChannelList(name, true);
		}

		public ChannelList GetChannelList(string name, bool create)
		{
			if (ChannelLists.ContainsKey(name))
			{
				return ChannelLists[name] as ChannelList;
			}
			if (create)
			{
				// The new list is created and committed before it is cached, so it is stored even
				// if nothing is ever added.
				ChannelList cl = new ChannelList();
				cl.Name = name;
				cl.Create();
				cl.Commit();
				ChannelLists.Add(name, cl);
				return cl;
			}
			return null;
		}

		/// <summary>
		/// Entries must be Channel instances. Inactive channels are collected first and removed
		/// afterwards, because removing during key enumeration would throw.
		/// </summary>
		public void RemoveInactiveChannels(ChannelList channelList)
		{
			ArrayList al = new ArrayList();
			if (channelList.Channels.Count > 0)
			{
				foreach (int index in channelList.Channels.Keys)
				{
					Channel c = channelList.Channels[index] as Channel;
					if (!c.Active)
					{
						al.Add(c);
					}
				}
			}
			foreach (Channel c in al)
			{
				channelList.Remove(c);
			}
		}

		/// <summary>
		/// Removes every entry with no descriptor on the given device, whether or not it is active.
		/// </summary>
		public void RemoveInactiveChannels(ChannelList channelList, string deviceName)
		{
			ArrayList al = new ArrayList();
			if (channelList.Channels.Count > 0)
			{
				foreach (int index in channelList.Channels.Keys)
				{
					Channel c = channelList.Channels[index] as Channel;
					bool found = false;
					foreach (IChannelDescriptor cd in c.ChannelDescriptors)
					{
						string dcn = GetDeviceName(cd);
						if (deviceName == dcn)
						{
							found = true;
						}
					}
					if (!found)
					{
						al.Add(c);
					}
				}
			}
			foreach (Channel c in al)
			{
				channelList.Remove(c);
			}
		}
	}
}

/*
 * Keeps the set of channel lists shown to clients and answers lookups across them. The constructor
 * loads every stored channel list from the database and, only when there are none, adds four
 * query-backed default lists. After that, the set changes only through AddChannelList,
 * RemoveChannelList and Sort. Channel lookups ask the lists in turn, and for ChannelList objects
 * that triggers their one-time fill.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

using BraviVia.OOF;
using BraviVia.QUASL;

using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;

namespace BraviVia.PMC.COMInterop
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(IChannelManagerEvents))]
	[Guid("E884B984-006E-408a-BDF0-400CBF6EB0FB")]
	public class ChannelManager : IChannelManager
	{
		#region Singleton and constructor

		/// <summary>
		/// Lazily created shared instance; the constructor is also public and Session builds its
		/// own with new, so that object and this one are separate.
		/// </summary>
		private static ChannelManager instance;
		
		public static ChannelManager Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new ChannelManager();
				}
				return instance;
			}
		}

		public  ChannelManager()
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "CreateChannelManager");
			
			_channelLists = new ArrayList();
			
			InitializeChannelLists();
			
			// Defaults are added only when the database holds no channel list at all, so they are
			// never mixed with stored lists.
			if(_channelLists.Count == 0)
			{
				InitializeDefaultChannelLists();
			}
		}

		#endregion

		public IChannelList GetChannelListByName(string name)
		{
			foreach(IChannelList channelList in _channelLists)
			{
				if(channelList.Name == name)
				{
					return channelList;
				}
			}

			return null;
		}

		public IChannelList[] GetChannelLists()
		{
			return (IChannelList[])_channelLists.ToArray(typeof(IChannelList));
		}

		/// <summary>
		/// Lists are searched in their current order and the first match wins, so a channel found
		/// in both "Video" and "All" comes from whichever list is earlier.
		/// </summary>
		public IChannel GetChannelByName(string name)
		{
			foreach(IChannelList channelList in _channelLists)
			{
				IChannel channel = channelList.GetChannelByName(name);

				if(channel != null)
				{
					return channel;
				}
			}

			return null;
		}

		public IChannel GetChannelById(string id)
		{
			foreach(IChannelList channelList in _channelLists)
			{
				IChannel channel = channelList.GetChannelById(id);

				if(channel != null)
				{
					return channel;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns null when the name is taken; a new list joins the manager only after the caller
		/// passes it to AddChannelList.
		/// </summary>
		public IChannelList CreateChannelList(string name)
		{
			IChannelList channelList = GetChannelListByName(name);

			if(channelList != null)
			{
				return null;
			}

			channelList = new ChannelList(name);

			return channelList;
		}

		public void AddChannelList(IChannelList list)
		{
			if(list == null)
			{
				return;
			}

			// Duplicates are judged by Equals on the list object, so two different lists with the
			// same name can both be held.
			if(_channelLists.Contains(list))
			{
				return;
			}

			_channelLists.Add(list);
		}

		public void RemoveChannelList(IChannelList list)
		{
			if(list == null)
			{
				return;
			}

			if(_channelLists.Contains(list) == false)
			{
				return;
			}
			
			_channelLists.Remove(list);
		}

		public int Count
		{
			get
			{
				return _channelLists.Count;
			}
		}

		public IChannelList GetChannelList(int ci)
		{
			return _channelLists[ci] as IChannelList;
		}

		public void Sort(string sortTypeString)
		{
			try
			{
				// "Name" is the only valid value; anything else fails in Enum.Parse and is
				// ignored.
				this.Sort((ChannelManagerSortType)Enum.Parse(typeof(ChannelManagerSortType), sortTypeString));
			}
			catch
			{
			}
		}

		private void AddChannelList(string name, IQuery query)
		{
			_channelLists.Add(new ChannelList(name, query));
		}

		private void Sort(ChannelManagerSortType sortType)
		{
			if(_channelLists == null || _channelLists.Count < 2)
			{
				return;
			}

			IComparer comparer = ChannelManagerComparer.Create(sortType);

			if(comparer != null)
			{
				_channelLists.Sort(comparer);
			}
		}

		#region Default lists management
		
		private void InitializeDefaultChannelLists()
		{
			AddChannelList("Video", new ChannelQuery_AllVideo());
			AddChannelList("Audio", new ChannelQuery_AllAudio());
			AddChannelList("Image", new ChannelQuery_AllImage());
			AddChannelList("All", new ChannelQuery_All());
		}

		#endregion

		#region DB management

		private void InitializeChannelLists()
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "InitializeChannelLists()");

			Query query = new Query(typeof(BraviVia.PMC.Base.MediaItems.ChannelList));
			IQueryResult result = query.Execute();

			if(result != null && result.Count > 0)
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "parse result");

				foreach(BraviVia.PMC.Base.MediaItems.ChannelList channelList in result)
				{
					PTrace.D2(PTraceConfig.DefaultTraceModule, "add channellist " + channelList.Name);
					_channelLists.Add(new ChannelList(channelList));
				}
			}
		}

		#endregion

		private ArrayList	_channelLists;
	}
}

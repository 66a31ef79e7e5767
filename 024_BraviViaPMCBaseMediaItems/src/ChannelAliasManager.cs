using System;
using System.Collections;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	/// <summary>
	/// Summary description for ChannelAliasManager.
	/// </summary>
	public class ChannelAliasManager
	{
        /// <summary>
        /// Lazily created single shared instance.
        /// </summary>
        private static ChannelAliasManager _instance = null;

		/// <summary>
		/// A property for the instance.
		/// </summary>
		public static ChannelAliasManager Instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new ChannelAliasManager();
				}

				return _instance;
			}
		}

		/// <summary>
		/// A function to get a string.
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		public static string GetString(object o)
		{
			// Returns the alias name for a descriptor, matched on its trimmed name and device name
			// under any channel name. Otherwise it returns the trimmed name, or ToString() for
			// other objects. If DeviceName cannot be read it stays "", so only aliases stored with
			// "" match.
			string deviceName = "";
			string str = o.ToString();

			if(o is IChannelDescriptor)
			{
				IChannelDescriptor channelDescriptor = o as IChannelDescriptor;

				try
				{
					str = channelDescriptor.Name.Trim();
					deviceName = PropertyHelper.GetValue(channelDescriptor, "DeviceName").ToString();
				}
				catch
				{
				}
			}

			ChannelAlias channelAlias = Instance.GetAlias(null, str, deviceName);
			if(channelAlias != null)
			{
				return channelAlias.ChannelName;
			}
			else
			{
				return str;
			}
        }

        private bool _enableCaching = false;

		/// <summary>
		/// A property for the aliases.
		/// </summary>
		private ArrayList Aliases
		{
			get
			{
				// Loaded from storage once and then kept; it is used only while caching is
				// enabled.
				if(_cache == null)
				{
					// first try to get from storage
					IQuery query = new Query(typeof(ChannelAlias));
					IQueryResult queryResult = query.Execute();

					if(queryResult != null && queryResult.Count > 0)
					{
						_cache = new ArrayList(queryResult.Items);
					}
					else
					{
						_cache = new ArrayList();
					}
				}

				return _cache;
			}
		}

		/// <summary>
		/// A property for the enable caching.
		/// </summary>
		public bool EnableCaching
		{
			get
			{
				return _enableCaching;
			}
			set
			{
				if(_enableCaching != value)
				{
					_enableCaching = value;

					// Dropping the cache makes a later re-enable reload from storage, picking up
					// aliases written in between.
					if(!_enableCaching)
					{
						_cache = null;
					}
				}
			}
        }

        private ArrayList _cache;

		/// <summary>
		/// A function to add an alias.
		/// </summary>
		/// <param name="channel"></param>
		/// <param name="channelDescriptor"></param>
		public void Add(Channel channel, IChannelDescriptor channelDescriptor)
		{
			// No alias is stored when the channel already carries the descriptor's name. This
			// check uses the untrimmed descriptor name.
			if(channel.Name == channelDescriptor.Name)
			{
				return;
			}

			string deviceName = "";

			try
			{
				deviceName = PropertyHelper.GetValue(channelDescriptor, "DeviceName").ToString();
			}
			catch
			{
			}

			//check for already exisiting alias
			ChannelAlias existingAlias = GetAlias(channel.Name, channelDescriptor.Name.Trim(), deviceName);
			// Skips an alias already stored with the same channel, descriptor and device name.
			if(existingAlias != null)
			{
				return;
			}

			ChannelAlias channelAlias = new ChannelAlias();
			channelAlias.ChannelName = channel.Name;
			channelAlias.DescriptorName = channelDescriptor.Name.Trim();
			channelAlias.DeviceName = deviceName;
			channelAlias.Create();
			channelAlias.Commit();

			// The cache is updated alongside storage only while caching is on; with caching off it
			// is not touched.
			if(_enableCaching)
			{
				Aliases.Add(channelAlias);
			}
		}

		/// <summary>
		/// A function to remove an alias.
		/// </summary>
		/// <param name="channelDescriptor"></param>
		public void Remove(IChannelDescriptor channelDescriptor)
		{
			string deviceName = "";

			try
			{
				deviceName = PropertyHelper.GetValue(channelDescriptor, "DeviceName").ToString();
			}
			catch
			{
			}

			// Matches on descriptor and device under any channel name, and deletes only the first
			// match.
			ChannelAlias channelAlias = GetAlias(null, channelDescriptor.Name.Trim(), deviceName);
			if(channelAlias == null)
			{
				return;
			}

			channelAlias.Delete();
			channelAlias.Commit();

			if(_enableCaching)
			{
				Aliases.Remove(channelAlias);
			}
		}

		/// <summary>
		/// A function to remove an alias.
		/// </summary>
		/// <param name="channel"></param>
		public void Remove(Channel channel)
		{
			// Always queries storage, even with caching on, and deletes every alias stored under
			// the channel's name.
			IQuery query = new Query(typeof(ChannelAlias));
			query.And(new QueryExpressionEqual("ChannelName", channel.Name));
			
			IQueryResult queryResult = query.Execute();
			if(queryResult != null && queryResult.Count > 0)
			{
				foreach(ChannelAlias channelAlias in queryResult)
				{
					channelAlias.Delete();
					channelAlias.Commit();

					if(_enableCaching)
					{
						Aliases.Remove(channelAlias);
					}
				}
			}
		}

		/// <summary>
		/// A function to get an alias.
		/// </summary>
		/// <param name="channelName"></param>
		/// <param name="channelDescriptorName"></param>
		/// <param name="deviceName"></param>
		/// <returns></returns>
		public ChannelAlias GetAlias(string channelName, string channelDescriptorName, string deviceName)
		{
			if(_enableCaching)
			{
				// get from memory
				ArrayList tempAliases = this.Aliases;

				// With a channel name, all three fields must match. Without one, the first alias
				// matching descriptor and device wins. Storage lookups likewise return the first
				// result.
				if(channelName != null)
				{
					foreach(ChannelAlias channelAlias in tempAliases)
					{
						// a null channelDescriptorName or
						// deviceName acts as a wildcard
						if(channelDescriptorName == null || 
							channelAlias.DescriptorName == channelDescriptorName)
						{
							if(deviceName == null || 
								channelAlias.DeviceName == deviceName)
							{
								if (channelAlias.ChannelName == channelName)
								{
									return channelAlias;
								}
							}
						}
					}
				}
				else
				{
					foreach(ChannelAlias channelAlias in tempAliases)
					{
						if(channelDescriptorName == null || 
							channelAlias.DescriptorName == channelDescriptorName)
						{
							if(deviceName == null || 
								channelAlias.DeviceName == deviceName)
							{
								return channelAlias;
							}
						}
					}
				}
			}
			else
			{
				// get from storage
				IQuery query = new Query(typeof(ChannelAlias));

				if (channelName != null)
				{
					query.And(new QueryExpressionEqual("ChannelName", channelName));
				}

				if (channelDescriptorName != null)
				{
					query.And(new QueryExpressionEqual("DescriptorName", channelDescriptorName));
				}

				if (deviceName != null)
				{
					query.And(new QueryExpressionEqual("DeviceName", deviceName));
				}

				IQueryResult queryResult = query.Execute();
				if(queryResult != null && queryResult.Count > 0)
				{
					return queryResult.Items[0] as ChannelAlias;
				}
			}

			return null;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public ChannelAliasManager()
		{
		}
	}
}

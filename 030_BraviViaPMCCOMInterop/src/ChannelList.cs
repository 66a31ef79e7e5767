/*
 * Holds a named list of channel wrappers, filled lazily in one of three ways fixed by the
 * constructor used: by hand, from a query, or from a stored channel list. Every read path calls
 * PrepareChannels first, which fills the shared _channels list once and then returns early. Later
 * reads, lookups and sorts all work on that same cached list. Only lists built from a name alone
 * are editable, and sorting reorders the cache in place through a comparer picked by
 * ChannelListComparer.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.COMInterop
{
    [
        Guid("B0577F9A-88D7-4d9c-A86F-63C3561AA2B9"),
        ComSourceInterfaces(typeof(IChannelListEvents)),
        ClassInterface(ClassInterfaceType.None)
    ]

    public class ChannelList : IChannelList
    {
        /// <summary>
        /// Set only by the query constructor; a non-null query makes the list read-only and
        /// supplies its contents on the first read.
        /// </summary>
        private IQuery _query;
        private ArrayList _channels;
        private string _name;
        /// <summary>
        /// Set only by the stored-list constructor, which leaves _channels null until
        /// PrepareChannels creates it; when set, it wins over _name and _query.
        /// </summary>
        private BraviVia.PMC.Base.MediaItems.ChannelList _channelList;
        /// <summary>
        /// Marks that PrepareChannels has run, so a query is executed at most once per instance and
        /// later changes to stored data are not seen.
        /// </summary>
        private bool queryExecuted = false;
        public ChannelList(string name)
        {
            _name = name;
            _channels = new ArrayList();
        }
        public ChannelList(BraviVia.PMC.Base.MediaItems.ChannelList channelList)
        {
            _channelList = channelList;
        }
        public ChannelList(string name, IQuery query)
        {
            _query = query;
            _name = name;
            _channels = new ArrayList();
        }
        #region IChannelList Members

        public string Name
        {
            get 
            {
                if (_channelList != null)
                {
                    return _channelList.Name;
                }
                return _name;
            }
        }

        public bool Editable
        {
            get 
            {
                if (_channelList != null)
                {
                    return false;
                }
                return (_query == null);
            }
        }

        /// <summary>
        /// Read-only lists and duplicates are silently ignored; Contains uses Equals, which for the
        /// Channel wrappers here is reference equality, so a second wrapper of the same record is
        /// still added.
        /// </summary>
        public void AddChannel(IChannel channel)
        {
            if (!Editable)
            {
                return;
            }
            if (_channels.Contains(channel))
            {
                return;
            }
            _channels.Add(channel);
        }

        public void RemoveChannel(IChannel channel)
        {
            if (!Editable)
            {
                return;
            }
            if (!_channels.Contains(channel))
            {
                return;
            }
            _channels.Remove(channel);
        }

        public IChannel[] GetChannels()
        {
            PrepareChannels();
            return (IChannel[])_channels.ToArray(typeof(IChannel));
        }

        public IChannel GetChannelByName(string name)
        {
            PrepareChannels();
            foreach (IChannel channel in _channels)
            {
                if (channel.Name == name)
                {
                    return channel;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches the Index property, not the position: after a sort by name, GetChannelByIndex(0)
        /// can return a different channel than GetChannel(0).
        /// </summary>
        public IChannel GetChannelByIndex(int index)
        {
            PrepareChannels();
            foreach (IChannel channel in _channels)
            {
                if (channel.Index == index)
                {
                    return channel;
                }
            }
            return null;
        }

        public IChannel GetChannelById(string id)
        {
            PrepareChannels();
            foreach (IChannel channel in _channels)
            {
                if (channel.Id == id)
                {
                    return channel;
                }
            }
            return null;
        }

        /// <summary>
        /// An empty _channels triggers GetChannels so a fresh list is filled before counting; for a
        /// list already prepared and empty, this costs only the early return in PrepareChannels.
        /// </summary>
        public int Count
        {
            get 
            {
                if (_channels == null || _channels.Count == 0)
                {
                    GetChannels();
                }
                return _channels.Count;
            }
        }
        /// <summary>
        /// Positional access into the cached list; an index outside 0 to Count minus 1 throws from
        /// the ArrayList indexer.
        /// </summary>
        public IChannel GetChannel(int ci)
        {
            PrepareChannels();
            return _channels[ci] as IChannel; 
        }

        /// <summary>
        /// Enum.Parse is case-sensitive here, so only the exact names "Name" and "Index" sort; any
        /// parse failure is swallowed and the order is left unchanged.
        /// </summary>
        public void Sort(string sortTypeString)
        {
            try
            {
                Sort((ChannelListSortType)Enum.Parse(typeof(ChannelListSortType), sortTypeString));
            }
            catch { }

        }
        public string DisplayName
        {
            get 
            {
                return Name;
            }
        }
        #endregion
        private void PrepareChannels()
        {
            if (queryExecuted && _channels != null)
            {
                return;
            }
            queryExecuted = true;
            // Keeps any channels added by hand before the first read.
            if (_channels == null)
            {
                _channels = new ArrayList();
            }
            if (_channelList != null)
            {
                // Each wrapper takes the channel's number in the stored list as its Index.
                foreach (int index in _channelList.Channels.Keys)
                {
                    object obj = _channelList.Channels[index];
                    if (obj is BraviVia.PMC.Base.MediaItems.Channel)
                    {
                        _channels.Add(new Channel(obj as BraviVia.PMC.Base.MediaItems.Channel, index));
                    }
                    else if (obj is BraviVia.PMC.Base.MediaItems.ChannelReference)
                    {
                        // A reference entry is unwrapped to the channel it points to; entries of
                        // any other type are skipped, which leaves a gap in the Index values.
                        _channels.Add(new Channel((obj as ChannelReference).Channel, index));
                    }
                }
                return;
            }
            if (_query != null)
            {
                IQueryResult queryResult = _query.Execute();

                if (queryResult != null && queryResult.Count > 0)
                {
                    foreach (BraviVia.PMC.Base.MediaItems.Channel channel in queryResult)
                    {
                        // Indices follow the order of the result because _channels.Count grows
                        // with each Add: three channels returned get Index 0, 1 and 2.
                        _channels.Add(new Channel(channel, _channels.Count));
                    }
                }
            }
        }


        public string MediaType
        {
            get 
            {
                PrepareChannels();
                // Returns the shared media type, "Mixed" when they differ, and "Unknown" when empty.
                string mt = null;
                foreach (IChannel obj in _channels)
                {
                    string type = obj.MediaType;
                    if (mt == null)
                    {
                        mt = type;
                    }
                    if (type != mt)
                    {
                        return MediaItemType.Mixed.ToString();
                    }
                }
                if (mt == null)
                {
                    return MediaItemType.Unknown.ToString();
                }
                return mt;
            }
        }

        public string ChannelType
        {
            get 
            {
                // Applies the same rule as MediaType: the common value, "Mixed" on the first
                // difference, and "Unknown" when there are no channels; Channel wrappers all read
                // "Analog".
                PrepareChannels();
                string chtype = null;
                foreach (IChannel obj in _channels)
                {
                    string type = obj.ChannelType;
                    if (chtype == null)
                    {
                        chtype = type;
                    }
                    if (type != chtype)
                    {
                        return chtype = "Mixed";
                    }
                }
                if (chtype == null)
                {
                    return "Unknown";
                }
                return chtype;

            }
        }
        /// <summary>
        /// Lists of fewer than two channels are left as they are; an unknown sort type gives a null
        /// comparer and no sort.
        /// </summary>
        private void Sort(ChannelListSortType sortType)
        {
            PrepareChannels();
            if (_channels == null || _channels.Count < 2)
            {
                return;
            }
            IComparer comparer = ChannelListComparer.Create(sortType);
            if (comparer != null)
            {
                _channels.Sort(comparer);
            }
        }
    }
    /// <summary>
    /// Maps a sort type to its comparer and returns null for any value without a case.
    /// </summary>
    public abstract class ChannelListComparer
    {
        public static IComparer Create(ChannelListSortType sortType)
        {
            switch (sortType)
            {
                case ChannelListSortType.Index:
                    return new ChannelListIndexComparer();
                case ChannelListSortType.Name:
                    return new ChannelListNameComparer();
            }
            return null;
        }
    }
    public class ChannelListNameComparer : ChannelListComparer, IComparer
    {
        #region IComparer Members

        public int Compare(object x, object y)
        {
            IChannel channel1 = x as IChannel;
            IChannel channel2 = y as IChannel;
            // Uses string.CompareTo, so names compare by the current culture's rules rather than
            // ordinally.
            return channel1.Name.CompareTo(channel2.Name);
        }

        #endregion
    }
    public class ChannelListIndexComparer : ChannelListComparer, IComparer
    {
        #region IComparer Members

        public int Compare(object x, object y)
        {
            IChannel channel1 = x as IChannel;
            IChannel channel2 = y as IChannel;
            // Sorts by ascending Index: indices 3 and 7 give 3 - 7 = -4, so 3 sorts first.
            return channel1.Index - channel2.Index;
        }

        #endregion
    }
}

/*
 * Picks the comparer that ChannelManager uses to sort its channel lists. Only sorting by name
 * exists, and any other sort type returns null, so no sort happens.
 */
using System;
using System.Collections;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;

namespace BraviVia.PMC.COMInterop
{
    public abstract class ChannelManagerComparer
    {
        public static IComparer Create(ChannelManagerSortType sortType)
        {
            switch (sortType)
            {
                case ChannelManagerSortType.Name:
                    return new ChannelManagerNameComparer();
            }
            return null;
        }
    }
    public class ChannelManagerNameComparer : ChannelManagerComparer, IComparer
    {
        #region IComparer Members

        public int Compare(object x, object y)
        {
            IChannelList channelList1 = x as IChannelList;
            IChannelList channelList2 = y as IChannelList;
            // Compares names with string.CompareTo, giving culture-aware ascending order by name.
            return channelList1.Name.CompareTo(channelList2.Name);
        }

        #endregion
    }
}

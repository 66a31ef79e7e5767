/*
 * Looks up EPG entries for a channel by time, through queries on EPGEntry. GetEPGEntry finds the
 * entry airing at a given moment. GetNextEPGEntries finds the entries that start once a given
 * entry ends, and GetNextEPGEntry picks the earliest of them. The shorter overloads fill in the
 * current UTC time or the entry's own channel.
 */
using System;
using System.Collections;
using BraviVia.QUASL;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Base.EPG
{
	/// <summary>
	/// Summary description for EPGEntryHelper.
	/// </summary>
	public class EPGEntryHelper
	{
		public EPGEntryHelper() {}

        public static EPGEntry GetEPGEntry(Channel channel)
        {
            // Uses UTC because entry start and end times are stored in UTC, so the comparison in
            // the query lines up.
            return GetEPGEntry(channel, DateTime.Now.ToUniversalTime());
        }

        public static EPGEntry GetEPGEntry(Channel channel, DateTime time)
        {
            return GetEPGEntry(null, channel, time);
        }

        public static EPGEntry GetEPGEntry(QueryResultCallback callback, Channel channel, DateTime time)
        {
            PTrace.D2(PTraceConfig.DefaultTraceModule, "Search EPGEntry for channel " + channel.Name + " at " + time.ToString());
            IQuery query = new Query(typeof(EPGEntry), callback);
            query.And(new QueryExpressionEqual("ChannelID", channel.ObjectID));
            // The start is inclusive and the end exclusive. For entries 20:00–21:00 and
            // 21:00–22:00, a time of 21:00 matches only the second, so adjacent programs never
            // both match.
            query.And(new QueryExpressionLesserEqual("StartTime", time));
            query.And(new QueryExpressionGreater("EndTime", time));
            IQueryResult result = query.Execute();
            // If several entries match, as with overlapping data from different providers, the
            // first item of the result is returned.
            if (result != null && result.Count > 0)
                return result.Items[0] as EPGEntry;
            else
                return null;
        }

        public static EPGEntry GetNextEPGEntry(EPGEntry entry)
        {
            // If the entry has no channel, the lookup below returns null.
            return GetNextEPGEntry(entry, entry.Channel);
        }

        public static EPGEntry GetNextEPGEntry(EPGEntry entry, Channel channel)
        {
            System.Collections.ArrayList nextEntries = GetNextEPGEntries(entry, channel);
            // The list is not assumed to be sorted, so the loop below scans it for the smallest
            // StartTime.
            if (nextEntries == null || nextEntries.Count == 0)
                return null;

            EPGEntry ret = null;
            ret = nextEntries[0] as EPGEntry;
            for (int i = 1; i < nextEntries.Count; i++)
            {
                EPGEntry item = nextEntries[i] as EPGEntry;
                // The strict comparison keeps the item seen first when two entries share the
                // earliest StartTime.
                if (item.StartTime < ret.StartTime)
                    ret = item;
            }
            return ret;
        }

        public static System.Collections.ArrayList GetNextEPGEntries(EPGEntry entry)
        {
            return GetNextEPGEntries(entry, entry.Channel);
        }

        public static System.Collections.ArrayList GetNextEPGEntries(EPGEntry entry, Channel channel)
        {
            // A null channel or no match gives null, not an empty list, so callers must check for
            // null.
            if(channel == null)
                return null;

            IQuery query = new Query(typeof(EPGEntry));
            query.And(new QueryExpressionEqual("ChannelID", channel.ObjectID));
            // Entries that start exactly when the given entry ends count as next.
            query.And(new QueryExpressionGreaterEqual("StartTime", entry.EndTime));
            IQueryResult result = query.Execute();

            if(result == null || result.Count == 0)
                return null;

            return result.Items;
        }
	}
}

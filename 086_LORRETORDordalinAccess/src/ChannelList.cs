/*
 * Builds, once at construction, a list of the active video channels sorted by display name, and
 * offers lookup by index, stepping to neighbouring channels and deletion. Loading blocks until the
 * channel finder process stops running.
 */
using System;
using System.Collections;
using System.Diagnostics;

using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.PMC.Base.Player;
using BraviVia.QUASL;

namespace LORRETOR.Dordalin.Access
{
	public class ChannelList
	{
		ArrayList channelList;

		internal ChannelList()
		{
			channelList = new ArrayList();
			Load();
		}

		public int Count
		{
			get
			{
				return channelList.Count;
			}
		}

		public Channel this[int index]
		{
			get
			{
				// Out-of-range indexes, including any index on an empty list, return null instead
				// of throwing.
				if (index < 0 || index >= Count)
				{
					return null;
				}
				else
				{
					return channelList[index] as Channel;
				}
			}
		}

		public int GetIndexOf(Channel channel)
		{
			if (channel == null)
			{
				return -1;
			}
			for (int I = 0; I < Count; I++)
			{
				if (channel.Equals(channelList[I] as Channel))
				{
					return I;
				}
			}

			return -1;
		}

		public Channel GetNextChannel(Channel aChannel)
		{
			int index = GetZeroBasedIndexOf(aChannel);
			// Stepping is clamped at the ends: with three channels, the next of index 2 stays 2;
			// an unknown channel counts as index 0, so its next is index 1.
			if (index < channelList.Count - 1)
				index++;

			return this[index];
		}

		public Channel GetPreviousChannel(Channel aChannel)
		{
			int index = GetZeroBasedIndexOf(aChannel);
			// The previous of the first channel is the first channel again.
			if (index > 0)
				index--;

			return this[index];
		}

		public Channel GetChannelByDordaLinID(string aDordaLinID)
		{
			for(int i=0; i<channelList.Count; ++i)
			{
				Channel aChan = channelList[i] as Channel;
				if (aChan.DordaLinID == aDordaLinID)
				{
					return aChan;
				}
			}

			return null;
		}

		public void Clear()
		{
			foreach( Channel aChan in channelList )
			{
				aChan.Delete();
			}
			channelList.Clear();
		}

		public void DeleteChannel( int aChannelNumber )
		{
			// The ArrayList indexer throws for an out-of-range number rather than returning null.
			Channel aChan = channelList[aChannelNumber] as Channel;
			if ( null == aChan ) return;

			aChan.Delete();
			channelList.Remove( aChan );
		}

		private int GetZeroBasedIndexOf(Channel aChannel)
		{
			int index = GetIndexOf(aChannel);
			if (index == -1)
				index = 0;

			return index;
		}

		private void Load()
		{
			// Polls every 100 ms so the query runs only after the channel finder has finished.
			while (ChannelFinderProcess.Instance.IsRunning())
			{
				System.Threading.Thread.Sleep(100);
			}

			IQuery query = new ChannelQuery_AllVideo();
			IQueryResult result = query.Execute();
			if (result == null)
				return;

			PTrace.WriteLine("Begin TV channels loading", TraceLevel.Info);
			foreach(Channel currentChannel in (IEnumerable)result)
			{
				if( currentChannel.Active ) 
				{
					channelList.Add(currentChannel);
					PTrace.WriteLine("Loaded channel "+currentChannel.DisplayName, TraceLevel.Info);
				}
			}
			channelList.Sort(new ChannelComparer());
		}

		internal class ChannelComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				Channel cx = x as Channel;
				Channel cy = y as Channel;

				// Null entries compare equal; otherwise the order follows a culture-sensitive
				// string comparison of display names.
				if (cx == null || cy == null)
				{
					return 0;
				}
				else
				{
					return cx.DisplayName.CompareTo(cy.DisplayName);
				}
			}
		}
	}
}

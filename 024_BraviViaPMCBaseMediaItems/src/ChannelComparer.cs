using System;
using System.Collections;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	/// <summary>
	/// Summary description for ChannelComparer.
	/// </summary>
	public class ChannelComparer : IComparer
	{
		private delegate int CompareMethod(object x, object y);
		CompareMethod _method;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="method"></param>
		public ChannelComparer(ChannelCompareMethod method)
		{
			// Only ChannelCompareMethod.Name assigns _method, and Compare calls it
			// unconditionally.
			switch(method)
			{
				case ChannelCompareMethod.Name:
					_method = new CompareMethod(Compare_Name);
					break;
			}
		}

		/// <summary>
		/// Compares two objects.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns>Zero if both objects are equal. Negativ value if x is less then y. Positive vaue if x is greater than y.</returns>
		public int Compare(object x, object y)
		{
			return _method(x, y);
		}

		private int Compare_Name(object x, object y)
		{
			// Each side may be a Channel, a ChannelReference, or a complex attribute wrapping a
			// Channel.
			Channel channelX = x as Channel;
			if (channelX == null && x is ChannelReference)
			{
				channelX = (x as ChannelReference).Channel;
			}
			if (channelX == null && x is BaseComplexAttribute)
			{
				channelX = ((x as BaseComplexAttribute).ChildObject) as Channel;
			}

			Channel channelY = y as Channel;
			if (channelY == null && y is ChannelReference)
			{
				channelY = (y as ChannelReference).Channel;
			}
			if (channelY == null && y is BaseComplexAttribute)
			{
				channelY = ((y as BaseComplexAttribute).ChildObject) as Channel;
			}

			// null is always greater, so we can keep  a flat list
			if(channelX == null)
			{
				return 1;
			}
			if(channelY == null)
			{
				return -1;
			}
			if(channelX == null && channelY == null)
			{
				return 0;
			}

			// Numbered channels come first in numeric order, so "2 ARD" sorts before "10 ZDF".
			// Channels with equal numbers compare as equal without looking at the rest of the
			// name.
			float xNumeric = channelX.NumericValue;
			float yNumeric = channelY.NumericValue;

			if (xNumeric != -1 && yNumeric != -1)
			{
				if (xNumeric < yNumeric)
				{
					return -1;
				}
                else if (xNumeric > yNumeric)
				{
					return 1;
				}
				else
				{
					return 0;
				}
			}
            else if (xNumeric != -1 && yNumeric == -1)
			{
				return -1;
			}
            else if (xNumeric == -1 && yNumeric != -1)
			{
				return 1;
			}
			else
			{
				// Two unnumbered channels are ordered by a culture-sensitive name comparison. A
				// null Name on x throws here.
				return (channelX.Name.CompareTo(channelY.Name));
			}
        }
	}
}

/*
 * Orders playback info objects newest first or most played first, with null entries sorted to the
 * end. The constructor picks the date or count comparison, and Compare delegates to it.
 */
using System.Collections;

namespace BraviVia.PMC.Base.MediaItems
{
	public class MediaItemPlaybackInfoComparer : IComparer
	{
		private delegate int CompareMethod(object x, object y);

		private CompareMethod _method;

		public MediaItemPlaybackInfoComparer(MediaItemPlaybackInfoCompareMethod method)
		{
			switch (method)
			{
				case MediaItemPlaybackInfoCompareMethod.Date:
					_method = new CompareMethod(Compare_Date);
					break;
				case MediaItemPlaybackInfoCompareMethod.Count:
					_method = new CompareMethod(Compare_Count);
					break;
			}
		}

		public int Compare(object x, object y)
		{
			return _method( x, y );
		}

		private int Compare_Date (object x, object y)
		{
			if( x == null )
			{
				return 1;
			}
			if( y == null )
			{
				return -1;
			}

			if( x == null && y == null )
			{
				return 0;
			}

			IMediaItemPlaybackInfo iMIPIx = x as IMediaItemPlaybackInfo;

			IMediaItemPlaybackInfo iMIPIy = y as IMediaItemPlaybackInfo;

			// Reversed order: the later PlayDate returns -1, so it sorts first.
			if( iMIPIx.PlayDate > iMIPIy.PlayDate )
			{
				return -1;
			}
			else if( iMIPIy.PlayDate > iMIPIx.PlayDate )
			{
				return 1;
			}
			return 0;
		}

		private int Compare_Count (object x, object y)
		{
			// A null x sorts after anything, and a null y puts x first.
			if( x == null )
			{
				return 1;
			}
			if( y == null )
			{
				return -1;
			}

			if( x == null && y == null )
			{
				return 0;
			}

			IMediaItemPlaybackInfo iMIPIx = x as IMediaItemPlaybackInfo;

			IMediaItemPlaybackInfo iMIPIy = y as IMediaItemPlaybackInfo;

			// Play counts 5 and 3 give -1, so the item played 5 times comes first.
			if( iMIPIx.PlayCount > iMIPIy.PlayCount )
			{
				return -1;
			}
			else if( iMIPIy.PlayCount > iMIPIx.PlayCount )
			{
				return 1;
			}

			return 0;
		}



	}
}

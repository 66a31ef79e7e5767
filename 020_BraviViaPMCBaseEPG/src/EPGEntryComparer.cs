using System.Collections;

namespace BraviVia.PMC.Base.EPG
{
	/// <summary>
	/// Used for the EPG entry sorting.
	/// </summary>
	public class EPGEntryComparer : IComparer
	{
		private delegate int CompareMethod(object x, object y);
        
		private CompareMethod _method;

		/// <summary>
		/// Create an EPGEntryComparer. At the moment only the sort method StartTime
		/// is supported and therefore not used.
		/// </summary>
		/// <param name="method">Sort method. At the moment only the sort method StartTime</param>
		public EPGEntryComparer(EPGEntryCompareMethod method)
		{
			// The method argument is ignored; sorting is always by StartTime.
			_method = new CompareMethod(Compare_StartTime);
		}

		/// <summary>
		/// Implements the IComparer interface.
		/// </summary>
		/// <param name="x">The first element to compare</param>
		/// <param name="y">The second element to compare</param>
		/// <returns>The result of the comparison</returns>
		public int Compare(object x, object y)
		{
			return _method(x, y);
		}

		private int Compare_StartTime(object x, object y)
		{
			// Both arguments must be EPGEntry; anything else, or null, throws
			// NullReferenceException.
			EPGEntry left = x as EPGEntry;
			EPGEntry right = y as EPGEntry;
			if(left.StartTime < right.StartTime)
			{
				return -1;
			}
			if(left.StartTime > right.StartTime)
			{
				return 1;
			}
			return 0;
		}
	}
}

/*
 * Orders scheduler tasks in ascending order of start time, end time or duration as an IComparer.
 * The constructor picks one private comparison method and stores it in a delegate, so Compare only
 * dispatches to it. Any enum value other than EndTime or Duration falls back to start time.
 */
using System.Collections;

using BraviVia.OOF;

using QUASL = BraviVia.QUASL;
using PTrace = BraviVia.QUASL.PTrace;

namespace BraviVia.PMC.Base.Schedule
{
	public class SchedulerTaskComparer : IComparer
	{
		#region "Class variables"
		private CompareMethod			_method;
		#endregion

		#region "Constructor(s) and destructor"
		public SchedulerTaskComparer(SchedulerTaskCompareMethod method)
		{
			switch (method)
			{
				case SchedulerTaskCompareMethod.EndTime:
					_method						= new CompareMethod(Compare_EndTime);
					break;
				case SchedulerTaskCompareMethod.Duration:
					_method						= new CompareMethod(Compare_Duration);
					break;
				default:
					_method						= new CompareMethod(Compare_StartTime);
					break;
			}
		}
		#endregion

		#region "IComparer implementation"
		public int Compare(object x, object y)
		{
			return _method(x, y);
		}
		#endregion

		#region "Private methods"
		private int Compare_StartTime(object x, object y)
		{
			// Both arguments must be AbstractSchedulerTask instances. For null or any other type
			// the as cast yields null, and reading StartTime then throws NullReferenceException.
			AbstractSchedulerTask s1						= x as AbstractSchedulerTask;
			AbstractSchedulerTask s2						= y as AbstractSchedulerTask;

			if (s1.StartTime < s2.StartTime)
			{
				return -1;
			}

			if (s1.StartTime > s2.StartTime)
			{
				return 1;
			}

			// Equal values return 0: two tasks that both start at 20:00 compare equal, and their
			// relative order is left to the sorting algorithm.
			return 0;
		}

		private int Compare_EndTime(object x, object y)
		{
			AbstractSchedulerTask s1						= x as AbstractSchedulerTask;
			AbstractSchedulerTask s2						= y as AbstractSchedulerTask;

			if (s1.EndTime < s2.EndTime)
			{
				return -1;
			}

			if (s1.EndTime > s2.EndTime)
			{
				return 1;
			}

			return 0;
		}

		private int Compare_Duration(object x, object y)
		{
			AbstractSchedulerTask s1						= x as AbstractSchedulerTask;
			AbstractSchedulerTask s2						= y as AbstractSchedulerTask;

			if (s1.Duration < s2.Duration)
			{
				return -1;
			}

			if (s1.Duration > s2.Duration)
			{
				return 1;
			}

			return 0;
		}
		#endregion

		#region "Delegates"
		private delegate int CompareMethod(object x, object y);
		#endregion
	}
}

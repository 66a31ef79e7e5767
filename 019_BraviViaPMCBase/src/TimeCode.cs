/*
 * Stores a duration as an unsigned count of 100-nanosecond units (10,000,000 per second); each
 * larger unit is derived by integer division, so it truncates.
 */
using System;

namespace BraviVia.PMC.Base
{
	public class TimeCode
	{
		private UInt64 _timecode = 0;

		public TimeCode()
		{
		}

		public TimeCode(UInt64 timecode)
		{
			_timecode = timecode;
		}

		/// <summary>
		/// Fractions below 100 ns are cut off; 1.5 seconds becomes 15,000,000 units.
		/// </summary>
		public TimeCode(double sec)
		{
			_timecode = (UInt64)(sec * 10000000);
		}

		/// <summary>
		/// Formats as hours:mm:ss, with hours neither padded nor wrapped at 24. Example: 3725 s
		/// gives Hours 1 and Minutes 62, so m = 2 and s = 5, printed as 1:02:05.
		/// </summary>
		public override string ToString()
		{
			UInt64 h = Hours;
			UInt64 m = Minutes - h * 60;
			UInt64 s = Seconds - Minutes * 60;
			return Hours + ":" + m.ToString("00") + ":" + s.ToString("00");
		}

		public double ToDouble()
		{
			return _timecode/10000000.0;
		}

		public UInt64 MilliSeconds
		{
			get { return _timecode/10000; }
		}

		public UInt64 Seconds
		{
			get { return MilliSeconds/1000; }
		}

		public UInt64 Minutes
		{
			get { return Seconds/60; }
		}

		public UInt64 Hours
		{
			get { return Minutes/60; }
		}

		public UInt64 Days
		{
			get { return Hours/24; }
		}
	}
}

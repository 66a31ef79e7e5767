// Stands in for the COM class WakeUpTimerClass of Interop.PcleWakeUpTimerLib, the hardware timer
// that wakes the machine for a recording, used by the PMC service (065). There is no wake-up
// hardware here: the timer keeps its time and state in memory.
using System;

namespace Interop.PcleWakeUpTimerLib
{
	public class WakeUpTimerClass
	{
		private static DateTime _time;
		private static bool _enabled;

		public bool Available
		{
			get { return true; }
		}

		/// <summary>
		/// Wake-up time (UTC).
		/// </summary>
		public DateTime Time
		{
			get { return _time; }
			set { _time = value; }
		}

		public bool Enabled
		{
			get { return _enabled; }
		}

		public void Start()
		{
			_enabled = true;
		}

		public void Stop()
		{
			_enabled = false;
		}
	}
}

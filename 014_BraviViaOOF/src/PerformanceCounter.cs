using System;
using System.Collections;
using BraviVia.QUASL;

namespace BraviVia.OOF
{	// BEGIN	
    /// <summary>
	/// This class is used extensively to test and optimize the performance of the OOFW.
	/// </summary>

    public class PerformanceCounter
    {
        /// <summary>
        /// Creates an instance of the PerformanceCounter.
        /// </summary>
        public static PerformanceCounter CreatePerformanceCounter()
        {
            // This lazy singleton has no lock, so two threads calling at the same time could each
            // create an instance.
            if (_instance == null)
            {
                _instance = new PerformanceCounter();
            }
            return _instance;
        }

        bool _enable = false;
        /// <summary>
        /// Enables or disables the performance counter.
        /// </summary>
        public bool Enable
        {
            get { return _enable; }
            set
            {
                _enable = value;
                if (_enable && _counter.Count == 0)
                {
                    this.Reset();
                }
            }
        }

        private static PerformanceCounter _instance = null;
        private Hashtable _counter; 

        /// <summary>
        /// Initializes a new instance of the PerformanceCounter.
        /// </summary>
        protected PerformanceCounter()
        {
            _counter = new Hashtable();
            // At construction _enable is still false, so Reset returns at once and the table stays
            // empty until Enable is first set to true, which fills it.
            this.Reset();
        }

        /// <summary>
        /// Resets the performance counters
        /// </summary>
        public void Reset()
        {
            if (!Enable)
            {
                return;
            }
            _counter.Clear();
            _counter.Add(PerformanceCounterName.LowLevelQuery, (long)0);
            _counter.Add(PerformanceCounterName.ObjectConverter, (long)0);
            _counter.Add(PerformanceCounterName.ObjectStoreInsert, (long)0);
            _counter.Add(PerformanceCounterName.ObjectSynchronize, (long)0);
            _counter.Add(PerformanceCounterName.Total, (long)0);
            _counter.Add(PerformanceCounterName.Custom1, (long)0);
            _counter.Add(PerformanceCounterName.Custom2, (long)0);
            _counter.Add(PerformanceCounterName.Custom3, (long)0);
            _counter.Add(PerformanceCounterName.Custom4, (long)0);
        }

        /// <summary>
        /// Adds the quantity of time for a timer
        /// </summary>
        /// <param name="counterName">Name of the counter</param>
        /// <param name="ticks">TimeSpan of the period</param>
        public void Add(PerformanceCounterName counterName, long ticks)
        {
            if (!Enable)
            {
                return;
            }
            // Unboxing a missing key throws, so counters must already exist from an enabled Reset.
            long val = (long)_counter[counterName];
            _counter[counterName] = val + ticks;
        }

        /// <summary>
        /// Adds the quantity of time for a timer
        /// </summary>
        /// <param name="counterName">Name of the counter</param>
        /// <param name="duration">TimeSpan of the period</param>
        public void Add(PerformanceCounterName counterName, TimeSpan duration)
        {
            this.Add(counterName, duration.Ticks);
        }

        /// <summary>
        /// Gets a quantity of time for a counter
        /// </summary>
        /// <param name="counterName">The name of the counter</param>
        /// <returns>TimeSpan for the given counter</returns>
        public long Get(PerformanceCounterName counterName)
        {
            if (!Enable)
            {
                return 0;
            }
            return (long)_counter[counterName];
        }

        /// <summary>
        /// A string representation of the counter and its total.
        /// </summary>
        public string CounterTrace
        {
            get 
            {
                if (!Enable)
                {
                    return "";
                }
                long val = (long)_counter[PerformanceCounterName.Total];
                string s = "";
                long n;
                // Hashtable order is unspecified, so the lines may come out in any order.
                foreach (PerformanceCounterName key in  _counter.Keys)
                {
                    n = (long)_counter[key];
                    s = s + key.ToString() + ": " + n + " (" +
                        new TimeSpan(n).ToString() + ")";
                    if ((val > 0) && (key != PerformanceCounterName.Total))
                    {
                        // Each share is computed in integer arithmetic and truncated. For example,
                        // 333 of a total of 1000 ticks gives 33%.
                        s = s + " = " + (100 * n / val) + "%" ;
                    }
                    s = s + "\r\n";
                }
                return s;
            }
        }
    }	// END
}

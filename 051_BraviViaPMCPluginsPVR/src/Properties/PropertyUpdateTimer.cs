/*
 * Shares one lazily created timer that raises Elapsed every 200 ms while any caller holds it
 * started; Start and Stop are counted, so the timer runs from the first Start until the matching
 * last Stop.
 */
namespace BraviVia.PMC.Plugins.PVR.Properties
{
	public class PropertyUpdateTimer
	{
		private static PropertyUpdateTimer _instance;

		public static PropertyUpdateTimer Instance 
		{
			get
			{
				if (_instance == null) 
				{
					_instance=new PropertyUpdateTimer();
				}
				return _instance;
			}
		}

		int _startCount=0;
		System.Timers.Timer _timer;

		private PropertyUpdateTimer()
		{
			BraviVia.QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule,"Instance created");

			_timer=new System.Timers.Timer();
			_timer.Interval=200;
			_timer.Elapsed+=new System.Timers.ElapsedEventHandler(_timer_Elapsed);
		}

		public void Start()
		{
			if (_startCount<0) 
			{
				_startCount=0;
			}

			// Only the change from 0 to 1 starts the timer; for example, two Starts and one Stop
			// leave it running.
			_startCount++;
			if (_startCount==1) 
			{
				_timer.Start();
			}
		}

		public void Stop()
		{
			// Stop calls beyond the count are ignored, so the count never goes below zero.
			if (_startCount>0) 
			{
				_startCount--;
				if (_startCount==0) 
				{
					_timer.Stop();
				}
			}
		}

		public event System.Timers.ElapsedEventHandler Elapsed;
		private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			if (Elapsed != null) 
			{
				Elapsed(this,e);
			}
		}
	}
}

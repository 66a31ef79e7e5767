/*
 * Detects PVR components that stop reporting and restarts them. All watchdogs subscribe to one
 * shared 60-second timer created on first use, and each tick checks whether the component called
 * Update since the previous tick. If not, the component is disabled, running VideoControl
 * processes are killed and the PVR components are reinitialized through the loader. Start and Stop
 * only gate tick handling; the timer subscription stays for the object's lifetime.
 */
using System;
using System.Diagnostics;
using System.Threading;
using BraviVia.QUASL;
using System.Timers;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// PvrComponentWatchDogTimer is a timer that ticks every 60 seconds. This are 60 Seconds reserved for PvrComponents to 
	/// signal that they are still processable. Each PvrComponent gets it own watchdog. If PvrComponent does not notify the watchdog in this
	/// 60 seconds the watchdog calls UpdateState(Disable) on the component. 
	/// </summary>
	public class PvrComponentWatchDog
	{
		private class PvrComponentWatchDogTimer : System.Timers.Timer
		{
			/// <summary>
			/// The private constructor starts the 60000 ms interval at once, so the first tick
			/// comes a minute after the first watchdog is built.
			/// </summary>
			private PvrComponentWatchDogTimer() : base(1000*60)
			{
				Start();
			}
	
			private static PvrComponentWatchDogTimer _instance=null;
	
			public static PvrComponentWatchDogTimer Instance
			{
				get
				{
					if (null==_instance)
						_instance = new PvrComponentWatchDogTimer();
	
					return _instance;
				}
			}
		}
		
		#region [Object model] Construction
		
		private PvrComponent _pvrComponent;
		
		public PvrComponentWatchDog(PvrComponent pvrComponent)
		{
			_pvrComponent = pvrComponent;
			PvrComponentWatchDogTimer.Instance.Elapsed +=new ElapsedEventHandler(_timer_Elapsed);
		}
		
		#endregion
	
		#region [Object model] WatchDog specific behaviour
		
		private bool _enabled = false;
		private bool _ready = true;
		/// <summary>
		/// Starts true, so the first tick after Start only clears it; a component counts as
		/// unresponsive after a full interval with no Update call.
		/// </summary>
		private bool _componentAlive = true;
		
		public void Start()
		{
			_enabled = true;
		}
	
		public void Stop()
		{
			_enabled = false;
		}
	
		public void Update() // component may call this to show the watchdog that it is alive
		{
			_componentAlive = true;
		}
		
		private void _timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			PTrace.D2("OOF", "timer elapsed"); 
	
			if (!_enabled) return;
	
			// _ready stays false for the whole handler, so a tick that arrives while an earlier
			// one for this watchdog is still in the kill loop returns without acting.
			if (_ready)
			{
				_ready = false;
				
				if (!_componentAlive)
				{
					PTrace.DERR(PTraceConfig.DefaultTraceModule,"Component does not respond " + _pvrComponent.FullName); 
					try
					{
						_pvrComponent.UpdateState(PvrComponentUpdateStateType.Disable);
					}
					catch (Exception ex)
					{
						PTrace.DERR(PTraceConfig.DefaultTraceModule , "Disabling component failed: " + ex.Message );
					}
	
					try
					{
						// Up to 100 passes, each killing every VideoControl process found and
						// pausing 200 ms after each kill; a failed kill is logged and the pass
						// continues.
						long tries=100;
						while(tries>0)
						{
							tries--;
							Process[] procA = Process.GetProcessesByName("VideoControl");
							if (procA!=null)
							{
								foreach (Process process in procA)
								{
									try
									{
										process.Kill();
										Thread.Sleep(200);
									}
									catch (Exception ex)
									{
										PTrace.DERR(PTraceConfig.DefaultTraceModule , "Killing VideoControl.exe failed. " + ex.Message );
									}
								}
							}
							else
							{
								tries=0;
							}
						}
					}
					catch (Exception ex)
					{
						PTrace.DERR(PTraceConfig.DefaultTraceModule , "Checking for running video controls failed. " + ex.Message );
					}
	
					if (null!=PvrComponentLoader.Instance)
					{
						try
						{
							PvrComponentLoader.Instance.InitializePMCComponent();
						}
						catch (Exception ex)
						{
							PTrace.DERR(PTraceConfig.DefaultTraceModule , "Reinitialize PvrComponents failed. " +  ex.Message );
						}
					}
				}
				
				_componentAlive = false;
				_ready = true;
			}
		}
		#endregion
	}
}

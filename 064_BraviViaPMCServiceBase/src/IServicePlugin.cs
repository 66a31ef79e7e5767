/*
 * Plugins get Init, Start and Stop; the extended contract adds shutdown consent and a wakeup time.
 */
using System;

namespace BraviVia.PMC.Service.Base
{
	public interface IServicePlugin 
    {
		void Init(string[] args);
		void Start();
		void Stop();
	}

	public interface IServicePlugin2 : IServicePlugin 
    {
		bool AllowShutdown();
		DateTime GetWakeupTime();
		event EventHandler WakeupTimeChanged;
	}
}

/*
 * A disposable UI host with Initialize, Start and Stop methods that exposes its context name.
 */
using System;

namespace BraviVia.PMC.Base.UI
{
	public interface IUIFramework : IDisposable
	{
		void Initialize(PMCApplication application);
		void Start();
		void Stop();
		string ContextName{get;}
	}
}

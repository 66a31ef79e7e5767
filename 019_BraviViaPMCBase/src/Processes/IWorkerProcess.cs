/*
 * Business process that runs a worker and announces its start, end and completion through events;
 * it also offers an action model for aborting and declares the ThreadWatcherEventHandler delegate.
 */
namespace BraviVia.PMC.Base.Processes
{
	using System;
	using BraviVia.OOF;

	public interface IWorkerProcess : IBusinessProcess
	{
		event EventHandler WorkerStarting;
		event EventHandler WorkerEnding;
		event EventHandler WorkerDone;

		IActionModel AbortModel{get;}
	}

    public delegate void ThreadWatcherEventHandler(object sender, ThreadWatcherEventArgs args);
}

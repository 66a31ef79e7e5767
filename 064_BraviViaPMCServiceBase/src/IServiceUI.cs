/*
 * Contract for a UI with a stoppable loop, IPC connect and disconnect, and a shutdown-request
 * event.
 */
using System;

namespace BraviVia.PMC.Service.Base
{
	public interface IServiceUI
	{
		void Initialize(
            string[] args);
		void Loop();
		void StopLoop();
		void Shutdown();
		
		void ConnectToIPC();
		void DisconnectFromIPC();

		event EventHandler ShutdownRequested;
	}
}

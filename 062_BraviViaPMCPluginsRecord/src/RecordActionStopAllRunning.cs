using System;
using BraviVia.OOF;
using BraviVia.PMC.Base.Processes;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Plugins.Record
{
	/// <summary>
	/// Action to stop/cancel all currently running record tasks.
	/// </summary>
	public class RecordActionStopAllRunning : BraviVia.PMC.Base.Processes.PMCActionModel
	{
		public RecordActionStopAllRunning()
		  : base("RecordActionStopAllRunning.action")
		{
		}
		
		/// <summary>
		/// Accepts any process, since stopping recordings needs no channel.
		/// </summary>
		public override bool AcceptProcess(IBusinessProcess process)
		{
			// Always return true
			return true;
		}

		protected override void ExecuteImplementation()
		{
			// Sends a broadcast command to the recorders instead of finding and cancelling tasks
			// here.
			EventManager.Instance.SendMessage("Command.Recorder.Stop");
		}
	}
}

/*
 * Accepts every process and, when executed, only broadcasts the Command.Recorder.Stop message
 * through EventManager, leaving the stopping to its receivers.
 */
namespace BraviVia.LORRETOR.Base.Record
{
	using BraviVia.PMC.Base.Processes;
	using BraviVia.PMC.Base;
	using BraviVia.PMC.Base.MediaItems;
	using BraviVia.OOF;
	using BraviVia.QUASL;

	public class RecordActionStopAllRunning : PMCActionModel
	{
		public RecordActionStopAllRunning() : base("RecordActionStopAllRunning.action")
		{
		}

		public override bool AcceptProcess( IBusinessProcess process )
		{
			return true;
		}

		protected override void ExecuteImplementation()
		{
            EventManager.Instance.SendMessage("Command.Recorder.Stop");
		}
	}
}

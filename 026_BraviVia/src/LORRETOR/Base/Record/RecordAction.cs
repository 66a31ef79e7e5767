/*
 * Record action for processes that provide a channel, also exposed as a remote connector for the
 * Record message. Execution schedules a record task on the process's current channel starting now
 * in UTC. Missing process, provider or channel makes it do nothing.
 */
namespace BraviVia.LORRETOR.Base.Record
{
	using BraviVia.PMC.Base.Processes;
using BraviVia.PMC.Base.MediaItems;
	using BraviVia.OOF;
	using BraviVia.PMC.Base.Remote;
	using BraviVia.PMC.Base.Record;
	using System;
	using BraviVia.QUASL;

	public class RecordAction : PMCActionModel, IIRCConnectorInfo
	{
		public RecordAction() : base("RecordAction.action")
		{
		}

		public override bool AcceptProcess( IBusinessProcess process )
		{
			if ( process is IChannelProvider )
				return true;

			return false;
		}

		protected override void ExecuteImplementation()
		{
			if( Process == null ) { return; }
			IChannelProvider cp = Process as IChannelProvider;
			if( cp == null ) { return; }
			if( cp.Channel == null ) { return; }
			// TimeSpan(0,72,0,0,0) is zero days and 72 hours, so the task runs for three days.
			RecorderHelper.CreateRecordTask( cp.Channel, DateTime.Now.ToUniversalTime(),new TimeSpan(0,72,0,0,0) );
		}

		#region IIRCConnectorInfo Members

		public IRCMessage Message
		{
			get
			{
				return IRCMessage.Record;
			}
		}

		public IRCConnectorType ConnectorType
		{
			get
			{
				return IRCConnectorType.Process;
			}
		}

		public IRCConnectorDelegate Method
		{
			get
			{
				return new IRCConnectorDelegate(IRC_action);
			}
		}

		public bool HideUIControls
		{
			get
			{
				return false;
			}
		}

		private void IRC_action(object sender, IRCEventArgs args)
		{
			// The remote handler goes through the base Execute rather than calling
			// ExecuteImplementation directly.
			Execute();
		}

		#endregion
	}
}

/*
 * Starts a recording of the current process's channel, from the action or from the Record
 * remote-control command. The IIRCConnectorInfo members bind IRCMessage.Record to IRC_action,
 * which calls the inherited Execute.
 */
using System;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Processes;
using BraviVia.PMC.Base.Remote;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.Record;

namespace BraviVia.PMC.Plugins.Record
{
	public class RecordAction : BraviVia.PMC.Base.Processes.PMCActionModel, IIRCConnectorInfo
	{
		public RecordAction()
		  : base("RecordAction.action")
		{
		}

		/// <summary>
		/// Only IChannelProvider processes are accepted, the same type ExecuteImplementation casts
		/// to.
		/// </summary>
		public override bool AcceptProcess(IBusinessProcess process)
		{
			if (process is IChannelProvider)
				return true;
			
			return false;
		}

		protected override void ExecuteImplementation()
		{
			// A missing process, provider or channel ends the call quietly; otherwise a task
			// starts now in UTC with a fixed 72-hour length.
			if (Process == null)
				return;
			
			IChannelProvider channelProvider = Process as IChannelProvider;
			if (channelProvider == null)
				return;
			
			if (channelProvider.Channel == null)
				return;

			RecorderHelper.CreateRecordTask(channelProvider.Channel, DateTime.Now.ToUniversalTime(), new TimeSpan(72,0,0));
		}		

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

		/// <summary>
		/// A new delegate is created on each read.
		/// </summary>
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
			this.Execute();
		}
	}
}

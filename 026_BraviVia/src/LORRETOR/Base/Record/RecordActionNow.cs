/*
 * Starts an immediate recording by building a SchedulerRecordTask and committing it at once.
 * CreateTask first asks the current player for a task if the player is a task factory. Otherwise
 * it builds one on the channel from the Channel property, falling back to the process's channel.
 * With no task nothing is scheduled.
 */
namespace BraviVia.LORRETOR.Base.Record
{
	using BraviVia.PMC.Base.Processes;
	using BraviVia.PMC.Base.MediaItems;
	using BraviVia.PMC.Base.Schedule;
	using BraviVia.OOF;
	using BraviVia.LORRETOR.Base.Player;
	using System;

	public partial class RecordActionNow : PMCActionModel
	{
		private Channel _channel = null;

		public RecordActionNow() : base("RecordActionNow.action")
		{
		}

		public Channel Channel
		{
			get
			{
				return _channel;
			}
			set
			{
				_channel = value;
			}
		}

		public override bool AcceptProcess( IBusinessProcess process )
		{
			if ( process is IChannelProvider )
				return true;

			return false;
		}

		protected override void ExecuteImplementation()
		{
			SchedulerRecordTask task = CreateTask();
			if ( task == null )
				return;

			// Rebuilding from Ticks keeps the UTC clock value but gives the DateTime an
			// Unspecified Kind.
			task.StartTime = new DateTime( DateTime.Now.ToUniversalTime().Ticks );
			task.Type = SchedulerTaskType.RunOnceImmediate;
			task.PreloadTime = System.TimeSpan.MinValue;
			task.Duration = new TimeSpan(0,0,0,0,0);
			task.SyncFromEPG = true;
			task.SyncTimeFromEPG = true;

			task.Create();
			task.Commit();
		}

		private SchedulerRecordTask CreateTask()
		{
			SchedulerRecordTask task = null;

			if ( PlayerProcess.Instance.Player is ISchedulerTaskFactory )
			{
				// A task the player makes that is not a SchedulerRecordTask becomes null through
				// as, and the channel fallback is used instead.
				task = (PlayerProcess.Instance.Player as ISchedulerTaskFactory).CreateTask() as SchedulerRecordTask;
				if ( task != null )
					return task;
			}

			Channel channel = GetChannel();
			if ( channel == null )
				return null;

			task = new SchedulerRecordTask();
			task.Channel = channel;
			return task;
		}

		/// <summary>
		/// The channel set on the action, else the channel of its process.
		/// </summary>
		private Channel GetChannel()
		{
			if ( _channel != null )
				return _channel;
			IChannelProvider cp = Process as IChannelProvider;
			if ( cp == null )
				return null;
			return cp.Channel;
		}
	}
}

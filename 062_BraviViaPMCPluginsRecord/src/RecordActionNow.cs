/*
 * Schedules an immediate recording of a channel by building a SchedulerRecordTask, turning on its
 * EPG sync flags, and then creating and committing it.
 */
using System;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Processes;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.EPG;
using BraviVia.OOF;
using BraviVia.PMC.Base.Player;

namespace BraviVia.PMC.Plugins.Record
{
	/// <summary>
	///	This action records the current displayed channel immediately.
	/// </summary>
	public partial class RecordActionNow : BraviVia.PMC.Base.Processes.PMCActionModel
	{
		/// <summary>
		/// Plain backing field; null is allowed and nothing checks it.
		/// </summary>
		Channel _channel = null;

		public RecordActionNow()
		  : base("RecordActionNow.action")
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

		public override bool AcceptProcess(IBusinessProcess process)
		{
			if (process is IChannelProvider)
				return true;
			
			return false;
		}

		protected override void ExecuteImplementation()
		{
			Channel channel = GetChannel();
			// No task is created without a channel.
			if(channel == null)
				return;

			SchedulerRecordTask task		= new SchedulerRecordTask();
			task.Channel					= channel;
			// new DateTime(ticks) keeps the UTC clock reading but gives Kind Unspecified.
			task.StartTime					= new DateTime(DateTime.Now.ToUniversalTime().Ticks);
			task.Type						= SchedulerTaskType.RunOnceImmediate;
			task.PreloadTime				= TimeSpan.MinValue;
			// Duration is zero and preload is TimeSpan.MinValue, so no length is set here.
			task.Duration					= new TimeSpan (0,0,0,0,0);
			task.SyncFromEPG				= true;
			task.SyncTimeFromEPG			= true;
			task.Create();
			task.Commit();
		}
	}
}

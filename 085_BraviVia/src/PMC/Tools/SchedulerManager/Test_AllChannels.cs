/*
 * Schedules a one-minute recording on every channel, staggered three minutes apart starting a
 * minute from now. All tasks are committed together in one transaction.
 */
using System;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;

namespace BraviVia.PMC.Tools.SchedulerManager
{
	public class Test_AllChannels : ITest
	{
		#region ITest Members

		public string Name
		{
			get { return "Create Tasks for all Channels"; }
		}

		public void Execute()
		{
			IQuery query = new Query( typeof( Channel ) );
			IQueryResult result = query.Execute();
      
			// 600,000,000 ticks is 60 seconds, so the first start is one minute ahead in local
			// time.
			DateTime now = new DateTime( DateTime.Now.Ticks + 600000000L );

			TransactionContext context = new TransactionContext();

			foreach ( Channel channel in result )
			{
				this.CreateTask( context, channel, now.ToUniversalTime(), new TimeSpan( 0, 0, 1, 0, 0 ) );
				// The first channel starts at +1 minute, the second at +4 and the third at +7.
				now = now.AddMinutes( 3 );
			}

			// Tasks are only added during the loop; this commit saves them all at once.
			context.Commit();
		}

		#endregion

		private void CreateTask( TransactionContext transaction, Channel channel, DateTime startTime, TimeSpan duration )
		{
			SchedulerRecordTask task = new BraviVia.PMC.Base.Schedule.SchedulerRecordTask();

			task.Channel = channel;
			task.StartTime = startTime;
			task.Duration = duration;
			task.Quality = BraviVia.PMC.Base.Schedule.RecordingQuality.BestQuality;
			task.Create();

			transaction.Add( task );
		}
	}
}

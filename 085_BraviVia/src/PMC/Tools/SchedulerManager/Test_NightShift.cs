/*
 * Schedules four recordings for today at 17:00, 19:00, 21:00 and 23:00 local time, each on a
 * randomly drawn channel. Their durations are 15 minutes, 90 minutes, 5 minutes and 5 minutes. All
 * four go into one transaction that is committed at the end.
 */
using System;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;

namespace BraviVia.PMC.Tools.SchedulerManager
{
	public class Test_NightShift : ITest
	{
		#region ITest Members

		public string Name
		{
			get { return "Create NightShift Tasks"; }
		}

		public void Execute()
		{
			IQuery query = new Query( typeof( Channel ) );
			IQueryResult result = query.Execute();

			// The seed is the current tick count cast to int, so each run draws differently. The
			// same channel can be drawn more than once.
			Random rnd = new Random( (int)DateTime.Now.Ticks );

			TransactionContext transaction = new TransactionContext();
			// rnd.Next(Count) returns 0 to Count-1, a valid index. The TimeSpan arguments are
			// days, hours, minutes, seconds and milliseconds, giving 15 minutes here.
			this.CreateTask( transaction, result.Items[ rnd.Next( result.Count ) ] as Channel, DateTime.Today.AddHours( 17 ).ToUniversalTime(), new TimeSpan( 0, 0, 15, 0, 0 ) );
			// The arguments 0, 1, 30 give one hour thirty minutes.
			this.CreateTask( transaction, result.Items[ rnd.Next( result.Count ) ] as Channel, DateTime.Today.AddHours( 19 ).ToUniversalTime(), new TimeSpan( 0, 1, 30, 0, 0 ) );
			this.CreateTask( transaction, result.Items[ rnd.Next( result.Count ) ] as Channel, DateTime.Today.AddHours( 21 ).ToUniversalTime(), new TimeSpan( 0, 0, 5, 0, 0 ) );
			this.CreateTask( transaction, result.Items[ rnd.Next( result.Count ) ] as Channel, DateTime.Today.AddHours( 23 ).ToUniversalTime(), new TimeSpan( 0, 0, 5, 0, 0 ) );

			transaction.Commit();
		}

		#endregion

		private void CreateTask( TransactionContext transaction, Channel channel, DateTime startTime, TimeSpan duration )
		{
			SchedulerRecordTask task = new BraviVia.PMC.Base.Schedule.SchedulerRecordTask();

			task.Channel = channel;
			task.StartTime = startTime;
			task.Duration = duration;
			task.Quality = BraviVia.PMC.Base.Schedule.RecordingQuality.BestQuality;
			// The task is created and added to the shared transaction. Nothing is saved until
			// Execute commits it.
			task.Create();
			
			transaction.Add( task );
		}
	}
}

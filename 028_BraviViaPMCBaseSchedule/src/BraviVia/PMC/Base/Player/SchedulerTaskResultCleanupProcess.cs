/*
 * Deletes stored scheduler task results whose start time is older than MaximumAge when the process
 * starts. It queries all results, marks old ones deleted within one transaction context and
 * commits them together, tracing any failure instead of rethrowing it.
 */
using System;
using BraviVia.OOF;
using BraviVia.PMC.Base.Processes;
using BraviVia.PMC.Base.Schedule;
using BraviVia.QUASL;

namespace BraviVia.PMC.Base.Player
{
	public class SchedulerTaskResultCleanupProcess : PMCProcess
	{
	        private static SchedulerTaskResultCleanupProcess _instance;
	        /// <summary>
	        /// Creates one shared instance on first access.
	        /// </summary>
	        public static SchedulerTaskResultCleanupProcess Instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new SchedulerTaskResultCleanupProcess();
				}
				return _instance;
			}	
		}

		private TimeSpan _maximumAge;

                public SchedulerTaskResultCleanupProcess()
                        : base("SchedulerTaskResultCleanupProcess")
		{
			// With the zero default, the cutoff is the current time, so every result started
			// before the run is removed.
			_maximumAge = TimeSpan.Zero;
		}

		public TimeSpan MaximumAge
		{
			get
			{
				return _maximumAge;
			}
			set
			{
				if (value < TimeSpan.Zero)
					throw new ArgumentOutOfRangeException("MaximumAge", _maximumAge,
                                        							"value must be greater or equal to zero");
				_maximumAge = value;
			}
		}

		public override void StartImplementation()
		{
			base.StartImplementation();
			try
			{
				IQuery q = new Query(typeof(AbstractSchedulerTaskResult));
				IQueryResult r = q.Execute();
				if( r != null && r.Count > 0 )
				{
					// With a seven-day MaximumAge, a result started eight days ago falls below
					// this cutoff and is deleted.
					long oldest = DateTime.Now.Ticks - _maximumAge.Ticks;
					TransactionContext tc = new TransactionContext();
					foreach (AbstractSchedulerTaskResult result in r)
					{
						if( result.StartTime.Ticks < oldest )
						{
							result.Delete();
							tc.Add( result );
						}
					}
					// Runs whenever the query returned results, even if none was old enough.
					tc.Commit();
				}  	
			}
			catch( Exception err)
			{
				PTrace.DERR( err );
			}
		}
	}
}

using System;
using System.Collections;

using BraviVia.OOF;
using BraviVia.QUASL;

namespace BraviVia.PMC.Base.Schedule
{
    /// <summary>
    /// Manages execution of conflict validators
    /// </summary>
    public class ConflictDetector
    {
		#region member variables
		/// <summary>
		/// Lazy creation with no locking. Concurrent first calls could create two instances.
		/// </summary>
		private static ConflictDetector instance = null;

		private ArrayList validators;
		#endregion

		#region properties
		/// <summary>
		/// Creates an instance of the singleton
		/// </summary>
		public static ConflictDetector CreateConflictDetector()
		{
			if( instance == null )
			{
				instance = new ConflictDetector();
			}

			return instance;
		}

		#endregion

		#region construction
		/// <summary>
		/// Empty constructor
		/// </summary>
		protected ConflictDetector()
		{
			this.validators = new ArrayList();
		}
		#endregion

		#region methods
        /// <summary>
        /// Adds a validator that is invoked for each conflict that was detected by 
        /// the ConflictDetector before reporting the conflict.
        /// Validators can check if a conflict is real given some custom rules e.g.
        /// device connections, end-times, etc.
        /// </summary>
        /// <param name="validator">validator instance</param>
        public void AddValidator(ConflictValidator validator)
        {
            if (validator == null)
            {
                return;
            }

            // Duplicates are ignored, so each validator runs at most once per pair.
            if (!validators.Contains(validator))
            {
                validators.Add(validator);
            }
        }

		public void RemoveValidator(ConflictValidator validator)
		{
			if( validators.Contains( validator ) )
			{
				validators.Remove( validator );
			}
		}

        /// <summary>
        /// Returns the conflicts for a given task
        /// </summary>
        /// <param name="task">the task</param>
        /// <returns>a list of conflict tasks</returns>
        public ICollection GetConflicts(AbstractSchedulerTask task)
        {
			PTrace.D2(PTraceConfig.DefaultTraceModule, "get possible conflicts");

            ArrayList conflicts = GetConflictsFromTimeOverlap(task);
            // A result of null, not an empty list, signals that there are no conflicts.
            if (conflicts == null || conflicts.Count == 0)
            {
				PTrace.D2(PTraceConfig.DefaultTraceModule, "done" );
				return null;
            }

			PTrace.D2(PTraceConfig.DefaultTraceModule, "validate conflicts" );

            // The list is filtered in place, and pairs that the validators mark NoConflict are
            // dropped.
            CheckForResourceConflicts(conflicts, task);
            
			PTrace.D2(PTraceConfig.DefaultTraceModule, "done" );

			if( conflicts.Count == 0 )
			{
				return null;
			}

            return conflicts;
        }

		/// <summary>
		/// Returns the task that may have a conflict due to time ranges
		/// </summary>
		/// <param name="task">task</param>
		/// <returns>array, or null if no task is in conflict</returns>
		private ArrayList GetConflictsFromTimeOverlap(AbstractSchedulerTask task)
		{
            ArrayList conflicts = new ArrayList();

			// get list of currently scheduled/armed/running OOF.Business.Scheduler.SchedulerTask.Scheduler-Tasks
			Query taskQuery = new Query( task.GetType() );
			IQueryResult scheduledTasks = taskQuery.Execute();
			if( ( scheduledTasks == null ) || ( scheduledTasks.Items.Count == 0 ) )
			{
				return conflicts;
			}

            foreach (AbstractSchedulerTask scheduledTask in scheduledTasks)
			{
				// Missed and suspended tasks never count as conflicts, and neither does the task
				// itself.
				if( ( task != scheduledTask ) && 
					( scheduledTask.Status != SchedulerTaskStatus.missed ) && 
					( scheduledTask.Flags & ( SchedulerTaskFlags.Suspended | SchedulerTaskFlags.SuspendedNextRun ) ) == 0 )
				{
					// not yet executed
					// validate start time and end time are within the scheduled task times
					if( CheckTaskTimeOverlap( task, scheduledTask ) )
					{
						conflicts.Add( scheduledTask );
					}
				}
			}
			return conflicts;
		}

		/// <summary>
		/// Validates whether the given task has time conflicts with another task
		/// </summary>
		/// <param name="task1">task1</param>
		/// <param name="task2">task2</param>
		/// <returns>true if they are in conflict</returns>
		private bool CheckTaskTimeOverlap( AbstractSchedulerTask task1, AbstractSchedulerTask task2 )
		{
			// first, validate whether the tasks conflict on a date base ( e.g. for daily occurances )
			if( !CheckTaskTimeOverlapOnDay( task1, task2 ) )
			{
				return false;
			}

			// now we know it's in conflict at least on the day they start
			long startTime1 = task1.StartTime.TimeOfDay.Ticks;
			long startTime2 = task2.StartTime.TimeOfDay.Ticks;

			long endTime1 = startTime1 + task1.Duration.Ticks;
			long endTime2 = startTime2 + task2.Duration.Ticks;

			long ticksDay = new TimeSpan(1,0,0,0,0).Ticks;

			// Both tasks wrap past midnight, so the spans always meet.
			if( endTime1 > ticksDay && endTime2 > ticksDay)
			{
				// always true
				return true;
			}
			else if( endTime1 > ticksDay )
			{
				// both end on the same day or exactly the day one ends
				// and task 2 before the end time 
				return endTime2 > startTime1 || (startTime2+ticksDay) < endTime1;
			}
			else if( endTime2 > ticksDay )
			{
				// both end on the same day or exactly the day two ends
				// and task 1 after the end time of task 2
				return endTime1 > startTime2  || (startTime1+ticksDay) < endTime2;
			}
			else
			{
				// both end on the same day or exactly the day one ends
				if( startTime1 >= endTime2 )
				{
					return false;
				}
				if( startTime2 >= endTime1 )
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Checks if the given tasks will overlap on a day
		/// </summary>
		/// <param name="task1">task1</param>
		/// <param name="task2">task2</param>
		private bool CheckTaskTimeOverlapOnDay( AbstractSchedulerTask task1, AbstractSchedulerTask task2 )
		{
			// safety check: if duration of a RunOnceImmediate task is zero, no time has passed since it was executed
			// currently the only task that has a min duration is OOF.Business.Scheduler.SchedulerTask.RunOnceImmediate
			// as for all other tasks indefinite validation leads to false positives, we do a check
			// as soon as the task starts; even though it is also liable for conflicts latter, this makes sure
			// duplicate tasks due to the Scheduler running two instances simultaneously is not possible
			if( task1.Duration == TimeSpan.MinValue )
			{
				if( task2.StartTime.Date >= task1.StartTime.Date )
				{
					return true;
				}
			}
			if( task2.Duration == TimeSpan.MinValue )
			{
				if( task1.StartTime.Date >= task2.StartTime.Date )
				{
					return true;
				}
			}

			// check for daily tasks
			if( task1.Type == SchedulerTaskType.Daily )
			{
				// now check for end time validation ( end date must be either past the other one or same day with an earlier start time )
				if( CheckForFrequentTaskDateOverlap( task1, task2 ) )
				{
					return true;
				}
			}

			if( task2.Type == SchedulerTaskType.Daily )
			{
				// now check for end time validation ( end date must be either past the other one or same day with an earlier start time )
				if( CheckForFrequentTaskDateOverlap( task2, task1 ) )
				{
					return true;
				}
			}

			// immediate comparison
			// start date and end date are the same
			if( task1.StartTime.Date == task2.StartTime.Date )
			{
				return true;
			}

			DateTime endDate1 = new DateTime( task1.StartTime.Ticks + task1.Duration.Ticks );
			DateTime endDate2 = new DateTime( task2.StartTime.Ticks + task2.Duration.Ticks );

			// StartDate1	==			EndDate2
			if( task1.StartTime.Date == endDate2.Date )
			{
				return true;
			}

			// EndDate1		==			StartDate2
			if( task2.StartTime.Date == endDate1.Date )
			{
				return true;
			}

			// EndDate1		==			EndDate2
			if( endDate1.Date == endDate2.Date )
			{
				return true;
			}

			// now start checking different scheduling types
			// since we already checked sameday overlap we have to check
			// for frequencies
			// e.g. weekly frequency overlapping

			// start task type weekly and
			//	start			== end
			//	start or end	== start2 or end2
			if( task1.Type == SchedulerTaskType.Weekly )
			{
				// now check whether it starts on the same weekday as task2
				if( task1.StartTime.DayOfWeek == task2.StartTime.DayOfWeek )
				{
					// now check for end time validation ( end date must be either past the other one or same day with an earlier start time )
					if( CheckForFrequentTaskDateOverlap( task1, task2 ) )
					{
						return true;
					}
				}
			}
			if( task2.Type == SchedulerTaskType.Weekly )
			{
				// now check whether it starts on the same weekday as task2
				if( task1.StartTime.DayOfWeek == task2.StartTime.DayOfWeek )
				{
					// now check for end time validation ( end date must be either past the other one or same day with an earlier start time )
					if( CheckForFrequentTaskDateOverlap( task2, task1 ) )
					{
						return true;
					}
				}
			}

			// monthly
			if( task1.Type == SchedulerTaskType.Monthly )
			{
				// now check whether it starts on the same day of month as task2 or as task2 ends
				if( task1.StartTime.Day == task2.StartTime.Day || task1.StartTime.Day == endDate2.Day )
				{
					// now check for end time 
					if( CheckForFrequentTaskDateOverlap( task1, task2 ) )
					{
						return true;
					}
				}
			}
			if( task2.Type == SchedulerTaskType.Monthly )
			{
				// now check whether it starts on the same day of month as task1 or as task1 ends
				if( task1.StartTime.Day == task2.StartTime.Day || task2.StartTime.Day == endDate1.Day )
				{
					// now check for end time validation ( end date must be either past the other one or same day with an earlier start time )
					if( CheckForFrequentTaskDateOverlap( task2, task1 ) )
					{
						return true;
					}
				}
			}

			// weekdays
			int weekDays = ( 1 << (int)DayOfWeek.Monday ) | ( 1 << (int)DayOfWeek.Tuesday ) | ( 1 << (int)DayOfWeek.Wednesday ) | ( 1 << (int)DayOfWeek.Thursday ) | ( 1 << (int)DayOfWeek.Friday );
			if( task1.Type == SchedulerTaskType.WeekDays )
			{
				// now check whether it starts on the same weekday as task2 or ends on the same weekday as task2
				if( ( ( 1 << (int)task2.StartTime.DayOfWeek ) & weekDays) != 0 || ( ( 1 << (int)endDate2.DayOfWeek ) & weekDays) != 0 ) 
				{
					// now check for end time 
					if( CheckForFrequentTaskDateOverlap( task1, task2 ) )
					{
						return true;
					}
				}
			}
			if( task2.Type == SchedulerTaskType.WeekDays )
			{
				// now check whether it starts on the same weekday as task2 or ends on the same weekday as task2
				if( ( ( 1 << (int)task1.StartTime.DayOfWeek ) & weekDays) != 0 || ( ( 1 << (int)endDate1.DayOfWeek ) & weekDays) != 0 )
				{
					// now check for end time validation ( end date must be either past the other one or same day with an earlier start time )
					if( CheckForFrequentTaskDateOverlap( task2, task1 ) )
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Checks tasks that have overlapping timeframes
		/// </summary>
		/// <param name="task1">task1</param>
		/// <param name="task2">task2</param>
		/// <returns>true if the task is in conflict</returns>
		private bool CheckForFrequentTaskDateOverlap( AbstractSchedulerTask task1, AbstractSchedulerTask task2 )
		{
			// Any recurring task2 always counts as overlapping. Only one-off tasks are limited by
			// date.
			if( task2.Type != SchedulerTaskType.RunOnce && 
				task2.Type != SchedulerTaskType.RunOnceImmediate )
			{
				return true;
			}

			// if times overlap on day, check for end time ( end date must be either past the other one or same day with an earlier start time )
			if( task2.EndTime.Date >= task1.StartTime.Date )
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Validates tasks that have a finite or indefinite conflict
		/// </summary>
		/// <param name="conflicts"></param>
		/// <param name="task"></param>
		private void CheckForResourceConflicts( ArrayList conflicts, AbstractSchedulerTask task )
		{
			// The index only advances when nothing is removed, so no item is skipped after
			// RemoveAt.
			for( int i = 0; i < conflicts.Count; )
			{
				if( Validate( task, conflicts[i] as AbstractSchedulerTask ) == ConflictValidatorResult.NoConflict )
				{
					PTrace.D2(PTraceConfig.DefaultTraceModule, "conflict removed");
					// task can safely be removed, it has no conflict with this task
					conflicts.RemoveAt( i );
				}
                else
                {
					i++;
                }
            }
        }
        
        /// <summary>
		/// Applies all validators to the given tasks
		/// Each validator gets invoked for each conflict that was detected by 
        /// the ConflictDetector before reporting the conflict.
        /// Validators can check if a conflict is real given some custom rules e.g.
        /// device connections, end-times, etc.
        /// </summary>
		/// <param name="task1">task1</param>
		/// <param name="task2">task2</param>
		/// <returns>ConflictValidatorResult.NoConflict, ConflictValidatorResult.Conflict, or ConflictValidatorResult.Unknown</returns>
		private ConflictValidatorResult Validate( AbstractSchedulerTask task1, AbstractSchedulerTask task2 )
		{
			if( validators.Count == 0 )
			{
				// With no validators, every time overlap stays reported as a conflict.
				return ConflictValidatorResult.Unknown;
			}

			ConflictValidatorResult minConflictResult = ConflictValidatorResult.NoConflict;

			foreach( ConflictValidator validator in validators )
			{
				ConflictValidatorResult currentValidatorResult = validator( task1, task2 );
				// This keeps the strongest result, relying on the enum order NoConflict < ... <
				// Conflict. It stops early at Conflict.
				if( currentValidatorResult > minConflictResult )
				{
					minConflictResult = currentValidatorResult;
				}

				if( minConflictResult == ConflictValidatorResult.Conflict )
				{
					break;
				}
			}

			return minConflictResult;
		}
		#endregion
	}
}

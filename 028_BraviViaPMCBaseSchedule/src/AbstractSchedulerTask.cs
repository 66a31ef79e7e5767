#pragma warning disable 1587
/// <summary>
/// AbstractSchedulerTask
/// </summary>
/// 
#pragma warning restore 1587
using System;
using System.Diagnostics;
using BraviVia.OOF;
using BraviVia.QUASL;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.EPG;


namespace BraviVia.PMC.Base.Schedule
{
    /// <summary>
    /// the base schedule task
    /// </summary>
    public abstract class AbstractSchedulerTask : AbstractPersistentObject
    {
		#region member variables
		private DateTime _startTime;

		private TimeSpan _duration;
		private TimeSpan _preloadTime;

		private SchedulerTaskType _type;
		private SchedulerTaskStatus _status;
		private SchedulerTaskPriority _priority;

		private DateTime _nextRunTime;
		private DateTime _lastRunTime;
		private int _executionCount;

		private SchedulerTaskFlags _flags;

		private string _creator;

		/// <summary>
		/// The process id that currently executes this task or -1 if this task is currently not executing
		/// </summary>
		private int _executingProcessId;
		#endregion

		#region properties
		/// <summary>
		/// Gets or sets the creator.
		/// user, work, etc.
		/// </summary>
		/// <value>The creator.</value>
		[PersistentAttributeADO]
		[PersistentAttributeWinReg]
		public string Creator
		{
			get
			{
				return _creator;
			}

			set
			{
				if( value != _creator )
				{
					string old = _creator;
					_creator = value;
					FirePropertyChange("Creator", old, value);
				}
			}
		}
		/// <summary>
		/// Start time, with date, of the schedule item
		/// </summary>
		[PersistentAttributeADO]
		[PersistentAttributeWinReg]
		public DateTime StartTime
		{
			get
			{
				return _startTime;
			}

			set
			{
				if( _startTime != value )
				{
					DateTime old = _startTime;
					_startTime = value;
					FirePropertyChange( "StartTime", old, value );
					// Setting the end time again keeps EndTime and Duration consistent, because
					// EndTime is derived from StartTime + Duration and its setter fires its own
					// change event.
					EndTime = new DateTime( _startTime.Ticks + Duration.Ticks);
					// The next run time depends on StartTime, so the cached value is refreshed as
					// soon as the start changes.
					UpdateNextRunTime();
				}
			}
		}

		/// <summary>
		/// End time, StartTime + Duration
		/// </summary>
		public DateTime EndTime
		{
			get
			{
				return new DateTime(StartTime.Ticks + Duration.Ticks);
			}
			set
			{
				DateTime old = EndTime;
				if (value != old)
				{
					// A value earlier than StartTime is rejected, so Duration never turns negative.
					if (value >= StartTime)
					{
						// EndTime has no field of its own, so setting it only changes Duration.
						// Example: StartTime 20:00 and value 21:30 give a Duration of 1:30.
						Duration = value - StartTime;
					}
					FirePropertyChange("EndTime", old, value);
				}
			}
		}
		/// <summary>
		/// Duration of the task
		/// </summary>
		[PersistentAttributeADO]
		[PersistentAttributeWinReg]
		public TimeSpan Duration
		{
			get
			{
				return _duration;
			}
			set
			{
				if( _duration != value )
				{
					TimeSpan old = _duration;
					_duration = value;
					FirePropertyChange( "Duration", old, value );
				}
			}
		}

		/// <summary>
		/// Time, before the StartTime, in which the schedule task allows preloading, etc.
		/// </summary>
		[PersistentAttributeWinReg]
		[PersistentAttributeADO]
		public TimeSpan PreloadTime
		{
			get
			{
				return _preloadTime;
			}
			set
			{
				if( _preloadTime != value )
				{
					TimeSpan old = _preloadTime;
					_preloadTime = value;
					FirePropertyChange( "PreloadTime", old, value );
					UpdateNextRunTime();
				}
			}
		}

		/// <summary>
		/// Type of the schedule task ( running once, daily, etc. )
		/// </summary>
		[PersistentAttributeADO]
		[PersistentAttributeWinReg]
		public SchedulerTaskType Type
		{
			get
			{
				return _type;
			}
			set
			{
				if( _type != value )
				{
					SchedulerTaskType old = _type;
					_type = value;
					FirePropertyChange( "Type", old, value );
					// The recurrence decides the next run, so the cached next run time is
					// recalculated when Type changes.
					UpdateNextRunTime();
				}
			}
		}

		/// <summary>
		/// Status the task is currently in
		/// </summary>
		[PersistentAttributeWinReg]
		[PersistentAttributeADO]
		public SchedulerTaskStatus Status
		{
			get
			{
				return _status;
			}
			set
			{
				if( _status != value )
				{
					SchedulerTaskStatus old = _status;
					_status = value;
					FirePropertyChange( "Status", old, value );
				}
			}
		}

		/// <summary>
		/// Priority of the task
		/// </summary>
		[PersistentAttributeWinReg]
		[PersistentAttributeADO]
		public SchedulerTaskPriority Priority
		{
			get
			{
				return _priority;
			}
			set
			{
				if( _priority != value )
				{
					SchedulerTaskPriority old = _priority;
					_priority = value;
					FirePropertyChange( "Priority", old, value );
				}
			}
		}

		/// <summary>
		/// The time this schedule task is going to run the next time
		/// </summary>
		public DateTime NextRunTime
		{
			get
			{
				// The value is recalculated on every read because it depends on the current clock,
				// not only on stored fields.
				UpdateNextRunTime();
				return _nextRunTime;
			}
			// The next run time is always derived, so assigned values are dropped.
			set
			{
				// ignore
			}
		}

		/// <summary>
		/// The time the schedule item has executed the last time
		/// </summary>
		[PersistentAttributeADO]
		[PersistentAttributeWinReg]
		public DateTime LastRunTime
		{
			get
			{
				return _lastRunTime;
			}

			set
			{
				if( _lastRunTime != value )
				{
					DateTime old = _lastRunTime;
					_lastRunTime = value;
					FirePropertyChange( "LastRunTime", old, value );
				}
			}
		}

		/// <summary>
		/// The flags given for the the schedule item
		/// </summary>
		[PersistentAttributeWinReg]
		[PersistentAttributeADO]
		public SchedulerTaskFlags Flags
		{
			get
			{
				return _flags;
			}
			set
			{
				if( _flags != value )
				{
					SchedulerTaskFlags old = _flags;
					_flags = value;
					FirePropertyChange( "Flags", old, value );
				}
			}
		}

		/// <summary>
		/// Allows a shutdown when the task has finished
		/// </summary>
		public bool ShutdownOnFinish
		{
			get
			{
				return ( Flags & SchedulerTaskFlags.AllowShutdownOnFinish ) != 0;
			}
			set
			{
				bool old = ShutdownOnFinish;

				if( value != old )
				{
					// clear bit, set new bit
					Flags = ( ( Flags& ~( SchedulerTaskFlags.AllowShutdownOnFinish ) ) | ( value?SchedulerTaskFlags.AllowShutdownOnFinish:SchedulerTaskFlags.Clear ) );
					FirePropertyChange( "ShutdownOnFinish", old, value );
				}
			}
		}

        public bool Hidden
        {
            get
            {
                return (Flags & SchedulerTaskFlags.Hidden) != 0;
            }
            set
            {
                bool old = Hidden;

                if (value != old)
                {
                    // clear bit, set new bit
                    Flags = ((Flags & ~(SchedulerTaskFlags.Hidden)) | (value ? SchedulerTaskFlags.Hidden : SchedulerTaskFlags.Clear));
                    FirePropertyChange("Hidden", old, value);
                }
            }
        }

		/// <summary>
		/// Task is suspended. The task won't be executed even if the task may run
		/// </summary>
		public bool Suspended
		{
			get
			{
				// Reading this property reports true for either suspend bit, but the setter only
				// ever changes Suspended. Clearing it leaves SuspendedNextRun in effect.
				return ( Flags & ( SchedulerTaskFlags.Suspended | SchedulerTaskFlags.SuspendedNextRun ) ) != 0;
			}
			set
			{
				// The old value is taken from the Suspended bit alone, so the change check ignores
				// SuspendedNextRun.
				bool old = ( Flags & SchedulerTaskFlags.Suspended ) != 0;

				if( value != old )
				{
					// clear bit, set new bit
					Flags = ( ( Flags& ~( SchedulerTaskFlags.Suspended ) ) | ( value?SchedulerTaskFlags.Suspended:SchedulerTaskFlags.Clear ) );
					FirePropertyChange( "Suspended", old, value );
				}
			}
		}

		/// <summary>
		/// Task is suspended for the next run only. The task won't be executed
		/// next time the the task is supposed to run. The task will be reset to run
		/// the next time
		/// </summary>
		public bool SuspendedNextRun
		{
			get
			{
				return ( Flags & SchedulerTaskFlags.SuspendedNextRun ) != 0;
			}
			set
			{
				bool old = SuspendedNextRun;

				if( value != old )
				{
					// clear bit, set new bit
					Flags = ( ( Flags& ~( SchedulerTaskFlags.SuspendedNextRun ) ) | ( value?SchedulerTaskFlags.SuspendedNextRun:SchedulerTaskFlags.Clear ) );
					FirePropertyChange( "SuspendedNextRun", old, value );
				}
			}
		}

		/// <summary>
		/// The task is enabled and will run ( if Suspended is false )
		/// </summary>
		public bool Enable
		{
			get
			{
				return ( Flags & SchedulerTaskFlags.Enabled ) != 0;
			}
			set
			{
				bool old = Enable;
				if( value != old )
				{
					// clear bit, set new bit
					Flags = ( ( Flags& ~( SchedulerTaskFlags.Enabled ) ) | ( value?SchedulerTaskFlags.Enabled:SchedulerTaskFlags.Clear ) );
					FirePropertyChange( "Enable", old, value );
				}
			}
		}

		/// <summary>
		/// Prevents the task from being suspended by a parent such as group tasks
		/// </summary>
		public bool DontUseSuspendResume
		{
			get
			{
				return ( Flags & SchedulerTaskFlags.DontUseSuspendResume ) != 0;
			}
			set
			{
				bool old = DontUseSuspendResume;
				if( value != old )
				{
					// clear bit, set new bit
					Flags = ( ( Flags& ~( SchedulerTaskFlags.DontUseSuspendResume ) ) | ( value?SchedulerTaskFlags.DontUseSuspendResume:SchedulerTaskFlags.Clear ) );
					FirePropertyChange( "DontUseSuspendResume", old, value );
				}
			}
		}

		/// <summary>
		/// Waits until the MediaBrowser is ready (e.g. until no recording running, etc.)
		/// </summary>
		[PersistentAttributeADO]
		[PersistentAttributeWinReg]
		public bool WaitUntilReady
		{
			get
			{
				return ( Flags & SchedulerTaskFlags.WaitUntilReady ) != 0;
			}
			set
			{
				bool old = WaitUntilReady;
				if( value != old )
				{
					// clear bit, set new bit
					Flags = ( ( Flags& ~( SchedulerTaskFlags.WaitUntilReady ) ) | ( value?SchedulerTaskFlags.WaitUntilReady:SchedulerTaskFlags.Clear ) );
					FirePropertyChange( "WaitUntilReady", old, value );
				}
			}
		}

		/// <summary>
		/// The number of times the task has executed
		/// </summary>
		[PersistentAttributeWinReg]
		[PersistentAttributeADO]
		public int ExecutionCount
		{
			get
			{
				return _executionCount;
			}
			set
			{
				if( _executionCount != value )
				{
					int old = _executionCount;
					_executionCount = value;
					FirePropertyChange( "ExecutionCount", old, value );
				}
			}
		}

		/// <summary>
		/// The process Id of the executing process, or -1 if currently not executing this task
		/// </summary>
		[PersistentAttributeWinReg]
		[PersistentAttributeADO]
		public int ExecutingProcessId
		{
			get
			{
				// handle failing processes
				if( _executingProcessId > -1 )
				{
					try
					{
						// check if valid
						Process process = Process.GetProcessById( _executingProcessId );
						if( process == null )
						{
							ExecutingProcessId = -1;
						}
					}
					catch
					{
						ExecutingProcessId = -1;
					}
				}

				return _executingProcessId;
			}
			set
			{
				if( _executingProcessId != value )
				{
					int old = _executingProcessId;
					_executingProcessId = value;
					FirePropertyChange( "ExecutingProcessId", old, value );
				}
			}
		}

		/// <summary>
		/// REturns whether another process is currently executing this task
		/// </summary>
		public bool IsExecutedByAnotherProcess
		{
			get
			{
				try
				{
					// ExecutingProcessId is read twice, and each read may probe the process list
					// again.
					if( ExecutingProcessId > -1 && ExecutingProcessId != Process.GetCurrentProcess().Id )
					{
						return true;
					}
				}
				catch
				{
				}

				return false;
			}
		}
		#endregion

		#region methods

		/// <summary>
		/// ANnounce to executing process id
		/// </summary>
		public bool AnnounceExecutionBegin()
		{
			return AnnounceExecutionBegin( false );
		}

		/// <summary>
		/// ANnounce to executing process id
		/// </summary>
		public bool AnnounceExecutionBegin(bool commitChange)
		{
			// This refuses to claim the task while a live process with another id holds it. A dead
			// owner has already been reset to -1 by the getter.
			if( IsExecutedByAnotherProcess )
			{
				return false;
			}

			try
			{
				ExecutingProcessId = Process.GetCurrentProcess().Id;
			}
			catch
			{
			}

			if( commitChange )
			{
				// Without a commit, the claim is only in memory and other processes cannot see it.
				Commit();
			}

			return true;
		}

		public void AnnounceExecutionEnd()
		{
			// Only the owning process, or no owner at all, may clear the id.
			if( IsExecutedByAnotherProcess )
			{
				// can't change it
				return;
			}

			ExecutingProcessId = -1;
		}

		/// <summary>
		/// Calculates the next run time
		/// </summary>
		private void UpdateNextRunTime()
		{
			DateTime newNextRunTime = GetNextRunTime( false );

			if( _nextRunTime != newNextRunTime )
			{
				DateTime oldNextRunTime = new DateTime( _nextRunTime.Ticks );
				_nextRunTime = newNextRunTime;
				// The trailing false is passed to FirePropertyChange to mark this as an internally
				// derived change.
				FirePropertyChange( "NextRunTime", oldNextRunTime, newNextRunTime, false );
			}
		}

		/// <summary>
		/// REturns the next run time of the task.
		/// </summary>
		/// <returns>
		/// ticks, MinVal, if the task will never run (e.g. due to scheduling, or time has passed)
		/// </returns>
		public DateTime GetNextRunTime( bool includeStillRunning )
		{
			// MinValue is returned when no branch applies, including RunOnce-type tasks whose
			// start has already passed.
			DateTime newNextRunTime = DateTime.MinValue;

			// add preload time
			long ticks;

			// The schedule is computed from StartTime minus PreloadTime. Example: a 20:00 start
			// with a 5 minute preload gives 19:55.
			ticks = StartTime.Ticks - PreloadTime.Ticks;

			// if negative, start at start time
			if( ticks < 0 )
			{
				// This avoids constructing a DateTime from negative ticks, which would throw.
				ticks = StartTime.Ticks;
			}

			DateTime baseStartTime = new DateTime( ticks );

			// current time
			TimeSpan tsDurationCompare = ( ( Duration != TimeSpan.MinValue )&& 
											( Duration != TimeSpan.MaxValue ) && 
											( includeStillRunning != false ) )?new TimeSpan( Duration.Ticks ):new TimeSpan( 0 );

			// All comparisons are made in UTC, so StartTime is expected to be stored as UTC.
			DateTime nowTime = DateTime.Now.ToUniversalTime();
            

			// subtract duration
			if( ( baseStartTime >= nowTime ) || ( includeStillRunning && ( baseStartTime + tsDurationCompare ) >= nowTime ) )
			{
				// at least last time always runs
				newNextRunTime = new DateTime( baseStartTime.Ticks );
			}
			else
			{
				switch( Type )
				{
					case SchedulerTaskType.Debug:
					{
						// date today, time in minutes
						newNextRunTime = new DateTime(nowTime.Date.Ticks + new TimeSpan(0, 0, baseStartTime.Minute, baseStartTime.Second, baseStartTime.Millisecond).Ticks );

						while( ( newNextRunTime + tsDurationCompare ) < nowTime )
						{
							newNextRunTime = newNextRunTime.AddMinutes( 1 );
						}

						if( ( newNextRunTime < nowTime ) && ( includeStillRunning != true ) )
						{
							while( ( newNextRunTime + tsDurationCompare ) < nowTime )
							{
								newNextRunTime = newNextRunTime.AddMinutes( 1 );
							}
						}
						break;
					}
					case SchedulerTaskType.Hourly:
					{
						// date today, time in minutes
						newNextRunTime = new DateTime(nowTime.Date.Ticks + new TimeSpan(0, 0, baseStartTime.Minute, baseStartTime.Second, baseStartTime.Millisecond).Ticks );

						while( ( newNextRunTime + tsDurationCompare ) < nowTime )
						{
							newNextRunTime = newNextRunTime.AddHours( 1 );
						}

						if( ( newNextRunTime < nowTime ) && ( includeStillRunning != true ) )
						{
							while( ( newNextRunTime + tsDurationCompare ) < nowTime )
							{
								newNextRunTime = newNextRunTime.AddHours( 1 );
							}
						}
						break;
					}
					case SchedulerTaskType.Daily:
					{
                        // date today, time in minutes
                        newNextRunTime = new DateTime(nowTime.Date.Ticks + new TimeSpan(0, baseStartTime.Hour, baseStartTime.Minute, baseStartTime.Second, baseStartTime.Millisecond).Ticks ); 

						while( ( newNextRunTime + tsDurationCompare ) < nowTime )
						{
							newNextRunTime = newNextRunTime.AddDays( 1 );
						}

						if( ( newNextRunTime < nowTime ) && ( includeStillRunning != true ) )
						{
							while( ( newNextRunTime + tsDurationCompare ) < nowTime )
							{
								newNextRunTime = newNextRunTime.AddDays( 1 );
							}
						}
						break;
					}
					case SchedulerTaskType.Monthly:
					{
						// Monthly and weekly steps start from the original base start, so the loop
						// runs once per elapsed period since then.
						newNextRunTime = new DateTime( baseStartTime.Ticks );
						int months = 0;

						while( ( newNextRunTime + tsDurationCompare ) < nowTime )
						{
							// Each month is counted from the base start, as AddMonths clamps the day.
							// Example: a start on Jan 31 gives Feb 28, then Mar 31, not Mar 28.
							newNextRunTime = baseStartTime.AddMonths( ++months );
						}

						if( ( newNextRunTime < nowTime ) && ( includeStillRunning != true ) )
						{
							while( ( newNextRunTime + tsDurationCompare ) < nowTime )
							{
								newNextRunTime = baseStartTime.AddMonths( ++months );
							}
						}
						break;
					}
					case SchedulerTaskType.Weekly:
					{
						newNextRunTime = new DateTime( baseStartTime.Ticks );

						while( ( newNextRunTime + tsDurationCompare ) < nowTime )
						{
							newNextRunTime = newNextRunTime.AddDays( 7 );
						}

						if( ( newNextRunTime < nowTime ) && ( includeStillRunning != true ) )
						{
							while( ( newNextRunTime + tsDurationCompare ) < nowTime )
							{
								newNextRunTime = newNextRunTime.AddDays( 7 );
							}
						}
						break;
					}
						case SchedulerTaskType.WeekDays:
					{
                        // date today, time in minutes
                        newNextRunTime = new DateTime(nowTime.Date.Ticks + new TimeSpan(0, baseStartTime.Hour, baseStartTime.Minute, baseStartTime.Second, baseStartTime.Millisecond).Ticks ); 

						// This keeps stepping while the run is over, already started when
						// still-running is not requested, or falls on a weekend.
						while( ( ( newNextRunTime + tsDurationCompare ) < nowTime ) || 
							( ( ( newNextRunTime < nowTime ) && ( includeStillRunning != true ) ) ||
								( newNextRunTime.DayOfWeek == DayOfWeek.Saturday || newNextRunTime.DayOfWeek== DayOfWeek.Sunday ) ) )
						{
							newNextRunTime = newNextRunTime.AddDays( 1 );
							// This skips Saturday and Sunday, so a Friday run moves straight to
							// Monday.
							while( ( newNextRunTime.DayOfWeek == DayOfWeek.Saturday || 
								newNextRunTime.DayOfWeek== DayOfWeek.Sunday ) )
							{
								newNextRunTime = newNextRunTime.AddDays( 1 );
							}
						}

						break;
					}
				}
			}

			return newNextRunTime;
		}
		#endregion
    }
}

#pragma warning disable 1587
/// <summary>
/// AbstractSchedulerTaskResult
/// </summary>
/// 
#pragma warning restore 1587
using System;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.Schedule
{
	/// <summary>
	/// For each task that occurs we can keep logs about the execution
	/// </summary>
	public abstract class AbstractSchedulerTaskResult : AbstractPersistentObject
	{
		#region member variables
		private BaseComplexAttribute _taskCAT;
		private DateTime _startTime;
		private TimeSpan _duration;
		#endregion

		#region construction
		public AbstractSchedulerTaskResult()
		{
			// The attribute holds the link to the task, so it must exist before TaskID or Task is
			// used.
			this._taskCAT = new BaseComplexAttribute();
		}
		#endregion

		#region properties
		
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
					// This keeps EndTime in step with StartTime + Duration and raises its change
					// event.
					EndTime = new DateTime( _startTime.Ticks + Duration.Ticks);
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
					if (EndTime >= StartTime)
					{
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
		/// The schedule item that has executed
		/// </summary>
		[PersistentAttributeWinReg]
		[PersistentAttributeADO]
		public IObjectID TaskID
		{
			get
			{
				return _taskCAT.ChildObjectID;
			}
			set
			{
				IObjectID old = _taskCAT.ChildObjectID;

				if( value != old )
				{
					_taskCAT.ChildObjectID = value;
					// The event is raised under the name "Task", the same name the Task setter
					// uses.
					FirePropertyChange( "Task", old, value );
				}
			}
		}

		public AbstractSchedulerTask Task
		{
			get
			{
				return _taskCAT.ChildObject as AbstractSchedulerTask;
			}
			set
			{
				IObjectID old = _taskCAT.ChildObjectID;

				// This compares the task object against the old id, not against the old task.
				if( value != old )
				{
					_taskCAT.ChildObject = value;
					FirePropertyChange( "Task", old, _taskCAT.ChildObjectID );
				}
			}
		}
		#endregion
	}
}

using System;

namespace BraviVia.PMC.Base.Schedule
{
	public enum SchedulerTaskType
	{
		RunOnce,
		RunOnceImmediate,
		Hourly,
		Daily,
		Weekly,
		WeekDays,
		Monthly,
		Debug,
	}

	/// <summary>
	/// Values are single bits so they can be combined; Clear (0) means no flag set.
	/// </summary>
	[Flags]
	public enum SchedulerTaskFlags
	{
		/// <summary>
		/// Combination of Enabled and WaitUntilReady, value 33.
		/// </summary>
		Default = Enabled | WaitUntilReady,
		Clear	= 0,
		Enabled = 1,
		Hidden = 2,
		RunImmediate = 4,
		AllowShutdownOnFinish = 8,
		IgnoreConflicts = 16,
		WaitUntilReady = 32,
		/// <summary>
		/// Tells if the task is pausing
		/// </summary>
		Suspended = 64,
		/// <summary>
		/// Task is pausing during time its overlapping with pausing
		/// </summary>
		SuspendedNextRun = 128,
		/// <summary>
		/// Tells if the task wants to use suspend/resume or rather bring down provider
		/// </summary>
		DontUseSuspendResume = 256,
	}

	/// <summary>
	/// Signed so higher values mean higher priority, with Normal at 0.
	/// </summary>
	public enum SchedulerTaskPriority
	{
		Normal		= 0,
		Low			= -1,
		Lowest		= -2,
		High		= 1,
		Highest		= 2,
	}

	public enum SchedulerTaskStatus
	{
		none,
		pending,
		preparingToRun,
		waitingForRuntime,
		running,
		paused,
		missed,
	}

	public enum SchedulerTaskCompareMethod
	{
		StartTime,
		EndTime,
		Duration,
	}
}

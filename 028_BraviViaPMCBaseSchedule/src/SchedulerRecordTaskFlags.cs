using System;

namespace BraviVia.PMC.Base.Schedule
{
	/// <summary>
	/// Bit flags; Default and Clear are both 0. The value 8 is not assigned.
	/// </summary>
	[Flags]
	public enum SchedulerRecordTaskFlags
	{
		Default  = 0,
		Clear				= 0,
		/// <summary>
		/// Synchronizes time and event information, when the download progress indicator closes
		/// </summary>
		SyncFromEPG			= 1,
		/// <summary>
		/// Synchronizes time only when the download progress indicator closes
		/// </summary>
		SyncTimeFromEPG		= 2,
		/// <summary>
		/// Task not waiting for channel update, but executes immediatly
		/// </summary>
		InstantRecording	= 4,
		StopIfDeviceNotAvailable = 16,
	}
}

/*
 * Creating this component registers CheckForConflictingRecorderUsage with the conflict detector.
 * Two record tasks conflict only when each channel maps to exactly one recorder and it is the same
 * object. Non-record tasks, channels without recorders and channels with several recorders all
 * count as no conflict.
 */
namespace BraviVia.LORRETOR.Base.Record
{
	using System.ComponentModel;
	using BraviVia.PMC.Base.Schedule;
	using BraviVia.PMC.Base.Record;
	using System.Collections;

	/// <summary>
	/// Registers a validator that reports record tasks using the same recorder as conflicting.
	/// </summary>
	public class RecordConflictValidators : System.ComponentModel.Component
	{
		public RecordConflictValidators()
		{
			ConflictDetector.CreateConflictDetector().AddValidator( new ConflictValidator( CheckForConflictingRecorderUsage ) );
		}

		private ConflictValidatorResult CheckForConflictingRecorderUsage( AbstractSchedulerTask task1, AbstractSchedulerTask task2 )
		{
			SchedulerRecordTask t1 = task1 as SchedulerRecordTask;
			SchedulerRecordTask t2 = task2 as SchedulerRecordTask;
			if ( t1 == null || t2 == null )
				return ConflictValidatorResult.NoConflict;

			// A result that is not an ArrayList becomes null here and yields no conflict.
			ArrayList recorders2 = RecorderHelper.GetRecorders( t1.Channel ) as ArrayList;
			if ( recorders2 == null || recorders2.Count == 0 )
				return ConflictValidatorResult.NoConflict;

			ArrayList recorders1 = RecorderHelper.GetRecorders( t2.Channel ) as ArrayList;
			if ( recorders1 == null || recorders1.Count == 0 )
				return ConflictValidatorResult.NoConflict;

			if ( recorders1.Count > 1
				|| recorders2.Count > 1 )
			{
				return ConflictValidatorResult.NoConflict;
			}

			// Elements are typed object, so != compares references; channels resolving to [R] and
			// [R] conflict, while [R] and [S] or [R,S] do not.
			if ( recorders1[0] != recorders2[0] )
				return ConflictValidatorResult.NoConflict;

			return ConflictValidatorResult.Conflict;
		}

		private IRecorder GetRecorder( SchedulerRecordTask task )
		{
			if ( task == null )
				return null;

			return RecorderHelper.GetRecorder( task.Channel );
		}
	}
}

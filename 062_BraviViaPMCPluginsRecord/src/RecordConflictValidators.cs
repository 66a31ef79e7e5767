using System.ComponentModel;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.Record;

namespace BraviVia.PMC.Plugins.Record
{
	/// <summary>
	/// This <see cref="Component"/> initializes some <see cref="ConflictValidator"/>s.
	/// <seealso cref="SchedulerRecordTask"/>
	/// <seealso cref="ConflictValidator"/>
	/// </summary>
	public class RecordConflictValidators : Component
	{
		/// <summary>
		/// Creates an instance of <see cref="RecordConflictValidators"/> and registers
		/// some <see cref="ConflictValidator"/>s with the <see cref="ConflictDetector"/>.
		/// </summary>
		public RecordConflictValidators()
		{
			// Registers on construction, so each new instance adds one more validator to the
			// detector.
			ConflictDetector.CreateConflictDetector().AddValidator(new ConflictValidator(CheckForConflictingRecorderUsage));
		}

		/// <summary>
		/// Two tasks conflict only when both are record tasks whose channels resolve to the same
		/// recorder instance. Any other task type, or a channel with no recorder, counts as OK.
		/// </summary>
		private ConflictValidatorResult CheckForConflictingRecorderUsage(AbstractSchedulerTask task1, AbstractSchedulerTask task2)
		{
			IRecorder r1 = GetRecorder(task1 as SchedulerRecordTask);
			IRecorder r2 = GetRecorder(task2 as SchedulerRecordTask);
			// Uses reference comparison, so two recorder objects that stand for the same device
			// are still treated as different.
			if (r1 == null || r2 == null || r1 != r2)
				return ConflictValidatorResult.NoConflict;

			return ConflictValidatorResult.Conflict;
		}

		private IRecorder GetRecorder(SchedulerRecordTask task)
		{
			if (task == null)
				return null;
			
			return RecorderHelper.GetRecorder(task.Channel);
		}
	}
}

namespace BraviVia.PMC.Base.Schedule
{
	public enum ConflictValidatorResult
	{
		NoConflict,
		Unknown,
		Conflict,
		/// <summary>
		/// Task to move doesn't seem to fit on the new place!
		/// </summary>
		Warning,
	}

	/// <summary>
	/// Compares two tasks and reports whether they collide when scheduled.
	/// </summary>
	public delegate ConflictValidatorResult ConflictValidator(AbstractSchedulerTask task1, AbstractSchedulerTask task2);
}

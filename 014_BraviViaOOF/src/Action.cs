namespace BraviVia.OOF
{
	/// <summary>
	/// The args tell whether the change on the process stack was a start or a stop.
	/// </summary>
	// Repeat of the delegate in ApplicationProcessStackChangedEventArgs.cs, built once there.
	//public delegate void ApplicationProcessStackChangedEventHandler (object sender, ApplicationProcessStackChangedEventArgs args);

	#region public enumerations
	/// <summary>
	/// Reason of Event what caused the changes of the CurrentProcesses Actions
	/// </sumary>
	///<remark>
	///	the reason why the process can change;
	/// if it was started or stoped
	///</remark>
	public enum ApplicationProcessStackChangedReason
	{
		/// <summary>
		/// Values follow declaration order, so ProcessStarted is 0.
		/// </summary>
		ProcessStarted,
		ProcessStopped
	}
	#endregion public enumerations
}

namespace BraviVia.OOF
{
	#region public enumerations
	/// <summary>
	/// Types of concurrent access
	/// </sumary>
	///<remark>
	/// specifies the reason of the exception
	/// the underlying object was deleted, expired
	/// or there's a transaction in progress
	///</remark>
	public enum ConcurrentAccessType
	{
		/// <summary>
		/// Tells the caller whether a reload, a discard or a retry later fits the failure.
		/// </summary>
		Expired,
		Deleted,
		TransactionInProgress
	}
	#endregion public enumerations
}

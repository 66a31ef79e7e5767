namespace BraviVia.OOF
{
	/// <summary>
	/// OOF central performance counters...
	///</summary>
	public enum PerformanceCounterName
	{
		/// <summary>
		/// Total covers the whole operation; the other counters measure parts of it. Custom1 to
		/// Custom4 are free for application use.
		/// </summary>
		Total,
		LowLevelQuery,
		ObjectConverter,
		ObjectStoreInsert,
		ObjectSynchronize,
		Custom1,
		Custom2,
		Custom3,
		Custom4
	}
}

namespace BraviVia.OOF
{
	/// <summary>
	/// sort order of query results
	/// </summary>
	public enum QuerySortType
	{
		/// <summary>
		/// Lower-case names; a rename changes every stored or parsed value.
		/// </summary>
		none,
		ascending,
		descending
	}
}

using System.Collections;

namespace BraviVia.OOF
{
	#region public delegates
	/// <summary>
	/// Used for results delivered asynchronously.
	/// </summary>
	public delegate void QueryResultCallback(object sender, IQueryResult result);
	#endregion public delegates


	/// <summary>
	/// query result storage interface A query is be some kind
	/// of container for persistent objects in memory.
	/// may be compared to the normal ADO DataSet 
	/// </summary>
	///<remark>
	/// usually behave like an array list; can't do batchwise query
	///</remarks>
	public interface IQueryResult : IEnumerable
	{
		/// <summary>
		/// Items holds the matched objects; Count is the same as Items.Count.
		/// </summary>
		ArrayList Items { get; }
		int Count { get; }
		/// <summary>
		/// Sorting reports the order actually applied, which may differ from the hint in the query.
		/// </summary>
		QuerySortType Sorting	  { get; }
	}

}

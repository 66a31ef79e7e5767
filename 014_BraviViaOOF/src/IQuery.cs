using System;

using BraviVia.QUASL;

namespace BraviVia.OOF
{
	#region public delegates
	/// <summary>
	/// Returns true if the object matches.
	/// </summary>
	public delegate bool QueryEvaluateMethod(IPersistentObject obj);
	#endregion public delegates

	/// <summary>
	/// interface for single query objects 
	/// </summary>
	/// <remarks>
	/// queries are task freezed expressions combined with flags 
	/// that may be interpreted by a certain wrapper or ignored 
	/// e.g. maxresult, sortType ;a typical depenendy hint would be 
	/// "use sort index xyz" ...
	/// 
	/// using a OOF/IQuery interface means you can use any key/value pair; 
	/// which is internally depends on the wrapper implementation
	/// 
	/// adding an IQueryExpression means that you simply
	/// use an arbitrary IQueryExpression query you may provide yourself
	///</remarks>
	public interface IQuery
	{
		/// <summary>
		/// executing means "ask the database"
		/// this means: select one or more complete objects
		/// rows/tuples out of its storage
		/// a query no longer can be changed after calling Execute
		/// </summary>
		IQueryResult Execute();
		/// <summary>
		/// combining expressions the default way 
		/// an additional expression is combined via and;
		/// this means in R/D languages that all values of the 
		/// default query will be asked again with the second result
		/// every additional AND;
		/// </summary>
		void And(OOF.IQueryExpression expression);

		/// <summary>
		/// an additional expression is combined via or;
		/// which means that the result includes all objects
		/// that match the left query OR the new one...
		/// </summary>
		void Or(OOF.IQueryExpression expression);

		/// <summary>
		/// returns the object type which this query is made for
		/// internal representation is exacly ONE type
		/// not a collection; 
		/// only the basic wrapper type is available
		/// </summary>
		Type QueryType { get; }
		
		/// <summary>
		/// limit the query result to one or more but no more than 
		/// 'count' objects;
		/// expectation is that storages with limit capabilities will handle that  
		/// in a most effective way otherwise the framework implementation 
		/// will limit the number of objects
		/// </summary>
		int Count				{ get; set;	  }

		/// <summary>
		/// abuse the query interface for 'hints'
		/// for instance the query compiler/wrapper 
		/// will use the sort type as a sort hint to
		/// assume that results are in sorted order
		///</summary>
		QuerySortType Sorting	{ get; set;	  }
		
		/// <summary>
		/// return the query internal representation which is
		/// usually not the 'real' query but the last step before
		///	step 
		/// possibly with the real query if the query had been
		/// COMPILED - or even better: named query <br>
		///  
		/// query passed from the client == real query etc..
		///</summary>
		IQueryExpression Expression {get;}
	}
}

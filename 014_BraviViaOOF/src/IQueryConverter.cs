using System;

namespace BraviVia.OOF
{
	#region public enumerations
	#endregion public enumerations

	/// <summary>
	/// query converter interface
	/// </summary>
	/// <remarks>
	/// allows an advance and quasi configurable query handling, 
	/// e.g. a simple layer on top of the default query Script 
	/// evaluator; PERFORMANCE OPTION (+10% of all tests!)) -
	/// doesnt nessecariyl have to be honored 
	/// by all wrappers -
	/// normally its highly recommended to implement the conversion
	///	during the scan; so the porting from a proprietary 
	///	storage script to the default approach won't result in
	/// a performance 'killer' mistake; this is an on going performance
	/// tuning tasks; i know, i know...
	/// </remarks>
	public interface IQueryConverter
	{
		/// <summary>
		/// Returns a query the wrapper for objectType can run; may return the same query unchanged.
		/// </summary>
		OOF.IQuery Convert(OOF.IQuery query, Type objectType );
	}
}

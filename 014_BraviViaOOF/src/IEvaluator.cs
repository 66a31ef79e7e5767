namespace BraviVia.OOF
{
	/// <summary>
	/// an evaluator can tell if a given object is a match e.g. for a query
	/// </summary>
	/// <remarks>
	/// it's used by the default e.g. SDX ObjectStore and wrappers
	/// that are implemented on top of the ObjectStore
	/// </remarks>
	public interface IEvaluator
	{
		/// <summary>
		/// should return if this object is a match
		/// </summary>
		/// <param name="obj">the object to check</param>
		/// <returns>true/false</returns>
		bool Evaluate(IPersistentObject obj);
	}
}

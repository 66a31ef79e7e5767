namespace BraviVia.OOF
{
	#region public enumerations
	#endregion public enumerations

	/// <summary>
	/// an expression interface which can be used for queries
	/// by the default or a custom ObjectStore like the SDX compiler
	/// </summary>
	///<remark>
	/// ObjectStores may use additional evaluation / 
	/// execution for optimized access patterns 
	/// 
	///</remark>
	public interface IQueryExpression
	{
		/// <summary>
		/// verify if a specifiy object is a true result
		/// </summary>
		/// <param name="obj">the object to check</param>
		/// <returns>match/no match</returns>
		bool Execute( IPersistentObject obj );
		/// <summary>
		///preparation hint callback
		///</summary>
		/// to be called before the execution starts
		/// it may be used to do special precalculation or caching
		/// depends on the expression intention
		/// don± forget to call corresponding EndExecute for each run
		void BeginExecute();

		/// <summary>
		/// counter part of BeginExecute which has to called
		/// before the complete execution of all objects ends
		/// </summary>
		void EndExecute();
	}
}

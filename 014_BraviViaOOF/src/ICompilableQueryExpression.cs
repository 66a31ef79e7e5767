namespace BraviVia.OOF
{
	/// <summary>
	/// a query which can be compiled into a source code e.g. C# code
	/// </summary>
	/// <remarks>
	/// used i.e. for the default ObjectStore; 
	/// needed for the query compiler,wrappers which rely on the 
	/// query object store or a query converter
	/// </remarks>
	public interface ICompilableQueryExpression
	{
		/// <summary>
		/// the actual source code; i.e. C#
		/// </summary>
		string SourceCode {get;}
	}
}

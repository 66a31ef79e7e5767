namespace BraviVia.OOF
{
	/// <summary>
	/// hints for BaseWrapper implementation
	/// </summary>
	///<remark>
	///	only used for ADO BaseWrappers
	///</remark>
	public interface IBaseWrapperFileHints
	{
		/// <summary>
		/// A path relative to the storage location of the wrapper.
		/// </summary>
		string SubDirectory {get;}
	}
}

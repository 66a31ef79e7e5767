namespace BraviVia.OOF
{
	/// <summary>
	/// wrapper transaction interface
	/// </summary>
	public interface IWrapper2: IWrapper
	{
		/// <summary>
		/// signal the wrapper that a commit will happen
		/// </summary>
		void BeginCommit();

		/// <summary>
		/// signal the wrapper that a rollback will happen
		/// </summary>
		void BeginRollback();

		/// <summary>
		/// signal the wrapper that a transaction ended
		/// </summary>
		void EndTransaction();
	}
}

namespace BraviVia.OOF
{
	/// <summary>
	/// an object that takes part in a transaction
	/// </summary>
	public interface ITransactionObject
	{
		/// <summary>
		/// Called by TransactionContext.Commit once per object while the context refuses Add and
		/// Remove.
		/// </summary>
		void Commit();
		void Rollback();
	}
}

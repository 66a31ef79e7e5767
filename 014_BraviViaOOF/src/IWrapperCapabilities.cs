namespace BraviVia.OOF
{
	/// <summary>
	/// extended wrapper interface for wrappoer capabilities
	/// </summary>
	public interface IWrapperCapabilities
	{
		/// <summary>
		/// tells if the this wrapper/connection/technology support the 
		/// uniqueness of objects by id
		/// </summary>
		bool SupportUniqueObjects {get;}
		
		/// <summary>
		/// indicated support for transactions
		/// </summary>
		bool SupportRollback {get;}

		/// <summary>
		/// inditcate support of transaction context
		/// ... is almost identcal to SupportRollback
		/// </summary>
		bool SupportTransactionContexts {get;}

		/// <summary>
		/// tells whethe the underlying storage/database is readonly
		/// note that readonly databases are really neat
		/// OOF framework allows to access only displayed data 
		/// when strategic access is used; that way,
		/// for instance you could display a couple of query results
		/// while the query is running in the background ....
		/// </summary>
		bool ReadOnly {get;}
	}
}

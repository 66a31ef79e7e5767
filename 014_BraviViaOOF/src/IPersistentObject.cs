using System;

namespace BraviVia.OOF
{
	///<remark>
	///	OK		: operation OK; 
	///	Changed	: there has been an edit operation
	///	Created : new object created due to input
	///	Deleted : flag for persistency system that 'tells' 
	///						the framework, that this object must 
	///						be marked for deletion; the 
	///						underlying storage deletion is
	///						implementation dependend; 
	///						<ul>
	///						<li>file system once delete ( or does that with some cleanup later );
	///						<li>OODBMS may delete the object when commiting changes; 
	///						<li>relational database delete row in table which is corresponding
	///						<li>other mechansm would set a flag and stop all further operation
	///						on this object.
	///						</ul>
	///</remarks>
	// Older version of ObjectState as an enum; the state classes of ObjectState.cs are built.
#if false
	public enum ObjectState
	{
		/// <summary>
		/// Value 0 and therefore the default of an uninitialised field; it is not a real state.
		/// </summary>
		States,
		/// <summary>
		/// The object matches what is stored.
		/// </summary>
		OK,
		Changed,
		/// <summary>
		/// Not yet in storage, so a commit must insert it instead of updating it.
		/// </summary>
		Created,
		/// <summary>
		/// A commit removes it from storage.
		/// </summary>
		Deleted
	}
#endif

	/// more or less the smallest object interface; an persistence manager
	/// calles this interface methods; that`s the way to create,delete,update
	/// object in the underlying store
	/// 
	/// 
	public interface IPersistentObject : ITransactionObject
	{
		/// <summary>
		/// Copies the data of obj into this instance, for example after a reload.
		/// </summary>
		void SyncFromObject(IPersistentObject obj);
		IObjectID ObjectID
		{ 
			get;
			set;
		}

		IPersistenceManager PersistenceManager 
		{
			get;
			set;
		}

		ObjectState State
		{
			get;
			set;
		}

		/// <summary>
		/// Setting this is how an object joins a context; see TransactionContext for the order of
		/// steps.
		/// </summary>
		TransactionContext TransactionContext 
		{
			get;
			set;
		}
		/// <summary>
		/// Raised when the object joins or leaves a context.
		/// </summary>
		event EventHandler TransactionContextChanged;

		/// <summary>
		/// Identity by ObjectID, not by reference.
		/// </summary>
		bool IsIdentically(IPersistentObject obj);
		/// <summary>
		/// Marks the object as deleted; storage changes happen on commit.
		/// </summary>
		void Delete();
		void Create();
	}
}

namespace BraviVia.OOF
{
	/// <summary>
	/// interface for all object ids;
	/// must be buildt from a string;
	/// and should produce a string representing itself
	/// </summary>
	///<remark>
	///	in oo languages a given object can directly 
	///	access another object.
	///	in some persistence frameworks an object are refered
	///	as another object on its own and the concrete
	///	object i.e. as a string which is called the objectid 
	///	objectids have to be converted before they can be used
	///	and must be generatet form its actually usage. 
	///</remark>
	public interface IObjectID
	{
		/// <summary>
		/// Compares ids by value, so two instances built from the same string are expected to be
		/// equal.
		/// </summary>
		bool	IsEqual( IObjectID id );
		/// <summary>
		/// IDFromString and IDToString must round-trip: building an id from IDToString gives one
		/// that IsEqual to the original.
		/// </summary>
		void	IDFromString(string str);
		string	IDToString();
	}

	/// <summary>
	/// ids which want to be informed about changes 
	/// </summary>
	///<remark>
	///	framework implementations can also use the 
	///	indirect mode, when the id doesnt directly understand
	///	it's source or destination.
	///  * new objects addd automatically the corresponding wrapper
	///  * this wrapper pushes its change notification into the id.
	///  * we use it for explicit save operation
	///  * it`s also used for caches
	///</remark>
	public interface IObjectID2 : IObjectID
	{
		/// <summary>
		/// Called by a wrapper to push changes of the object into the id, for example for explicit
		/// saves or caches.
		/// </summary>
		void UpdateObject(IPersistentObject obj );
	}
}

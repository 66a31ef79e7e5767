using System;

namespace BraviVia.OOF 
{
	#region public enumerations
	#endregion public enumerations

	/// <summary>
	/// complex attributes are references to other objects (children) 
	/// attributes have the PersistentAttributeType.ObjectReference or .Array
	/// </summary>
	///<remark>
	/// in oo languages they're real objects. in some persistence storages 
	///	they need to converted to a string of the child's ObjectID 
	/// which might be a class on its own.
	///	the programmer can leave the burden of saving and loading those kind 
	///	of attributes to the persistence framework by re-implementing
	///	this attribute;
	/// uses ( from PersistentObject and BaseWrapper ):
	/// CreateObject();
	///	ExtractGuts()/InsertGuts() -> this will happen in the persistent 
	///	object of the parent object;
	///</remark>
	public interface IComplexAttribute : ITransactionObject
	{
		/// <summary>
		/// The owning object whose guts hold this reference.
		/// </summary>
		IPersistentObject Parent 
		{ 
			set;
			get;
		}

		/// need the PersistentWrapper to select the
		/// ObjectID.ObjectID.Instance()...
		IPersistenceManager PersistenceManager
		{
			// Needed to turn ChildObjectID into an object through SelectWithObjectID.
			set;
			get;
		}

		/// key to access the child for database or file access
		IObjectID ChildObjectID
		{
			// The form of the reference that is stored; it must stay consistent with ChildObject.
			set;
			get;
		}

		/// we could also pass the child if is already fetched
		IPersistentObject ChildObject
		{
			// When set, no fetch through ChildObjectID is needed; otherwise it can be loaded on
			// demand.
			set;
			get;
		}
	}
}

using System.Collections;

namespace BraviVia.OOF
{
	#region public enumerations
	#endregion public enumerations

	/// <summary>
	///cache interface for the generic wrapper implementation 
	/// </summary>
	///<remark>
	///	the generic implementation can make use of certain cache implementations 
	///	like combination of transparent caches;
	///	e.g. buildin garbage-collection; invalid objects etc. etc.
	///</remark>
	public interface IObjectCache
	{
		#region implicit from ObjectStore
		///<summary>
		/// checks if a certain object is in the store
		///</summary>
		bool IsCached( IPersistentObject obj );

		///<summary>
		/// only if true object stores are resetable for new storage, cleans
		/// all objects
		///</summary>
		bool IsResetable { get; }
		/// <summary>
		/// Removes every cached object, and is only allowed when IsResetable is true.
		/// </summary>
		void Reset();

		/// throws a PersistentObjectException;reset a specific object;
		void Reset(IPersistentObject obj);
		#endregion implicit from ObjectStore

		
		#region implicit API
		///<summary>
		///explicitly store an object into the store
		///returns the stored object
		///</summary>
		IPersistentObject Insert(IPersistentObject obj);
		/// <summary>
		/// A snapshot of the objects held in the cache.
		/// </summary>
		ICollection StoredObjects { get; }
		#endregion implicit API
	}
}

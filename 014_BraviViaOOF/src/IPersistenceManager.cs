using System;
using System.Collections;

namespace BraviVia.OOF {
	#region public delegates
	#endregion public delegates


	/// <summary>
	/// framwork central persistence manager interface
	/// </summary>
	/// <remarks>
	/// → the 'framework' wrapper  
	/// wrappers are used to store objects in variable storage's
	/// e.g. RDBMS, OODBMS, XML, CSV ...
	/// and implement exactly the same interface as 
	/// the framework business objects e.g. IPersistentObject,
	/// so the concrete store technology is hidden
	/// </remarks>
	public interface IPersistenceManager: ITransactionObject
	{
		/// → wrapper object type
		/// dealing with this class in further steps is rarely needed
		/// all handling is decoupled to the PersistentManager interface
		/// which is exactly the purpose of that insulation layer
		Type ObjectType {get;}

		/// dump it in own objectid 
		IWrapper   GetWrapper            (IPersistentObject obj    );
		/// → introspection is need e.g. to support the iterator pattern
		/// on acquired elements - see IPersistentObject
		IWrapper   GetWrapper            (Type objType    );
		/// introspection can be used to find out which object type
		/// store an objectid forces 
		IWrapper   GetWrapperForObjectID (Type oidType    );

		/// creates an object with a new ObjectID in its given state
		IPersistentObject   CreateObject();
		/// dump inital values from template obj
		IPersistentObject   CreateObject(IPersistentObject obj );
		/// <summary>
		/// Deletes by id alone, without loading the object.
		/// </summary>
		void   DeleteObject(IObjectID objid);
		/// <summary>
		/// Returns the object stored under this id.
		/// </summary>
		IPersistentObject   SelectWithObjectID( IObjectID objectID );
		/// <summary>
		/// The result is an ArrayList of IPersistentObject.
		/// </summary>
		ArrayList          SelectAll();
		/// <summary>
		/// Runs the query through the wrapper that fits query.QueryType.
		/// </summary>
		ArrayList          SelectWithQuery( IQuery query );

		/// <summary>
		/// Deletes every match and commits in one call, so no TransactionContext is involved.
		/// </summary>
		void               DeleteAndCommit( IQuery query );
		/// <summary>
		/// Commit and Rollback for a single object, next to the ITransactionObject members that act
		/// on all pending changes.
		/// </summary>
		void               Commit( IPersistentObject obj );
		void               Rollback( IPersistentObject obj );

		/// for instace creates table etc
		void          PrepareStorage();

		/// central notification service
		event ObjectPersistencyEventHandler ObjectCreateDetected;
		/// <summary>
		/// Mirrors the events of the watchers of the wrappers below; EnableWatcher turns them off.
		/// </summary>
		event ObjectPersistencyEventHandler ObjectChangeDetected;
		event ObjectPersistencyEventHandler ObjectDeleteDetected;

		/// disable central watchers
		bool EnableWatcher      { get; set; }

		/// readonly flags allows special caching and framework classed
		/// shortcut; but this feature should first be enabled
		/// in general read only wrapper may implement their own 
		/// wrappers but this makes it useso much faster!+
		/// → violating one of the strict storage insulation rules though
		bool ReadOnly           { get; set; } 
	}
}

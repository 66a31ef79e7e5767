using System;
using System.Collections;

namespace BraviVia.OOF
{
	/// <summary>
	/// handling method for IPersistentObject by a wrapper
	/// </summary>
	///<remark>
	///</remark>
	public enum WrapperObjectHandleMethod
	{
		/// <summary>
		/// Fully: handles every attribute. Subclass: handles only part. None: cannot handle it.
		/// </summary>
		Fully,
		Subclass,
		None
	}

	///<summary>
	/// wrapper tell the central PersistenceManager that a given objects is
	/// equal to an IPersistentObject called is IPersistentObject compatible
	///</summary>
	public interface IWrapper
	{

		/// <summary>
		/// The business type this wrapper persists.
		/// </summary>
		Type ObjectType { get;}

		/// an objectid is needed to talk to the correct database
		/// this means, this id has to be created before (properly)
		Type ObjectIDType {get; set;}

		/// <summary>
		/// ReadOnly indicates that the underlying database is a read only database
		/// despite the fact that this is not a recommended experimental feature
		/// windows cd-rom, storage tools etc. require this feature  
		/// </summary>
		bool ReadOnly {	set; get;}
		/// <summary>
		/// Creates an id of ObjectIDType.
		/// </summary>
		IObjectID	 CreateObjectID	();

		/// <summary>
		/// tells if this wrapper can fully or partly handle this
		///	object so a newly created wrapper can call this method once
		///	to up in time wrappers first;
		///	   
		/// </summary>
		///<remark>
		/// if there's more than one wrapper then ...  
		/// whereas you can still create datatypes as long as you don't
		/// insert values via wrapper.Insert function
		///	is only called when an object is oblivioness
		///</remark>
		WrapperObjectHandleMethod	
			CanHandleObject		(IPersistentObject obj);

		/// <summary>
		/// Same check as CanHandleObject, but on the type only, with no instance.
		/// </summary>
		WrapperObjectHandleMethod	
			CanHandleObjectType	(Type objType);


		/// <summary>
		/// Create all necessary data structures in the underlying storage
		///	e.g. file create procedure 
		///		 create empty file first etc. 
		///</summary>
		void					PrepareStorage();
		
		/// <summary>
		/// returns a new empty ObjectID
		///</summary>
		IObjectID			 	GetNewObjectID();
		/// <summary>
		/// Select methods return IPersistentObject instances of ObjectType.
		/// </summary>
		IPersistentObject		SelectWithObjectID(IObjectID id );
		ArrayList				SelectAll();
		ArrayList				SelectWithQuery	(IQuery query);
		/// <summary>
		/// Update writes back changes to an existing object; Create inserts one.
		/// </summary>
		void					Update			(IPersistentObject obj);
		void					Create			(IPersistentObject obj);
		/// <summary>
		/// The three Delete overloads remove by object, by id, or every match of a query.
		/// </summary>
		void					Delete			(OOF.IPersistentObject obj);	
		void					Delete			(IObjectID          objid);
		void					Delete			(OOF.IQuery         query);

		/// <summary>
		/// most wrapper will have detailed knowledge about the type
		/// and can provide an object that fulfils the wrapper object type
		/// an object under oblivioness will returns attributes that represent
		/// its exact state at the time of the call
		///</summary>
		IPersistentAttribute[]	GetAttributes	();
		/// <summary>
		///OPTIONAL part of wrapper: if a wrapper can implement an object store ( core api )
		///	it gets an option to create an object wrapper every time client needs 
		///	there an only one wrapper instance for every interface  
		///</summary>
		IObjectPersistencyWatcher GetWatcher	();
	}

}

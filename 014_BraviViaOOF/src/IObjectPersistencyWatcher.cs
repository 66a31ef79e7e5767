using System;

namespace BraviVia.OOF
{
	/// <summary>
	/// Delegate for OOF Object change/delete/create events
	/// </summary>
	///<remark>
	///	notifies an object of persistency events
	///</remark>
	public delegate void ObjectPersistencyEventHandler(Object sender, ObjectPersistencyEventArgs args);

	/// <summary>
	/// interface for generic wrapper implementations
	/// </summary>
	///<remark>
	///	  wrappers can notify framework object of
	///	  third party changes (changed, deleted..)
	///	  events are asynchronios
	///</remark>
	public interface IObjectPersistencyWatcher
	{
		/// <summary>
		/// wrapper this watcher was created for
		/// </summary>
		IWrapper  Wrapper { get; }

		/// <summary>
		/// enabling/disabling central workbench enable state
		/// </summary>
		bool      Enable  { get; set;	}

		/// <summary>
		/// central eventhandlers
		/// </summary>
		event ObjectPersistencyEventHandler ObjectCreateDetected;
		/// <summary>
		/// Raised when a change by a third party is found. Handlers may be called on another
		/// thread.
		/// </summary>
		event ObjectPersistencyEventHandler ObjectChangeDetected;
		/// <summary>
		/// The object is deleted in storage; any copy held in memory is now stale.
		/// </summary>
		event ObjectPersistencyEventHandler ObjectDeleteDetected;

	}
}

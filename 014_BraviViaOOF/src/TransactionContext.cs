using System;
using System.Collections;
using BraviVia.QUASL;
using System.Diagnostics;

namespace BraviVia.OOF
{
	/// <remarks>
	/// usage:
	/// start transaction:
	///		context.Add(o);
	///		o.TransactionContext = context;
	///		Parent.Add(o);
	/// abort transaction:
	///		context.Rollback();
	/// commit transaction:
	///		context.Commit();
	///		o.TransactionContext = null;
	///	
	/// NOTE: rollback and commit assume that
	///	the resulting attributes are committed to
	///	the underlying storage. if not, the correct routines must
	///	be called on each transaction object manually!
	///	
	/// some routines assert there isnt a transaction currently in progress 
	///	e.g. Add,Remove and Clear
	/// </remarks>
	public class TransactionContext : ITransactionObject, IDisposable
	{
		// objects are stored by keys i. e. object type
		// tried to store the context at each object, but that
		// didnt work, since devices (combo boxes,radio buttons etc.)
		// need to store temporary objects while retaining the current 
		// context
		// so 'current context' is a pure UI concept
		Hashtable _objects;
		/// <summary>
		/// When true, a successful Commit or Rollback ends by clearing every list, so the context
		/// is empty afterwards.
		/// </summary>
		bool _autoClear = true;
		/// <summary>
		/// Set for the whole of Commit and Rollback; while it is set, Add, Remove, Clear, Commit
		/// and Rollback log an error and return without doing anything.
		/// </summary>
		bool _processingTransaction = false;
		/// <summary>
		/// Lets the AutoClear step inside Commit or Rollback run Clear even though
		/// _processingTransaction is still set.
		/// </summary>
		bool _ignoreProcessingTransaction = false;

		/// <summary>
		/// Raised only after every object has committed and before the auto clear; an exception
		/// thrown by a handler is swallowed.
		/// </summary>
		public event EventHandler StartCommit;
		public event EventHandler StartRollback;

		/// <summary>
		/// Lists are keyed by the full type name, so objects of one runtime type share a list and
		/// one wrapper call.
		/// </summary>
		public TransactionContext()
		{
			_objects = new Hashtable();
		}

		/// <summary>
		/// Clear does nothing while a transaction is running, so disposing from a StartCommit or
		/// StartRollback handler leaves the objects in place.
		/// </summary>
		public void Dispose()
		{
			Clear();
		}

		///<summary>
		/// if set to true, the transaction context will be cleared after
		/// a commit/rollback use false, if you wish to commit /rollback 
		/// "addiditve" objects or une undelete objects
		///</summary>
		public bool AutoClear
		{
			get { return _autoClear; }
			set { _autoClear = value;}
		}

		///<summary>
		/// will add the object into this transaction object
		/// cant'be called while processing a transaction
		///	if you're creating an update object use PersistentObject.TransactionContext
		///	which will automatically set the corresponding context
		///</summary>
		public void Add(ITransactionObject obj)
		{
			// A null object is ignored silently.
			if (obj == null)
				return;

			if (_processingTransaction)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule,"called while processing transaction");
				PTrace.D2(PTraceConfig.DefaultTraceModule,new StackTrace().ToString());
				return;
			}

			// Creates the list for this type on first use; an object already in the list is not
			// added twice.
			ArrayList list = GetObjectList(obj);
			if (!list.Contains(obj))
				list.Add(obj);
		}

		///<summary>
		/// won't call the  object's Rollback() by itselfe
		/// cant'be called while processing a transaction
		///</summary>
		public void Remove(ITransactionObject obj)
		{			
			
			if (obj == null)
				return;

			if (_processingTransaction)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule,"called while processing transaction");
				PTrace.D2(PTraceConfig.DefaultTraceModule,new StackTrace().ToString());
				return;
			}

			// The list for this type is still created even when the object was never added.
			ArrayList list = GetObjectList(obj);
			if (list.Contains(obj))
				list.Remove(obj);
		}

		///<summary>
		/// won't call Rollback()
		/// cant'be called while processing a transaction
		///</summary>
		public void Clear()
		{
			if (_processingTransaction && !_ignoreProcessingTransaction)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule,"called while processing transaction");
				PTrace.D2(PTraceConfig.DefaultTraceModule,new StackTrace().ToString());
				return;
			}
			// Clears each list before dropping the table, so anyone still holding one of these
			// lists also sees it empty.
			foreach( ArrayList list in _objects.Values)
			{
				Clear(list);
			}
			_objects.Clear();
		}

		public void Clear(ArrayList objectList)
		{
			objectList.Clear();
		}

		///<summary>
		/// commits all the objects thereby changing the attribute status to undefined.
		/// it will call BeginCommit (if this is a transacted wrapper), all objects commit 
		/// and EndTransaction if it's a transacted Wrapper
		/// cant'be called while processing a transaction
		///</summary>
		public void Commit()
		{
			// Reentrant calls, for example from an object's Commit or from a wrapper, are refused
			// here rather than nested.
			if (_processingTransaction)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule,"called while processing transaction");
				PTrace.D2(PTraceConfig.DefaultTraceModule,new StackTrace().ToString());
				return;
			}
			_processingTransaction = true;
			try
			{
				// Each type's list is bracketed by BeginCommit and EndTransaction on the wrapper
				// of its first element. The order of types follows the Hashtable and is not
				// defined.
				foreach(ArrayList list in _objects.Values)
				{
					IWrapper2 wrapper = GetWrapper2(list);
					if (wrapper != null)
						wrapper.BeginCommit();

					// The count is taken once, so an object appended during the loop is not
					// committed in this pass.
					int len = list.Count;
					for (int i = 0; i < len; i++)
					{
						// Add only accepts ITransactionObject, so the cast fails only if the list
						// was changed from outside.
						ITransactionObject obj = list[i] as ITransactionObject;
						obj.Commit();
					}
					
					// EndTransaction is skipped if an object's Commit throws.
					if (wrapper != null)
						wrapper.EndTransaction();
				}

				// Because of the empty catch below, a failing object aborts the rest of the
				// commit, skips the event and the auto clear, and the caller is not told.
				RaiseStartCommitEvent();
				if (AutoClear)
				{
					_ignoreProcessingTransaction = true;
					Clear();
				}
			}
			catch (Exception)
			{
			}
			// Both flags are reset on success and on failure, so the context can be used again
			// after an exception.
			_ignoreProcessingTransaction = false;
			_processingTransaction = false;
		}

		///<summary>
		/// rollbacks all the objects thereby changing the attribute status to undefined.
		/// it will call BeginRollback (if this is a transacted wrapper), all objects rollback 
		/// and EndTransaction if it's a transacted Wrapper
		/// cant'be called while processing a transaction
		///</summary>
		public void Rollback()
		{
			if (_processingTransaction)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule,"called while processing transaction");
				PTrace.D2(PTraceConfig.DefaultTraceModule,new StackTrace().ToString());
				return;
			}
			// Runs the same sequence as Commit, but calls BeginRollback and each object's
			// Rollback.
			_processingTransaction = true;
			try
			{
				foreach(ArrayList list in _objects.Values)
				{
					IWrapper2 wrapper = GetWrapper2(list);
					if (wrapper != null)
						wrapper.BeginRollback();

					// Enumerating an ArrayList throws if the list changes during the loop; that
					// exception falls into the empty catch and ends the rollback.
					foreach(ITransactionObject obj in list)
						obj.Rollback();
					
					if (wrapper != null)
						wrapper.EndTransaction();
				}
		
				// Raised only after every object has rolled back, and before the auto clear.
				RaiseStartRollbackEvent();
				if (AutoClear)
				{
					_ignoreProcessingTransaction = true;
					Clear();
				}
			}
			catch(Exception)
			{
			}
			_ignoreProcessingTransaction = false;
			_processingTransaction = false;
		}

		#region implementation details

		/// <summary>
		/// Uses the runtime type, so a subclass gets its own list and its own wrapper lookup.
		/// </summary>
		private ArrayList GetObjectList(ITransactionObject obj)
		{
			String key = obj.GetType().FullName;

			if (_objects.ContainsKey(key))
				return _objects[key] as ArrayList;

			ArrayList res = new ArrayList();
			_objects.Add(key,res);
			return res;
		}

		/// <summary>
		/// The first element decides the wrapper for the whole list. An element that is not an
		/// IPersistentObject yields null; otherwise it must have a PersistenceManager, or a
		/// NullReferenceException ends the commit or rollback. A wrapper that is not IWrapper2
		/// yields null, so there are no begin or end calls.
		/// </summary>
		private IWrapper2 GetWrapper2(ArrayList objectList)
		{
			if (objectList != null && objectList.Count > 0)
			{
				IPersistentObject obj = objectList[0] as IPersistentObject;
				if (obj == null)
					return null;
				IWrapper wrapper = obj.PersistenceManager.GetWrapper(obj);
				return wrapper as IWrapper2;
			}
			else return null;
		}

		#endregion


		/// <summary>
		/// Checks for null and invokes in one step; an exception from a handler is discarded.
		/// </summary>
		private void RaiseStartCommitEvent()
		{
			if (StartCommit != null)
			{
				try 
				{
					StartCommit(this,EventArgs.Empty);
				}
				catch
				{

				}
			}
		}

		private void RaiseStartRollbackEvent()
		{
			if (StartRollback != null)
			{
				try 
				{
					StartRollback(this,EventArgs.Empty);
				}
				catch
				{

				}
			}
		}
	}
}

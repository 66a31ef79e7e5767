/*
 * Keeps persistent objects in a hashtable keyed by their ObjectID string, and serves as its own
 * cache and its own persistence watcher. Create, Update and Delete change the table or the
 * object's state, then raise the matching event synchronously and swallow any handler exception.
 * Nothing is polled, so only changes made through this instance are reported. Reset operations are
 * not supported.
 */
using System;
using System.Collections;
using BraviVia.QUASL;

namespace BraviVia.OOF 
{
    public class MemoryWrapper : BaseWrapper, IObjectCache, IObjectPersistencyWatcher
    {
        /// <summary>
        /// The key is IObjectID.IDToString(), so two ids with the same string form address one
        /// entry.
        /// </summary>
        private Hashtable _objects;
		private ObjectPersistencyEventHandler _objectCreateDetectedHandler;
		private ObjectPersistencyEventHandler _objectChangeDetectedHandler;
		private ObjectPersistencyEventHandler _objectDeleteDetectedHandler;


	    public MemoryWrapper(Type classType) : base(classType) 
	    {
		    _objects = new Hashtable();
	    }

	    public MemoryWrapper(Type classType, Type oidType) : base(classType, oidType) 
	    {
		    _objects = new Hashtable();
	    }

	    public override System.Collections.ArrayList SelectAll() 
	    {
		    // Returns a new list, so callers can change it without affecting the table.
		    return new ArrayList(_objects.Values);
	    }	

	    public override IPersistentObject SelectWithObjectID(IObjectID oid)
	    {
		    string key = oid.IDToString();
		    if (_objects.ContainsKey(key))
		    {
			    return _objects[key] as IPersistentObject;
		    }
		    return null;
	    }

	    public override IObjectID GetNewObjectID() 
	    {
		    try 
		    {
			    // Builds a default id of ObjectIDType. Only GUID-based types receive a fresh Guid;
			    // any other type is returned as constructed. Any failure returns null.
			    IObjectID id = Activator.CreateInstance(ObjectIDType) as IObjectID;
			    if(ObjectIDType == typeof(GuidObjectID) || ObjectIDType.IsSubclassOf(typeof(GuidObjectID)))
				    id.IDFromString(Guid.NewGuid().ToString());
			    return id;
		    }
		    catch 
		    {
		    }
		    return null;
	    }

	    public override void Create(IPersistentObject obj) 
	    {
		    if (obj.ObjectID == null)
		    {
			    obj.ObjectID = GetNewObjectID();
		    }
		    // Insert keeps an existing entry with the same key, so creating an object whose id is
		    // already stored leaves the stored instance in place.
		    Insert(obj);
		    obj.State = ObjectState.StatePersistent;
			RaiseObjectCreateDetected(obj);
	    }

	    public override void Update(IPersistentObject obj) 
	    {
		    // The table holds object references, so an update only needs the state change and the
		    // event.
		    obj.State = ObjectState.StatePersistent;
			RaiseObjectChangeDetected(obj);
	    }

	    public override void Delete(IPersistentObject obj) 
	    {
		    string key = obj.ObjectID.IDToString();
		    if (_objects.ContainsKey(key))
		    {
			    _objects.Remove(key);
		    }
		    obj.State = ObjectState.StateNone;
			// The delete event carries only the id, so the event args' Object is null.
			RaiseObjectDeleteDetected(obj.ObjectID);
	    }

	    public override IObjectPersistencyWatcher GetWatcher() 
	    {
		    return this;
	    }

	    public bool IsCached(IPersistentObject obj) 
	    {
		    if (obj.ObjectID != null && _objects.ContainsKey(obj.ObjectID.IDToString())) 
			    return true;
		    return false;
	    }

	    public bool IsResetable 
	    {
		    get {return false;}
	    }

	    public void Reset()
	    {
		    throw new Exception("Operation not supported");
	    }

	    void BraviVia.OOF.IObjectCache.Reset(IPersistentObject obj)
	    {
		    throw new Exception("Operation not supported");
		}

	    public IPersistentObject Insert(IPersistentObject obj) 
	    {
		    if (obj.ObjectID == null)
		    {
			    // Insert requires an id to be present; unlike Create, it does not assign one.
			    throw new Exception("Invalid argument. ObjectID is null");
		    }
		    string key = obj.ObjectID.IDToString();
		    if (!_objects.ContainsKey(key))
		    {
			    _objects.Add(key, obj);
		    }
		    return obj;
	    }

	    public System.Collections.ICollection StoredObjects
	    {
		    get {return SelectAll();}
	    }

	    public new IWrapper Wrapper
	    {
		    get { return this; }
	    }

	    /// <summary>
	    /// Always reports enabled, and assignments are ignored, because there is no polling to
	    /// switch off.
	    /// </summary>
	    public new bool Enable
	    {
		    get
		    { return true; }
		    set {}
	    }


		public new event ObjectPersistencyEventHandler ObjectCreateDetected
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { _objectCreateDetectedHandler += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { _objectCreateDetectedHandler -= value; }
		}

		private void RaiseObjectCreateDetected(IPersistentObject obj)
		{
			// Handler exceptions are caught, so a failing subscriber never breaks Create, Update
			// or Delete. With several subscribers, those after the failing one are not called.
			if(_objectCreateDetectedHandler != null)
				try{ _objectCreateDetectedHandler(this, new ObjectPersistencyEventArgs(obj)); }catch{}
		}

		public new event ObjectPersistencyEventHandler ObjectChangeDetected
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { _objectChangeDetectedHandler += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { _objectChangeDetectedHandler -= value; }
		}

		private void RaiseObjectChangeDetected(IPersistentObject obj)
		{
			if(_objectChangeDetectedHandler != null)
				try{ _objectChangeDetectedHandler(this, new ObjectPersistencyEventArgs(obj)); }catch{}
		}

		public new event ObjectPersistencyEventHandler ObjectDeleteDetected
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { _objectDeleteDetectedHandler += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { _objectDeleteDetectedHandler -= value; }
		}

		private void RaiseObjectDeleteDetected(IObjectID oid)
		{
			if(_objectDeleteDetectedHandler != null)
				try{ _objectDeleteDetectedHandler(this, new ObjectPersistencyEventArgs(oid)); }catch{}
		}
    }
}

/*
 * Keeps a process-wide list of persistence managers. Each manager is bound to an object type and
 * owns a set of wrappers that do the storage work. Static lookups find the manager for a type, an
 * ID type or a wrapper, and prefer a wrapper that handles a type fully over one that handles only
 * a subclass. Each manager passes selects, deletes, commits and rollbacks on to its wrappers and
 * marks returned objects with itself and with the wrapper that answered. Objects go through an
 * object store when any wrapper lacks unique-object support. Watcher events are re-raised through
 * the manager's own events, and watcher enabling is counted.
 */
namespace BraviVia.OOF
{
	using System;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Collections;
	using System.ComponentModel;
	using BraviVia.QUASL; 
	public class BasePersistenceManager : Component, IPersistenceManager, ITransactionObject
	{
		/// <summary>
		/// Shared by all instances. Every constructor adds its manager here, so registration order
		/// decides which manager a lookup meets first.
		/// </summary>
		private static ArrayList _persistenceManager = new ArrayList();
    
    private ArrayList _wrappers = null;
    private Hashtable _wrappersHash = null;
    private ObjectStore _objectStore = null;
		private System.Type _objectType = null;   
    private bool _needObjectStore = false;
    protected MergeObjectListsMethod _mergeMethod;

		/// <summary>
		/// The add is skipped when a registered base manager already handles pm.ObjectType fully,
		/// or when another kind of manager has any wrapper for it. Subclass matches do not count
		/// because allowSubclasses is false. A manager skipped here still works through its own
		/// instance, but no static lookup can return it.
		/// </summary>
		public static void AddPersistenceManager(IPersistenceManager pm)
		{
			IPersistenceManager foundPm = GetPersistenceManagerForObject(pm.ObjectType, false);
			if (foundPm != null)
				return;

			_persistenceManager.Add(pm);
		}
		public static IPersistenceManager GetPersistenceManagerForObject(Type type)
		{
			return GetPersistenceManagerForObject(type,true);
		}
		/// <summary>
		/// Walks managers in registration order. A base manager that fully handles the type is
		/// returned at once. With allowSubclasses, each subclass match replaces the previous one.
		/// Example: A (Subclass) then B (Subclass) gives B, and adding C (Fully) after them gives
		/// C.
		/// </summary>
		public static IPersistenceManager GetPersistenceManagerForObject(Type type, bool allowSubclasses)
		{
      IPersistenceManager subclassPm = null;
			foreach (IPersistenceManager pm in _persistenceManager)
			{
        // Check only for BasePersistenceManager classes: BasePersistenceManager
        // still support Wrappers in opposite to IPersistenceManager
        if (pm is BasePersistenceManager)
        {
          WrapperObjectHandleMethod handle = (pm as BasePersistenceManager).CanHandle(type);
          if (handle == WrapperObjectHandleMethod.Fully)
          {
            return pm;
          }
          else if (allowSubclasses && handle==WrapperObjectHandleMethod.Subclass)
          {
            subclassPm = pm;
          }
        }
        else
        {
          if (pm.GetWrapper(type) != null)
            return pm;
        }
			}
      // If no equal PersistenceManager exists, return the last subclass pm
      return subclassPm;
		}
    /// <summary>
    /// Needs exact equality of ObjectIDType with the given type, with no subclass matching. The
    /// first manager holding such a wrapper is returned.
    /// </summary>
    public static IPersistenceManager GetPersistenceManagerForObjectID(Type type)
    {
      foreach (IPersistenceManager pm in _persistenceManager)
      {
        if (pm.GetWrapperForObjectID(type) != null)
          return pm;
      }
      return null;
    }
		/// <summary>
		/// Compares each base manager's wrappers by reference, so managers of other kinds are never
		/// returned here.
		/// </summary>
		public static IPersistenceManager GetPersistenceManagerByWrapper(IWrapper  wrapper)
		{
			foreach (IPersistenceManager manager in _persistenceManager)
			{
        if (manager is BasePersistenceManager)
        {
          BasePersistenceManager pm = (manager as BasePersistenceManager);
          foreach (IWrapper w in pm.Wrappers)
          {
            if (w==wrapper)
            {
              return manager;
            }
          }
        }
			}
			return null;
		}
		/// <summary>
		/// Runs PrepareStorage on each registered manager in registration order; the base version
		/// hands it on to that manager's wrappers.
		/// </summary>
		public static void InitializeAll()
		{
			for (int i=0; i<_persistenceManager.Count; i++)
			{
				IPersistenceManager pm = _persistenceManager[i] as IPersistenceManager;
				pm.PrepareStorage();
			}
		}
    /// <summary>
    /// Only empties the static list; the managers keep their wrappers and watcher subscriptions.
    /// </summary>
    public static void RemoveAllPersistenceManager()
    {
      _persistenceManager.Clear();
    }


		#region Constructor

		/// <summary>
		/// The manager registers itself before any wrapper is attached. The duplicate check
		/// therefore compares its type only against managers registered earlier.
		/// </summary>
		public BasePersistenceManager(Type objectType)
		{
			_objectStore = new ObjectStore();
			_wrappers = new ArrayList();
      _wrappersHash = new Hashtable();
			_objectType=objectType;
			// The default merge concatenates lists, so an object returned by two wrappers appears
			// twice.
			_mergeMethod = new MergeObjectListsMethod(this.MergeObjectListsSimple);

			AddPersistenceManager(this);

			// These delegates must exist before any AddWrapper call. AddWrapper subscribes these
			// exact instances to each watcher, and RemoveWrapper later unsubscribes them.
			onObjectCreateHandler = new ObjectPersistencyEventHandler(this.OnObjectCreateHandler);
			onObjectChangeHandler = new ObjectPersistencyEventHandler(this.OnObjectChangeHandler);
			onObjectDeleteHandler = new ObjectPersistencyEventHandler(this.OnObjectDeleteHandler);

      // automatically register wrappers based on the custom attribute
      object[] attributes = GetType().GetCustomAttributes(true);
      // Every class-level attribute of the concrete type that implements IWrapper is attached.
      // Inherited attributes are included because GetCustomAttributes is called with true.
      if (attributes != null && attributes.Length>0)
      {
        foreach (object att in attributes)
        {
          if (att is IWrapper)
          {
            AddWrapper(att as IWrapper);
          }
        }
      }
    }
		#endregion

    [Browsable(false)]
    protected ObjectStore ObjectStore
    {
      get {return _objectStore; }
    }
		public Type ObjectType
		{
			get { return _objectType; }
		}
    public ArrayList Wrappers
    {
      get  {return _wrappers; }
    }
    /// <summary>
    /// An AbstractPersistentObject remembers the writable wrapper that loaded it, and that wrapper
    /// is used before a lookup by type. This matters when several wrappers serve the same type.
    /// </summary>
    public IWrapper GetWrapper(IPersistentObject obj)
    {
      AbstractPersistentObject apo = obj as AbstractPersistentObject;
      if (apo!=null && apo.Wrapper!=null)
      {
        return apo.Wrapper;
      }
      return GetWrapper(obj.GetType());
    }
    /// <summary>
    /// Results are cached by the type's full name, including subclass matches. A null result is not
    /// cached, so a type that no wrapper handles is scanned again on every call. Only RemoveWrapper
    /// and RemoveAllWrapper clear the cache, so a wrapper added later does not replace an answer
    /// already cached.
    /// </summary>
    public IWrapper GetWrapper(Type objType)
    {
      if (_wrappersHash.ContainsKey(objType.FullName))
        return _wrappersHash[objType.FullName] as IWrapper;

      IWrapper subclass = null;
      foreach (IWrapper wrapper in _wrappers)
      {
        WrapperObjectHandleMethod handle = wrapper.CanHandleObjectType(objType);
        if (handle==WrapperObjectHandleMethod.Fully)
        {
          // The first Fully match wins at once; otherwise the last Subclass match found is cached
          // and returned.
          _wrappersHash.Add(objType.FullName, wrapper);
          return wrapper;
        }
        else if (handle==WrapperObjectHandleMethod.Subclass)
        {
          subclass = wrapper;
        }
      }
      if (subclass!=null)
        _wrappersHash.Add(objType.FullName, subclass);
      
      return subclass;
    }
    /// <summary>
    /// Exact Type equality on ObjectIDType, taking the first matching wrapper in insertion order;
    /// null when none.
    /// </summary>
    public IWrapper GetWrapperForObjectID(Type oidType)
    {
      foreach (IWrapper wrapper in _wrappers)
      {
        if (wrapper.ObjectIDType==oidType)
        {
          return wrapper;
        }
      }
      return null;
    }
    /// <summary>
    /// A wrapper already in the list is ignored, so its watcher handlers are subscribed only once.
    /// The new watcher takes the current EnableWatcher value, which is true when any watcher,
    /// including this one, is already enabled; the enable count is not used.
    /// </summary>
    public void AddWrapper(IWrapper wrapper)
    {
      if (!_wrappers.Contains(wrapper))
      {
        _wrappers.Add(wrapper);
        IObjectPersistencyWatcher watcher = wrapper.GetWatcher();
        if (watcher!=null)
        {
          watcher.ObjectChangeDetected += onObjectChangeHandler;
          watcher.ObjectCreateDetected += onObjectCreateHandler;
          watcher.ObjectDeleteDetected += onObjectDeleteHandler;
          watcher.Enable  = EnableWatcher;
        }
        UpdateNeedObjectStore();
      }
    }
    /// <summary>
    /// Handles each wrapper that no base manager owns yet. If the manager matching by exact type is
    /// missing, a full-or-subclass lookup is tried, and after that a new manager is made. A match
    /// that is not a BasePersistenceManager leaves the wrapper unattached.
    /// </summary>
    public static void AddWrappers(IEnumerable wrappers)
    {
      foreach (IWrapper wrapper in wrappers)
      {
        IPersistenceManager pm = GetPersistenceManagerByWrapper(wrapper);
        if (pm==null)
        {
          // A manager made for the wrapper's type (with its own settings, e.g. no object store) takes it, though it
          // has no wrapper yet to be found by.
          foreach (IPersistenceManager made in _persistenceManager)
            if (pm==null && made.ObjectType==wrapper.ObjectType)
              pm = made;
          if (pm==null)
            pm = GetPersistenceManagerForObject(wrapper.ObjectType);
          if (pm==null)
          {
            // The lookup just returned null, so no manager fully handles this type. The
            // constructor's registration therefore succeeds, and the local reference is not needed
            // afterwards.
            BasePersistenceManager npm = new BasePersistenceManager(wrapper.ObjectType);
            npm.AddWrapper(wrapper);
          }
          else
          {
            BasePersistenceManager bpm = pm as BasePersistenceManager;
            if (bpm!=null)
            {
              bpm.AddWrapper(wrapper); 
            }
          }
        }
      }
    }
    public void RemoveWrapper(IWrapper wrapper)
    {
      if (_wrappers.Contains(wrapper))
      {
        // The whole cache is dropped, including entries for subclass types that resolved to
        // this wrapper; lookups rebuild it.
        _wrappersHash.Clear();
        IObjectPersistencyWatcher watcher = wrapper.GetWatcher();
        if (watcher!=null)
        {
          // These are the same delegate instances that AddWrapper subscribed, so the removals
          // match the earlier additions.
          watcher.ObjectChangeDetected -= onObjectChangeHandler;
          watcher.ObjectCreateDetected -= onObjectCreateHandler;
          watcher.ObjectDeleteDetected -= onObjectDeleteHandler;
        }
        _wrappers.Remove(wrapper);
      }
    }
    public void RemoveAllWrapper()
    {
      // The cache is cleared first; RemoveWrapper clears it as well.
      _wrappersHash.Clear();
      // Index 0 is always taken because each RemoveWrapper call shrinks the list. Each pass also
      // unsubscribes that wrapper's watcher.
      while (_wrappers.Count>0)
      {
        RemoveWrapper(_wrappers[0] as IWrapper);
      }
    }
    /// <summary>
    /// Virtual; the base version hands storage preparation to each wrapper in insertion order.
    /// </summary>
    public virtual void PrepareStorage( )
    {
      foreach (IWrapper wrapper in _wrappers)
      {
        wrapper.PrepareStorage();
      }
    }
    /// <summary>
    /// Follows the same Fully-over-Subclass rule as GetWrapper, but without the cache and reporting
    /// only the kind of match. Returns None for an empty list or when nothing matches.
    /// </summary>
    public WrapperObjectHandleMethod CanHandle(Type objType)
    {
      WrapperObjectHandleMethod ret = WrapperObjectHandleMethod.None;
      foreach (IWrapper wrapper in _wrappers)
      {
        WrapperObjectHandleMethod handle = wrapper.CanHandleObjectType(objType);
        if (handle==WrapperObjectHandleMethod.Fully)
        {
          return handle;
        }
        else if (handle==WrapperObjectHandleMethod.Subclass)
        {
          ret = handle;
        }
      }
      return ret;
    }
    /// <summary>
    /// The store is needed as soon as one wrapper is not an IWrapper3 whose capabilities report
    /// SupportUniqueObjects. Example: wrappers [unique, plain] set the flag at the second one.
    /// Wrappers [unique, unique], or no wrappers at all, leave it false and reset the store.
    /// </summary>
    private void UpdateNeedObjectStore()
    {
      _needObjectStore = false;
      foreach (IWrapper wrapper in _wrappers)
      {
        IWrapper3 w = wrapper as IWrapper3;
        if (w!=null && w.Capabilities!=null)
        {
          if (w.Capabilities.SupportUniqueObjects)
            continue;
        }
        _needObjectStore = true;
        return;
      }
      if (_objectStore != null)
        _objectStore.Reset();
    }

		#region Event Handling

		#region Publisher

		/// <summary>
		/// Raised when a wrapper's watcher reports an event, passing that watcher's sender and args
		/// through unchanged.
		/// </summary>
		public event ObjectPersistencyEventHandler ObjectCreateDetected;
		public event ObjectPersistencyEventHandler ObjectChangeDetected;
		public event ObjectPersistencyEventHandler ObjectDeleteDetected;

		#endregion

		#region Subscriber

		/// <summary>
		/// Guard flags for each kind of event. While subscribers run, a nested event of the same
		/// kind is dropped rather than raised again.
		/// </summary>
		private bool _handleCreate = false;
		private bool _handleDelete = false;
		private bool _handleChange = false;

		/// <summary>
		/// Subscriber exceptions are caught and discarded. The flag is therefore reset on every
		/// path, and the watcher never sees the exception.
		/// </summary>
		private void OnObjectCreateHandler(Object sender, ObjectPersistencyEventArgs args)
		{
			if (ObjectCreateDetected==null)
			{
				return;
			}
			if (_handleCreate)		// prevent endless loop
			{
				return;
			}
			_handleCreate=true;
			try
			{
				ObjectCreateDetected(sender, args);
			}
			catch
			{
			}
			_handleCreate=false;
		}
		/// <summary>
		/// Uses the same guard and exception handling as the create handler, applied to change
		/// events.
		/// </summary>
		private void OnObjectChangeHandler(Object sender, ObjectPersistencyEventArgs args)
		{
			if (ObjectChangeDetected==null)
			{
				return;
			}
			if (_handleChange)		// prevent endless loop
			{
				return;
			}
			_handleChange=true;
			try
			{
			ObjectChangeDetected(sender,args);
			}
			catch
			{
			}
			_handleChange=false;
		}
		/// <summary>
		/// Uses the same guard and exception handling as the create handler, applied to delete
		/// events.
		/// </summary>
		private void OnObjectDeleteHandler(Object sender, ObjectPersistencyEventArgs args)
		{
			if (ObjectDeleteDetected==null)
			{
				return;
			}
			if (_handleDelete)		// prevent endless loop
			{
				return;
			}
			_handleDelete=true;	
			try
			{
				ObjectDeleteDetected(sender,args);
			}
			catch
			{
			}
			_handleDelete=false;
		}
		/// <summary>
		/// Built once in the constructor, so subscribing and unsubscribing use the same instances.
		/// </summary>
		private ObjectPersistencyEventHandler onObjectCreateHandler = null;
		private	ObjectPersistencyEventHandler	onObjectChangeHandler =null;
		private ObjectPersistencyEventHandler onObjectDeleteHandler = null;
		#endregion

		#endregion

    /// <summary>
    /// The getter is true only when every wrapper is read-only, and also for an empty list. The
    /// setter tries each wrapper and traces a failure without stopping, so some wrappers can end up
    /// changed and others not.
    /// </summary>
    public bool ReadOnly
    {
      get
      {
        bool ret = true;
        foreach ( IWrapper wrapper in _wrappers)
        {
          ret &= wrapper.ReadOnly;
        }
        return ret;
      }
      set
      {
        foreach ( IWrapper wrapper in _wrappers)
        {
          try
          {
            wrapper.ReadOnly = value;
          }
          catch (Exception ex)
          {
            PTrace.DERR(PTraceConfig.DefaultTraceModule,  ex);
          }
        }        
      }
    }
		public bool EnableWatcher
		{
			get 
			{
				bool ret = false;
        foreach ( IWrapper wrapper in _wrappers)
				{
          IObjectPersistencyWatcher watcher = wrapper.GetWatcher();
					if (watcher!=null)
						ret = ret || watcher.Enable;	// return true if  min. one is true
				}
				return ret;
			}
			set 
			{
				// watcher is enabled while _enableCount>0
				if (value)
				{
					// Example: setting true, true, then false leaves the count at 1 and the
					// watchers on. A second false brings it to 0 and turns them off. A false at 0
					// is ignored, so the count never goes negative.
					_enableCount++;
					if (_enableCount==1)
					{
						SetEnableWatcher(true);
					}
				}
				else
				{
					if (_enableCount==0)
						return;
					_enableCount--;
					if (_enableCount==0)
					{
						SetEnableWatcher(false);
					}
				}
			}
		}
		private int _enableCount = 0;
    // sometimes it is useful to set EnableCount=0
    public void ForceWatcherDisable()
    {
      // After the reset, the next EnableWatcher = true turns the watchers on again, whatever
      // earlier true settings were still counted.
      _enableCount=0;
      SetEnableWatcher(false);
    }
		/// <summary>
		/// Sets each current watcher directly. Wrappers added later pick up the state in
		/// AddWrapper.
		/// </summary>
		private void SetEnableWatcher(bool enable)
		{
      IObjectPersistencyWatcher watcher = null;

      foreach ( IWrapper wrapper in _wrappers)
			{
        watcher = wrapper.GetWatcher();
				if (watcher!=null)
					watcher.Enable  = enable;
			}
		}

    /// <summary>
    /// ObjectType needs a public parameterless constructor for Activator. Returns null when the
    /// instance is not an IPersistentObject.
    /// </summary>
    public IPersistentObject CreateObject()
    {
      IPersistentObject obj = Activator.CreateInstance(ObjectType) as IPersistentObject;  
      if (obj==null)
        return null;
      obj.PersistenceManager = this;
      return obj;
    }
    /// <summary>
    /// A null argument is replaced by a fresh instance. An object in the none state that has no ID
    /// gets one from the wrapper resolved for it. When the store is in use, the result of the
    /// store's Insert is returned instead of obj, so callers should keep the return value.
    /// </summary>
    public IPersistentObject CreateObject(IPersistentObject obj)
    {
      if (obj==null)
      {
        obj=CreateObject();
        if (obj==null)
          return null;
      }
      if (obj.State is ObjectStateNone && obj.ObjectID==null)
      {
        obj.ObjectID = GetWrapper(obj).GetNewObjectID();
      }
      obj.PersistenceManager=this;

      if (_needObjectStore)
        return _objectStore.Insert(obj);
      else
        return obj;
    }

		/// <summary>
		/// Sends the delete to every wrapper, read-only ones included, and discards any exception.
		/// A wrapper that fails does not stop the others.
		/// </summary>
		public void DeleteObject(IObjectID objectID)
		{
			if (objectID==null)
				return;
			for (int i=0; i<_wrappers.Count; i++)
			{
				try
				{
          IWrapper wrapper = _wrappers[i] as IWrapper;
					wrapper.Delete(objectID);
				}
				catch
				{
				}
			}
		}

    /// <summary>
    /// Tries wrappers in order until one returns an object, and stops after the first hit. An
    /// exception counts as not found. Only a writable wrapper is recorded on the object, so a hit
    /// from a read-only wrapper is later resolved by type.
    /// </summary>
    public IPersistentObject SelectWithObjectID(IObjectID objectID)
    {
      IPersistentObject obj = null;
      for (int i=0; obj==null && i<_wrappers.Count; i++)
      {
        try
        {
          IWrapper wrapper = _wrappers[i] as IWrapper;
          obj = wrapper.SelectWithObjectID(objectID);
          if (!wrapper.ReadOnly)
            AssignWrapper(wrapper, obj as AbstractPersistentObject);
        }  
				catch
				{
				}
      }
      if (obj==null)
        return null;
      obj.PersistenceManager = this;

      if (_needObjectStore)
        return _objectStore.Insert(obj);
      else
        return obj;
    }
    /// <summary>
    /// Here an exception from any wrapper aborts the whole call. When no wrapper returns a list,
    /// objectList stays null, and GetListFromSelect turns that into an empty list.
    /// </summary>
    public ArrayList SelectAll() 
    {
      ArrayList objectList = null;
      foreach ( IWrapper wrapper in _wrappers)
      {
        ArrayList listFromSelect = wrapper.SelectAll();
        if (listFromSelect!=null)
        {
          AssignWrapper(wrapper, listFromSelect);
          if (objectList==null)
          {
            objectList = new ArrayList();
          }
          _mergeMethod(objectList, listFromSelect);
        }
      }
      return GetListFromSelect(objectList);
    }
		/// <summary>
		/// The call throws only when every wrapper threw, and then it rethrows the last exception.
		/// If at least one wrapper succeeded, the other failures are ignored. With no wrappers, it
		/// returns an empty list.
		/// </summary>
		public ArrayList SelectWithQuery(IQuery query)
		{
			bool allExceptions = true;
			Exception lastException = null;
			ArrayList objectList = null;
      foreach ( IWrapper wrapper in _wrappers)
			{
				try
				{
					ArrayList listFromSelect = wrapper.SelectWithQuery(query);
					if (listFromSelect!=null)
					{
            AssignWrapper(wrapper, listFromSelect);
						if (objectList==null)
						{
							objectList = new ArrayList();
						}
						_mergeMethod(objectList, listFromSelect);
					}
          allExceptions=false;
        }
				catch (Exception ex)
				{
					lastException = ex;
				}
			}
			if (allExceptions && lastException!=null)
				throw lastException;
			return GetListFromSelect(objectList);
    }
		/// <summary>
		/// Read-only wrappers are skipped and every writable wrapper is attempted. One generic
		/// exception follows if any of them failed; deletes that succeeded in other wrappers are
		/// not undone here.
		/// </summary>
		public void DeleteAndCommit(IQuery query)
		{
			bool errors = false;
			foreach ( IWrapper wrapper in _wrappers)
			{
        if (!wrapper.ReadOnly) 
				{
					try
					{
						wrapper.Delete(query);
					}
					catch
					{
						errors = true;
					}
				}
			}
			if (errors)
			{
				throw new Exception("operation not supported by one or many wrappers");
			}
		}
		/// <summary>
		/// Read-only wrappers are never recorded on objects, so those objects resolve their wrapper
		/// by type in GetWrapper.
		/// </summary>
		private void AssignWrapper(IWrapper wrapper, ArrayList list)
		{
      if (!wrapper.ReadOnly) 
			{
        foreach (object obj in list)
        {
          AssignWrapper(wrapper, obj as AbstractPersistentObject);
        }
      }
		}
    /// <summary>
    /// Entries that are not AbstractPersistentObject have no Wrapper slot and are passed over.
    /// </summary>
    private void AssignWrapper(IWrapper wrapper, AbstractPersistentObject apo)
    {
      if (apo!=null)
      {
        apo.Wrapper = wrapper;
      }
    }

    /// <summary>
    /// method is called after retrieving object(s) from the database
    /// check whether we already have a copy of this object and return the old one
    /// (if any else get new one!)
    /// </summary>
    protected ArrayList GetListFromSelect(ArrayList listFromSelect)
    {
      if (listFromSelect == null) //if null, anyway return empty list
        return new ArrayList();

      // The store's own Enable flag and the need computed from wrapper capabilities must both
      // hold. Otherwise the list is returned as it is, only marked with this manager.
      if (_objectStore.Enable && _needObjectStore) 
      {
        // ---> necessary only if wrapper do support several instances of the 
        //      same object ==> check and ensure that we work on the same copy
        ArrayList newListFromSelect = new ArrayList();
        foreach (object obj in listFromSelect)
        {
          if (obj is IPersistentObject)
          {
            IPersistentObject pobj = _objectStore.Insert(obj as IPersistentObject);
            // A null from Insert drops that object from the result, while entries that are not
            // persistent objects pass through unchanged.
            if (pobj!=null)
            {
              pobj.PersistenceManager = this;
              newListFromSelect.Add(pobj);
            }
          } else
          {
            newListFromSelect.Add(obj);
          }
        }
        return newListFromSelect;
      } 
      else 
      {
        // assign persistence manager to all entries
        foreach (object obj in listFromSelect)
        {
          if (obj is IPersistentObject)
          {
            (obj as IPersistentObject).PersistenceManager = this;
          }
        }
        return listFromSelect;
      }
    }
		
    /// <summary>
    /// Objects in the store are committed even when the store is not in use, but CleanUp runs only
    /// when it is. Objects cached by wrappers are committed after the store.
    /// </summary>
    public void Commit()
    {
      foreach(IPersistentObject obj in _objectStore.StoredObjects)
      {
        obj.Commit();   
      }
      if (_needObjectStore)
        _objectStore.CleanUp();

      // commit the objects cached by the wrappers as well
      foreach (IWrapper wrapper in _wrappers)
      {
        if (wrapper is IObjectCache)
        {
          foreach (IPersistentObject cachedObj in (wrapper as IObjectCache).StoredObjects)
          {
            cachedObj.Commit();
          }
        }
      }
    }
    /// <summary>
    /// The object's state decides what committing does, using the wrapper resolved for obj.
    /// </summary>
    public void Commit(IPersistentObject obj)
    {
      obj.State.ExecuteCommit(obj, GetWrapper(obj));
    }
    /// <summary>
    /// Same order as Commit(): objects in the store roll back first, then objects cached by
    /// wrappers.
    /// </summary>
    public void Rollback()
    {
      foreach( IPersistentObject obj in _objectStore.StoredObjects)
      {
        obj.Rollback();   
      }
      if (_needObjectStore)
        _objectStore.CleanUp();

      // roll back the objects cached by the wrappers as well
      foreach (IWrapper wrapper in _wrappers)
      {
        if (wrapper is IObjectCache)
        {
          foreach (IPersistentObject cachedObj in (wrapper as IObjectCache).StoredObjects)
          {
            cachedObj.Rollback();
          }
        }
      }
    }
    /// <summary>
    /// Returns without action when no wrapper serves the object. NotSupportedException is thrown
    /// only when an IWrapper3 reports that it lacks rollback support; wrappers without capabilities
    /// are attempted.
    /// </summary>
    public void Rollback(IPersistentObject obj)
    {
      IWrapper wrapper = GetWrapper(obj);
      if (wrapper==null)
        return;
      if (wrapper is IWrapper3)
      {
        IWrapperCapabilities caps = (wrapper as IWrapper3).Capabilities;
        if (caps!=null && !caps.SupportRollback)
          throw new NotSupportedException("rollback is not supported");
      }
      obj.State.ExecuteRollback(obj, wrapper);
    }

		#region Merge ObjectLists
		/// <summary>
		/// Type of the strategy held in _mergeMethod. It is called once per wrapper list, with the
		/// growing result list as the first argument.
		/// </summary>
		protected delegate void MergeObjectListsMethod(ArrayList intList, ArrayList extList);

		/// <summary>
		/// no check if objects already exists. Just add the objects. => objects may be doubled in interiorList!!
		/// </summary>
		/// <param name="intList">returning list</param>
		/// <param name="extList">list to copy in returning list</param>
		protected void MergeObjectListsSimple(ArrayList  intList, ArrayList extList)
		{
			if (extList.Count==0)
				return;
			intList.AddRange(extList);
		}

		/// <summary>
		/// don't double any entry in returning list. Take care: long duration if large lists!!
		/// </summary>
		/// <param name="intList">returning list</param>
		/// <param name="extList">list to copy in returning list</param>
		protected void MergeObjectListsFullCheck(ArrayList  intList, ArrayList extList)
		{
			if (extList.Count==0)
				return;
			// Only entries present before this call are compared, so duplicates inside extList are
			// kept, and entries that are not persistent objects are always added. Example: intList
			// [a] and extList [a2, b, b], where a2 is identical to a, gives [a, b, b].
			int l = intList.Count;
			if (l==0)
			{
				intList.AddRange(extList);
				return;
			}
			foreach(object obj in extList)
			{
				bool exist = false;
				if (obj is IPersistentObject)
				{
					IPersistentObject po = obj as IPersistentObject;
					for (int i=0; i<l && !exist; i++)
					{
						if (po.IsIdentically(intList[i] as IPersistentObject))
						{
							exist = true;
						}
					}
				}
				if (!exist)
					intList.Add(obj);
			}
		}
		#endregion
	}
}

using System;
using System.Collections;

namespace BraviVia.OOF 
{
    /// <summary>
    /// Cache that keeps at most one instance per object id and merges later loads into it.
    /// </summary>
    public class ObjectStore : BraviVia.OOF.IObjectCache
    {
			private Hashtable _storage = null;
			private bool _enable = true;

			public ObjectStore()
			{
				_storage = new Hashtable();
			}

			public bool IsCached(IPersistentObject obj)
			{
				return (GetObject(obj) != null ? true : false);
			}

			public bool IsResetable
			{
				get { return true; }
			}

			public void Reset()
			{
				_storage.Clear();
			}

			public void Reset(IPersistentObject o)
			{
				if(o == null || o.ObjectID == null)
					return;

				string s = o.ObjectID.IDToString();
				if(_storage.ContainsKey(s))
					_storage.Remove(s);
			}

			/// <summary>
			/// Returns the instance to use from now on, which can be the already cached one rather
			/// than the argument.
			/// </summary>
			public IPersistentObject Insert(IPersistentObject o)
			{
				if(Enable == false)
					return o;

				if(o == null)
					return null;
				if(o.ObjectID == null)
					return o;

				//
				// Synchronize objects: There are 2 cases here
				//
				// First case: An entry already exists in the cache. In this case the old object in the cache
				//						 is synchronized with the new one (see SynchronizeObjects()).
				//
				// Second case: An entry does not yet exits in the cache. In this case the new object is simply 
				//						inserted.
				//
				String key = o.ObjectID.IDToString();
				// If an entry exists, the cached instance is kept and updated from the new one, so
				// references already handed out stay valid.
				IPersistentObject stored = GetObject(key);
				if(stored != null)
				{
					SynchronizeObjects(stored, o);	
				}
				else
				{
					_storage.Add(key, o);
					stored = o;
				}

				return stored;
			}

			public ICollection StoredObjects
			{
				get { return new ArrayList(_storage.Values); }
			}

			public bool Enable
			{
				get { return _enable; }
				// The setter turns the cache on or off.
				set { _enable = value; }
			}

			private IPersistentObject GetObject(IPersistentObject obj)
			{
				if(obj == null || obj.ObjectID == null)
					return null;

				return GetObject(obj.ObjectID.IDToString());
			}

			private IPersistentObject GetObject(string key)
			{
				if(_storage.ContainsKey(key))
					return _storage[key] as IPersistentObject;
				else
					return null;
			}

			/// <summary>
			/// Keeps only changed or persistent objects; created, deleted or unknown ones are
			/// dropped.
			/// </summary>
			public void CleanUp()
			{
				ArrayList clean = new ArrayList();
				//
				// Look for objects which are not in state 'StateChanged' or 'StatePersistent'
				//
				foreach(object o in _storage.Keys)
				{
					IPersistentObject oo = _storage[o] as IPersistentObject;
					if((oo.State is ObjectStateChanged) == false && (oo.State is ObjectStatePersistent) == false)
					{
						clean.Add(o);
					}
				}
			
				//
				// ... and delete them from the cache
				//
				foreach(object o in clean)
				{
					_storage.Remove(o);
				}
			}

			private void SynchronizeObjects(IPersistentObject old, IPersistentObject o) 
			{
				// Unmodified cached objects simply take over the new data.
				if(old.State == ObjectState.StatePersistent || old.State == ObjectState.StateNone || old.State == ObjectState.StateUnknown)
				{
					old.SyncFromObject(o);
				}
				else
				{
					//
					// Object is deleted, changed or created. If timestamp of the new object is 
					// newer than the old object - we have to throw an exception ...
					//
					long oldTimeStamp = 0;
					if(old is AbstractPersistentObject)
					{
						oldTimeStamp = ((AbstractPersistentObject)old).ObjectUpdateTime;
					}
					long newTimeStamp = 0;
					if(o is AbstractPersistentObject)
					{
						newTimeStamp = ((AbstractPersistentObject)o).ObjectUpdateTime;
					}
					// A cached object with pending local changes is only overwritten if nothing is
					// at stake; a newer stored version raises a conflict instead.
					// Non-AbstractPersistentObject instances count as time 0.
					if(newTimeStamp > oldTimeStamp)
					{
						throw (new ConcurrentAccessException("Concurrent access detected while synchronizing objects. Internal object is changed.", old, o, ConcurrentAccessType.Expired));
					}
				}
			}
    }
}

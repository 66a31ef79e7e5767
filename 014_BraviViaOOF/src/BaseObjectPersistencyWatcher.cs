/*
 * Polls the persistence manager for the wrapper's object type on each tick of the shared
 * SystemTimer, and reports objects that appeared, were updated or disappeared since the last poll.
 * _watchedObjects holds the state, mapping each object seen last time to its ObjectUpdateTime.
 * RunOnce compares a fresh SelectAll result against that map, fires the three events and then
 * rebuilds the map. Enabling the watcher first runs one silent pass to take a baseline, and only
 * then lets timer ticks start passes, so objects that already exist are not reported as created.
 */
using System;
using System.Timers;
using System.Collections;

namespace BraviVia.OOF
{
    public class BaseObjectPersistencyWatcher : IObjectPersistencyWatcher
    {
			/// <summary>
			/// GetChangeState sorts each object into one of these states. It never returns deleted;
			/// that value only selects the handler for objects left over in _watchedObjects.
			/// </summary>
			private enum ObjectPersistencyChangeState
			{
				unchanged		= 0,
				created			= 1,
				changed			= 2,
				deleted			= 3
			}

			/// <summary>
			/// Maps each object to the long update time seen last. During RunOnce, entries are
			/// removed as objects are found, so whatever remains afterwards is the set of deleted
			/// objects.
			/// </summary>
			private Hashtable _watchedObjects			= null;
			/// <summary>
			/// These scratch lists are filled during one pass and emptied at its end or after an
			/// error.
			/// </summary>
			private ArrayList _createdObjects			= null;
			private ArrayList _changedObjects			= null;
			private ArrayList _unchangedObjects		= null;
			private IWrapper _wrapper							= null;
			private IPersistenceManager _persistenceManager = null;
			private bool _enable									= false;					// OverAll-Switch
			private bool _dontRaiseEvents				= false;					// temporay switch (during RunOnce())
			/// <summary>
			/// The timer handler checks this gate. It is set only after the baseline pass has run.
			/// </summary>
			private bool _timerEnable							= false;
			/// <summary>
			/// Guards against reentry when an event handler turns the watcher on while a pass is
			/// still running.
			/// </summary>
			private bool _runOnceRunning					= false;

			private ObjectPersistencyEventHandler ObjectCreateDetectedHandler = null;
			private ObjectPersistencyEventHandler ObjectChangeDetectedHandler = null;
			private ObjectPersistencyEventHandler ObjectDeleteDetectedHandler = null;

			public BaseObjectPersistencyWatcher(IWrapper wrapper)
			{
				_wrapper = wrapper;
				_persistenceManager = BasePersistenceManager.GetPersistenceManagerForObject(wrapper.ObjectType);
				_watchedObjects = new Hashtable();
				_createdObjects = new ArrayList();
				_changedObjects = new ArrayList();
				_unchangedObjects = new ArrayList();

				// The handler stays attached for the object's whole lifetime. Ticks are ignored
				// while _timerEnable is false.
				SystemTimer.Instance.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
			}

			public bool Enable
			{
				get { return _enable; }
				set
				{
					if(value != _enable)
					{
						_enable = value;
						if(_enable == true)
						{
							// Turns events off for the baseline pass; RunOnce clears the flag
							// again when it finishes.
							_dontRaiseEvents = true;
							RunOnce();
							_timerEnable = true;
						}
						else
						{
							_dontRaiseEvents = false;
							_timerEnable = false;
						}
					}
				}
			}

			public IWrapper Wrapper
			{
				get { return _wrapper; }
			}

			public event ObjectPersistencyEventHandler ObjectCreateDetected
			{
				// The synchronized accessors lock on the instance while they combine or remove
				// delegates.
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add { ObjectCreateDetectedHandler += value; }
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove { ObjectCreateDetectedHandler -= value; }
			}

			public event ObjectPersistencyEventHandler ObjectChangeDetected
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add { ObjectChangeDetectedHandler += value; }
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove { ObjectChangeDetectedHandler -= value; }
			}

			public event ObjectPersistencyEventHandler ObjectDeleteDetected
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add { ObjectDeleteDetectedHandler += value; }
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove { ObjectDeleteDetectedHandler -= value; }
			}

			/// <summary>
			/// Example: _watchedObjects is {A:100, B:200} and SelectAll returns A with update time
			/// 150 plus a new object C with 50. A is reported changed and C created. B is never
			/// matched, so it stays behind and is reported deleted. The map then becomes {A:150,
			/// C:50}.
			/// </summary>
			private void RunOnce()
			{
				//
				// Check if RunOnce is still running - this could be the case if someone enables the watcher within
				// the callback of one of the events ...
				//
				if(_runOnceRunning == true)
					return;

				_runOnceRunning = true;
				//
				// Get watched objects and check for changes
				//
				try
				{
					ArrayList allObjects = GetAllObjects();
					if(allObjects != null && allObjects.Count > 0)
					{
						//
						// Check state of each object
						//
						
						foreach(AbstractPersistentObject o in allObjects)
						{
							ObjectPersistencyChangeState state = GetChangeState(o);
							switch(state)
							{
								case ObjectPersistencyChangeState.unchanged:
									_unchangedObjects.Add(o);
									// Removing each matched entry leaves only the objects missing
									// from the current result.
									_watchedObjects.Remove(o);
									break;
								case ObjectPersistencyChangeState.created:
									_createdObjects.Add(o);
									_watchedObjects.Remove(o);
									break;
								case ObjectPersistencyChangeState.changed:
									_changedObjects.Add(o);
									_watchedObjects.Remove(o);
									break;
							}
						}

						//
						// Raise events - _createdObjects contain new, _changedObjects contains changed and
						// _watchedObjects contains deleted objects
						//
						RaiseEvent(_createdObjects, ObjectPersistencyChangeState.created);
						RaiseEvent(_changedObjects, ObjectPersistencyChangeState.changed);
						RaiseEvent(_watchedObjects.Keys, ObjectPersistencyChangeState.deleted);

						//
						// Rebuild watchedObjects with actual data
						//
						_watchedObjects.Clear();
						foreach(AbstractPersistentObject o in _changedObjects)
						{
							_watchedObjects.Add(o, o.ObjectUpdateTime);
						}
						foreach(AbstractPersistentObject o in _unchangedObjects)
						{
							_watchedObjects.Add(o, o.ObjectUpdateTime);
						}
						foreach(AbstractPersistentObject o in _createdObjects)
						{
							_watchedObjects.Add(o, o.ObjectUpdateTime);
						}
						_createdObjects.Clear();
						_changedObjects.Clear();
						_unchangedObjects.Clear();
					}
					else
					{
						//
						// All objects deleted or wrapper is not able to return all objects
						//
						RaiseEvent(_watchedObjects.Keys, ObjectPersistencyChangeState.deleted);
						_watchedObjects.Clear();
					}
				}
				catch(Exception e)
				{
					BraviVia.QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
					BraviVia.QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, e.StackTrace);
					// Only the scratch lists are reset here. _watchedObjects keeps whatever
					// entries the interrupted pass left in it, and exceptions thrown by event
					// handlers also end up in this catch.
					_createdObjects.Clear();
					_changedObjects.Clear();
					_unchangedObjects.Clear();
				}
				_runOnceRunning = false;
				_dontRaiseEvents = false;
			}

			private ArrayList GetAllObjects()
			{
				return _persistenceManager.SelectAll();
			}

			/// <summary>
			/// An object missing from the map counts as created. Otherwise it counts as changed
			/// only when its update time is strictly greater than the recorded one, for example 150
			/// against 100. Equal or lower times count as unchanged.
			/// </summary>
			private ObjectPersistencyChangeState GetChangeState(AbstractPersistentObject obj)
			{
				if(_watchedObjects.Contains(obj) == false)
				{
					return ObjectPersistencyChangeState.created;
				}
				else
				{
					long lastTimeUpdated = (long)_watchedObjects[obj];
					if(obj.ObjectUpdateTime > lastTimeUpdated)
					{
						return ObjectPersistencyChangeState.changed;
					}
					else
					{
						return ObjectPersistencyChangeState.unchanged;
					}
				}
			}

			/// <summary>
			/// Calls the matching handler once for each element, synchronously on the calling
			/// thread. If a handler throws, the remaining calls are skipped and the exception
			/// passes up into RunOnce.
			/// </summary>
			private void RaiseEvent(ICollection col, ObjectPersistencyChangeState state)
			{
				if(_dontRaiseEvents == true)
					return;

				if(col.Count == 0)
					return;

				switch(state)
				{
					case ObjectPersistencyChangeState.changed:
						if(ObjectChangeDetectedHandler != null)
						{
							foreach(IPersistentObject o in col)
							{
								ObjectChangeDetectedHandler(this, new ObjectPersistencyEventArgs(o));
							}
						}
						break;
					case ObjectPersistencyChangeState.created:
						if(ObjectCreateDetectedHandler != null)
						{
							foreach(IPersistentObject o in col)
							{
								ObjectCreateDetectedHandler(this, new ObjectPersistencyEventArgs(o));
							}
						}
						break;
					case ObjectPersistencyChangeState.deleted:
						if(ObjectDeleteDetectedHandler != null)
						{
							foreach(IPersistentObject o in col)
							{
								ObjectDeleteDetectedHandler(this, new ObjectPersistencyEventArgs(o));
							}
						}
						break;
				}
			}

			private void _timer_Elapsed(object sender, ElapsedEventArgs e)
			{
				if(_timerEnable == false)
					return;

				RunOnce();
			}
    }
}

/*
 * Polls a wrapper's database table on the shared system timer and reports objects that were
 * created, changed or deleted since the last poll. Each poll first asks NeedToCheck whether the
 * row count or the newest update time has moved. It then reads every ObjectId with its timestamp,
 * classifies each one against _watchedObjects and raises the matching events. Keys still left in
 * _watchedObjects after classification are the deleted ones, and the map is then rebuilt from the
 * working lists. Enabling runs one silent poll to build the baseline before timer polls begin.
 */
using System;
using System.Data;
using System.Timers;
using System.Collections;
using System.Runtime.CompilerServices;

using BraviVia.QUASL;

namespace BraviVia.OOF
{
	public class BaseObjectPersistencyWatcherADO : IObjectPersistencyWatcher
	{
		private enum ObjectPersistencyChangeState
		{
			unchanged,
			created,
			changed,
			deleted,
			ignore
		}
		private struct ObjectEntry
		{
			public string key;
			public long timestamp;
			public bool busy;
		}

		/// <summary>
		/// Maps each key to its last seen timestamp. Between polls it holds the full baseline;
		/// during a poll it holds only the keys not yet seen.
		/// </summary>
		private Hashtable _watchedObjects;
		private ArrayList _createdObjects;
		private ArrayList _changedObjects;
		private ArrayList _unchangedObjects;
		private bool _enable = false;
		private bool _timerEnable = false;
		private bool _dontRaiseEvents = false;
		/// <summary>
		/// Stops a timer tick from starting a poll while another poll is still in progress.
		/// </summary>
		private bool _runOnceRunning = false;
		private long _lastUpdateTimeKnown = -1;
		private BaseWrapperADO _wrapper;
		private IPersistenceManager _persistenceManager;

		public BaseObjectPersistencyWatcherADO(BaseWrapperADO wrapper)
		{
			_wrapper = wrapper;
			_persistenceManager = BasePersistenceManager.GetPersistenceManagerForObject(wrapper.ObjectType);
			_watchedObjects = new Hashtable();
			_createdObjects = new ArrayList();
			_changedObjects = new ArrayList();
			_unchangedObjects = new ArrayList();
			SystemTimer.Instance.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
		}

		public bool Enable
		{
			get { return _enable; }
			set {
				if (value != _enable)
				{
					_enable = value;
					if (_enable)
					{
						// Suppressing events makes the first poll only record existing rows,
						// instead of reporting all of them as created.
						_dontRaiseEvents = true;
						RunOnce();
						_timerEnable = true;
					}
					else
					{
						_timerEnable = false;
						_dontRaiseEvents = false;
					}
				}
			}
		}

		public IWrapper Wrapper
		{
			get { return _wrapper; }
		}

		public event ObjectPersistencyEventHandler ObjectCreateDetected;
		public event ObjectPersistencyEventHandler ObjectChangeDetected;
		public event ObjectPersistencyEventHandler ObjectDeleteDetected;

		private void RunOnce()
		{
			if (_runOnceRunning)
				return;
			_runOnceRunning = true;

			try
			{
				if (NeedToCheck())
				{
					ArrayList objects = GetAllObjects();
					if (objects != null && objects.Count > 0)
					{
						ObjectPersistencyChangeState changeState;
						foreach (ObjectEntry entry in objects)
						{
							changeState = GetChangeState(entry);
							switch (changeState)
							{
								case ObjectPersistencyChangeState.unchanged:
									_unchangedObjects.Add(entry);
									// Removing each key found in the table leaves only vanished
									// keys in _watchedObjects for the delete event below.
									_watchedObjects.Remove(entry.key);
									break;
								case ObjectPersistencyChangeState.created:
									_createdObjects.Add(entry);
									_watchedObjects.Remove(entry.key);
									break;
								case ObjectPersistencyChangeState.changed:
									_changedObjects.Add(entry);
									_watchedObjects.Remove(entry.key);
									break;
								case ObjectPersistencyChangeState.deleted:
									// Wait until _watchedObjects is completly filled
									break;
								case ObjectPersistencyChangeState.ignore:
									// Ignore all objects that are being processed (busy)
									// and appear to be new yet
									break;
							}
						}
						RaiseEvent(_createdObjects, ObjectPersistencyChangeState.created);
						RaiseEvent(_changedObjects, ObjectPersistencyChangeState.changed);
						// Must run before Clear, since Keys is a live view of the hashtable.
						RaiseEvent(_watchedObjects.Keys, ObjectPersistencyChangeState.deleted);
						_watchedObjects.Clear();
						// re-fill _watchedObjects with unchanged, changed and new objects
						AddWatchedObjects(_changedObjects);
						AddWatchedObjects(_unchangedObjects);
						AddWatchedObjects(_createdObjects);
					}
					else
					{
						// All objects are deleted
						RaiseEvent(_watchedObjects.Keys, ObjectPersistencyChangeState.deleted);
						_watchedObjects.Clear();
					}
				}
			}
			catch (Exception x)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, x);
			}
			// Reached even after a logged failure, so the next tick can poll again and events are
			// no longer suppressed.
			_runOnceRunning = false;
			_dontRaiseEvents = false;
		}

		private bool NeedToCheck()
		{
			// Count objects in database
			int count = 0;
			string statement = "SELECT COUNT(ObjectID) FROM " + _wrapper.TableName;
			IDataReader reader = _wrapper.Connection.ExecuteQuery(statement);
			if (reader != null)
			{
				if (reader.Read())
				{
					count = reader.GetInt32(0);
				}
				reader.Dispose();
			}
			// Any difference in row count forces a full poll without looking at timestamps.
			if (count != _watchedObjects.Count)
			{
				// Count of objects has changed.
				return true;
			}

			// Test last update time
			long timestamp = -1;
			// Finds the newest timestamp; a parse or read failure is swallowed and keeps the
			// maximum seen so far. For example, with 3 rows known, 3 in the table and a newest
			// value of 500 against a known 400, it records 500 and returns true.
			try
			{
				statement = "SELECT ObjectUpdateTimeString FROM " + _wrapper.TableName;
				reader = _wrapper.Connection.ExecuteQuery(statement);
				if (reader != null)
				{
					while (reader.Read())
					{
						long rowTimestamp = Int64.Parse(reader.GetString(0));
						if (rowTimestamp > timestamp)
							timestamp = rowTimestamp;
					}
				}
			}
			catch
			{
			}
			finally
			{
				if (reader != null)
					reader.Dispose();
			}

			if (timestamp > _lastUpdateTimeKnown)
			{
				_lastUpdateTimeKnown = timestamp;
				return true;
			}

			return false;
		}

		/// <summary>
		/// A duplicate key makes Hashtable.Add throw; the error is logged and that entry is
		/// skipped. Clearing the list readies it for the next poll.
		/// </summary>
		private void AddWatchedObjects(IList col)
		{
			foreach (ObjectEntry entry in col)
			{
				try
				{
					_watchedObjects.Add(entry.key,entry.timestamp);
				}
				catch (Exception x)
				{
					PTrace.DERR(PTraceConfig.DefaultTraceModule, x);
				}
			}
			col.Clear();
		}

		/// <summary>
		/// Returns null when the query gives no reader. A failed row read is logged, and the rows
		/// read before it are still returned.
		/// </summary>
		private ArrayList GetAllObjects()
		{
			string statement = "SELECT ObjectId, ObjectUpdateTimeString FROM " + _wrapper.TableName;
			IDataReader reader = _wrapper.Connection.ExecuteQuery(statement);
			if (reader != null)
			{
				ArrayList col = new ArrayList();
				try
				{
					while (reader.Read())
					{
						ObjectEntry val;
						val.key = reader.GetString(0);
						val.timestamp = Int64.Parse(reader.GetString(1));
						val.busy = false;
						col.Add(val);
					}
				}
				catch (Exception x)
				{
					PTrace.DERR(PTraceConfig.DefaultTraceModule, x);
				}
				reader.Dispose();
				return col;
			}
			return null;
		}

		private IObjectID GetObjectID(string entry)
		{
			IObjectID id = _wrapper.CreateObjectID();
			id.IDFromString(entry);
			return id;
		}

		private IPersistentObject GetObject(string entry)
		{
			return _persistenceManager.SelectWithObjectID(GetObjectID(entry));
		}

		/// <summary>
		/// For example, with A watched at 100, reading A at 120 gives changed and A at 100 gives
		/// unchanged. An unknown B gives created unless it is busy.
		/// </summary>
		private ObjectPersistencyChangeState GetChangeState(ObjectEntry obj)
		{
			bool contains = _watchedObjects.Contains(obj.key);
			if (!contains)
			{
				if (obj.busy)
					return ObjectPersistencyChangeState.ignore;
				else
					return ObjectPersistencyChangeState.created;
			}
			else
			{
				long timestamp = (long)_watchedObjects[obj.key];
				if (obj.timestamp > timestamp)
					return ObjectPersistencyChangeState.changed;
				else
					return ObjectPersistencyChangeState.unchanged;
			}
		}

		/// <summary>
		/// Created and changed events load the full object through the persistence manager. Delete
		/// events get only an ID, because col then holds hashtable keys as strings.
		/// </summary>
		private void RaiseEvent(ICollection col, ObjectPersistencyChangeState state)
		{
			if (_dontRaiseEvents)
				return;
			if (col.Count == 0)
				return;
			switch (state)
			{
				case ObjectPersistencyChangeState.changed:
					if (ObjectChangeDetected != null)
						foreach (ObjectEntry entry in col)
							ObjectChangeDetected(this,new ObjectPersistencyEventArgs(GetObject(entry.key)));
					break;
				case ObjectPersistencyChangeState.created:
					if (ObjectCreateDetected != null)
						foreach (ObjectEntry entry in col)
							ObjectCreateDetected(this,new ObjectPersistencyEventArgs(GetObject(entry.key)));
					break;
				case ObjectPersistencyChangeState.deleted:
					if (ObjectDeleteDetected != null)
						foreach (string entry in col)
							ObjectDeleteDetected(this,new ObjectPersistencyEventArgs(GetObjectID(entry)));
					break;
				default:
					break;
			}
		}

		private void _timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Ticks arrive from the shared timer even while the watcher is disabled, so they are
			// dropped here.
			if (!_timerEnable)
				return;
			RunOnce();
		}
	}
}

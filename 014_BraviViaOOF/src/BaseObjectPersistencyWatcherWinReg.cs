using System;
using Microsoft.Win32;
using System.Data;
using System.Collections;
using System.Runtime.CompilerServices;
using BraviVia.QUASL;

namespace BraviVia.OOF {
  /// <summary>
  /// Client-Klasse, die die Registry zyklisch auf angelegte, veränderte
  /// und gelöschte Objekte überprüft und entsprechende Events auslöst.
  /// </summary>
  public class BaseObjectPersistencyWatcherWinReg : IObjectPersistencyWatcher {
    /// <summary>
    /// _enable is the public switch; _timerEnable alone gates timer ticks, and _dontRaiseEvents
    /// silences the first scan after enabling.
    /// </summary>
    private bool							_enable									= false;
    private bool							_timerEnable						= false;
    private Hashtable					_watchedObjects					= null;
    private ArrayList					_createdObjects					= null;
    private ArrayList					_changedObjects					= null;
    private ArrayList					_unchangedObjects				= null;
    private BaseWrapperWinReg	_wrapper								= null;
    private long							_lastUpdateTime					= -1;
    private bool							_dontRaiseEvents				= false;
    private IPersistenceManager _persistenceManager			= null;
    private bool							_runOnceRunning					= false;
    private ObjectPersistencyEventHandler _objectCreateDetected		= null;
    private ObjectPersistencyEventHandler _objectChangeDetected		= null;
    private ObjectPersistencyEventHandler _objectDeleteDetected		= null;

    public BaseObjectPersistencyWatcherWinReg(BaseWrapperWinReg wrapper) {
      _wrapper						= wrapper;
      _persistenceManager	= BasePersistenceManager.GetPersistenceManagerForObject(wrapper.ObjectType);
      _watchedObjects			= new Hashtable();
      _createdObjects			= new ArrayList();
      _changedObjects			= new ArrayList();
      _unchangedObjects		= new ArrayList();

      // auf den systemweiten Timer-Event eintragen
      SystemTimer.Instance.Elapsed	+= new System.Timers.ElapsedEventHandler(_timer_Elapsed);
    }
		
    public bool Enable {
      get {return _enable;}
      set {
				if(value != _enable) {
					_enable = value;
					if(_enable) {
						// The first scan only fills the watch list with what already exists, so
						// pre-existing objects are not reported as created.
						_dontRaiseEvents = true;
						RunOnce();
						_timerEnable = true;
					} else {
						_dontRaiseEvents = false;
						_timerEnable = false;
					}
				}
      }
    }

    public IWrapper Wrapper { 
      get{return _wrapper;}
    }
        
    /// <summary>
    /// Callback-Methode für den Timer, folgt einfach nur der Enable-Property
    /// </summary>
    private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e) {
      if(!_timerEnable)
        return;
      RunOnce();
    }

    /// <summary>
    /// zyklischer Aufruf zum Überprüfen uind Auswerten der Registry
    /// </summary>
    private void RunOnce() {
      // Timer ticks can overlap; a scan already in progress makes later ticks return at once.
      if(_runOnceRunning)
        return;
      _runOnceRunning = true;					// Re-Entrance verriegeln

      try {
				// herausfinden, ob sich was in der Registry getan hat
				long lastUpdateTime;
				lock(BaseWrapperWinReg.Sync)		// see there
					lastUpdateTime = GetLastUpdateTime();
				// -1 means the store timestamp could not be read, which forces a full scan every
				// time.
				if(lastUpdateTime == -1 || lastUpdateTime > _lastUpdateTime) {
					_lastUpdateTime = lastUpdateTime;

					ArrayList objects;
					lock(BaseWrapperWinReg.Sync)
						objects = GetAllObjects();			// Key-Objekte
					if(objects != null && objects.Count > 0) {
						// Every entry seen is taken off the watch list; whatever is left
						// afterwards was not found and is reported as deleted.
						foreach(ObjectEntry entry in objects) 
						{
							ObjectPersistencyChangeState state = GetChangeState(entry);
							switch(state) {
								case ObjectPersistencyChangeState.unchanged:
									_unchangedObjects.Add(entry);				// unveränderte neu eintragen
									_watchedObjects.Remove(entry.key);	// aus der Wach-Liste streichen
									break;
								case ObjectPersistencyChangeState.created:
									_createdObjects.Add(entry);						// konfigurierten als neu erkannt
									_watchedObjects.Remove(entry.key);	// aus der Wach-Liste streichen
									break;
								case ObjectPersistencyChangeState.changed:
									_changedObjects.Add(entry);				// konfigurierte als verändert erkannt
									_watchedObjects.Remove(entry.key);	// aus der Wach-Liste streichen
									break;
								case ObjectPersistencyChangeState.deleted:
									// Busy new entries are skipped and not rewatched, so they are
									// picked up as created on a later scan.
									break;
								case ObjectPersistencyChangeState.ignore:
									break;
							}
						}
						RaiseEvent(_createdObjects, ObjectPersistencyChangeState.created);
						RaiseEvent(_changedObjects, ObjectPersistencyChangeState.changed);
						RaiseEvent(_watchedObjects.Keys, ObjectPersistencyChangeState.deleted);
						// The watch list is rebuilt from this scan's entries with their current
						// timestamps.
						_watchedObjects.Clear();
						AddWatchedObjects(_changedObjects);
						AddWatchedObjects(_unchangedObjects);
						AddWatchedObjects(_createdObjects);
					} 
					else {
						// With no subkeys left, every watched object is reported as deleted.
						RaiseEvent(_watchedObjects.Keys, ObjectPersistencyChangeState.deleted);
						_watchedObjects.Clear();
					}
				}
			}
      catch(Exception e) {
				PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
			}
      // These resets run after the catch, so a failed scan still releases the lock and re-enables
      // events.
      _runOnceRunning = false;
      _dontRaiseEvents = false;
    }

    private struct ObjectEntry {
      public string key;
      public long   timestamp;
      public bool   busy;
    }

    private enum ObjectPersistencyChangeState {unchanged, created, changed, deleted, ignore}

    /// <summary>
    /// Wach-Liste mit zuletzt aktuellen konfigurierten aktualisieren
    /// </summary>
    private void AddWatchedObjects(IList col) {
      // Hashtable.Add throws on a duplicate key; that is logged and the rest of the list is still
      // added.
      foreach(ObjectEntry entry in col) {
        try {
          _watchedObjects.Add(entry.key, entry.timestamp);
        }
        catch(Exception e) {
					PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
				}
      }
      // The buffer list is cleared so it can be reused by the next scan.
      col.Clear();
    }

    /// <summary>
    /// Liste von RegistryKeys aller Objekten dieses Typs aufsammeln
    /// </summary>
    /// <returns>ArrayList aller Key-Objekten</returns>
    private ArrayList GetAllObjects() {
      // CreateSubKey opens the type's key, creating it if absent; each object's key is only opened,
      // so one deleted since the listing is skipped, not made again empty. The keys are not closed.
      RegistryKey regKey = _wrapper.RegKey.CreateSubKey(_wrapper.FullKeyName);
      if(regKey == null)
        return null;

      string [] keyList = regKey.GetSubKeyNames();
      // An empty key returns null, which RunOnce treats as all objects deleted.
      if(keyList.Length == 0)
        return null;

      ArrayList reply = new ArrayList();
      for(int i=0; i<keyList.Length; i++) {
				try {
					RegistryKey objKey = regKey.OpenSubKey(keyList[i]);
					if(objKey != null) {
						// Zeitstempel
						long timestamp = 0L;
						try {
							// A missing or unparsable ObjectUpdateTime becomes 0, so such an
							// object is never seen as changed.
							timestamp = long.Parse(objKey.GetValue("ObjectUpdateTime").ToString());
						} catch {}

						// Key-Objekt aufsammeln und in die Liste eintragen
						ObjectEntry entry;
						entry.key				= keyList[i];				// key
						entry.timestamp	= timestamp;				// Zeitstempel
						// Any TransactionState value marks the object busy, whatever its content.
						entry.busy			= objKey.GetValue("TransactionState") != null;
						reply.Add(entry);
					}
				}
				catch {
				}
      }
      return reply;
    }

    /// <summary>
    /// OID aus einem Registry-Key rauskürzen
    /// </summary>
    /// <param name="entry">Key</param>
    /// <returns>OID</returns>
    private IObjectID GetObjectID(string entry) {
      IObjectID reply = _wrapper.CreateObjectID();
      reply.IDFromString(entry);
      return reply;
    }

    /// <summary>
    /// ein konfiguriertes Objekt anhand des Key als Objekt raussuchen
    /// </summary>
    /// <param name="entry">Key</param>
    /// <returns>Objekt</returns>
    private IPersistentObject GetObject(string entry) {
      return _persistenceManager.SelectWithObjectID(GetObjectID(entry));
    }

    /// <summary>
    /// ermitteln, welche Änderung mit einem konfigurierten Objekt geschehen ist
    /// </summary>
    /// <param name="obj">ObjectEntry</param>
    /// <returns>ObjectPersistencyChangeState</returns>
    private ObjectPersistencyChangeState GetChangeState(ObjectEntry obj) {
      // An unwatched key is new unless it is still inside a transaction.
      if(!_watchedObjects.Contains(obj.key)) {
				if(obj.busy)	// busy?
					return ObjectPersistencyChangeState.ignore;
        return ObjectPersistencyChangeState.created;
			}

      long oldTimestamp = (long) _watchedObjects[obj.key];
      // Only a newer timestamp counts as a change; an older one is treated as unchanged.
      if(obj.timestamp > oldTimestamp)
        return ObjectPersistencyChangeState.changed;

      return ObjectPersistencyChangeState.unchanged;
    }
		
    /// <summary>
    /// entsprechenden Event auslösen
    /// </summary>
    /// <param name="col">Liste</param>
    /// <param name="state">ObjectPersistencyChangeState</param>
    private void RaiseEvent(ICollection col, ObjectPersistencyChangeState state) 
    {
      // Set during the first scan after enabling; RunOnce clears it when the scan ends.
      if(_dontRaiseEvents)
				return;
      if(col.Count == 0)
				return;
			
      switch(state) {
				case ObjectPersistencyChangeState.changed:
					if(_objectChangeDetected != null) {
						foreach(ObjectEntry entry in col) {
							// Each changed or created object is loaded again through the
							// persistence manager before the event is raised.
							_objectChangeDetected(this, new ObjectPersistencyEventArgs(GetObject(entry.key)));
						}
					}
					break;
				case ObjectPersistencyChangeState.created:
					if(_objectCreateDetected != null)
						foreach(ObjectEntry entry in col) {
							_objectCreateDetected(this, new ObjectPersistencyEventArgs(GetObject(entry.key)));
						}
					break;
				case ObjectPersistencyChangeState.deleted:
					if(_objectDeleteDetected != null)
						foreach(string entry in col) {
							_objectDeleteDetected(this, new ObjectPersistencyEventArgs(GetObjectID(entry)));
						}
					break;
      }
    }

    /// <summary>
    /// holt den Zeitstempel für das Überprüfen der Registry
    /// </summary>
    private long GetLastUpdateTime() {
      try {
				RegistryKey regKey = _wrapper.RegKey.CreateSubKey(_wrapper.FullKeyName);
				if(regKey != null) {
					object obj = regKey.GetValue("LastUpdateTime");

					// The key is closed before parsing so a parse failure does not leave it open;
					// that failure still yields -1.
					regKey.Close();
					if(obj != null)
						return long.Parse(obj.ToString());
				}
			}
      catch {}

      return -1;
    }

    /// <summary>
    /// Event-Handler für ObjectCreateDetected
    /// </summary>
    public event ObjectPersistencyEventHandler ObjectCreateDetected {
      // Synchronized accessors lock the instance while handlers are added or removed.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add    { _objectCreateDetected	+= value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { _objectCreateDetected	-= value; }
    }

    /// <summary>
    /// Event-Handler für ObjectChangeDetected
    /// </summary>
    public event ObjectPersistencyEventHandler ObjectChangeDetected {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add    { _objectChangeDetected	+= value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { _objectChangeDetected	-= value; }
    }

    /// <summary>
    /// Event-Handler für ObjectDeleteDetected
    /// </summary>
    public event ObjectPersistencyEventHandler ObjectDeleteDetected {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add    { _objectDeleteDetected	+= value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { _objectDeleteDetected	-= value; }
    }
  }
}

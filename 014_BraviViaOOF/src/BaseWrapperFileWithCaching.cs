/*
 * Keeps an in-memory table of persistent objects, keyed by each object ID's string form, and
 * mirrors it to one XML file per class under Path. Create, Update and Delete change only the table
 * and set a dirty flag. SyncToFile writes that flag's changes on shared timer ticks once auto sync
 * is on, at the close of the outermost transaction, and before SelectAll or SelectWithObjectID. A
 * file-system watcher marks the cache stale, and SyncFromFile then reloads the file only if its
 * LastUpdateTime stamp has grown, merging it into the table and raising create, change and delete
 * events. Both directions share one lock and the _syncInProgress flag, and an open transaction
 * holds both back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using BraviVia.QUASL;
using System.Timers;
using System.Xml;

namespace BraviVia.OOF
{
  /// <summary>
  /// Summary description for BaseWrapperFileWithCaching.
  /// </summary>
  public class BaseWrapperFileWithCaching : BaseWrapperFile, IObjectCache, IObjectPersistencyWatcher, IWrapper3, IWrapperCapabilities
  {
    /// <summary>
    /// Cache keyed by IDToString() of each object's ID; later reloads update these same instances
    /// in place through SyncFromObject, so references handed out by the Select methods stay
    /// current.
    /// </summary>
    private Hashtable _objects = null;
    /// <summary>
    /// Lock created from the object type's full name and held across every file read and write
    /// below.
    /// </summary>
    private ILock _lock;
    public BaseWrapperFileWithCaching(Type classType, string path)
      : base (classType, path)
    {
      Initialize();
    }

    public BaseWrapperFileWithCaching(Type classType, Type oidType, string path)
      : base (classType, oidType, path)
    {
      Initialize();
    }

    /// <summary>
    /// Runs from both constructors after base construction, so Path and ObjectType are already set.
    /// Setting the watcher's Path throws if the directory does not exist.
    /// </summary>
    protected virtual void Initialize()
    {
      _lock = LockFactory.CreateLock(ObjectType.FullName);

      _objects = new Hashtable();

      SystemTimer.Instance.Elapsed += new ElapsedEventHandler(SystemTimer_Elapsed);
      _filesystemwatcher = new System.IO.FileSystemWatcher();
      _filesystemwatcher.Path = this.Path;
      _filesystemwatcher.Created += new FileSystemEventHandler(_watcher_Changed);                   
      _filesystemwatcher.Changed += new FileSystemEventHandler(_watcher_Changed);                   
      _filesystemwatcher.Deleted += new FileSystemEventHandler(_watcher_Deleted);                     
      _filesystemwatcher.EnableRaisingEvents = true;
    }

    /// <summary>
    /// Starts true so the first access reads the file; the watcher sets it again on any file
    /// change.
    /// </summary>
    private bool _needSelect = true;
    /// <summary>
    /// SyncToFile writes only while this is true, and it is cleared only after a complete write.
    /// </summary>
    private bool _needUpdate = false;
    /// <summary>
    /// Highest object index seen; it is raised from the file's LastObjectIndex and written back
    /// with it.
    /// </summary>
    private long _lastObjectIndex = -1;
    /// <summary>
    /// Ticks stamp of the last write or load; a file whose LastUpdateTime is not greater than this
    /// is treated as unchanged.
    /// </summary>
    private long _lastUpdateTime = -1;
    /// <summary>
    /// Nesting depth of BeginCommit calls; while it is above zero, both sync directions return at
    /// once.
    /// </summary>
    private int _transactionCount = 0;
    private bool _autoSync = true;
    /// <summary>
    /// Latched on by the first Create, Update, Delete or Select, by Enable, or by AutoSync set to
    /// true; nothing in this class sets it back to false.
    /// </summary>
    private bool _enableAutoSync = false;
    private bool _enableBackup = false;

    public bool AutoSync
    {
      get
      {
        return _autoSync;
      }
      set
      {
        _autoSync = value;
        // Setting AutoSync to false does not stop timer syncs once _enableAutoSync has latched on.
        _enableAutoSync |= _autoSync;
      }
    }

    public bool EnableBackup
    {
      get
      {
        return _enableBackup;
      }
      set
      {
        _enableBackup = value;
      }
    }

    public virtual void BeginCommit()
    {
      _transactionCount++;
    }

    public virtual void BeginRollback()
    {
    }

    /// <summary>
    /// Surplus calls leave the counter at zero. Every call at depth zero reaches SyncToFile, which
    /// writes only if changes are pending.
    /// </summary>
    public virtual void EndTransaction()
    {
      if (_transactionCount > 0)
        _transactionCount--;
      if (_transactionCount == 0)
        SyncToFile();
    }

    #region IWrapperCapabilities Members

    public IWrapperCapabilities Capabilities { get { return this; } }

    public bool SupportUniqueObjects { get { return true; } }
    public bool SupportTransactionContexts { get { return true; } }
    /// <summary>
    /// BeginRollback does nothing, so edits already in the cache stay.
    /// </summary>
    public bool SupportRollback { get { return false; } }
    #endregion

    /// <summary>
    /// The file is reread first unless the cache is current or a transaction is open. Example:
    /// LastObjectIndex 41 in the file gives 42 here.
    /// </summary>
    protected override long GetNewObjectIndex()
    {
      SyncFromFile(true);
      _lastObjectIndex++;
      return _lastObjectIndex;
    }

    /// <summary>
    /// Pending edits are written before the reload, so the merge cannot replace them with older
    /// file contents.
    /// </summary>
    public override IPersistentObject SelectWithObjectID(IObjectID oid)
    {
      _enableAutoSync = true;
      SyncToFile();
      SyncFromFile(true);
      string idstr = oid.IDToString();
      if (_objects.ContainsKey(idstr))
        return _objects[idstr] as IPersistentObject;
      return null;
    }

    public override System.Collections.ArrayList SelectAll()
    {
      _enableAutoSync = true;
      SyncToFile();
      SyncFromFile(true);
      return new ArrayList(_objects.Values);
    }

    /// <summary>
    /// Nothing is stored here: only the instance already held in the cache reaches the file, and
    /// this call marks it persistent and flags a write.
    /// </summary>
    public override void Update(IPersistentObject obj)
    {
      _enableAutoSync = true;
      SyncFromFile(true);
      obj.State = ObjectState.StatePersistent;
      UpdateSyncTimer();
      RaiseObjectChangeDetected(obj);
    }

    public override void Create(IPersistentObject obj)
    {
      _enableAutoSync = true;
      SyncFromFile(true);
      // An ID that is already cached makes Hashtable.Add throw ArgumentException before the state
      // or the dirty flag change.
      if (obj.ObjectID == null)
        obj.ObjectID = GetNewObjectID();
      _objects.Add(obj.ObjectID.IDToString(), obj);
      obj.State = ObjectState.StatePersistent;
      UpdateSyncTimer();
      RaiseObjectCreateDetected(obj);
    }

    /// <summary>
    /// The delete event is raised even when the ID is not cached; only a cached entry resets the
    /// object's state and flags a write.
    /// </summary>
    public override void Delete(IPersistentObject obj)
    {
      _enableAutoSync = true;
      SyncFromFile(true);
      string idstr = obj.ObjectID.IDToString();
      if (_objects.ContainsKey(idstr))
      {
        _objects.Remove(idstr);
        obj.State = ObjectState.StateNone;
        UpdateSyncTimer();
      }
      RaiseObjectDeleteDetected(obj.ObjectID);
    }
    
    public override void Delete(IQuery query)
    {
      base.Delete(query);
    }

    public override IObjectPersistencyWatcher GetWatcher() 
    { 
      return this; 
    }

    /// <summary>
    /// Counts readers that passed the early checks and are waiting for the lock; later callers see
    /// it and skip or wait instead of reading again.
    /// </summary>
    private int _syncFromFilePending = 0;
    /// <summary>
    /// Set while the file is being read or written; the watcher ignores events meanwhile, so this
    /// class's own write does not mark the cache stale.
    /// </summary>
    private bool _syncInProgress = false;

    private void SyncFromFile()
    {
      SyncFromFile(false);
    }

    /// <summary>
    /// If a read is already queued, waitForLocking false (used by the timer and by Reset) returns
    /// at once. With true, the call polls every 100 ms until that read and any write end, then
    /// returns without reading.
    /// </summary>
    private void SyncFromFile(bool waitForLocking)
    {
      if (!_needSelect)
        return;
      // Inside a transaction no reload happens, so file contents are not merged over uncommitted
      // edits.
      if (_transactionCount > 0)
        return;
      if (_syncFromFilePending > 0)
      {
        if (waitForLocking)
        {
          while (_syncFromFilePending > 0 || _syncInProgress)
          {
            System.Threading.Thread.Sleep(100);
          }
        }
        return;
      }

      PTrace.D2(PTraceConfig.DefaultTraceModule, "reading object for class " + ObjectType.FullName + ",tc=" + _transactionCount + ",_ns=" + _needSelect + ",sip=" + _syncInProgress + ",sffp=" + _syncFromFilePending);

      _syncFromFilePending++;
      while (_syncInProgress)
        System.Threading.Thread.Sleep(100);
      _lock.Lock(true);
      // Rechecked under the lock, because a read that finished while this one waited may have
      // cleared the flag.
      if (!_needSelect)
      {
        _lock.Unlock();
        _syncFromFilePending--;
        return;
      }
      _syncInProgress = true;
      _syncFromFilePending--;
      try
      {
        Hashtable objects = null;
        // Path is joined by plain concatenation and needs a trailing separator: Path "data/" and
        // type Shop.Item give "data/Shop.Item.xml".
        string xmlfilename = Path + ObjectType.FullName + ".xml";
        if (File.Exists(xmlfilename))
        {
          XmlDocument doc = new XmlDocument();
          try
          {
            doc.Load(xmlfilename);
            objects = CreateObjects(doc);
            // Null means the stamp was not newer, so the cache counts as current.
            if (objects == null) // data has not changed
              _needSelect = false;
            doc.RemoveAll();
            GC.Collect();
            PTrace.D2(PTraceConfig.DefaultTraceModule, "result=" + (objects != null ? objects.Count.ToString() : "no objects"));
          }
          catch (Exception ex)
          {
            doc.RemoveAll();
            GC.Collect();
            // A file that fails to load leaves _needSelect true and the cache unchanged, so the
            // next access retries.
            PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
          }
        }
        else
          _needSelect = false;
        // IDs in both the file and the cache are updated in place, new IDs are added, and cached
        // IDs missing from the file are removed, each with its event. Example: cache {1,2} and
        // file {2,3} give 2 changed, 3 created, 1 deleted.
        if (objects != null)
        {
          ArrayList unmatched = new ArrayList(_objects.Keys);
          string idstr;
          IPersistentObject dsk1, dsk2;
          IEnumerator ie = objects.Keys.GetEnumerator();
          while (ie.MoveNext())
          {
            idstr = (string)ie.Current;
            dsk1 = objects[idstr] as IPersistentObject;
            if (_objects.ContainsKey(idstr))
            {
              dsk2 = _objects[idstr] as IPersistentObject;
              dsk2.SyncFromObject(dsk1);
              unmatched.Remove(idstr);
              RaiseObjectChangeDetected(dsk2);
            }
            else
            {
              _objects.Add(idstr, dsk1);
              RaiseObjectCreateDetected(dsk1);
            }
          }
          ie = unmatched.GetEnumerator();
          while (ie.MoveNext())
          {
            idstr = (string)ie.Current;
            dsk1 = _objects[idstr] as IPersistentObject;
            _objects.Remove(idstr);
            RaiseObjectDeleteDetected(dsk1.ObjectID);
          }
          _needSelect = false;
        }
      }
      catch
      {}
      // Exceptions inside the try are swallowed, so this unlock and the flag reset still run.
      _lock.Unlock();
      _syncInProgress = false;
    }

    /// <summary>
    /// doc.FirstChild is taken as the root element, which is how SyncToFileWorker writes the file.
    /// </summary>
    public virtual Hashtable CreateObjects(XmlDocument doc)
    {
      Hashtable objects = new Hashtable();
      XmlNode node = doc.FirstChild;
      try
      {
        // A missing or unparsable LastObjectIndex is ignored, and the index only rises.
        long idx = long.Parse(node.Attributes["LastObjectIndex"].Value);
        if (idx > _lastObjectIndex)
          _lastObjectIndex = idx;
      }
      catch
      {}
      try
      {
        // Example: a stored stamp of 500 with a file stamp of 500 or 480 gives null. A file stamp
        // of 600 is recorded and the file is read. Without a readable stamp, the current time is
        // stored and the file is read anyway.
        long ut = long.Parse(node.Attributes["LastUpdateTime"].Value);
        if (ut == _lastUpdateTime)
          return null;
        if (ut < _lastUpdateTime)
          return null;
        _lastUpdateTime = ut;
      }
      catch
      {_lastUpdateTime = DateTime.Now.Ticks; }
      node = node.FirstChild;
      IPersistentObject obj;
      while (node != null)
      {
        // Nodes for which ObjectFromXML returns null are skipped. Two nodes with the same ID make
        // Add throw, and the caller's catch then skips the reload.
        obj = ObjectFromXML(node);
        if (obj != null)
          objects.Add(obj.ObjectID.IDToString(), obj);
        node = node.NextSibling;
      }
      return objects;
    }

#region FileChangeEvents
    FileSystemWatcher _filesystemwatcher;

    /// <summary>
    /// Only marks the cache stale; the reload happens on the next access or timer tick.
    /// </summary>
    private void _watcher_Changed(object sender, FileSystemEventArgs e)
    {
      if (_syncInProgress)
        return;
      if (!_syncInProgress)
        UpdateSelectTimer();
    }
    /// <summary>
    /// Empties the cache at once without raising delete events and leaves _needSelect as it was.
    /// </summary>
    private void _watcher_Deleted(object sender, System.IO.FileSystemEventArgs e)
    {
      if (_syncInProgress)
        return;
      PTrace.D2(PTraceConfig.DefaultTraceModule, "delete detected on file " + e.FullPath);
      _lock.Lock(true);
      _objects.Clear();
      _lock.Unlock();
    }

    private void UpdateSelectTimer()
    {
      _needSelect = true;
    }

#endregion

    /// <summary>
    /// Writes only when the wrapper is writable, no transaction is open, changes are pending and no
    /// other write is queued. It waits out any running read, then writes under the lock.
    /// </summary>
    private void SyncToFile()
    {
      if (ReadOnly)
        return;
      if (_transactionCount > 0)
        return;
      if (!_needUpdate || _syncToFilePending > 0)
        return;
      _syncToFilePending++;
      while (_syncInProgress)
        System.Threading.Thread.Sleep(100);
      _lock.Lock(true);
      _syncInProgress = true;
      _syncToFilePending--;
      // SyncToFileWorker resets _syncInProgress after its catch, so a failed write still lets
      // reads go ahead.
      SyncToFileWorker();
      _lock.Unlock();
    }

    private int _syncToFilePending = 0;
    /// <summary>
    /// Writes one root element named after this wrapper's runtime type, with LastObjectIndex and
    /// LastUpdateTime attributes, then one entry per cached object through ObjectToXML.
    /// </summary>
    private void SyncToFileWorker()
    {
      if (_transactionCount > 0)
        return;
      try
      {
        PTrace.D2(PTraceConfig.DefaultTraceModule, "writing object for class " + ObjectType.FullName);
        string filename;
        if (EnableBackup)
          filename = Path + ObjectType.FullName + ".tmp";
        else
          filename = Path + ObjectType.FullName + ".xml";
        StreamWriter sw = new StreamWriter(filename, false);
        if (sw != null)
        {
          // Keeping this stamp means that when the watcher flags this write, CreateObjects finds
          // an equal stamp and skips the reload.
          _lastUpdateTime = DateTime.Now.Ticks;
          sw.Write("<" + this.GetType().FullName);
          sw.Write(" LastObjectIndex=\"" + _lastObjectIndex + "\"");
          sw.Write(" LastUpdateTime=\"" + _lastUpdateTime + "\"");
          sw.WriteLine(">");
          // A snapshot list is iterated, so changes to the table during the write do not break the
          // loop.
          ArrayList objects = new ArrayList(_objects.Values);
          foreach (IPersistentObject obj in objects)
          {
            // An object whose serialization throws is left out of the file, and the rest are still
            // written.
            SyncToFile(sw, obj);
            sw.Flush();
          }
          sw.WriteLine("</" + this.GetType().FullName + ">");
          sw.Close();
          // With backup on, the .xml is replaced only after the .tmp has been fully written and
          // closed.
          if (EnableBackup)
          {
            string xmlfilename = Path + ObjectType.FullName + ".xml";
            if (File.Exists(xmlfilename))
              File.Delete(xmlfilename);
            File.Move(filename, xmlfilename);
          }
          // Cleared only on success; after a failure the flag stays set and the next sync tries
          // again.
          _needUpdate = false;
        }
        PTrace.D2(PTraceConfig.DefaultTraceModule, "SyncToFile finished");
      }
      catch (Exception ex)
      {
        PTrace.D2(PTraceConfig.DefaultTraceModule, "SyncToFile failed");
        PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
        PTrace.D2(PTraceConfig.DefaultTraceModule, ex.StackTrace);
      }
      _syncInProgress = false;
    }

    private void SyncToFile(StreamWriter sw, IPersistentObject obj)
    {
      try
      {
        ObjectToXML(sw, obj);
      }
      catch
      {}
    }
        
    private void UpdateSyncTimer()
    {
      _needUpdate = true;
    }

    private bool _processingElapsed = false;
    /// <summary>
    /// A tick reads and then writes once auto sync has latched on. _processingElapsed drops ticks
    /// that arrive while an earlier tick is still working.
    /// </summary>
    private void SystemTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      _enableAutoSync |= _autoSync;
      if (!_enableAutoSync)
        return;
      if (_syncInProgress)
        return;
      if (_processingElapsed)
        return;
      _processingElapsed = true;
      try
      {
        SyncFromFile();
        SyncToFile();
      }catch{}
      _processingElapsed = false;
    }

    #region IObjectCache Members
    public virtual bool IsCached(IPersistentObject obj)
    {
      return obj.ObjectID != null && _objects.ContainsKey(obj.ObjectID.IDToString());
    }

    public virtual bool IsResetable { get { return true; } }

    /// <summary>
    /// Resetting the stamp makes the next read rebuild from the file whatever its stamp. Before
    /// auto sync is enabled, nothing is read or written here.
    /// </summary>
    public virtual void Reset()
    {
      _needSelect = true;
      _lastUpdateTime = -1;
      if (!_enableAutoSync)
        return;
      SyncToFile();
      SyncFromFile();
    }
    
    /// <summary>
    /// Reloads the file into a scratch cache and copies back only this object: replaced if found,
    /// else, if the file was read, dropped and set to StateNone. Other cached entries stay.
    /// </summary>
    public void Reset(IPersistentObject obj)
    {
      if (IsCached(obj))
      {
        // With an empty table swapped in, the merge adds every file object as new and raises
        // create events for them, instead of updating the cached instances. The original table is
        // put back afterwards.
        Hashtable objects = _objects;
        _objects = new Hashtable();
        _needSelect = true;
        _lastUpdateTime = -1;
        SyncFromFile(true);
        string idstr = obj.ObjectID.IDToString();
        // If the object is absent but the read did not finish (for example, the load failed),
        // _needSelect stays true and the entry is kept. A missing file counts as read, so the
        // entry is dropped.
        if (_objects.Contains(idstr))
          objects[idstr] = _objects[idstr];
        else if (!_needSelect)
        {
          obj.State = BraviVia.OOF.ObjectState.StateNone;
          objects.Remove(idstr);
        }
        _objects = objects;
      }
    }

    /// <summary>
    /// Adds without flagging a write. If the ID is already cached, the cached instance is kept, yet
    /// the argument is still returned.
    /// </summary>
    public virtual IPersistentObject Insert(IPersistentObject obj)
    {
      if (obj.ObjectID == null)
        throw new Exception("Invalid argument. ObjectID is null");
      string idstr = obj.ObjectID.IDToString();
      if (!_objects.ContainsKey(idstr))
        _objects.Add(idstr, obj);
      return obj;
    }

    /// <summary>
    /// Goes through SelectAll, so reading this property writes pending edits and may reload the
    /// file.
    /// </summary>
    public virtual System.Collections.ICollection StoredObjects
    {
      get
      {
        return this.SelectAll();
      }
    }

    public IWrapper Wrapper
    {
      get
      {
        return this;
      }
    }
    #endregion

    #region IObjectPersistencyWatcher Members

    /// <summary>
    /// Setting false has no effect once sync is enabled.
    /// </summary>
    public bool Enable
    {
      set { _enableAutoSync = _enableAutoSync || value; }
      get { return _enableAutoSync; }
    }

    public event ObjectPersistencyEventHandler ObjectCreateDetected;
    /// <summary>
    /// Handler exceptions are swallowed so subscribers cannot interrupt a sync. Because delegate
    /// invocation stops at the first throw, later subscribers miss that event.
    /// </summary>
    protected void RaiseObjectCreateDetected(IPersistentObject obj)
    {
      if (ObjectCreateDetected != null)
      {
        try
        {
          ObjectCreateDetected(this, new ObjectPersistencyEventArgs(obj));
        }
        catch {}
      }
    }

    public event ObjectPersistencyEventHandler ObjectChangeDetected;
    protected void RaiseObjectChangeDetected(IPersistentObject obj)
    {
      if (ObjectChangeDetected != null)
      {
        try
        {
          ObjectChangeDetected(this, new ObjectPersistencyEventArgs(obj));
        }
        catch {}
      }
    }

    public event ObjectPersistencyEventHandler ObjectDeleteDetected;
    protected void RaiseObjectDeleteDetected(IObjectID oid)
    {
      if (ObjectDeleteDetected != null)
      {
        try
        {
          ObjectDeleteDetected(this, new ObjectPersistencyEventArgs(oid));
        }
        catch {}
      }
    }
    #endregion
  }
}

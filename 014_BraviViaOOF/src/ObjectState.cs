/*
 * Abstract base for object states, where each operation method returns the state the object moves
 * to. CreateInitialState builds one shared instance of every concrete state on its first call and
 * returns the none state; until that call, every static state property returns null.
 */
namespace BraviVia.OOF
{
  /// <summary>
  /// <b>ObjectState</b> is an abstract base class used as state-machine for transaction
  /// handling. <b>ObjectState</b> is a variant of the design pattern <b>State</b>.
  /// </summary>
  public abstract class ObjectState
  {
    public abstract ObjectState Delete(IPersistentObject obj);
    public abstract ObjectState Create(IPersistentObject obj);
    public abstract ObjectState Change(IPersistentObject obj);
    public abstract ObjectState Rollback(IPersistentObject obj);
    public abstract ObjectState Commit(IPersistentObject obj);

    /// <summary>
    /// The null check on _stateNone is the only guard, so later calls reuse the same instances.
    /// Code reading StatePersistent or StateNone, as the file wrapper does, must run after the
    /// first call.
    /// </summary>
    public static ObjectState CreateInitialState()
    {
      if (_stateNone == null)
      {
        _stateNone = new ObjectStateNone();
        _stateChanged = new ObjectStateChanged();
        _stateCreated = new ObjectStateCreated();
        _stateDeleted = new ObjectStateDeleted();
        _stateDeletedChanged = new ObjectStateDeletedChanged();
        _statePersistent = new ObjectStatePersistent();
        _stateUnknown = new ObjectStateUnknown();
      }
      return _stateNone;
    }
    public static ObjectState StatePersistent
    {
      get { return _statePersistent; }
    }

    public static ObjectState StateChanged
    {
      get { return _stateChanged; }
    }

    public static ObjectState StateDeleted
    {
      get { return _stateDeleted; }
    }

    public static ObjectState StateDeletedChanged
    {
      get { return _stateDeletedChanged; }
    }

    public static ObjectState StateCreated
    {
      get { return _stateCreated; }
    }

    public static ObjectState StateNone
    {
      get { return _stateNone; }
    }

    public static ObjectState StateUnknown
    {
      get { return _stateUnknown; }
    }

    /// <summary>
    /// Both default actions do nothing; subclasses may override them to act on the object through
    /// the wrapper.
    /// </summary>
    public virtual void ExecuteCommit(IPersistentObject obj, IWrapper wrapper)
    {}

    public virtual void ExecuteRollback(IPersistentObject obj, IWrapper wrapper)
    {}

    private static ObjectStateChanged _stateChanged = null;
    private static ObjectStateNone _stateNone = null;
    private static ObjectStateCreated _stateCreated = null;
    private static ObjectStateDeleted _stateDeleted = null;
    private static ObjectStateDeletedChanged _stateDeletedChanged = null;
    private static ObjectStatePersistent _statePersistent = null;
    private static ObjectStateUnknown _stateUnknown = null;
  }
}

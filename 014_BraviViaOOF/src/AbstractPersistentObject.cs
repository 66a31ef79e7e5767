using System;
using System.ComponentModel;
using BraviVia.QUASL;

namespace BraviVia.OOF
{
    #region AbstractPersistentObject
    /// <summary>
    /// Base for persisted objects. ObjectState decides every transition and returns the next state,
    /// which this class stores. It also holds the id, the update time, a wrapper and an optional
    /// transaction context, and raises change events and vetoable change events.
    /// </summary>
    public abstract class AbstractPersistentObject : Component, IPersistentObject, ITransactionObject
    {
        private TransactionContext   _transactionContext;
        /// <summary>
        /// Gets or sets the transaction context.
        /// </summary>
        public TransactionContext TransactionContext
        {
            set
            {
                // Assigning the context the object already has does nothing and raises no event.
                if (value != _transactionContext)
                {
                    // An object belongs to at most one context. To move it to another context,
                    // first set this to null. Clearing to null is always allowed.
                    if (_transactionContext != null && value != null)
                    {
                        throw(new TransactionContextException(
                            "object already belongs to a transaction context",
                            _transactionContext));
                    }
                    _transactionContext = value;
                    // The new context is stored before listeners run. Their exceptions are
                    // swallowed, so a failing listener cannot interrupt or undo the change.
                    if (TransactionContextChanged != null)
                    {
                        try
                        {
                            TransactionContextChanged(this, EventArgs.Empty);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            get { return _transactionContext; }
        }
        /// <summary>
        /// Occurs when the <i>TransactionContext</i> property of the object changes.
        /// </summary>
        public event EventHandler TransactionContextChanged;
        
        private IWrapper             _wrapper = null;
        private BaseComplexAttributeList _complexAttributes = null;
        
        // object persistency                
        private ObjectState          _objectState = null;
        private IObjectID            _objectID = null;
        /// <summary>
        /// Zero means no update time is known. SyncFromObject never skips a source whose time is
        /// zero, and Rollback resets this to zero.
        /// </summary>
        private long                 _objectUpdateTime = 0;
        
        /// <summary>
        /// Reentry guard shared by Commit and Rollback. While it is set, a nested call to either
        /// returns without doing anything.
        /// </summary>
        private bool                 _handleCATOperation = false;
        /// <summary>
        /// One-slot argument array reused for every setter call in SyncFromObject, so copying
        /// attributes allocates no new arrays.
        /// </summary>
        private object[]             _paramArray = null;
        private bool                 _enablePropertyChangeVerification = true;
        private IPersistenceManager  _persistenceManager = null;
        #region 
         /// <summary>
        /// Initializes the object.
        /// </summary>
        #endregion
        public AbstractPersistentObject()
        {
            // State is set before any operation runs, because every operation delegates to it.
            State = ObjectState.CreateInitialState();
            _paramArray = new object[1];
        }
        /// <summary>
        /// Indicates if the object is currently allowed to fire property change events.
        /// </summary>
        #region
        [Browsable(false)]
        #endregion
        public bool EnablePropertyChangeVerification
        {
            set{_enablePropertyChangeVerification = value;}
            get{return _enablePropertyChangeVerification;}
        }
        #region ObjectID
        [PersistentAttributeFile]
        [PersistentAttributeADO]
        [Category("Object Persistency")]
        #endregion
        public IObjectID ObjectID
        {
            set 
            { 
                // While no id is set, any value is accepted. Once an id exists, an equal id is
                // ignored. A different id is accepted only while State is StateNone; otherwise the
                // setter throws.
                if(_objectID != null)
                {
                    // ignore setting of the same id
                    if(_objectID.IsEqual(value)) return;

                    if(State != ObjectState.StateNone)
                        throw(new Exception("trying to change object id of an persistent object"));
                }

                _objectID = value;
            }
            get 
            { 
                return _objectID; 
            }
        }
        #region ObjectUpdateTime
        [PersistentAttributeFile]
        [PersistentAttributeWinReg]
        [Browsable(false)]
        #endregion
        public long ObjectUpdateTime
        {
            set
            {
                _objectUpdateTime = value;
            }
            get
            {
                return _objectUpdateTime;
            }
        }
        #region
        [Browsable(false)]
        [PersistentAttributeADO]
        #endregion
        public string ObjectUpdateTimeString
        {
            set 
            {
           		// Decimal string form used by the ADO store. A non-numeric value makes long.Parse
           		// throw before the field is touched, so the time stays unchanged.
           		_objectUpdateTime = (long.Parse(value));
            }
            get 
            {
                return _objectUpdateTime.ToString();
            }
        }
        #region
        [Browsable(false)]
        #endregion
        public IPersistenceManager PersistenceManager
        {
            get
            {
                // Resolved per concrete type on first access, through the setter. If the lookup
                // yields null, it is repeated on every access.
                if (_persistenceManager == null)
                {
                    PersistenceManager = BasePersistenceManager.GetPersistenceManagerForObject(GetType());
                }
                return _persistenceManager;
            }

            set
            {
                if (_persistenceManager != value)
                {
                    _persistenceManager = value;
                }
            }
        }
        #region
        [Browsable(false)]
        #endregion
        public IWrapper Wrapper
        {
            set { _wrapper = value; }
            get { return _wrapper; }
        }
        #region
        [Browsable(false)]
        #endregion
        public ObjectState State
        {
            set { _objectState = value; }
            get { return _objectState; }
        }
        #region
        /// <summary>
        /// Adds a publisher of a complex attribute to the list of
        /// complex attribute publisher. Used with CAT support.
        /// </summary>
        /// <param name="attribute">
        /// The complex publisher that will be added to the complex attribute list.
        /// </param>
        #endregion
        protected void AddComplexAttribute(object attribute)
        {
            // The list is created on first use. Adding the same attribute twice is ignored, so
            // each one is committed once per Commit.
            if(_complexAttributes == null) _complexAttributes = new BaseComplexAttributeList();
            if(!_complexAttributes.Contains(attribute))
            {
                _complexAttributes.Add(attribute);
            }
        }
        #region
        /// <summary>
        /// Deletes this object from persistency store.
        /// </summary>
        #endregion
        public virtual void Delete()
        {
            // Only the state object changes here. The persistence manager is not called.
            State = State.Delete(this);
        }
        #region
        /// <summary>
        /// Creates this object in the persistency store.
        /// </summary>
        #endregion
        public virtual void Create()
        {
            ObjectState newState = State.Create(this);
            if (newState != State) 
                State = newState;
        }
        #region
        /// <summary>
        /// Checks if this object is identically to the object passed.
        /// Identically means that both object have the same type
        /// and the same ObjectID.
        /// </summary>
        #region
        /// <param name="obj">
        /// Object to check against.
        /// </param>
        /// <returns>
        /// true if the objects are identically.
        /// </returns>
        #endregion
        #endregion
        public bool IsIdentically(IPersistentObject obj)
        {
            // if other object is null it cannot be identical
            if (obj == null) return(false);
            // check types
            if (obj.GetType() != GetType()) return(false);
            // do we have an object id
            if (ObjectID == null) return(false);
            // does other object have an object id
            if (obj.ObjectID == null) return(false);
            // Both objects must have the same runtime type and both ids must be set. An object
            // without an id is therefore never identical, not even to itself.
            return(ObjectID.IsEqual(obj.ObjectID));
        }
        #region
        /// <summary>
        /// Commits this object to the data sources.
        /// </summary>
        #endregion
        public virtual void Commit()
        {
            // prevent reentry
            if (!_handleCATOperation)
            {
                // The guard is set before committing complex attributes. If one of them calls back
                // into this object's Commit or Rollback, that call returns at once.
                _handleCATOperation = true;
                // commit CATs
                try // guarded section
                {
                    // Failures in complex attributes are only traced. The object itself is still
                    // committed.
                    if (_complexAttributes != null) _complexAttributes.Commit();
                }
                catch (Exception ex)
                {
                    PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
                }
                // call object state
                ObjectState newState;
                try
                {
                    newState = State.Commit(this);
                }
                catch
                {
                    _handleCATOperation = false;
                    throw;
                }
                // check for state change
                if (newState != State)
                {
                    // commit to persistence manager
                    try // guarded section
                    {
                        // Nothing is written when ObjectState returns the same state. The state
                        // advances only after the manager succeeds. On failure the guard is
                        // cleared and the exception is rethrown with the old state kept.
                        PersistenceManager.Commit(this);
                        // change state
                        State = newState;
                    }
                    catch (Exception ex)
                    {
                        _handleCATOperation = false;
                        PTrace.DERR(
                            PTraceConfig.DefaultTraceModule,
                            ex);
                        throw(ex);
                    }
                }
                _handleCATOperation = false;
            }
        }
        #region
        /// <summary>
        /// Rollback an uncommited object in the data sources.
        /// </summary>
        #endregion
        public virtual void Rollback()
        {
            // prevent reentry
            if (!_handleCATOperation)
            {
                _handleCATOperation = true;
                // call object state
                ObjectState oldState = State;
                // The update time is reset to zero before the manager runs, so a later
                // SyncFromObject accepts any source. The new state is applied only if State still
                // equals oldState, so a state set during the manager's rollback is kept.
                ObjectState newState;
                try
                {
                    newState = State.Rollback(this);
                }
                catch
                {
                    _handleCATOperation = false;
                    throw;
                }
                // check for state change
                if (newState != State)
                {
                    // rollback to persistence manager
                    try // guarded section
                    {
                        // reset update time
                        ObjectUpdateTime = 0;
                        // rollback object in ids
                        PersistenceManager.Rollback(this);
                        // change state
                        if(State == oldState) State = newState;
                    }
                    catch (Exception ex)
                    {
                        _handleCATOperation = false;
                        PTrace.DERR(
                            PTraceConfig.DefaultTraceModule,
                            ex);
                        throw(ex);
                    }
                }
                _handleCATOperation = false;
            }
        }
        #region
        /// <summary>
        /// Synchronizes this persistent object with the object passed
        /// using property values. Attributes other than the IObjectID
        /// attribute are synchronized. The object passed must have
        /// a wrapper which has the same logical structure as the
        /// wrapper of this object. Identical objects can always be
        /// synchronized. After synchronization has happend the
        /// state of the object is synchronized as well.
        /// </summary>
        #region
        /// <param name="obj">
        /// Object to synchronize this object with.
        /// </param>
        #endregion
        #endregion
        public virtual void SyncFromObject(IPersistentObject obj)
        {

            // optimize it if obj is of same type of this
			long oTime;
            // Shortcut when the source derives from this class: if its update time is set and not
            // newer than ours, nothing is copied. Example: source 500 and this 700 means the sync
            // is skipped; a source with time 0 is always copied. Otherwise the source's wrapper is
            // adopted first.
            if (obj is AbstractPersistentObject)
            {
                oTime = ((AbstractPersistentObject)obj).ObjectUpdateTime;
                if (oTime > 0 && oTime <= this.ObjectUpdateTime)
                    return;
                else
                    Wrapper = ((AbstractPersistentObject)obj).Wrapper;
            }

            // oTime now holds the start stamp in ticks for the performance counter.
            oTime = DateTime.Now.Ticks;
            IPersistentAttribute[] attributes;
            int index;
            try
            {
                // retrieve wrapper
                attributes = PersistenceManager.
                  GetWrapper(obj).GetAttributes();
                // A wrapper without attributes ends the sync. The state is not changed and no
                // counter sample is recorded.
                if (attributes == null)
                {
                    return;
                };

                // disable change notification and veto
                EnablePropertyChangeVerification =
                    false;
                // iterate over attributes
                for (index = 0; index < attributes.Length; index++)
                {
                    // get value from object passed
                    _paramArray[0] = attributes[index].GetGetter(obj).
                        Invoke(obj, null);
                    // set value
                    attributes[index].GetSetter(this).
                        Invoke(this, _paramArray);
                }
                // reenable change notification and veto
                EnablePropertyChangeVerification = true;
                // Setters above ran with verification off, so they fired no per-property events
                // and made no state changes. One object-level change follows. Its resulting state
                // is then overwritten by the source's state.
                FirePropertyChange();
                State = obj.State;
            }
            catch (Exception ex)
            {
                // Errors are only traced, not rethrown. The elapsed time is still recorded.
                EnablePropertyChangeVerification = true;
                PTrace.DERR(
                    PTraceConfig.DefaultTraceModule,
                    ex);
            }
            // Elapsed ticks of 100 ns each. For example, 20000 ticks is 2 ms.
            oTime = DateTime.Now.Ticks - oTime;
            PerformanceCounter.CreatePerformanceCounter().Add(PerformanceCounterName.ObjectSynchronize, oTime);

        }
        #region Property Change
        #region 
        /// <summary>
        /// Occurs when a property of this object changes.
        /// </summary>
        #endregion
        public event PropertyChangeEventHandler PropertyChange;
        #region
        /// <summary>
        /// Occurs when a property of this object is about to change.
        /// If any of the attached event receivers of this event throws
        /// a PropertyChangeVetoException the vetoable property change
        /// is vetoed and this object remains unchanged.
        /// For conformance with JavaBeans only event receivers of this event
        /// will veto if a PropertyChangeVetoException is thrown.
        /// If you are not interessted in vetos, use the PropertyChange
        /// event.
        /// </summary>
        #endregion
        public event PropertyChangeEventHandler VetoablePropertyChange;
        /// <summary>
        /// Fires a PropertyChange event for the property passed.
        /// </summary>
        #region
        /// <param name="propertyName">
        /// Name of the property that changed.
        /// </param>
        /// <param name="oldValue">
        /// The old value of the property.
        /// </param>
        /// <param name="newValue">
        /// The new value of the property.
        /// </param>
        #endregion
        public void FirePropertyChange(
            string propertyName,
            object oldValue,
            object newValue)
        {
            // By default a change also moves the object's state.
            FirePropertyChange(propertyName,
                oldValue,
                newValue,
                true);
        }
        /// <summary>
        /// Fires a PropertyChange event for the property passed.
        /// </summary>
        #region
        /// <param name="propertyName">
        /// Name of the property that changed.
        /// </param>
        /// <param name="oldValue">
        /// The old value of the property.
        /// </param>
        /// <param name="newValue">
        /// The new value of the property.
        /// </param>
        /// <param name="allowStateChange">
        /// Indicates if object changes its state automatically.
        /// </param>
        #endregion
        public void FirePropertyChange(
            string propertyName,
            object oldValue,
            object newValue,
            bool allowStateChange)
        {
            // check if firing is enabled
            if(!EnablePropertyChangeVerification) return;

            // perform state change
            if(allowStateChange)
                State = State.Change(this);
            // fire property change event
            if (PropertyChange != null)
            {
                // Receiver exceptions are swallowed so the setter that fired the event is not
                // aborted. Receivers after the one that threw are not called.
                PropertyChangeEventArgs e = new PropertyChangeEventArgs(propertyName,
                    oldValue,
                    newValue);
                try
                {
                    PropertyChange(this, e);
                }
                catch (Exception)
                {
                }
            }
        }
        #region
        /// <summary>
        /// Fires a PropertyChange event for the object itself.
        /// </summary>
        #endregion
        protected void FirePropertyChange()
        {
            // perform state change
            State = State.Change(this);
            // fire property change event
            if (PropertyChange != null)
            {
                // Object-level change with null name and null values. Unlike the named overload,
                // this ignores EnablePropertyChangeVerification and always changes the state.
                PropertyChangeEventArgs e = new PropertyChangeEventArgs(null, null, null);
                try
                {
                    PropertyChange(this, e);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Fires a VetoablePropertyChange event for the property passed.
        /// </summary>
        #region
        /// <param name="propertyName">
        /// Name of the property that is about to change.
        /// </param>
        /// <param name="oldValue">
        /// The old value of the property.
        /// </param>
        /// <param name="newValue">
        /// The new value of the property.
        /// </param>
        /// <returns>
        /// Returns true if the property change is not vetoable
        /// or the property change was not vetoed. Return false
        /// if the property change was vetoed.
        /// </returns>
        #endregion
        public bool FireVetoablePropertyChange(
            string propertyName,
            object oldValue,
            object newValue)
        {
            // Only PropertyChangeVetoException counts as a veto. Any other receiver exception is
            // ignored and the change is allowed. With no receivers, the change is always allowed.
            if (VetoablePropertyChange != null)
            {
                PropertyChangeEventArgs e = new
                PropertyChangeEventArgs(propertyName,
                    oldValue,
                     newValue);
                try
                {
                    VetoablePropertyChange(this, e);
                }
                catch (PropertyChangeVetoException)
                {
                    return(false);
                }
                catch (Exception)
                {
                }
            }
            return(true);
        }
        #endregion
    }
    #endregion
}

/*
 * Builds and runs queries for persistent objects of one type. Filter expressions are combined into
 * an And/Or tree, and execution goes to the persistence manager registered for that type. When no
 * manager is found or the manager throws, an in-memory QueryParser does the work instead. Without
 * a callback, Execute returns the result directly; with a callback it starts a background thread
 * that delivers the result through the callback, and throws QueryDelayedException to the caller.
 * PropertyQuery runs the same object query and projects one property of each object, optionally
 * reduced to unique values, a minimum, a maximum or a min/max pair.
 */
using System;
using System.Collections;
using System.Threading;
using System.ComponentModel;

namespace BraviVia.OOF
{
  public class Query : Component, IQuery
  {
    /// <summary>
    /// Looks up the persistence manager by the runtime type of the object ID, not by an object
    /// type, and asks it for the one matching object; a null ID or an unregistered ID type yields
    /// null.
    /// </summary>
    public static IPersistentObject GetSingleInstance ( IObjectID oid )
    {
      if ( oid != null ) {
        IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObjectID ( oid.GetType() );
        if ( pm != null ) return pm.SelectWithObjectID ( oid );
      }
      return null;
    }

    Type _objectType = null;

    IQueryExpression _expressions = null;

    /// <summary>
    /// When non-null, Execute switches to asynchronous mode and the result arrives only through
    /// this delegate.
    /// </summary>
    QueryResultCallback _callback = null;

    /// <summary>
    /// At most one background query per instance; Execute refuses to start another while this one
    /// is still running, and Dispose aborts it.
    /// </summary>
    Thread _queryThread = null;

    int _count = 0;

    QuerySortType _sorting = QuerySortType.none;

    /// <summary>
    /// Filled by QueryOptimizer with a compiled predicate; QueryEvaluationList.Begin prefers it
    /// over interpreting the expression tree.
    /// </summary>
    QueryEvaluateMethod _optimizedQueryEvaluateMethod = null;

    public Query ( Type objectType )
    {
      // The type is needed to find a persistence manager, so a query without one cannot run at
      // all.
      if ( objectType == null )
        throw new Exception ( "missing object type for query" );

      _objectType = objectType;
    }

    public Query ( Type objectType, QueryResultCallback callback )
      : this ( objectType )
    {
      _callback = callback;
    }

    public Type QueryType
    {
      get { return this._objectType; }
      set { this._objectType = value; }
    }

    public int Count
    {
      get { return this._count; }
      set { this._count = value; }
    }

    public QuerySortType Sorting
    {
      get { return this._sorting; }
      set { this._sorting = value; }
    }

    public QueryResultCallback Callback
    {
      get { return this._callback; }
      set { this._callback = value; }
    }

    public virtual void DeleteAndCommit ()
    {
      try {
        // The manager gets the first chance to delete everything matching in one operation; any
        // exception from the lookup or the delete is swallowed and the code below runs instead.
        IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject ( this._objectType );
        if ( pm != null ) {
          pm.DeleteAndCommit ( this );
          return;
        }
      } catch ( Exception ) { }

      // Fallback: load the matching objects, mark each deleted and commit them together, so they
      // are committed in one transaction rather than one by one.
      IQueryResult result = Execute ();
      if ( result != null && result.Count > 0 ) {
        TransactionContext ta = new TransactionContext ();
        foreach ( IPersistentObject p in result ) {
          p.Delete ();
          ta.Add ( p );
        }
        ta.Commit ();
      }
    }

    public virtual IQueryResult Execute ()
    {
      if ( this._callback == null ) {
        return ExecuteQuery ();
      }
      else {
        // A previous thread that has stopped is joined and dropped so a new one can start; one in
        // any other state means results are still pending.
        if ( this._queryThread != null ) {
          if ( this._queryThread.ThreadState != ThreadState.Stopped )
            throw new Exception ( "a query is already pending" );

          this._queryThread.Join ();
          this._queryThread = null;
        }
        this._queryThread = new Thread ( new ThreadStart ( this.ThreadExecute ) );
        this._queryThread.Start ();
      }
      // Also thrown after a thread starts, so callers must catch this and wait for the callback
      // rather than expecting a return value.
      throw new QueryDelayedException ();
    }

    public void And ( IQueryExpression expression )
    {
      // The first expression is taken as is and the operator is ignored; later ones wrap the
      // existing tree on the left, so And(a), Or(b), And(c) builds And(Or(a,b),c) with no other
      // precedence.
      if ( this._expressions == null )
        this._expressions = expression;
      else 
        this._expressions = new QueryExpressionAnd ( this._expressions, expression );
    }

    public void Or ( IQueryExpression expression )
    {
      // Same left-nesting rule as And, but wraps with QueryExpressionOr.
      if ( this._expressions == null )
        this._expressions = expression;
      else 
        this._expressions = new QueryExpressionOr ( this._expressions, expression );
    }

    public IQueryExpression Expression
    {
      get { return this._expressions; } 
    }

    void ThreadExecute ()
    {
      // Runs on the background thread, so the callback is invoked on that thread, not the
      // caller's.
      try {
        if ( this._callback != null ) 
          this._callback ( this, ExecuteQuery () );
      } 
      catch ( Exception exc ) {
        // Errors are traced and reported to the callback as a null result, so the callback fires
        // whether or not the query succeeds.
        BraviVia.QUASL.PTrace.DERR ( PTraceConfig.DefaultTraceModule, exc );
        if ( this._callback != null ) 
          this._callback ( this, null );
      }
    }
    
    protected virtual IQueryResult ExecuteQuery ()
    {
      try {
        // A null manager or any exception from it leads to the QueryParser, which loads all
        // objects and filters them in memory.
        IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject ( this._objectType );
        if ( pm != null ) 
          return new QueryResult ( pm.SelectWithQuery ( this ) );
      } 
      catch ( Exception ) { }

      // execute parser
      return new QueryParser().Execute ( this );
    }

    public QueryEvaluateMethod QueryEvaluateMethod
    {
      get { return this._optimizedQueryEvaluateMethod; }
      set { this._optimizedQueryEvaluateMethod = value; }
    }

    #region IDisposable Member

    public void Dispose ()
    {
      // Abort interrupts a pending query before Join waits for the thread to end, so the callback
      // may never be called.
      if ( _queryThread != null ) {
        _queryThread.Abort ();
        _queryThread.Join ();
        _queryThread = null;
      }
    }

    #endregion
  }

  /// <summary>
  /// Projects one property instead of returning whole objects; the result list holds property
  /// values, shaped by Modifier.
  /// </summary>
  public class PropertyQuery : Query, IPropertyQuery
  {
    String _propertyName;

    /// <summary>
    /// By default every object's value is returned, duplicates included, in result order.
    /// </summary>
    PropertyQueryModifier _modifier = PropertyQueryModifier.All;

    public PropertyQuery ( Type classType, String propertyName )
      : base ( classType )
    { 
      _propertyName = propertyName;
    }

    public String PropertyName
    {
      get { return _propertyName; }
      set { _propertyName = value; }
    }

    public PropertyQueryModifier Modifier
    {
      get { return _modifier; }
      set { _modifier = value; }
    }

    protected override IQueryResult ExecuteQuery ()
    {
      try {
        // The manager receives the PropertyQuery itself, so it can do the projection; otherwise
        // the reflection path below is used.
        IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject ( this.QueryType );
        if ( pm != null ) {
          return new QueryResult ( pm.SelectWithQuery ( this ) );
        }
      } 
      catch ( Exception ) { }

      return ExecuteFallback ();
    }

    IQueryResult ExecuteFallback ()
    {
      // The base ExecuteQuery asks the manager again with this same query and then falls back to
      // QueryParser; no objects gives null, not an empty result.
      IQueryResult objectsResult = base.ExecuteQuery ();
      if ( objectsResult == null || objectsResult.Count == 0 )
        return null;

      System.Reflection.MethodInfo getter = null;
      // A missing property makes GetGetter throw, which is swallowed here and reported as a null
      // result.
      try {
        getter = GetGetter ();
      } 
      catch { 
      }
      if ( getter == null )
        return null;

      ArrayList propertyValues = new ArrayList ();

      switch ( Modifier ) {

        case PropertyQueryModifier.All:
          Add_All ( objectsResult, propertyValues, getter );
          break;

        case PropertyQueryModifier.Unique:
          Add_Unique ( objectsResult, propertyValues, getter );
          break;

        case PropertyQueryModifier.Min:
          Add_Min ( objectsResult, propertyValues, getter );
          break;

        case PropertyQueryModifier.Max:
          Add_Max ( objectsResult, propertyValues, getter );
          break;

        case PropertyQueryModifier.Range:
          Add_Range ( objectsResult, propertyValues, getter );
          break;

        default:
          // Only reached for modifier values outside the five handled cases.
          throw new Exception ( "property query modifier not supported" );
      }

      return new QueryResult ( propertyValues );
    }

    void Add_All ( IEnumerable objectsResult, ArrayList propertyValues, System.Reflection.MethodInfo getterMethod )
    {
      foreach ( object obj in objectsResult ) {
        object value = getterMethod.Invoke ( obj, null );
        propertyValues.Add ( value );
      }
    }

    /// <summary>
    /// Duplicates are detected with ArrayList.Contains, i.e. Equals, so each value is compared
    /// against all kept values.
    /// </summary>
    void Add_Unique ( IEnumerable objectsResult, ArrayList propertyValues, System.Reflection.MethodInfo getterMethod )
    {
      foreach ( object obj in objectsResult ) {
        object value = getterMethod.Invoke ( obj, null );
        if ( !propertyValues.Contains ( value ) )
          propertyValues.Add ( value );
      }
    }

    void Add_Min ( IEnumerable objectsResult, ArrayList propertyValues, System.Reflection.MethodInfo getterMethod )
    {
      // The first object's value seeds the minimum; if it is null nothing is added, even when
      // later values are not null.
      IEnumerator e = objectsResult.GetEnumerator ();
      if ( e.MoveNext () ) {
        object min = getterMethod.Invoke ( e.Current, null ); 
        if ( min == null ) 
          return;

        // CompareTo(object) is found by reflection on the first value's runtime type and used for
        // every later value.
        System.Reflection.MethodInfo compareTo = min.GetType().GetMethod ( "CompareTo", new Type[] { typeof ( object ) } );
        if ( compareTo == null ) 
          throw new Exception ( "objects of type " + min.GetType().FullName + " are not compareable" );

        while ( e.MoveNext () ) {
          object obj = getterMethod.Invoke ( e.Current, null );
          // A positive result means the current minimum is larger; for values 5, 3, 8 the minimum
          // goes 5 to 3 and stays, adding 3.
          if ( ((int)compareTo.Invoke(min,new Object[]{obj})) > 0 ) {
            min = obj;
          }
        }
        propertyValues.Add ( min );
      }
    }

    void Add_Max ( IEnumerable objectsResult, ArrayList propertyValues, System.Reflection.MethodInfo getterMethod )
    {
      IEnumerator e = objectsResult.GetEnumerator ();
      if ( e.MoveNext () ) {
        // Mirror of Add_Min: the variable holds the running maximum and is replaced whenever
        // CompareTo reports it smaller.
        object min = getterMethod.Invoke ( e.Current, null ); 
        if ( min == null ) 
          return;

        System.Reflection.MethodInfo compareTo = min.GetType().GetMethod ( "CompareTo", new Type[] { typeof ( object ) } );
        if ( compareTo == null ) 
          throw new Exception ( "objects of type " + min.GetType().FullName + " are not compareable" );

        while ( e.MoveNext () ) {
          object obj = getterMethod.Invoke ( e.Current, null );
          if ( ((int)compareTo.Invoke(min,new Object[]{obj})) < 0 ) {
            min = obj;
          }
        }
        propertyValues.Add ( min );
      }
    }

    void Add_Range ( IEnumerable objectsResult, ArrayList propertyValues, System.Reflection.MethodInfo getterMethod )
    {
      IEnumerator e = objectsResult.GetEnumerator ();
      if ( e.MoveNext () ) {
        // One pass tracks both ends, seeded with the first value; a null first value adds nothing.
        object min = getterMethod.Invoke ( e.Current, null ); 
        if ( min == null ) 
          return;

        object max = min;
        System.Reflection.MethodInfo compareTo = min.GetType().GetMethod ( "CompareTo", new Type[] { typeof ( object ) } );
        if ( compareTo == null ) 
          throw new Exception ( "objects of type " + min.GetType().FullName + " are not compareable" );

        while ( e.MoveNext () ) {
          object obj = getterMethod.Invoke ( e.Current, null );
          if ( ((int)compareTo.Invoke(min,new Object[]{obj})) > 0 ) {
            min = obj;
          }
          if ( ((int)compareTo.Invoke(max,new Object[]{obj})) < 0 ) {
            max = obj;
          }
        }
        // Always two entries, minimum first: values 5, 3, 8 give [3, 8], and a single value v
        // gives [v, v].
        propertyValues.Add ( min );
        propertyValues.Add ( max );
      }
    }

    System.Reflection.MethodInfo GetGetter ()
    {
      // GetProperty returns null for an unknown name, so the following call throws;
      // ExecuteFallback catches this.
      return QueryType.GetProperty ( this.PropertyName ).GetGetMethod ();
    }
  }
}

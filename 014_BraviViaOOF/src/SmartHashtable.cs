/*
 * A Hashtable that raises Changed after Add, Clear, Remove and indexer writes. Values stored as
 * BaseComplexAttribute are unwrapped to their child object when read by key, and GetObject returns
 * the stored value itself. ContainsValue also matches a persistent object by object ID against
 * wrapped values. Handler exceptions are swallowed.
 */
using System;
using System.Collections;

namespace BraviVia.OOF
{
  public class SmartHashtable : Hashtable
  {
    public event EventHandler Changed;

    void RaiseChangedEvent ()
    {
      if ( this.Changed != null ) 
        try {
          Changed ( this, EventArgs.Empty );
        }
        catch {}
    }

    public object GetObject ( object key )
    {
      return base[key];
    }

    public override object this [object key] 
    {
      get {
        object obj = base[key];
        if ( obj is BaseComplexAttribute ) 
          return (obj as BaseComplexAttribute).ChildObject;
        else
          return obj;
      }
      set {
        base[key] = value;
        RaiseChangedEvent ();
      }
    }

    public override bool ContainsValue ( object value )
    {
      IPersistentObject obj = value as IPersistentObject;

      foreach ( object val in this.Values ) {
        
        // Compares the stored value by reference first, wrapper or not.
        if ( val == value ) 
          return true;

        // For a wrapper, a persistent object with a non-null ObjectID matches when the IDs are
        // equal.
        if ( obj != null && obj.ObjectID != null && val is BaseComplexAttribute ) {
          BaseComplexAttribute attr = val as BaseComplexAttribute;
          if ( obj.ObjectID.IsEqual(attr.ChildObjectID) )
            return true;
        }
      }

      return false;
    }

    public override void Add ( object key, object value )
    {
      base.Add ( key, value );
      RaiseChangedEvent ();
    }

    public override void Clear ()
    {
      // Unlike SmartArrayList.Clear, this raises Changed even when the table is already empty.
      base.Clear ();
      RaiseChangedEvent ();
    }


    public override void Remove ( object key )
    {
      // Changed is raised even when the key was not present.
      base.Remove ( key );
      RaiseChangedEvent ();
    }
  }
}

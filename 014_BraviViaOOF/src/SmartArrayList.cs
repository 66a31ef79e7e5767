/*
 * An ArrayList that raises Changed after each mutation. It unwraps BaseComplexAttribute entries to
 * their child object when read by index, while GetObject returns the stored entry itself. Searches
 * by IndexOf also match a persistent object against a wrapper holding the same object ID. Handler
 * exceptions are swallowed so a mutation never fails because of a listener.
 */
using System;
using System.Collections;

namespace BraviVia.OOF
{
  public class SmartArrayList : ArrayList
  {
    public event EventHandler Changed;

    void RaiseChangedEvent ()
    {
      if ( this.Changed != null ) 
        try {
          // Raised after the change has been applied; exceptions from handlers are swallowed.
          Changed ( this, EventArgs.Empty );
        }
        catch {}
    }

    /// <summary>
    /// Raw access: returns the stored item, including a BaseComplexAttribute, without unwrapping.
    /// </summary>
    public object GetObject ( int index )
    {
      return base[index];
    }

    /// dereferences BaseComplexAttribute returning the contained PersistentObject
    public override object this [int index] 
    {
      get {
        object obj = base[index];
        if ( obj is BaseComplexAttribute ) 
          return (obj as BaseComplexAttribute).ChildObject;
        else
          return obj;
      }
      set {
        base[index] = value;
        RaiseChangedEvent ();
      }
    }

    public override int IndexOf ( object value )
    {
      return IndexOf ( value, 0 );
    }

    public override int IndexOf ( object value, int startIndex )
    {
      return IndexOf ( value, startIndex, this.Count - startIndex );
    }

    public override int IndexOf ( object value, int startIndex, int count )
    {
      IPersistentObject obj = value as IPersistentObject;

      // Each position matches either the unwrapped item by reference or, for a wrapper, by
      // comparing the value's ObjectID with the wrapper's ChildObjectID.
      int max = startIndex + count;
      while ( startIndex < max ) {
        if ( this[startIndex] == value )
          return startIndex;

        BaseComplexAttribute attr = GetObject(startIndex) as BaseComplexAttribute;
        if ( attr != null && obj != null && obj.ObjectID.IsEqual(attr.ChildObjectID) )
          return startIndex;

        startIndex++;
      }

      return -1;
    }

    public override int LastIndexOf ( object value )
    {
      return LastIndexOf ( value, 0 );
    }

    public override int LastIndexOf ( object value, int startIndex )
    {
      return LastIndexOf ( value, startIndex, Count - startIndex );
    }

    /// <summary>
    /// Unlike IndexOf, this matches only by reference against the unwrapped item; object IDs are
    /// not compared.
    /// </summary>
    public override int LastIndexOf ( object value, int startIndex, int count )
    {
      int max = startIndex + count;
      while ( max > startIndex  ) {
        max--;
        if ( this[max] == value )
          return max;
      }

      return -1;
    }

    public override object[] ToArray ()
    {
      return (object[]) ToArray ( typeof(object) );
    }

    public override Array ToArray ( Type type )
    {
      int count = 0;
      // Items count only when their type equals the requested type or derives from it; interface
      // types match nothing, since IsSubclassOf ignores interfaces.
      foreach ( object obj in this ) 
        if ( obj.GetType() == type || obj.GetType().IsSubclassOf(type) )
          count++;

      // Two passes: the first sizes the array exactly, the second fills it in list order.
      Array subset = Array.CreateInstance ( type, count ); 
      int i = 0;
      foreach ( object obj in this ) 
        if ( obj.GetType() == type || obj.GetType().IsSubclassOf(type) )
          subset.SetValue ( obj, i++ );

      return subset;
    }

    public override void Sort ()
    {
      Sort ( null );
    }

    public override void Sort ( IComparer comparer )
    {
      this.Sort ( 0, Count, comparer );
    }

    public override void Sort ( int index, int count, IComparer comparer ) 
    {
      throw new Exception ( "not implemented" );
    }

    public override bool Contains ( object item )
    {
      return ( this.IndexOf(item) != -1 );
    }

    public override int Add ( object value )
    {
      int i = base.Add ( value );
      RaiseChangedEvent ();
      return i;
    }

    public override void AddRange ( ICollection c )
    {
      base.AddRange ( c );
      RaiseChangedEvent ();
    }

    public override void Remove ( object obj )
    {
      // Changed is raised whether or not the item was found.
      base.Remove ( obj );
      RaiseChangedEvent ();
    }

    public override void RemoveAt ( int index )
    {
      base.RemoveAt ( index );
      RaiseChangedEvent ();
    }

    public override void RemoveRange ( int index, int count )
    {
      base.RemoveRange ( index, count );
      RaiseChangedEvent ();
    }

    public override void Clear ()
    {
      // Clearing an empty list raises no event.
      if ( this.Count == 0 )
        return;
      base.Clear ();
      RaiseChangedEvent ();
    }

    public override void Insert ( int index, object value )
    {
      base.Insert ( index, value );
      RaiseChangedEvent ();
    }

    public override void InsertRange ( int index, ICollection c )
    {
      base.InsertRange ( index, c );
      RaiseChangedEvent ();
    }

    public override void SetRange ( int index, ICollection c )
    {
      base.SetRange ( index, c );
      RaiseChangedEvent ();
    }

    public override void Reverse ()
    {
      base.Reverse ();
      RaiseChangedEvent ();
    }

    public override void Reverse ( int index, int count )
    {
      base.Reverse ( index, count );
      RaiseChangedEvent ();
    }
  }
}

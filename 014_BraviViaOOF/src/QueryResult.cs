/*
 * Holds query results as an ArrayList, with a count and a sort setting. A list passed in is stored
 * by reference, not copied.
 */
using System.Collections;

namespace BraviVia.OOF
{
  public class QueryResult : IQueryResult
  {
    ArrayList _items;

    QuerySortType _sorting;

    public QueryResult ()
    {
      _sorting = QuerySortType.none;
      _items = new ArrayList ();
    }

    public QueryResult ( ArrayList list )
    {
      _items = list;
    }

    public ArrayList Items
    {
      get { return _items; }
    }

    public int Count
    {
      // A null list counts as zero items.
      get { if ( this._items == null ) return 0; return this._items.Count; }
    }

    public QuerySortType Sorting
    {
      get { return _sorting; }
      set { this._sorting = value; }
    }

    public IEnumerator GetEnumerator ()
    {
      return _items.GetEnumerator ();
    }
  }
}

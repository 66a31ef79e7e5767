/*
 * A list of objects sharing one runtime type, filtered with a query converted for that type. Begin
 * must run before Execute, and End after it, to bracket the expression's execution.
 */
using System;
using System.Collections;

namespace BraviVia.OOF
{
  public class QueryEvaluationList : ArrayList
  {
    private Type _objectType;
    private IQuery _query;
    private QueryEvaluateMethod _method;

    public QueryEvaluationList ( Type objectType )
    {
      _objectType = objectType;
    }

    public IQuery Query
    {
      get { return _query; }
      set { _query = value; }
    }

    public void Begin ()
    {
      if ( _query == null ) 
        return;

      // Conversion may replace _query with a new Query that has no compiled evaluate method, so
      // the interpreted expression is then used.
      ConvertQuery (); 

      _method = null;
      if ( _query.Expression != null ) {
        _query.Expression.BeginExecute ();
        if ( _query is Query )
          _method = (_query as Query).QueryEvaluateMethod; 
        // Without a compiled predicate, the expression tree's own Execute is the filter.
        if ( _method == null )
          _method = new QueryEvaluateMethod ( _query.Expression.Execute ); 
      }
    }

    public void Execute ( ArrayList resultList )
    {
      // Expects Begin to have run with a non-null Query; a query folded to false adds nothing.
      if ( _query.Expression is QueryExpressionFalse )
        return;

      // No method means the query has no expression, so every object in this list matches.
      if ( _method == null ) {
        resultList.AddRange ( this );
        return;
      } 

      foreach ( IPersistentObject pobj in this ) {
        if ( _method ( pobj ) )
          resultList.Add ( pobj );
      }
    }

    public void End ()
    {
      if ( _query != null && _query.Expression != null )
        _query.Expression.EndExecute ();
    }

    void ConvertQuery ()
    {
      IQueryConverter converter = new QueryConverter ();
      _query = converter.Convert ( _query, _objectType ); 
    } 
  }
}

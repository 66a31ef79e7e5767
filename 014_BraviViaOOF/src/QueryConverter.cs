/*
 * Rewrites a query's expression tree using converter attributes found on an object type. Each leaf
 * expression is offered to those converters in turn. And/Or nodes are rebuilt only when a child
 * changed, and constant true or false children are folded away. A type with no such attributes
 * gets the query back unchanged.
 */
using System;
using System.Collections;

namespace BraviVia.OOF
{
  public class QueryConverter : IQueryConverter
  {
    public QueryConverter ()
    {}

    public IQuery Convert ( IQuery query, Type objectType )
    {
      ArrayList converters = GetConverters ( objectType );
      if ( converters == null )
        return query;

      // The copy keeps only the query type and the expression; callback, sorting and any compiled
      // evaluate method are not carried over.
      Query convertedQuery = new Query ( query.QueryType );
      IQueryExpression expression = ConvertExpression ( query.Expression, converters );
      // A tree that folded to true means no filter, so the new query is left with no expression.
      if ( !( expression is QueryExpressionTrue ) )
        convertedQuery.And ( expression );

      return convertedQuery;
    }

    ArrayList GetConverters ( Type objectType )
    {
      ArrayList converters = null;

      // Attributes are read with inheritance, so converters declared on base types also apply;
      // null is returned rather than an empty list when none match.
      object[] attriutes = objectType.GetCustomAttributes ( true );
      foreach ( object attribute in attriutes ) {
        if ( attribute is IQueryExpressionConverter ) {
          if ( converters == null )
            converters = new ArrayList ();
          converters.Add ( attribute );
        }
      }

      return converters;
    }

    IQueryExpression ConvertExpression ( IQueryExpression expression, ArrayList converters )
    {
      if ( expression == null )
        return null;

      if ( expression is QueryExpressionAnd )
        return ConvertExpressionAnd ( expression as QueryExpressionAnd, converters );

      if ( expression is QueryExpressionOr )
        return ConvertExpressionOr ( expression as QueryExpressionOr, converters );

      // Change is detected by reference: the first converter returning a different object wins,
      // and the rest are skipped.
      foreach ( IQueryExpressionConverter converter in converters ) {
        IQueryExpression convertedExpression = converter.Convert ( expression );
        if ( convertedExpression != expression ) {
          return convertedExpression;
        }
      }
      return expression;
    }

    IQueryExpression ConvertExpressionAnd ( QueryExpressionAnd expression, ArrayList converters )
    {
      IQueryExpression x1 = ConvertExpression ( expression.Expression1, converters );
      IQueryExpression x2 = ConvertExpression ( expression.Expression2, converters );

      // Children are compared by reference; if neither changed, the original node is returned and
      // nothing is allocated.
      if ( x1 != expression.Expression1 || x2 != expression.Expression2 ) {

        // Folding for And: a null or true side drops out, and a false side makes the whole node
        // false.
        if ( x1 == null || x1 is QueryExpressionTrue )
          return x2;
        else if ( x1 is QueryExpressionFalse )
          return x1;

        if ( x2 == null || x2 is QueryExpressionTrue )
          return x1;
        else if ( x2 is QueryExpressionFalse )
          return x2;

        return new QueryExpressionAnd ( x1, x2 );
      }

      return expression;
    }

    IQueryExpression ConvertExpressionOr ( QueryExpressionOr expression, ArrayList converters )
    {
      IQueryExpression x1 = ConvertExpression ( expression.Expression1, converters );
      IQueryExpression x2 = ConvertExpression ( expression.Expression2, converters );

      if ( x1 != expression.Expression1 || x2 != expression.Expression2 ) {

        // Folding for Or is the dual: a null or false side drops out, and a true side makes the
        // whole node true.
        if ( x1 == null || x1 is QueryExpressionFalse )
          return x2;
        else if ( x1 is QueryExpressionTrue )
          return x1;

        if ( x2 == null || x2 is QueryExpressionFalse )
          return x1;
        else if ( x2 is QueryExpressionTrue )
          return x2;

        return new QueryExpressionOr ( x1, x2 );
      }

      return expression;
    }
  }
}

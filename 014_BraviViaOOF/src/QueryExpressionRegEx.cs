/*
 * Defines a query expression whose constructor only passes property and compareTo to its base
 * class.
 */
using System;

namespace BraviVia.OOF
{
	public class QueryExpressionRegEx : AbstractQueryExpressionCompare, IQueryExpression
	{	
        public QueryExpressionRegEx( String property, String compareTo ) : base( property, compareTo )
		{
		
		}
    }
}

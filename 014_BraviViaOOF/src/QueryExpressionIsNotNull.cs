/*
 * Matches objects whose named property reads as non-null; for the property Name the source text is
 * "obj.Name != null".
 */
namespace BraviVia.OOF
{
	public class QueryExpressionIsNotNull : AbstractQueryExpressionCompare, IQueryExpression
	{
		public QueryExpressionIsNotNull(string property) : base(property)
		{
			_sourceCode = "obj." + property + " != null";
			_method = new CompareMethod(ExecuteIsNotNull);
		}

		private bool ExecuteIsNotNull(IPersistentObject obj)
		{
			return (GetPropertyValue(obj) != null);
		}
	}
}

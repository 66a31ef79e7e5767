/*
 * Matches objects whose named property reads as null, including a missing or unreadable property;
 * for Name the text is "obj.Name == null".
 */
namespace BraviVia.OOF
{
	public class QueryExpressionIsNull : AbstractQueryExpressionCompare, IQueryExpression
	{
		public QueryExpressionIsNull(string property) : base(property)
		{
			_sourceCode = "obj." + property + " == null";
			_method = new CompareMethod(ExecuteIsNull);
		}

		private bool ExecuteIsNull(IPersistentObject obj)
		{
			return (GetPropertyValue(obj) == null);
		}
	}
}

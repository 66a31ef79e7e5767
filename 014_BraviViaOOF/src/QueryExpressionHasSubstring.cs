/*
 * Tests whether a property's text contains a given string, both as C# text built around IndexOf
 * with a verbatim literal and as a delegate.
 */
using System;
using BraviVia.QUASL;

namespace BraviVia.OOF {
  public class QueryExpressionHasSubstring : AbstractQueryExpressionCompare, IQueryExpression {
		
    public QueryExpressionHasSubstring(string property, string compareTo) : base(property, compareTo) {
      _sourceCode = "obj." + property + ".IndexOf(@\"" + (compareTo == null ? null : compareTo.Replace("\"", "\"\"")) + "\") >= 0";
      _method = new CompareMethod(ExecuteString);
    }
		
    private bool ExecuteString(IPersistentObject obj) {
      // A null property value throws NullReferenceException.
      return GetPropertyValue(obj).ToString().IndexOf(CompareString) >= 0;
    }
  }
}

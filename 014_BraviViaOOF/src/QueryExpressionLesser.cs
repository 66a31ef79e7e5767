/*
 * Builds less-than tests for numbers, dates and time spans. Each constructor records both the C#
 * text obj.<property> < value and a delegate to the Execute method for the same type, and the two
 * must stay in step.
 */
using System;
using System.Globalization;
using BraviVia.QUASL;


namespace BraviVia.OOF {
  public class QueryExpressionLesser : AbstractQueryExpressionCompare, IQueryExpression {
		
    public QueryExpressionLesser(string property, int compareTo) : base(property, compareTo) {
      _sourceCode = "obj." + property + " < " + compareTo.ToString();
      _method = new CompareMethod(ExecuteInt);
    }
		
    public QueryExpressionLesser(string property, long compareTo) : base(property, compareTo) {
      _sourceCode = "obj." + property + " < " + compareTo.ToString();
      _method = new CompareMethod(ExecuteLong);
    }
		
    public QueryExpressionLesser(string property, float compareTo) : base(property, compareTo) {
      _sourceCode = "obj." + property + " < " + compareTo.ToString("R", CultureInfo.InvariantCulture) + "F";
      _method = new CompareMethod(ExecuteFloat);
    }
		
    public QueryExpressionLesser(string property, double compareTo) : base(property, compareTo) {
      // "R" keeps every digit a double needs to read back unchanged; 1e20 becomes 1E+20, which is
      // still a valid C# literal.
      _sourceCode = "obj." + property + " < " + compareTo.ToString("R", CultureInfo.InvariantCulture);
      _method = new CompareMethod(ExecuteDouble);
    }

    public QueryExpressionLesser(string property, DateTime compareTo) : base(property, compareTo) {
      _sourceCode = "obj." + property + ".Ticks < " + compareTo.Ticks.ToString();
      _method = new CompareMethod(ExecuteDateTime);
    }

    public QueryExpressionLesser(string property, TimeSpan compareTo) : base(property, compareTo) {
      // Example: a TimeSpan of one second has 10000000 ticks, giving obj.X.Ticks < 10000000.
      _sourceCode = "obj." + property + ".Ticks < " + compareTo.Ticks.ToString();
      _method = new CompareMethod(ExecuteTimeSpan);
    }

    private bool ExecuteInt(IPersistentObject obj) {
      return int.Parse(GetPropertyValue(obj).ToString()) < CompareInt;
    }

    private bool ExecuteLong(IPersistentObject obj) {
      return long.Parse(GetPropertyValue(obj).ToString()) < CompareLong;
    }

    private bool ExecuteFloat(IPersistentObject obj) {
      // float.Parse uses the current culture, the same culture that the ToString() before it used.
      return float.Parse(GetPropertyValue(obj).ToString()) < CompareFloat;
    }

    private bool ExecuteDouble(IPersistentObject obj) {
      return double.Parse(GetPropertyValue(obj).ToString()) < CompareDouble;
    }

    private bool ExecuteDateTime(IPersistentObject obj) {
      return ((DateTime) GetPropertyValue(obj)) < CompareDate;
    }

    private bool ExecuteTimeSpan(IPersistentObject obj) {
      // Unboxes, so a property value that is not a TimeSpan throws InvalidCastException.
      return ((TimeSpan) GetPropertyValue(obj)) < CompareTimeSpan;
    }
  }
}

/*
 * Builds greater-or-equal tests for int, long, float, double, DateTime and TimeSpan. The
 * constructor chosen by overload resolution writes the C# text obj.<property> >= value into
 * _sourceCode and binds _method to the Execute method of the same type, which repeats the test on
 * the live property value.
 */
using System;
using System.Globalization;
using BraviVia.QUASL;


namespace BraviVia.OOF {
  public class QueryExpressionGreaterEqual : AbstractQueryExpressionCompare, IQueryExpression {
		
    public QueryExpressionGreaterEqual(string property, int compareTo) : base(property, compareTo) {
      _sourceCode = "obj." + property + " >= " + compareTo.ToString();
      _method = new CompareMethod(ExecuteInt);
    }
		
    public QueryExpressionGreaterEqual(string property, long compareTo) : base(property, compareTo) {
      _sourceCode = "obj." + property + " >= " + compareTo.ToString();
      _method = new CompareMethod(ExecuteLong);
    }
		
    public QueryExpressionGreaterEqual(string property, float compareTo) : base(property, compareTo) {
      // Example: 0.1f formats with "R" as 0.1, and the F suffix makes the text obj.X >= 0.1F.
      _sourceCode = "obj." + property + " >= " + compareTo.ToString("R", CultureInfo.InvariantCulture) + "F";
      _method = new CompareMethod(ExecuteFloat);
    }
		
    public QueryExpressionGreaterEqual(string property, double compareTo) : base(property, compareTo) {
      // A double needs no suffix. For example, 3.0 formats as 3, and C# widens that int literal
      // back to double in the comparison.
      _sourceCode = "obj." + property + " >= " + compareTo.ToString("R", CultureInfo.InvariantCulture);
      _method = new CompareMethod(ExecuteDouble);
    }
		
    public QueryExpressionGreaterEqual(string property, DateTime compareTo) : base(property, compareTo) {
      _sourceCode = "obj." + property + ".Ticks >= " + compareTo.Ticks.ToString();
      _method = new CompareMethod(ExecuteDateTime);
    }

    public QueryExpressionGreaterEqual(string property, TimeSpan compareTo) : base(property, compareTo) {
      _sourceCode = "obj." + property + ".Ticks >= " + compareTo.Ticks.ToString();
      _method = new CompareMethod(ExecuteTimeSpan);
    }

    private bool ExecuteInt(IPersistentObject obj) {
      // This round trip through ToString() and int.Parse throws on a null or non-numeric property
      // value instead of returning false.
      return int.Parse(GetPropertyValue(obj).ToString()) >= CompareInt;
    }

    private bool ExecuteLong(IPersistentObject obj) {
      return long.Parse(GetPropertyValue(obj).ToString()) >= CompareLong;
    }

    private bool ExecuteFloat(IPersistentObject obj) {
      return float.Parse(GetPropertyValue(obj).ToString()) >= CompareFloat;
    }

    private bool ExecuteDouble(IPersistentObject obj) {
      return double.Parse(GetPropertyValue(obj).ToString()) >= CompareDouble;
    }
		
    private bool ExecuteDateTime(IPersistentObject obj) {
      // The unboxing cast requires a DateTime value and throws InvalidCastException for anything
      // else.
      return ((DateTime) GetPropertyValue(obj)) >= CompareDate;
    }

    private bool ExecuteTimeSpan(IPersistentObject obj) {
      return ((TimeSpan) GetPropertyValue(obj)) >= CompareTimeSpan;
    }
  }
}

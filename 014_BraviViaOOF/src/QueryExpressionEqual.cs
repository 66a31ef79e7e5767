/*
 * Builds one equality test per value type. Each constructor stores the C# text of the test in
 * _sourceCode and points _method at the matching Execute method, which reads the object's property
 * value and compares it. The text and the delegate state the same test twice, so a change to one
 * constructor needs the same change in both. Numbers are written with invariant formatting, and
 * dates and time spans by their Ticks.
 */
using System;
using System.Globalization;
using BraviVia.QUASL;

namespace BraviVia.OOF {
  public class QueryExpressionEqual : AbstractQueryExpressionCompare, IQueryExpression {
		
    public QueryExpressionEqual(string property, IObjectID compareTo) : base(property, compareTo) {
      // The ID is written as a string in a verbatim literal, so the text compares IDToString()
      // results, while ExecuteOID compares with IsEqual.
      _sourceCode = "obj." + property + ".IDToString() == @\"" + compareTo.IDToString().Replace("\"", "\"\"") + "\"";
      _method = new CompareMethod(ExecuteOID);
    }

    public QueryExpressionEqual(string property, string compareTo) : base(property, compareTo) {
      // The value is placed in a verbatim string literal; a double quote inside compareTo is
      // doubled here.
      _sourceCode = "obj." + property + " == @\"" + (compareTo == null ? null : compareTo.Replace("\"", "\"\"")) + "\"";
      _method = new CompareMethod(ExecuteString);
    }

    public QueryExpressionEqual(string property, bool compareTo) : base(property, compareTo) {
      _sourceCode = "obj." + property + " == " + (compareTo ? "true" : "false");
      _method = new CompareMethod(ExecuteBool);
    }

    public QueryExpressionEqual(string property, int compareTo) : base(property, compareTo) {
      _sourceCode = "obj." + property + " == " + compareTo.ToString();
      _method = new CompareMethod(ExecuteInt);
    }

    public QueryExpressionEqual(string property, long compareTo) : base(property, compareTo) {
      _sourceCode = "obj." + property + " == " + compareTo.ToString();
      _method = new CompareMethod(ExecuteLong);
    }

    public QueryExpressionEqual(string property, float compareTo) : base(property, compareTo) {
      // The "R" format gives digits that read back to the same float, and the F suffix keeps the
      // literal a float; 1.5f becomes obj.X == 1.5F.
      _sourceCode = "obj." + property + " == " + compareTo.ToString("R", CultureInfo.InvariantCulture) + "F";
      _method = new CompareMethod(ExecuteFloat);
    }

    public QueryExpressionEqual(string property, double compareTo) : base(property, compareTo) {
      _sourceCode = "obj." + property + " == " + compareTo.ToString("R", CultureInfo.InvariantCulture);
      _method = new CompareMethod(ExecuteDouble);
    }

    public QueryExpressionEqual(string property, DateTime compareTo) : base(property, compareTo) {
      // DateTime's == operator compares Ticks only, so the text compares Ticks as well.
      _sourceCode = "obj." + property + ".Ticks == " + compareTo.Ticks.ToString();
      _method = new CompareMethod(ExecuteDateTime);
    }

    public QueryExpressionEqual(string property, TimeSpan compareTo) : base(property, compareTo) {
      _sourceCode = "obj." + property + ".Ticks == " + compareTo.Ticks.ToString();
      _method = new CompareMethod(ExecuteTimeSpan);
    }

    private bool ExecuteString(IPersistentObject obj) {
      object val = GetPropertyValue(obj);
      // A null property value matches only a null CompareString. Otherwise the value's ToString()
      // is compared, so an int 5 matches "5".
      if(val == null) return CompareString == null;
      return val.ToString() == CompareString;
    }

    private bool ExecuteOID(IPersistentObject obj) {
      return CompareOID.IsEqual(GetPropertyValue(obj) as IObjectID);
    }

    private bool ExecuteInt(IPersistentObject obj) {
      // The value goes through ToString() and int.Parse. A null value throws
      // NullReferenceException, and a non-numeric one throws FormatException.
      return int.Parse(GetPropertyValue(obj).ToString()) == CompareInt;
    }
		
    private bool ExecuteBool(IPersistentObject obj) {
      // bool.Parse ignores case, so a boxed true, whose text is True, parses back.
      return bool.Parse(GetPropertyValue(obj).ToString()) == CompareBool;
    }

    private bool ExecuteLong(IPersistentObject obj) {
      return long.Parse(GetPropertyValue(obj).ToString()) == CompareLong;
    }
		
    private bool ExecuteFloat(IPersistentObject obj) {
      return float.Parse(GetPropertyValue(obj).ToString()) == CompareFloat;
    }
		
    private bool ExecuteDouble(IPersistentObject obj) {
      return double.Parse(GetPropertyValue(obj).ToString()) == CompareDouble;
    }

    private bool ExecuteDateTime(IPersistentObject obj) {
      // This is an unboxing cast: a value of any other type throws InvalidCastException.
      return ((DateTime) GetPropertyValue(obj)) == CompareDate;
    }

    private bool ExecuteTimeSpan(IPersistentObject obj) {
      return ((TimeSpan) GetPropertyValue(obj)) == CompareTimeSpan;
    }
  }
}

/*
 * Tests whether an object, or the object held in one of its properties, is among the items another
 * query returns. That query's result is cached until EndExecute.
 */
using System;
using System.Reflection;

namespace BraviVia.OOF {
  public class QueryExpressionIn : IQueryExpression {
    private IQuery        _query       = null;
    private string        _property    = null;
    private IQueryResult  _queryResult = null;

    public QueryExpressionIn(string property, IQuery query) {
      if(query == null)
        throw new Exception("missing query for IN expression");
      _query      = query;
      _property   = property;
    }

    public bool Execute(IPersistentObject obj) {
      IPersistentObject persObj = null;

      if(_property != null) {
        try {
          // A missing or non-public property leaves a null that throws here; the catch turns that
          // into false.
          MethodInfo getMethod = obj.GetType().GetProperty(_property).GetGetMethod(false);
          object val = getMethod.Invoke(obj, null);
          if(val == null)
            return false;
          persObj = val as IPersistentObject;
          if(persObj == null)
            return false;
        } catch(Exception) {
          return false;
        }
      } else
        persObj = obj;

      IQueryResult queryResult = GetQueryResult();
      if(queryResult == null)
        return false;
      return queryResult.Items.Contains(persObj);
    }

    private IQueryResult GetQueryResult() {
      // Runs the query on first use, and reruns it while it returns null. EndExecute clears the
      // cache so the next pass runs it again.
      if(_queryResult == null)
        _queryResult = _query.Execute();
      return _queryResult;
    }

    public void BeginExecute() {
    }

    public void EndExecute() {
      _queryResult = null;
    }
  }
}

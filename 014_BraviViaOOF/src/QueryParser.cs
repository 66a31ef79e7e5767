/*
 * Filters persistent objects in memory when no manager can run a query itself. All objects of the
 * query type are loaded from the manager and grouped by exact runtime type. Each group converts
 * the query for its own type, and all groups are begun, executed and ended in three separate
 * passes. Every failure is reported as a null result.
 */
using System;
using System.Collections;

namespace BraviVia.OOF
{
  public class QueryParser
  {
    public IQueryResult Execute ( IQuery query )
    {
      Query q = query as Query;
      if ( q == null )
        return null;

      IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject ( query.QueryType );
      if ( pm == null )
        return null;

      try {
        ArrayList list = EvaluateList ( pm, q );
        if ( list == null )
          return null;

        return new QueryResult ( list );
      }
      catch {
        return null;
      }
    }

    public ArrayList EvaluateList ( IPersistenceManager pm, Query query )
    {
      ArrayList l = pm.SelectAll ();
      // An empty or null store gives null, which Execute reports as a null result rather than an
      // empty one.
      if ( l == null || l.Count == 0 ) 
        return null;

      return EvaluateList ( l, query );
    }

    public ArrayList EvaluateList ( ArrayList list, Query query )
    {
      bool allOfQueryType = true;
      Type classType = query.QueryType;

      // With no expression the list is filtered in place, removing anything not of the query type;
      // i is only advanced when an item is kept.
      if ( query.Expression == null ) {
        int i = 0;
        while ( i < list.Count ) {
          if ( classType.IsInstanceOfType ( list[i] ) ) {
            i++;
            continue;
          }
          if ( allOfQueryType ) allOfQueryType = false;         // query result not all objects of the correct type
          list.RemoveAt ( i );
        }
        return list;
      }

      // Grouping by exact type lets each subtype apply the converter attributes declared on it.
      Hashtable evaluationLists = new Hashtable ();
      foreach ( Object obj in list ) {
        if ( classType.IsInstanceOfType ( obj ) )
          AddObjectToEvaluationLists ( evaluationLists, obj );
        else if ( allOfQueryType )
          allOfQueryType = false;         // query result not all objects of the correct type
      }

      // Every group is begun before any executes and ended only after all have run, so expressions
      // bracket the whole evaluation.
      foreach ( QueryEvaluationList l in evaluationLists.Values ) {
        l.Query = query;
        l.Begin ();
      }

      ArrayList results = new ArrayList ();
      foreach ( QueryEvaluationList l in evaluationLists.Values ) {
        l.Execute ( results );
      }

      foreach ( QueryEvaluationList l in evaluationLists.Values ) {
        l.End ();
      }
      
      // Results follow Hashtable enumeration order of the groups, so objects of different types
      // may not keep their loaded order.
      return results;
    }

    void AddObjectToEvaluationLists ( Hashtable evaluationLists, object obj )
    {
      Type objectType = obj.GetType ();
      if ( evaluationLists.ContainsKey ( objectType ) ) {
        (evaluationLists[objectType] as QueryEvaluationList).Add ( obj );
      }
      else {
        QueryEvaluationList evaluationList = new QueryEvaluationList ( objectType );
        evaluationList.Add ( obj );
        evaluationLists.Add ( objectType, evaluationList );
      }
    }
  }
}

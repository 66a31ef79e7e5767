/*
 * Query condition that matches each object at random, about half the time.
 */
using System;


namespace BraviVia.OOF
{
	public class QueryExpressionRandomBool : IQueryExpression, ICompilableQueryExpression
	{
		private System.Random _rand = null;
		
		public QueryExpressionRandomBool()
		{
			_rand = new Random();
		}

		public bool Execute(IPersistentObject obj)
		{
			// Next(2) returns 0 or 1, so repeated calls on the same object can disagree.
			return _rand.Next(2) != 0;
		}	

		public void BeginExecute()
		{
			
		}

		public void EndExecute()
		{
			
		}

		public string SourceCode
		{
			get
			{
				return "DateTime.Ticks&1 == 1";
			}
		}
	}
}

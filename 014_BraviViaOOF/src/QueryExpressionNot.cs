/*
 * Negation of one required query expression, both when it is evaluated and in its source text.
 */
using System;


namespace BraviVia.OOF
{
	public class QueryExpressionNot : IQueryExpression, ICompilableQueryExpression
	{
		IQueryExpression _expression;

		public QueryExpressionNot(IQueryExpression expression)
		{
			if (expression == null)
			{
				throw new Exception("missing expression to invert");
			}
			_expression = expression;
		}

		public bool Execute(IPersistentObject obj)
		{
			return ! _expression.Execute(obj);
		}	

		public void BeginExecute()
		{
			
		}

		public void EndExecute()
		{
			_expression.EndExecute();
			
		}

		public IQueryExpression Expression
		{
			get
			{
				return _expression;
			}
		}
		
		public string SourceCode
		{
			get
			{
				if (Expression is ICompilableQueryExpression)
				{
					// The operand's text is wrapped in !(...) without folding, so Not of
					// QueryExpressionTrue yields "!(true)", which And and Or do not treat as a
					// literal because they compare exact strings.
					return "!(" + (Expression as ICompilableQueryExpression).SourceCode + ")";
				}
				throw new Exception("nested query expression is not compilable");
			}
		}
	}
}

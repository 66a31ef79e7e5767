/*
 * Disjunction of two query expressions, both required to be non-null. Execute evaluates the second
 * only when the first does not match. SourceCode builds the combined text: a "true" operand
 * decides the result and "false" operands are dropped.
 */
using System;


namespace BraviVia.OOF
{
	
	public class QueryExpressionOr : IQueryExpression, ICompilableQueryExpression
	{
		IQueryExpression _expression1;
		IQueryExpression _expression2;

		public QueryExpressionOr(IQueryExpression expression1, IQueryExpression expression2)
		{
			if (expression1 == null)
			{
				throw new Exception("missing expression to invert");
			}
			_expression1 = expression1;

			if (expression2 == null)
			{
				throw new Exception("missing expression to invert");
			}
			_expression2 = expression2;
		}

		public bool Execute(IPersistentObject obj)
		{
			return _expression1.Execute(obj) || _expression2.Execute(obj);
		}	

		public void BeginExecute()
		{
			Expression1.BeginExecute();
			Expression2.BeginExecute();
		}

		public void EndExecute()
		{
			Expression1.EndExecute();
			Expression2.EndExecute();
		}

		public IQueryExpression Expression1
		{
			get
			{
				return _expression1;
			}
		}

		public IQueryExpression Expression2
		{
			get
			{
				return _expression2;
			}
		}

		public string SourceCode
		{
			get
			{
				string code1 = null;
				string code2 = null;

				if (Expression1 != null)
				{
					ICompilableQueryExpression expression = Expression1 as ICompilableQueryExpression;
					if (expression == null)
					{
						throw new Exception("nested exception is not compilable");	
					}
					code1 = expression.SourceCode;
					// When the first text is "true" the second operand is never asked for its
					// SourceCode, so a second operand that is not compilable does not throw here.
					if (code1 == "true")
					{
						return "true";
					}
					else if (code1 == "false")
					{
						code1 = null;
					}
				}

				if (Expression2 != null)
				{
					ICompilableQueryExpression expression = Expression2 as ICompilableQueryExpression;
					if (expression == null)
					{
						throw new Exception("nested exception is not compilable");	
					}
					code2 = expression.SourceCode;
					if (code2 == "true")
					{
						return "true";
					}
					else if (code2 == "false")
					{
						code2 = null;
					}
				}

				// Example: "obj.A == null" and "obj.B == null" give "(obj.A == null) || (obj.B ==
				// null)"; a single "false" operand leaves just the other text, and two give
				// "false".
				if (code1 != null && code2 != null)
				{
					return "(" + code1 + ") || (" + code2 + ")";
				}
				else if (code1 != null)
				{
					return code1;
				}
				else if (code2 != null)
				{
					return code2;
				}
				return "false";
			}
		}
	}
}

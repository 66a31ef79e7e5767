/*
 * Query condition that matches no object, with the literal "false" as its source text.
 */
namespace BraviVia.OOF
{
	public class QueryExpressionFalse : IQueryExpression, ICompilableQueryExpression
	{
		public bool Execute(IPersistentObject obj)
		{
			return false;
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
				return "false";
			}
		}
	}
}

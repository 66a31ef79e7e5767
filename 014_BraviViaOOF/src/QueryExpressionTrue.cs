namespace BraviVia.OOF
{
	public class QueryExpressionTrue : IQueryExpression, ICompilableQueryExpression
	{
		public bool Execute(IPersistentObject obj)
		{
			return true;
		}	

		public void BeginExecute()
		{
			
		}

		public void EndExecute()
		{
			
		}

		/// <summary>
		/// Returns null rather than "true", so And and Or parents treat this operand as absent, not
		/// as a constant.
		/// </summary>
		public string SourceCode
		{
			get
			{
				return null;
			}
		}
	}
}

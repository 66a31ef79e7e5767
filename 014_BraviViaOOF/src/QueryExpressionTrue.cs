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
		/// Or parents short-circuit on this literal and And parents drop it.
		/// </summary>
		public string SourceCode
		{
			get
			{
				return "true";
			}
		}
	}
}

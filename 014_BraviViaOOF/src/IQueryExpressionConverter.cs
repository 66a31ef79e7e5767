using System;

namespace BraviVia.OOF
{
	/// <summary>
	/// a converter for query expressions; 
	/// can convert an expression into a new one
	/// </summary>
	public interface IQueryExpressionConverter
	{
		/// <summary>
		/// converts and returns a new expression
		/// </summary>
		IQueryExpression Convert(IQueryExpression expression);
	}
}

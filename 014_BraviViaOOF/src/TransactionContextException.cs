/*
 * Declares a parameterless void delegate type and an exception that can carry the
 * TransactionContext it concerns.
 */
using System;

namespace BraviVia.OOF
{
	#region public delegates
	public delegate void ActionModelExecuteMethod();
	#endregion


		public class TransactionContextException: Exception
	{
		TransactionContext _transactionContext ;

		public TransactionContextException(String message): base(message)
		{
		}

		/// <summary>
		/// Chains to the message-only constructor, then stores the context; with that constructor
		/// alone the property stays null.
		/// </summary>
		public TransactionContextException(String message,TransactionContext transactionContext): this(message)
		{
			_transactionContext = transactionContext;
		}

		///<summary>
		/// the transaction context that caused the exception
		///</summary>
		public TransactionContext TransactionContext
		{
			get { return _transactionContext; }
		}
	}
}

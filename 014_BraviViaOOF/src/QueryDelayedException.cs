/*
 * According to its message, signals that a query's result is delivered through a callback rather
 * than as a return value.
 */
using System;

namespace BraviVia.OOF
{
	public class QueryDelayedException : Exception
	{
		public QueryDelayedException() : base("Notice: query result is returned by callback")
		{
		}
	}
}

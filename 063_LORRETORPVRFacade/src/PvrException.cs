/*
 * Defines this facade's own exception type on ApplicationException, with the usual three
 * constructor forms.
 */
using System;

namespace LORRETOR.PVR.Facade
{
	public class PvrException : ApplicationException
	{
		public PvrException() 
			: base()
		{
		}

		public PvrException(string message)
			: base(message)
		{
		}

		public PvrException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}

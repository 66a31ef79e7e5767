using System;

namespace LORRETOR.Controller.Base
{
	/// <summary>
	/// Base of the exceptions a controller throws to its UI, with the failure it wraps.
	/// </summary>
	public class ControllerException : Exception
	{
		public ControllerException(string aMessage, Exception anInnerException)
			: base(aMessage, anInnerException)
		{
		}
	}
}

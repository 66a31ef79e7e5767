using System;

namespace LORRETOR.UI.FormSwitching
{
	/// <summary>
	///  This is an exception that can be raised during opration on the transition map.
	/// </summary>
	public class TransitionMapException : ApplicationException
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="aMessage">The message associated to the exception.</param>
		public TransitionMapException(string aMessage) : base(aMessage)
		{
		}
	}
}

using System;

namespace BraviVia.Translation {
	/// <summary>
	/// The StringTableException class represents exceptions thrown by 
	/// the StringTable class.
	/// </summary>
	public class StringTableException : ApplicationException 
	{

		/// <summary>
		/// Base for errors raised by StringTable itself.
		/// </summary>
		public StringTableException(string aMessage) : base(aMessage) 
		{
		}
	}
}

using System;
using System.Xml;

namespace LORRETOR.UI.FormSwitching
{
	/// <summary>
	/// An Exception associated to the TransitionMapBuilder.
	/// </summary>
	public class TransitionMapBuilderException : ApplicationException
	{
		private string message;

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="aMessage">The message associated to the exception.</param>
		/// <param name="aReader">The xml reader instance.</param>
		public TransitionMapBuilderException(string aMessage, XmlTextReader aReader)
		{
			// The base constructor gets no message, so Message is overridden to return this text.
			message = aMessage;
			// Position is that of the reader when the error is raised, i.e. the offending element.
			message += String.Format(" Error in file {0}, line {1}, position {2}.",
				aReader.BaseURI, aReader.LineNumber, aReader.LinePosition);
		}

		public override string Message
		{
			get
			{
				return message;
			}
		}
	}
}

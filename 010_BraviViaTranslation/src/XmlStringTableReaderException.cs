/*
 * Exception whose Message is the given text followed by the reader's base URI, line number and
 * position, as they stood when it was created.
 */
using System;
using System.Xml;

namespace BraviVia.Translation 
{
	/// <summary>
	/// Summary description for XmlStringTableReaderException.
	/// </summary>
	public class XmlStringTableReaderException : ApplicationException
	{
		// with file, line, position
		private string message;
		public XmlStringTableReaderException(string aMessage, XmlTextReader aReader)
		{
			this.message = aMessage;
			message += string.Format(" Error in file {0}, line {1}, position {2}.", aReader.BaseURI, aReader.LineNumber, aReader.LinePosition);
		}

		public override string Message 
		{
			get { return message; }
		}
	}
}

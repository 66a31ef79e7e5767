/*
 * Parses a processing instruction's text as the attributes of a throwaway element, so
 * pseudo-attributes become XmlAttributes.
 */
using System.Xml;

namespace XmlForms
{
	public class Xml
	{
		public static XmlNode XmlNodeFromProcessingInstruction( XmlProcessingInstruction pi )
		{
			XmlDocument doc = new XmlDocument();

			doc.LoadXml( "<z " + pi.InnerText + " />" );

			return doc.ChildNodes[0];
		}
	}
}

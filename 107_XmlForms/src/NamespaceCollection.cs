/*
 * Converts between a list of namespace strings and a mapping processing instruction whose
 * namespace pseudo-attribute holds them joined by semicolons. Reading parses the instruction text
 * as attributes through Xml.XmlNodeFromProcessingInstruction, and writing rebuilds that text.
 */
using System;
using System.Xml;
using System.Collections.Specialized;

namespace XmlForms
{
	public class NamespaceCollection : StringCollection
	{
		public static NamespaceCollection FromXmlProcessingInstruction( XmlProcessingInstruction pi )
		{
			if ( pi == null )
				return null;

			XmlNode dummyNode = Xml.XmlNodeFromProcessingInstruction( pi );

			if ( dummyNode == null )
				return null;

			NamespaceCollection ns = new NamespaceCollection();

			XmlAttribute nsAttr = dummyNode.Attributes["namespace"];
			if ( nsAttr != null )
			{
				// Splits on both ';' and space, so "a; b" yields "a", "" and "b", keeping the
				// empty entry.
				string[] aNamespaceArray = nsAttr.Value.Split( "; ".ToCharArray() );

				if ( aNamespaceArray != null )
				{
					foreach ( string ns_str in aNamespaceArray )
					{
						ns.Add( ns_str.Trim() );
					}
				}
			}

			return ns;
		}

		public XmlProcessingInstruction ToXmlProcessingInstruction()
		{
			bool b_first = true;
			string s = string.Empty;

			foreach ( string ns in this ) 
			{
				if ( ! b_first )
					s += ";";

				b_first = false;
				s += ns;
			}

			// An empty collection produces no instruction.
			if ( s == string.Empty )
				return null;

			XmlDocument dummy = new XmlDocument();
			return dummy.CreateProcessingInstruction( "mapping", "namespace=\"" + s + "\"" );
		}
	}
}

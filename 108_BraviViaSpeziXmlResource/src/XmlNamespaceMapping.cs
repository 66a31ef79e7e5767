/*
 * Resolves XML element names to .NET types. A name containing a dot is looked up as written in
 * each assembly loaded in the current domain. Any other name is tried under each namespace in a
 * list, which is read from the document's mapping processing instruction or filled with defaults.
 * ToXmlProcessingInstruction writes the list back as such an instruction.
 */
using System;
using System.Reflection;
using System.Xml;

using BraviVia.Misc.Util;

namespace BraviVia.Spezi.XmlResource
{
	/// <summary>
	/// Summary description for XmlNamespaceMapping.
	/// </summary>
	public class XmlNamespaceMapping
	{
		private System.Collections.Specialized.StringCollection m_Namespaces = new System.Collections.Specialized.StringCollection();
		private System.Collections.Hashtable m_TypeCache = new System.Collections.Hashtable();
		
		public XmlNamespaceMapping()
		{
		}
		
		public XmlNamespaceMapping(XmlDocument doc)
		{
			Create(doc);
		}
		
		public Type FindType(string typename)
		{
			Type t = (Type)m_TypeCache[typename];
			
			if (t != null)
			{
				return t;
			}
			
			Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
			
			// Qualified names must match exactly. Other names try the namespaces in list order and
			// the assemblies in load order, so the first hit wins; null means nothing matched.
			if (typename.IndexOf('.') >= 0) // qualified type name
			{
				foreach (Assembly asm in asms)
				{
					t = asm.GetType(typename);
					
					if (t != null)
					{
						break;
					}
				}
			}
			else
			{
				foreach (string ns in m_Namespaces)
				{
					string name = ns + '.' + typename;

					foreach (Assembly asm in asms)
					{
						// Unlike the qualified branch, this lookup ignores case.
						t = asm.GetType(name, false, true);
						
						if (t != null)
						{
							break;
						}
					}
					
					if (t != null)
					{
						break;
					}
				}
			}
			
			return t;
		}

		static string[] m_DefaultNames = 
			{
				"BraviVia.Spezi.Controls", 
				"System.Windows.Forms",
				"BraviVia.Spezi.XmlResource",
				"BraviVia.Spezi.XmlResource.TypeConverters",
				"BraviVia.Spezi.XmlResource.Collections"
			};
		
		public void CreateDefault(XmlDocument doc)
		{
			Reset();
			m_Namespaces.AddRange(m_DefaultNames);
			// The default list is never empty, so the inserted instruction is never null.
			doc.InsertAfter(ToXmlProcessingInstruction(doc), doc.ChildNodes[0]);
		}

		public bool Create(XmlDocument doc)
		{
			// Only the first mapping instruction in document order is read.
			XmlNode node = doc.SelectSingleNode("//processing-instruction('mapping')");
			
			return Create(node as XmlProcessingInstruction);
		}
		
		public bool Create(XmlProcessingInstruction pi)
		{
			if (pi == null)
			{
				return false;
			}
			
			XmlNode node = XmlHelper.XmlNodeFromProcessingInstruction(pi);

			if (node == null)
			{
				return false;
			}

			XmlAttribute attr = node.Attributes["namespace"];
			if (attr == null)
			{
				return false;
			}
			
			// Reset runs only once the instruction has passed every check, so a failed Create
			// keeps the previous list.
			Reset();
			// Splitting on both ';' and ' ' turns "A; B" into "A", "" and "B", and the empty entry
			// is kept.
			string[] names = attr.Value.Split("; ".ToCharArray());
			
			if (names != null)
			{
				foreach (string name in names)
				{
					m_Namespaces.Add(name.Trim());
				}
			}
			
			return true;
		}
		
		public void Reset()
		{
			m_Namespaces.Clear();
			m_TypeCache.Clear();
		}
		
		/// <example>
		/// Example:
		/// <?: mapping namespace="Startup.Widgets; System.Windows.Forms; Startup.Devices" ?>
		/// </example>
		public XmlProcessingInstruction ToXmlProcessingInstruction(XmlDocument doc)
		{
			bool first = true;
			string str = string.Empty;

			foreach (string name in m_Namespaces)
			{
				if (!first)
				{
					str += ";";
				}

				first = false;
				str += name;
			}
			
			// An empty list gives null instead of an instruction with an empty namespace
			// attribute.
			if (str == string.Empty)
			{
				return null;
			}
			
			return doc.CreateProcessingInstruction(Keywords.Mapping, "namespace=\"" + str + "\"");
		}		
	}
}

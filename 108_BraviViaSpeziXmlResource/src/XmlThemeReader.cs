using System;
using System.Collections;
using System.Xml;

using BraviVia.Spezi.Themes;

namespace BraviVia.Spezi.XmlResource
{
	/// <summary>
	/// Reads theme data from a XML tree. 
	/// 
	/// The tree must have a "Tables" node, containing "Table" elements.
	/// Each Table element must have a type attribute equal to the
	/// name of the corresponding C# type.
	/// 
	/// Each Table element must have a child "Entry" element.
	/// Each Entry element must have two attributes: "id" (key) and "value".
	/// </summary>
	public class XmlThemeReader : IThemeReader
	{
		private XmlDocument m_doc;
		private string m_ImageDirectory = ".";
		
		/// <summary>
		/// Creates a reader for the document doc
		/// </summary>
		/// <param name="doc">document containing the theme tables</param>
		/// <param name="ImageDirectory">directory used for relative image file names</param>
		public XmlThemeReader(XmlDocument doc, string ImageDirectory)
		{
			m_doc = doc;
			m_ImageDirectory = ImageDirectory;
		}
		
		internal sealed class Keywords
		{
			public sealed class Table 		
			{
				public const string Element = "Table";
				public const string type = "type";
				
				public const string EntryElement = "Entry";
				public const string EntryId = "id";
				public const string EntryValue = "value";
			}
		}

		/// <summary>
		/// Reads theme data for a given type from the document
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public Hashtable Read(System.Type type)
		{
			string searchstr = string.Format("descendant::{0}[@{1}=\"{2}\"]", Keywords.Table.Element, 
				Keywords.Table.type, type.Name);
			
			// The first Table whose type equals the short type name is used; no table gives null.
			return Read(m_doc.SelectSingleNode(searchstr) as XmlElement, type);
		}

		/// <summary>
		/// Reads theme data for a given type from a node
		/// </summary>
		/// <param name="node">The node to read from (maybe a <b>table</b> node)</param>
		/// <param name="type">The type of the object</param>
		/// <returns></returns>
		private Hashtable Read(XmlElement node, System.Type type)
		{
			if (node == null)
			{
				return null;
			}

			Hashtable data = new Hashtable();
			
			string typename = node.GetAttribute(Keywords.Table.type); // the type name is used for error messages
			foreach (XmlNode n in node.ChildNodes)
			{
				// Every child must be an Entry, so comments or whitespace nodes among the entries
				// raise this error.
				if (n.Name != Keywords.Table.EntryElement)
				{
					throw new XmlException(
						string.Format("Error in table \"{0}\":\nElement \"{1}\" not allowed.", typename, n.Name));
				}
				
				XmlElement el = n as XmlElement;
				if (el != null)
				{
					string k = el.GetAttribute(Keywords.Table.EntryId);
					string v = el.GetAttribute(Keywords.Table.EntryValue);
					
					v = Translate(type, v);	//modify string for use in Themes object (if resource is a file)
					
					// GetAttribute returns an empty string, not null, so entries without id or
					// value are still added; a duplicate id makes Add throw.
					if (k != null && v != null)
					{
						data.Add(k, v);
					}
				}
			}
			
			return data;
		}
		
		private string Translate(Type type, string name)
		{
			if (typeof(System.Drawing.Image).IsAssignableFrom(type) || typeof(BraviVia.Misc.Windows.Forms.ButtonImages).IsAssignableFrom(type))
			{
				// Relative image paths are resolved against the image directory, so "a.png" under
				// "img" becomes "img\a.png"; rooted paths are kept.
				if (!System.IO.Path.IsPathRooted(name))
				{
					string filename = System.IO.Path.Combine(m_ImageDirectory, name);
					name = filename;
				}
			}
			
			return name;
		}
	}
}

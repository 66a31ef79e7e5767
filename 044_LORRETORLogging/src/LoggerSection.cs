using System.Xml;

namespace LORRETOR.Logging
{
	/// <summary>
	/// Logger configuration section object.
	/// This class expects that given section's type is sys.Xml.XmlNode.
	/// </summary>
	internal class LoggerSection
	{
		/// <summary>
		/// The expected shape is a child element &lt;Logger assembly="..." name="..."/&gt;.
		/// </summary>
		private const string LOGGER_NODE = "Logger";
		private const string ASSEMBLY_ATTRIBUTE = "assembly";
		private const string NAME_ATTRIBUTE = "name";

		private XmlNode section;

		/// <summary>
		/// Create a logger configuration section.
		/// </summary>
		public LoggerSection(XmlNode aSection)
		{
			section = aSection;
		}

		/// <summary>
		/// Gets the assembly file name.
		/// </summary>
		public string Assembly
		{
			get
			{
				return GetValue(LOGGER_NODE, ASSEMBLY_ATTRIBUTE);
			}
		}

		/// <summary>
		/// Gets the logger class name.
		/// </summary>
		public string Name
		{
			get
			{
				return GetValue(LOGGER_NODE, NAME_ATTRIBUTE);
			}
		}

		/// <summary>
		/// Gets value of given key from given node name.
		/// </summary>
		private string GetValue(string aNodeName, string aKey)
		{
			// Only the first child named exactly "Logger" is read, and later ones are ignored. A
			// missing node or attribute gives null.
			if (!section.HasChildNodes)
			{
				return null;
			}

			XmlNodeList nodes = section.ChildNodes;

			for (int i=0; i < nodes.Count; i++)
			{
				XmlNode node = nodes[i];

				if (node.Name == aNodeName)
				{
					node = node.Attributes.GetNamedItem(aKey);

					if (node == null)
					{
						return null;
					}

					return node.Value;
				}
			}

			return null;
		}
	}
}

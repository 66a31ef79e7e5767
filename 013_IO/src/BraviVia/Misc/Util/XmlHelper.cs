using System;
using System.Xml;

namespace BraviVia.Misc.Util
{
    /// <summary>
    /// Lookups in XML trees.
    /// </summary>
    public class XmlHelper
    {
        /// <summary>
        /// The first element below root, depth first in document order, whose name is name (null
        /// or "*" for any name) and, when attribute is not null, whose attribute of that name
        /// equals value; null when there is none.
        /// </summary>
        public static XmlNode FindNode(XmlNode root, string name, string attribute, string value)
        {
            foreach (XmlNode child in root.ChildNodes)
            {
                XmlElement el = child as XmlElement;
                if (el == null)
                    continue;
                if ((name == null || name == "*" || el.Name == name)
                    && (attribute == null || (el.HasAttribute(attribute) && el.GetAttribute(attribute) == value)))
                    return el;
                XmlNode found = FindNode(el, name, attribute, value);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Loads the file fname and returns the named attribute of the element FindNode finds
        /// there, or null when either is missing.
        /// </summary>
        public static string GetNodeAttribute(string fname, string name, string attribute, string value, string attributeName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fname);
            XmlNode node = FindNode(doc, name, attribute, value);
            if (node == null)
                return null;
            XmlAttribute attr = node.Attributes[attributeName];
            return (attr != null) ? attr.Value : null;
        }

        /// <summary>
        /// Reads a processing instruction such as &lt;?mapping namespace="A; B"?&gt; as an element
        /// of the instruction's name with the attributes written in its data; null when the data
        /// are not attributes.
        /// </summary>
        public static XmlNode XmlNodeFromProcessingInstruction(XmlProcessingInstruction pi)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml("<" + pi.Name + " " + pi.Data + "/>");
            }
            catch (XmlException)
            {
                return null;
            }
            return doc.DocumentElement;
        }
    }
}

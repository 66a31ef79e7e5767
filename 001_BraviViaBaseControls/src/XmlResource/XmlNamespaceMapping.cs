using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Xml;

using BraviVia.Misc.Util;

namespace BraviVia.BaseControls.XmlResource
{
    /// <summary>
    /// Summary description for XmlNamespaceMapping.
    /// </summary>
    public class XmlNamespaceMapping
    {
        private StringCollection m_Namespaces = new StringCollection();
        private System.Collections.Hashtable m_TypeCache = new System.Collections.Hashtable();
        private static readonly string[] m_DefaultNames = new string[]
        {
            "BraviVia.BaseControls",
            "System.Windows.Forms",
            "BraviVia.BaseControls.XmlResource",
            "BraviVia.BaseControls.Themes"
        };

        //----------------------------------------------------------------------
        public XmlNamespaceMapping() { }

        //------------------------------------------------
        public XmlNamespaceMapping(XmlDocument doc) { this.Create(doc); }

        // Find a type by its name, taking the namespaces into account
        public Type FindType(string typename)
        {
            Type type = (Type)m_TypeCache[typename];
            if (type != null)
                return type;

            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

            // A dot in the name means a full name, which is matched case-sensitively; short names
            // ignore case.
            bool isFullName = (typename.IndexOf('.') >= 0);

            if (isFullName) //Interpret as full name.
                foreach (Assembly a in assemblies)
                {
                    type = a.GetType(typename);
                    if (type != null)
                        break;
                }
            else
                //Interpret typename as short name, and attempt to use namespace-mappings.
                //Iterate mappings for an exact hit:
                foreach (string ns in this.m_Namespaces)
                {
                    string fullTypeName = ns + "." + typename;
                    foreach (Assembly a in assemblies)
                    {
                        type = a.GetType(fullTypeName, false, true);
                        if (type != null)
                            break;
                    }

                    //Found type in namespace, so go with this:
                    if (type != null)
                        break;
                } //foreach


            // Types found here are never added to m_TypeCache, so that cache only ever matters
            // after an explicit Reset.
            return type;
        }//FindType

        // Create a set of default namespaces
        public void CreateDefault(XmlDocument doc)
        {
            this.Reset();

            this.m_Namespaces.AddRange(m_DefaultNames);

            // Insert a new mapping tag after the xml declaration tag
            doc.InsertAfter(ToXmlProcessingInstruction(doc),
                doc.ChildNodes[0]);
        }//CreateDefault

        //----------------------------------------------------------------------
        // Create based on a mapping tag in an XML document
        public bool Create(XmlDocument doc)
        {
            XmlNode pi = doc.SelectSingleNode("//processing-instruction('" +
                Keywords.Mapping + "')");

            return Create(pi as XmlProcessingInstruction);

        }//Create

        // Create based on a mapping tag
        public bool Create(XmlProcessingInstruction pi)
        {
            if (pi == null)
                return false;

            // We'll say that the tag must be in the form "<?mapping namespace="..."?>
            XmlNode node = XmlHelper.XmlNodeFromProcessingInstruction(pi);
            if (node == null)
                return false;

            XmlAttribute namespaceAttr = node.Attributes["namespace"];
            if (namespaceAttr == null)
                return false;

            // Existing namespaces are only replaced once a valid namespace attribute is found.
            this.Reset();

            // Both ';' and space separate names, so "a; b" yields an empty entry between them.
            string[] names = namespaceAttr.Value.Split("; ".ToCharArray());
            if (names != null)
                foreach (String s in names)
                    this.m_Namespaces.Add(s.Trim());
            return true;
        }//Create

        //----------------------------------------------------------------------
        public void Reset()
        {
            this.m_Namespaces.Clear();
            this.m_TypeCache.Clear();
        }//Reset

        // Create mapping tag
        public XmlProcessingInstruction ToXmlProcessingInstruction(XmlDocument doc)
        {
            bool first = true;
            string content = string.Empty;
            foreach (string s in this.m_Namespaces)//Create the mapping
            {
                if (!first)
                    content += ";";
                first = false;
                content += s;
            }//foreach

            // With no namespaces this returns null, which CreateDefault then passes to
            // InsertAfter.
            if (content == string.Empty) //No namespaces, so no mapping tag
                return null;

            return doc.CreateProcessingInstruction(Keywords.Mapping, "namespace=\"" + content + "\"");
        }//ToXmlProcessingInstruction
    }//XmlNamespaceMapping
}//namespace

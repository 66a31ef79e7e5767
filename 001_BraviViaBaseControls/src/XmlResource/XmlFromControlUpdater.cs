using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using BraviVia.BaseControls.Themes;
using BraviVia.Misc.Util;
using BraviVia.Misc.Windows.Forms;


namespace BraviVia.BaseControls.XmlResource
{
    /// <summary>
    /// Updates an Xml document from a given control in a dialog.
    /// The control's ControlID property must be set, though can be set to empty string "".
    /// <br/>Document structure.
    /// New child-controls will be added in the specified order
    /// in the the document. If such a control is to be placed
    /// at a later position, it should be specified explicitly
    /// in the <i>Xml-part</i>.
    /// </summary>
    public class XmlFromControlUpdater
    {
        /// <summary>
        /// Creates/updates the document from the contents of the specified control.
        /// </summary>
        /// <param name="doc">The document to be updated.</param>
        /// <param name="ctrl">The source-control.</param>
        /// <returns>Updates the resource-document if true.</returns>
        public bool UpdateXmlFromControl(XmlDocument doc,
            Control ctrl, PropertyHelper prophlp)
        {
            m_doc = doc;
            m_PropertyHelper = prophlp;

            if (!this.m_NamespaceMapping.Create(doc))
                this.m_NamespaceMapping.CreateDefault(doc);

            m_ControlToNodeMap.Clear();
            // An existing node with the control's name anywhere in the document is treated as the
            // old version.
            m_ControlRoot = XmlHelper.FindNode(doc, null, Keywords.Name, ctrl.Name);

            ControlWalker cw = new ControlWalker();
            cw.ControlBeforeChildren += new ControlHandler(OnUpdateXml);
            // The walk visits parents before children, so the parent's node is already in the map
            // when a child appends itself.
            cw.Run(ctrl);

            if (m_ControlRoot != null)
                m_ControlRoot.ParentNode.RemoveChild(m_ControlRoot);

            XmlNode docRoot = (m_doc.DocumentElement != null) ? m_doc.DocumentElement : m_doc;

            // The rebuilt tree is always appended as the last child of the root.
            docRoot.AppendChild((XmlElement)m_ControlToNodeMap[ctrl]);
            return true;
        }//UpdateXmlFromControl

        //---------------------------------------------------------------------
        /// <summary>
        /// Creates or updates the XML node of one control.
        /// </summary>
        private void OnUpdateXml(Control ctrl)
        {
            // Existing nodes are only searched for under the old root, so ids elsewhere in the
            // document are not reused.
            XmlElement node = (m_ControlRoot != null)
                      ? XmlResourceHelper.FindXmlNode(m_ControlRoot, ctrl)
                      : null;

            if (node == null)
            {
                Type ctrlType = ctrl.GetType();
                string typename = ctrlType.Name;

                // The short name is written only when the namespace mapping can resolve it back to
                // a type.
                if (m_NamespaceMapping.FindType(typename) == null)
                    // If the type can not be determined using only its name,
                    // use the full name
                    typename = ctrlType.FullName;

                node = (XmlElement)m_doc.CreateNode(XmlNodeType.Element, typename, null);
            }//if
            else
                node = (XmlElement)node.CloneNode(false);

            m_ControlToNodeMap[ctrl] = node;

            // Update all current attributes
            foreach (XmlAttribute attr in node.Attributes)
                WriteProperty(node, ctrl, attr.Name);

            // Update all properties which differs from the default value
            foreach (string property in Properties.GetDifferentProperties(ctrl,
                Properties.WindowsFormsExcludes))
                WriteProperty(node, ctrl, property);

            // We also want to store the name
            WriteProperty(node, ctrl, Keywords.Name);


            Control parent = ctrl.Parent;
            if (parent != null && m_ControlToNodeMap.Contains(parent)) //ensures that parent and child creation can be mixed
                ((XmlElement)m_ControlToNodeMap[parent]).AppendChild(node);
        }//OnUpdateXml

        //---------------------------------------------------------------------
        /// <summary>
        /// Copies the named property from the control to the XML node
        /// </summary>
        private void WriteProperty(XmlElement node, Control ctrl, string name)
        {
            object property = Properties.GetProperty(ctrl, name);
            // A null property value writes nothing, so an existing attribute keeps its old text.
            if (property != null)
            {
                string value = m_PropertyHelper.ConvertToString(property);
                node.SetAttribute(name, value);
            }
        }//WriteProperty

        #region member data
        private XmlNamespaceMapping m_NamespaceMapping = new XmlNamespaceMapping();
        //Control to xmlnode.
        private Hashtable m_ControlToNodeMap = new Hashtable();
        // Document to read ControlIDs from
        private XmlDocument m_doc;

        private PropertyHelper m_PropertyHelper;

        private XmlNode m_ControlRoot;
        #endregion //member data
    }//XmlFromControlUpdater
}//namespace

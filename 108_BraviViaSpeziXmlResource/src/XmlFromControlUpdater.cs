using System;
using System.Windows.Forms;
using System.Xml;

using BraviVia.Misc.Util;
using BraviVia.Misc.Windows.Forms;
using BraviVia.Spezi.Themes;

namespace BraviVia.Spezi.XmlResource
{
	/// <summary>
	/// Summary description for XmlFromControlUpdater.
	/// </summary>
	public class XmlFromControlUpdater
	{
		private XmlNamespaceMapping m_NamespaceMapping = new XmlNamespaceMapping();
		
		public bool UpdateXmlFromControl(XmlDocument doc, Control ctrl, PropertyHelper prophlp)
		{
			m_doc = doc;
			m_PropertyHelper = prophlp;
			// A document without a valid mapping instruction gets the default namespaces, and the
			// instruction is written into the document as well.
			if (!m_NamespaceMapping.Create(doc))
			{
				m_NamespaceMapping.CreateDefault(doc);
			}
			
			// The following method uses the ControlWalker class to run control from OnUpdateXml on each
			// control that was added. It will walk through all the childs of the control ctrl.
			m_ControlToNodeMap.Clear();
			
			// The old element for the root control is looked up before the walk, so that existing
			// attributes can be reused.
			m_ControlRoot = XmlHelper.FindNode(doc, null, Keywords.Name, ctrl.Name);
			ControlWalker walker = new ControlWalker();
			walker.ControlBeforeChildren += new ControlHandler(OnUpdateXml);
			walker.Run(ctrl);
			
			if (m_ControlRoot != null)
			{
				// The old element is removed only after the walk, because the walk clones its
				// nodes while it runs.
				m_ControlRoot.ParentNode.RemoveChild(m_ControlRoot);
			}
			
			XmlNode root = (m_doc.DocumentElement != null) ? (XmlNode)m_doc.DocumentElement : m_doc;
			
			// The walk visits the root first, so the map always holds an entry for ctrl.
			root.AppendChild(m_ControlToNodeMap[ctrl] as XmlElement);
			return true;
		}
		
		/// <summary>
		/// helper method. For each control walked, create a new node in the XMLDocument doc, called m_doc.
		/// this node will keep attributes that are different from the default values for the control.
		/// if the control already has an XML equivalent, the original node will be cloned and potentially updated. Otherwise
		/// the updated node will be created from scratch.
		/// 
		/// The method also uses the namespace mapping, so that the element name is the short type name when
		/// the type can be found through the mapping, and the full type name otherwise.
		/// </summary>
		/// <param name="ctrl">Control that should be updated with new XML property value</param>
		private void OnUpdateXml(Control ctrl)
		{
			// at the root, this may be null, in that case - create a new node
			XmlElement node = (m_ControlRoot != null) ? SpeziXml.FindXmlNode(m_ControlRoot, ctrl) : null;
				
			// The short name is used only when the mapping can resolve it back; otherwise the full
			// name is stored so that loading can still find the type.
			if (node == null)
			{
				// create a new node, insert the type name
				Type t = ctrl.GetType();
				string name = t.Name;
				
				if (m_NamespaceMapping.FindType(name) == null)
				{
					name = t.FullName;
				}
				
				node = (XmlElement)m_doc.CreateNode(XmlNodeType.Element, name, null);
			}
			else
			{
				// A shallow clone keeps the attributes but not the children; the children are
				// rebuilt by the walk.
				node = (XmlElement)node.CloneNode(false);
			}
			
			m_ControlToNodeMap[ctrl] = node as XmlElement;
			
			// Attributes already present are refreshed from the control even when their values now
			// equal the defaults.
			foreach (XmlAttribute attr in node.Attributes)
			{
				WriteProperty(node, ctrl, attr.Name);
			}
			
			foreach (string propname in Properties.GetDifferentProperties(ctrl, Properties.WindowsFormsExcludes))
			{
				WriteProperty(node, ctrl, propname);
			}
			
			// Name is always written so that the next update can find this element again.
			WriteProperty(node, ctrl, Keywords.Name);
			
			// If the control has a parent control, then place the new node in the XML tree 
			// with the parents corresponding node. This builds the GUI tree in the XML file.
			Control parent = ctrl.Parent;
			
			// Parents are visited before their children, so the parent's node is already in the
			// map; the root control's parent is outside the walk and has none.
			if (parent != null && m_ControlToNodeMap.Contains(parent))
			{
				((XmlNode)m_ControlToNodeMap[parent]).AppendChild(node);
			}
		}

		/// <summary>
		/// helper method. For each node that should be updated. 
		/// </summary>
		/// <param name="node">node from XML document </param>
		/// <param name="ctrl">control </param>
		/// <param name="name">name of the property</param>
		/// <remarks>if the property has no value, then the attribute is not written.</remarks>
		private void WriteProperty(XmlElement node, Control ctrl, string name)
		{
			object propval = Properties.GetProperty(ctrl, name);
			
			// Properties with a null value leave any existing attribute unchanged.
			if (propval != null)
			{
				node.SetAttribute(name, m_PropertyHelper.ConvertToString(propval));
			}
		}

		private XmlDocument m_doc;
		private BraviVia.Spezi.Themes.PropertyHelper m_PropertyHelper;
		private XmlNode m_ControlRoot;
		private System.Collections.Hashtable m_ControlToNodeMap = new System.Collections.Hashtable();
	}
}

using System.Windows.Forms;
using System.Xml;

using BraviVia.Misc.Util;
using BraviVia.Misc.Windows.Forms;
using BraviVia.Spezi.Themes;

namespace BraviVia.Spezi.XmlResource
{
	/// <summary>
	/// Updates a control with a XML document
	/// </summary>
	public class ControlFromXmlUpdater
	{
		/// <summary>
		/// Updates a control from the XML document doc
		/// </summary>
		/// <param name="ctrl">Control that should be updated from XML file</param>
		/// <param name="doc">XML document defining what should be changed</param>
		/// <param name="prophlp">My PropertyHelper object</param>
		/// <returns>true if this control was updated from the XML document</returns>
		public bool UpdateControlFromXml(Control ctrl, XmlDocument doc, PropertyHelper prophlp)
		{
			// get the root node for the document that should be informational updated with
			// the controls properties
			m_CtrlRoot = XmlHelper.FindNode(doc, ctrl.GetType().Name, "Name", ctrl.Name);
			if (m_CtrlRoot == null)
			{
				m_CtrlRoot = XmlHelper.FindNode(doc, ctrl.GetType().FullName, "Name", ctrl.Name);
			}
			// Only the control whose element matches both its type name and its Name is updated;
			// otherwise nothing in the tree is touched and false is returned.
			if (m_CtrlRoot == null)
			{
				return false;
			}
			
			// The helper is kept in a field because the walker callback takes only the control, so
			// state has to live on the instance.
			m_PropertyHelper = prophlp;
			
			// use the ControlWalker class to run control for OnUpdateXml method on each control 
			// that was added. It will walk through all the childs of the ctrl too.
			ControlWalker walker = new ControlWalker();
			// Parents are visited before their children, so a parent's properties are applied
			// before any child is updated.
			walker.ControlBeforeChildren += new ControlHandler(OnUpdateXml);
			walker.Run(ctrl);
			return true;
		}
		/// <summary>
		/// helper method, for each control in the walk, this method will try to find the corresponding control element
		/// in the XML document. it will then walk each attribute of the element, and set the same property on the control.
		/// The Name attribute is not changed.
		/// </summary>
		/// <param name="ctrl">Control that should be updated with new XML property value</param>
		private void OnUpdateXml(Control ctrl)
		{
			// Each control is looked up under the root element found above, either by ControlID or
			// by Name.
			XmlElement el = SpeziXml.FindXmlNode(m_CtrlRoot, ctrl);
			
			if (el != null)
			{
				foreach (XmlAttribute attr in el.Attributes)
				{
					string propname = attr.Name;
					
					// Name is skipped because the element was found by it, and renaming the
					// control would break later lookups by name.
					if (propname != Keywords.Name)
					{
						m_PropertyHelper.SetProperty(ctrl, propname, attr.Value);
					}
				}
			}
		}

		private XmlNode m_CtrlRoot;
		private BraviVia.Spezi.Themes.PropertyHelper m_PropertyHelper;
	}
}

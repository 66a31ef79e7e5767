/*
 * Applies attribute values from an XML description to a control and all its descendants.
 * UpdateControlFromXml finds the element for the root control and keeps it and the property helper
 * in fields. It then walks the control tree, calling OnUpdateXml for each control before its
 * children. OnUpdateXml finds that control's element below the root and sets each attribute as a
 * property.
 */
using System.Windows.Forms;
using System.Xml;
using System.Reflection;

using BraviVia.Misc.Util;
using BraviVia.Misc.Windows.Forms;

using BraviVia.BaseControls.Themes;
using BraviVia.BaseControls.Themes.TypeConverters; //imperative for excluding from Assembly.



namespace BraviVia.BaseControls.XmlResource
{
    /// <summary>
    /// Summary description for ControlFromXmlUpdater.
    /// </summary>
    public class ControlFromXmlUpdater
    {
        public bool UpdateControlFromXml(Control ctrl, XmlDocument doc, PropertyHelper prophlp)
        {
            // The element is looked up first by short type name plus Name, then by full type name.
            this.m_CtrlRoot = XmlHelper.FindNode(doc,
                ctrl.GetType().Name, Keywords.Name, ctrl.Name);

            if (m_CtrlRoot == null)
                this.m_CtrlRoot = XmlHelper.FindNode(doc,
                    ctrl.GetType().FullName, Keywords.Name, ctrl.Name);

            // Returns false with no control changed when neither lookup finds an element.
            if (m_CtrlRoot == null)
                return false;

            m_PropertyHelper = prophlp;
            ControlWalker cw = new ControlWalker();

            // Because this runs before the children, a parent's properties are set before those of
            // its children.
            cw.ControlBeforeChildren += new ControlHandler(this.OnUpdateXml);
            cw.Run(ctrl);

            return true;
        }//UpdateControlFromXml

        //---------------------------------------------------------------------
        private void OnUpdateXml(Control ctrl)
        {
            // The element is looked up by ControlID when the control has one, otherwise by Name. A
            // control without an element is left unchanged.
            XmlElement node = XmlResourceHelper.FindXmlNode(m_CtrlRoot, ctrl);

            if (node != null)
            {
                foreach(XmlAttribute attr in node.Attributes)
                {
                    string name = attr.Name;

                    if(name == Keywords.Name)
                        continue; //Skip name as it will appear twice.

                    m_PropertyHelper.SetProperty(ctrl, name, attr.Value);
                }//foreach
            }//if
        }//OnUpdateXml

        #region member variables
        private XmlNode m_CtrlRoot;

        private PropertyHelper m_PropertyHelper;
        #endregion //member variables
    }//ControlFromXmlUpdater
}//namespace

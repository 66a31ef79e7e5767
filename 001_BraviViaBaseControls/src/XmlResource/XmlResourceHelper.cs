using System;
using System.Windows.Forms;
using System.Xml;



using BraviVia.Misc.Util;

namespace BraviVia.BaseControls.XmlResource
{
    /// <summary>
    /// XmlResourceHelper contains only static methods,
    /// whereby it is meaningless to use an instance
    /// of this class.
    /// </summary>
    public class XmlResourceHelper
    {
        /// <summary>
        /// Creates an XmlDocument with the elements that are necessary
        /// for the control XML.
        /// </summary>
        static public XmlDocument CreateDocument()
        {
            XmlDocument doc = new XmlDocument();
            // CreateDefault inserts the mapping instruction after ChildNodes[0], which relies on
            // the declaration being the first node here.
            doc.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                "<!-- Automatically generated file -->" +
                "<ElrenoThemeDescription version=\"1.12\" AutoUpdate=\"true\">" +
                "</ElrenoThemeDescription>");
            return doc;
        }//CreateDocument

        static public void TransferAttributesRecursive(XmlElement src, XmlElement dst)
        {
            string srctype = src.Name;
            string srcName = src.GetAttribute(Keywords.Name);
            string srcControlId = src.GetAttribute(Keywords.ControlId);


            // Each source element is matched anywhere under dst by element name and Name,
            // not by its position.
            XmlElement dstElem = XmlHelper.FindNode(dst, srctype, Keywords.Name, srcName)
                    as XmlElement;

            if (dstElem != null)
                TransferAttributes(src, dstElem);

            foreach (XmlNode xn in src.ChildNodes)
            {
                XmlElement xe = xn as XmlElement;
                if (xe != null)
                    TransferAttributesRecursive(xe, dst);
            }//foreach
        }//TransferAttributesRecursive

        static public void TransferAttributes(XmlElement src, XmlElement dst)
        {
            foreach (XmlAttribute a in src.Attributes)
                dst.SetAttribute(a.Name, a.Value);
        }//TransferAttributes

        //---------------------------------------------------------------------
        static public XmlElement FindXmlNode(XmlNode root, Control ctrl)
        {
            XmlNode xmlchild = null;

            object s = Properties.GetProperty(ctrl, Keywords.ControlId);
            // A control with a ControlID is looked up by that id only, never by name, and
            // non-string ids find nothing.
            if (s != null)
            {
                string strid = s as string;
                if (strid != null)
                    xmlchild = XmlHelper.FindNode(root, "*", Keywords.ControlId, strid);
            }//if
            else
                xmlchild = XmlHelper.FindNode(root, "*", Keywords.Name, ctrl.Name);
            return xmlchild as XmlElement;
        }//FindXmlNode

        static public string GetNodeAttribute(string fname, string name, string attribute)
        {
            return XmlHelper.GetNodeAttribute(fname, null, Keywords.Name, name, attribute);
        }


        //---------------------------------------------------------------------
        public static void Error(string s) { throw new XmlException(s); }
    }//XmlResourceHelper


    //----------------------------------------------------------------------
    /// <summary>
    /// Postcreated object event arguments
    /// </summary>
    public class PostCreateObjectEventArgs : EventArgs
    {
        private object m_ObjCreated;
        private XmlNode m_Node;

        /// <summary>
        /// Postcreated object event arguments.
        /// </summary>
        /// <param name="objCreated">The newly created object.</param>
        /// <param name="node">XmlNode used to construct the object.</param>
        public PostCreateObjectEventArgs(object objCreated, XmlNode node)
        {
            m_ObjCreated = objCreated;
            m_Node = node;
        }//ctor
    }//PostCreateObjectEventArgs
}//namespace

using System;
using System.Collections;
using System.Xml;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using BraviVia.BaseControls.Themes;
using BraviVia.BaseControls.Themes.TypeConverters;
using XmlNodeWalker = BraviVia.Spezi.XmlResource.XmlNodeWalker;
using NodeHandler = BraviVia.Spezi.XmlResource.NodeHandler;
using BraviVia.Misc.Util;
using System.Reflection;



namespace BraviVia.BaseControls.XmlResource
{
    /// <summary>
    /// This class is used to create an object tree from the
    /// data in an XML document.
    /// The XML root must correspond to the root element of the object tree.
    /// </summary>
    public class XmlObjectBuilder
    {
        // A stack to keep track of the parents while we traverse the tree
        private Stack m_ObjectStack = new Stack();

        public PropertyHelper PropertyHelper
        {
            get { return m_PropertyHelper; }
            set { m_PropertyHelper = value; }
        }
        public XmlNamespaceMapping XmlNamespaceMapping
        {
            get { return  m_NamespaceMapping; }
            set { m_NamespaceMapping = value; }
        }

        /// <summary>
        /// Creates an object tree that corresponds to the given XML node.
        /// </summary>
        /// <param name="node"> The node to be used as the root of the tree </param>
        /// <returns> The root-node of the object tree </returns>
        public object CreateObjectTree(XmlElement node)
        {
            // It is reset so that a reused builder does not return the root from an earlier run.
            m_RootObject = null;

            XmlNodeWalker nw = new XmlNodeWalker();

            nw.NodeBeforeChildren += new NodeHandler(this.OnNode);
            nw.NodeAfterChildren += new NodeHandler(this.OnNodeFinished);

            nw.Run(node);

            return(m_RootObject);
        }//CreateObjectTree

        /// <summary>
        /// Raised after an object has been created from an XML node.
        /// </summary>
        public event PostCreateObjectEventHandler PostCreateObjectHandler
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_PostCreateObject += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_PostCreateObject -= value; }
        }

        // Called for each node before its sub-nodes
        private void OnNode(XmlNode n)
        {
            // check for XmlElement type node (not text)
            XmlElement node = n as XmlElement;
            if (node == null)
                return;

            // The top of the stack is the object built for the nearest enclosing element.
            object parent = (m_ObjectStack.Count > 0 ? m_ObjectStack.Peek() : null);

            bool isUsingCommand = node.Name == "Using";
            object obj =
                (isUsingCommand ? ObjectFromUsingCommand(node) :
                     ObjectAsCollectionInParent(parent, node));

            if (obj == null)
            {
                obj = CreateObject(node);

                // The event is raised only for newly created objects, never for reused collections
                // or Using results.
                if (m_PostCreateObject != null)
                    m_PostCreateObject(this, new PostCreateObjectEventArgs(obj, node));
            }

            // Push the latest object onto the stack
            m_ObjectStack.Push(obj);

            if (isUsingCommand)
                ApplyUsingCommandProperties(obj, node);

            IList list = parent as IList;
            // When the parent is itself a list, every child object is added to it.
            if (list != null)
                list.Add(obj);
        }//OnNode

        // Called once all sub-nodes of a node have been worked through
        private void OnNodeFinished(XmlNode n)
        {
            // Only element nodes pushed an object in OnNode
            if (!(n is XmlElement))
                return;

            // Pop the object; the last one popped is the root
            m_RootObject = m_ObjectStack.Pop();

        }//OnNodeFinished



        /// <summary>
        /// Read the Attributes of XmlNode and set corresponding properties in XmlObject 
        /// </summary>
        private void ReadAttributes(XmlNode node, object obj)
        {
            // Set the Attributes
            if (node.Attributes != null)
            {
                foreach (XmlAttribute attr in node.Attributes)
                {
                    // An unknown attribute stops the whole build by throwing an XmlException.
                    bool result = m_PropertyHelper.SetProperty(obj, attr.Name, attr.Value);
                    if (!result)
                        Error(string.Format(
                            "Object type '{0}' has no property '{1}'.",
                            obj.GetType().Name, attr.Name));
                }//foreach
            }//if
        }//ReadAttributes


        #region Helper 

        private object CreateObject(XmlElement node)
        {
            Type type = m_NamespaceMapping.FindType(node.Name);
            if (type == null)
                Error(string.Format("Cannot find type {0}.", node.Name));
            object obj = null;
            try
            {
                // Only a TypeLoadException is caught here; any other exception from the
                // constructor propagates.
                obj = Activator.CreateInstance(type);
            }
            catch (TypeLoadException)
            {
            }
            if (obj == null)
                Error(string.Format(
                    "Cannot create object of type '{0}'", node.Name));

            ReadAttributes(node, obj);
            return obj;
        }//CreateObject


        private object ObjectAsCollectionInParent(object parent, XmlElement node)
        {
            if (parent == null)
                return null;

            PropertyInfo prop = parent.GetType().GetProperty(node.Name,
                BindingFlags.Public | BindingFlags.IgnoreCase | BindingFlags.Instance);
            if (prop == null || !typeof(IList).IsAssignableFrom(prop.PropertyType))
                return null;

            object obj = prop.GetValue(parent, null);
            // The attributes of such an element are applied to the collection object itself.
            ReadAttributes(node, obj);
            return obj;
        }//ObjectAsCollectionInParent


        //--------------------------------------------------
        private object ObjectFromUsingCommand(XmlElement node)
        {
            XmlElement replacement = ExpandUsingCommand(node);

            // A separate builder is used so that the template tree is built with its own stack and
            // the outer stack is left untouched.
            XmlObjectBuilder usingBuilder = new XmlObjectBuilder();

            usingBuilder.m_PropertyHelper = m_PropertyHelper;
            usingBuilder.m_NamespaceMapping = m_NamespaceMapping;

            object obj = usingBuilder.CreateObjectTree(replacement);

            if (obj == null)
                return null;


            // The clone's attributes were already applied during the build, so this applies them a
            // second time.
            ReadAttributes(replacement, obj); //Specialize...
            return obj;
        }

        //------------------------------------------------------------
        static private XmlElement ExpandUsingCommand(XmlElement node)
        {
            XmlDocument doc = node.OwnerDocument;

            XmlAttribute xclass = node.Attributes[Keywords.Class];
            // Without Class, any element name matches.
            string classstr = (xclass == null ? "*" : xclass.Value);

            XmlAttribute xId = node.Attributes[Keywords.UsingId];
            string xpath = (xId == null ? 
                string.Format("descendant::{0}", classstr) :
                string.Format("descendant::{0}[@UsingId=\"{1}\"][name()!=\"{2}\"]", classstr, xId.Value, Keywords.Using));

            // The search starts at the document node, so the first match in document order
            // anywhere in the document is used.
            XmlElement result = doc.SelectSingleNode(xpath) as XmlElement;
            if (result == null)
                if (xId == null)
                    Error(string.Format("{1}: No object of type '{0}' found.",
                        classstr, Keywords.Using));
                else
                    Error(string.Format("{1}: No object of type '{0}' with UsingId '{2}' found.",
                        classstr, Keywords.Using, xId.Value));

            // The element is cloned and UsingId removed, so that the template node stays as it is
            // and the id is not set as a property.
            result = result.Clone() as XmlElement;
            result.RemoveAttribute(Keywords.UsingId);
            return result;
        }//ExpandUsingCommand


        //-------------------------------------------------------
        private void ApplyUsingCommandProperties(object obj, XmlElement node)
        {
            XmlAttribute usingA     = node.Attributes[Keywords.Class];
            XmlAttribute usingIdA = node.Attributes[Keywords.UsingId];

            //First, remove these controlling attributes.
            if (usingA != null) node.Attributes.Remove(usingA);
            if (usingIdA != null) node.Attributes.Remove(usingIdA);

            ReadAttributes(node, obj);

            //Now, stick'em back on: 
            if (usingA != null)
                node.Attributes.Append(usingA);

            if (usingIdA != null)
                node.Attributes.Append(usingIdA);
        }//ApplyUsingCommandProperties

        private static void Error(string s) { throw new XmlException(s); }
        #endregion //helper

        private PostCreateObjectEventHandler m_PostCreateObject;

        private PropertyHelper m_PropertyHelper;

        private XmlNamespaceMapping m_NamespaceMapping;

        //------------------------------------------------------------------
        object m_RootObject;
    }//XmlObjectBuilder
}//namespace

using System;
using System.Collections;
using System.Reflection;
using System.Xml;

using BraviVia.Spezi.Themes;

namespace BraviVia.Spezi.XmlResource
{
	/// <summary>
	/// Summary description for XmlObjectBuilder.
	/// </summary>
	public class XmlObjectBuilder
	{
		#region *** Public properties

		public PropertyHelper PropertyHelper
		{
			set
			{
				m_PropertyHelper = value;
			}
			get
			{
				return m_PropertyHelper;
			}
		}

		public XmlNamespaceMapping XmlNamespaceMapping
		{
			set
			{
				m_NamespaceMapping = value;
			}
			get
			{
				return m_NamespaceMapping;
			}
		}
		#endregion

		public object CreateObjectTree(XmlElement node)
		{
			// The node-to-object table is cleared per call, so one builder must not be used for
			// overlapping builds.
			m_NodeObjectTable.Clear();

			XmlNodeWalker walker = new XmlNodeWalker();
			walker.NodeBeforeChildren += new NodeHandler(OnNode);
			walker.Run(node);
			
			return m_NodeObjectTable[node];
		}

		#region *** events
		
		public event PostCreateObjectEventHandler PostCreateObjectHandler
		{
			add
			{
				m_PostCreateObjectHandler += value;
			}
			
			remove
			{
				m_PostCreateObjectHandler -= value;
			}
		}
		
		#endregion

		#region *** Private methods
		
		private void OnNode(XmlNode n)
		{
			XmlElement node = n as XmlElement;
			
			if (node == null)
			{
				return;
			}
			
			XmlNode parnode = node.ParentNode;
			// Parents are visited first, so the parent's object already exists; the document node
			// is not in the table and yields null.
			object parobj = (parnode != null) ? m_NodeObjectTable[parnode] : null;
			
			bool isusingcmd = node.Name == Keywords.Using;

			// A Using element is built from the element it refers to; any other element first
			// tries to bind to a list property of the same name on its parent.
			object obj = isusingcmd ? ObjectFromUsingCommand(node) : ObjectAsCollectionInParent(parobj, node);
			if (obj == null)
			{
				// The post-create handler fires only for newly constructed objects, not for reused
				// collections or Using results.
				obj = CreateObject(node);
				
				if (m_PostCreateObjectHandler != null)
				{
					m_PostCreateObjectHandler(obj, node);
				}
			}
			
			// Add throws if the same node is processed twice.
			m_NodeObjectTable.Add(node, obj);
			
			if (isusingcmd)
			{
				ApplyUsingCommandProperties(obj, node);
			}
			
			// Objects whose parent is a list are added to it, which includes collections reused
			// from the parent's properties.
			if (parobj is IList)
			{
				((IList)parobj).Add(obj);
			}
		}

		private void ReadAttributes(XmlNode node, object obj)
		{
			// Each attribute is set as a property of obj. An attribute that does not
			// correspond to a property of the object is reported as an error.
			
			if (node.Attributes != null)
			{
				foreach (XmlAttribute attr in node.Attributes)
				{
					// An attribute that no property accepts is an error, so a misspelled attribute
					// stops the build.
					if (!m_PropertyHelper.SetProperty(obj, attr.Name, attr.Value))
					{
						SpeziXml.Error(string.Format("Object type '{0}' has no property '{1}'.", 
							obj.GetType().Name, attr.Name));
					}
				}
			}
		}

		private object CreateObject(XmlElement node)
		{
			Type t = (Type)m_NamespaceMapping.FindType(node.Name);

			if (t == null)
			{
				SpeziXml.Error(string.Format("Cannot find type {0}.", node.Name));
			}
			
			object obj = null;
			
			try
			{
				// Only TypeLoadException is turned into the error below; other construction
				// failures propagate as they are.
				obj = Activator.CreateInstance(t);
			}
			catch (TypeLoadException)
			{
			}
			
			if (obj == null)
			{
				SpeziXml.Error(string.Format("Cannot create object of type '{0}'", node.Name)); 
			}
			
			ReadAttributes(node, obj);
			
			return obj;
		}
		
		private object ObjectAsCollectionInParent(object parent, XmlElement node)
		{
			if (parent == null)
			{
				return null;
			}
			
			// The element name is matched to a public instance property, ignoring case, and only
			// properties of IList type count.
			PropertyInfo pi = parent.GetType().GetProperty(node.Name, 
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
			
			if (pi == null || !typeof(IList).IsAssignableFrom(pi.PropertyType))
			{
				return null;
			}
			
			// The existing collection is reused as it is, so any items it already holds are kept.
			object obj = pi.GetValue(parent, null);
			ReadAttributes(node, obj);
			return obj;
		}

		/// <summary>
		/// constructing object from "using command". Find this object in the tree, then read
		/// all of its properties.
		/// </summary>
		/// <param name="node">Node in document</param>
		/// <returns></returns>
		/// <remarks>Using command allows a XML node to be clones,
		/// so that two components can be created based on the same XML. 
		/// 
		/// example. 
		/// We can create two buttons based on the same XML: 
		/// 
		/// < Control UsingId = "quit-button" Name="quit" Top="0" Width="20" Height="30"/>
		/// < Using Class="Control" UsingId="quit-button" Name="alternate-quit" Top="30" />
		/// 
		/// Here the actual Control class is used for both cases, because a Control class makes sense. If you were using
		/// a Themes object or something like that, then that type should be used in the XML as well.
		/// If the Class keyword is omitted, an element of any type is searched for.
		/// 
		/// The above example will construct two buttons. One with attributes from the first description. The next, with
		/// description from both, so the resulting button will have Top = 30, Width = 20, and Height = 30.
		/// </remarks>
		private object ObjectFromUsingCommand(XmlElement node)
		{
			XmlElement usingnode = ExpandUsingCommand(node);

			// A separate builder keeps the referenced tree's objects out of this builder's table,
			// which CreateObjectTree clears.
			XmlObjectBuilder builder = new XmlObjectBuilder();

			builder.m_PropertyHelper = m_PropertyHelper;
			builder.m_NamespaceMapping = m_NamespaceMapping;
			object obj = builder.CreateObjectTree(usingnode);
			if (obj == null)
			{
				return null;
			}

			// The referenced element's own attributes are read a second time here.
			ReadAttributes(usingnode, obj);
			return obj;
		}

		private static XmlElement ExpandUsingCommand(XmlElement node)
		{
			XmlDocument doc = node.OwnerDocument;

			XmlAttribute classattr = node.Attributes[Keywords.Class];
			// Without Class any element type matches; without UsingId the first descendant of that
			// type is used.
			string classname = (classattr != null) ? classattr.Value : "*";


			XmlAttribute useridattr = node.Attributes[Keywords.UsingId];
			string searchstr = (useridattr != null) ? string.Format("descendant::{0}[@UsingId=\"{1}\"][name()!=\"{2}\"]", classname, useridattr.Value, Keywords.Using) : 
				string.Format("descendant::{0}", classname);

			// The search starts at the document, so the referenced element can sit anywhere in the
			// file, even after the Using element.
			XmlElement usingel = doc.SelectSingleNode(searchstr) as XmlElement;
			
			if (usingel == null)
			{
				if (useridattr != null)
				{
					SpeziXml.Error(string.Format("{1}: No object of type '{0}' with UsingId '{2}' found.", classname, Keywords.Using, useridattr.Value));
				}
				else
				{
					SpeziXml.Error(string.Format("{1}: No object of type '{0}' found.", classname, Keywords.Using));
				}
			}
			
			// clone the tree and remove the UsingId attribute
			usingel = usingel.Clone() as XmlElement;
			usingel.RemoveAttribute(Keywords.UsingId);

			return usingel;
		}

		/// <summary>
		/// Apply control attributes for existing XML node
		/// </summary>
		/// <param name="obj">object with Class property</param>
		/// <param name="node">node whose attributes will be put into obj</param>
		private void ApplyUsingCommandProperties(object obj, XmlElement node)
		{
			XmlAttribute classattr = node.Attributes[Keywords.Class];
			XmlAttribute useridattr = node.Attributes[Keywords.UsingId];
			
			// Class and UsingId are taken off temporarily because they are not properties and
			// would make ReadAttributes fail; they are then put back, at the end of the attribute
			// list.
			if (classattr != null)
			{
				node.Attributes.Remove(classattr);
			}
			
			if (useridattr != null)
			{
				node.Attributes.Remove(useridattr);
			}
			
			ReadAttributes(node, obj);
			
			if (classattr != null)
			{
				node.Attributes.Append(classattr);
			}
			
			if (useridattr != null)
			{
				node.Attributes.Append(useridattr);
			}
		}	
		#endregion

		private Hashtable m_NodeObjectTable = new Hashtable();
		
		private PostCreateObjectEventHandler m_PostCreateObjectHandler;
		
		private PropertyHelper m_PropertyHelper;
		private XmlNamespaceMapping m_NamespaceMapping;
	}
}

using System.Xml;

namespace BraviVia.Spezi.XmlResource
{
	/// <summary>
	/// Summary description for XmlNodeWalker.
	/// </summary>
	public class XmlNodeWalker
	{
		/// <summary>
		/// adds a handler (delegate) to the NodeBeforeChildren event
		/// </summary>
		public event NodeHandler NodeBeforeChildren
		{
			add
			{
				m_NodeBeforeChildrenHandler += value;
			}
			remove
			{
				m_NodeBeforeChildrenHandler -= value;
			}
		}
		
		/// <summary>
		/// adds a handler (delegate) to the NodeAfterChildrenevent
		/// </summary>
		public event NodeHandler NodeAfterChildren
		{
			add
			{
				m_NodeAfterChildrenHandler += value;
			}
			remove
			{
				m_NodeAfterChildrenHandler -= value;
			}
		}

		/// <summary>
		/// event walker that walks a node and all its children, depth first
		/// </summary>
		/// <param name="node"></param>
		public void Run(XmlNode node)
		{
			// The before handler runs for the node and then, depth-first, for each descendant; the
			// after handler runs once the node's children are done.
			if (m_NodeBeforeChildrenHandler != null)
			{
				m_NodeBeforeChildrenHandler(node);
			}
			
			// Every node type is visited, including text and comments, so handlers must filter
			// what they need.
			foreach (XmlNode child in node.ChildNodes)
			{
				Run(child);
			}
			
			if (m_NodeAfterChildrenHandler != null)
			{
				m_NodeAfterChildrenHandler(node);
			}
		}
		
		private NodeHandler m_NodeBeforeChildrenHandler;
		private NodeHandler m_NodeAfterChildrenHandler;
	}
}

/*
 * Holds a TreeView and the Panel it is paired with, both supplied by the caller.
 */
using System.Windows.Forms;

namespace XmlForms.Util
{
	public class TreePanelManager
	{
		private TreeView m_treeView;
		private Panel m_panel;

		public TreePanelManager( TreeView tv, Panel p )
		{
			m_treeView = tv;
			m_panel = p;
		}

		private void AddNode( TreeNode n, FormFactory ff )
		{
		}
	}
}

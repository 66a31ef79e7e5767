using System;
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.Misc.Graphic
{
    /// <summary>
    /// Tree view helpers for sizing and hit testing.
    /// </summary>
    public class TreeViewHelper
    {
        /// <summary>
        /// Sets the tree's height so that every visible node fits without scrolling: one item
        /// height per node that is shown (roots and the nodes of expanded parents).
        /// </summary>
        public static void AutoSize(TreeView tree)
        {
            int count = 0;
            for (TreeNode node = tree.Nodes.Count > 0 ? tree.Nodes[0] : null; node != null; node = node.NextVisibleNode)
                count++;
            tree.Height = count * tree.ItemHeight + tree.Height - tree.ClientSize.Height;
        }

        /// <summary>
        /// The collection that holds the node: its parent's nodes, or the tree's root nodes.
        /// </summary>
        public static TreeNodeCollection GetSiblingNodes(TreeNode node)
        {
            return (node.Parent != null) ? node.Parent.Nodes : node.TreeView.Nodes;
        }

        /// <summary>
        /// The node under the mouse cursor; with bLabelOnly only when the cursor is on the node's
        /// label, otherwise anywhere on its row.
        /// </summary>
        public static TreeNode GetNodeUnderMouse(TreeView tree, bool bLabelOnly)
        {
            Point pt = tree.PointToClient(Cursor.Position);
            TreeNode node = tree.GetNodeAt(pt);
            if (node != null && bLabelOnly && !node.Bounds.Contains(pt))
                return null;
            return node;
        }
    }
}

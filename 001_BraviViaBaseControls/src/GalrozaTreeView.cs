/*
 * Extends the WinForms tree with a multi-node selection that it keeps in its own list and colours
 * by hand, and with drag-and-drop rearrangement of those nodes inside the tree. OnAfterSelect
 * turns plain, Ctrl and Shift clicks into changes to that list, using m_SelStart and m_SelEnd as
 * the range ends among siblings of one parent. A drag started in OnMouseMove packs SelectedNodes
 * into a data object. While m_IsDragging is set, OnDragOver records a drop node and a before, over
 * or after mode through DrawFeedback, and OnDragDrop reads that mode to move the nodes and raise
 * NodesMoved. Colours follow the global theme, and the tree can sit in a scroll container that
 * does the scrolling.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using BraviVia.Misc.Graphic;
using BraviVia.Misc.Util;

namespace BraviVia.BaseControls
{
#region TreeView with multiselection and rearrangement of nodes

public class GalrozaTreeView : System.Windows.Forms.TreeView
{
	/// <summary>
	/// Subscribes to the global theme's change event, which Dispose removes again; scrolling is off
	/// here because AddToScrollContainer lets a host container scroll instead.
	/// </summary>
	public GalrozaTreeView() : base()
	{
		this.BorderStyle = System.Windows.Forms.BorderStyle.None;
		this.Scrollable = false;
		this.Text = "GalrozaTreeView";
		Themes.Theme.GlobalInstance.ThemeChanged += new Themes.ThemeChangedHandler(OnThemeChanged);
		ResetRenderer();
	}

	protected override void Dispose(bool disposing)
	{
		// A new delegate for the same method and target removes the earlier subscription, so the
		// global theme no longer holds a reference to this control.
		if (disposing)
			Themes.Theme.GlobalInstance.ThemeChanged -= new Themes.ThemeChangedHandler(OnThemeChanged);
		base.Dispose(disposing);
	}

	/// <summary>
	/// Reads the tree colours from the theme and keeps the current ones where the theme has no
	/// entry; a hosting scroll container gets the same background so it matches the tree.
	/// </summary>
	void ResetRenderer()
	{
		Object obj = Themes.Theme.GlobalInstance.GetObject(typeof(Color), "TreeBackground");
		if (obj != null)
			BackColor = (Color)obj;

		obj = Themes.Theme.GlobalInstance.GetObject(typeof(Color), "TreeForeground");
		if (obj != null)
			ForeColor = (Color)obj;

		GalrozaScrollContainerBase container = Parent as GalrozaScrollContainerBase;
		if (container != null)
			container.BackColor = BackColor;
	}

	void OnThemeChanged(Object sender, Themes.ThemeChangedEventArgs e)
	{
		// A null type stands for a change of any kind, so only null or Color changes reload the
		// colours.
		if (e.Type != null && e.Type != typeof(Color))
			return;
		ResetRenderer();
	}

	/// <summary>
	/// The container takes over drop acceptance and scrolling, and the tree is anchored to the
	/// container's width; with AutoSize on, the tree resizes itself as items change.
	/// </summary>
	public void AddToScrollContainer(GalrozaScrollContainerBase container)
	{
		container.AllowDrop = AllowDrop;
		container.AutoScroll = true;
		container.BackColor = BackColor;
		container.MouseWheel += new MouseEventHandler(container.ScrollManager.HandleMouseWheel);
		Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
		AutoSize = true;
		Width = container.Width;
		container.Controls.Add(this);
	}

	/// <summary>
	/// Node bounds are relative to the tree and Top is the tree's offset in the container, so their
	/// sum is the node's place in the viewport. When that lies outside 0..container height, the
	/// scroll position is set from the negated node offset, e.g. Top -200 and node top 50 give
	/// -150, which scrolls to (0, -50). Without a scroll container as parent this does nothing.
	/// </summary>
	public void EnsureVisible(TreeNode node)
	{
		GalrozaScrollContainerBase container = Parent as GalrozaScrollContainerBase;
		if (container == null)
			return;
		if (Top + node.Bounds.Top < 0 || Top + node.Bounds.Top > container.Height)
			container.ScrollPosition = new Point(0, -node.Bounds.Top);
	}

	#region Properties

	/// <summary>
	/// Defaults to true, so inserts, deletes, expands and collapses all call
	/// TreeViewHelper.AutoSize until it is turned off.
	/// </summary>
	bool m_AutoSize = true;
	[DefaultValue(true)]
	public bool AutoSize
	{
		get { return m_AutoSize; }
		set { m_AutoSize = value; }
	}

	Color m_DropColor = SystemColors.HotTrack;
	[DefaultValue(typeof(SystemColors), "HotTrack")]
	public Color DropColor
	{
		get { return m_DropColor; }
		set { m_DropColor = value; }
	}

	bool m_MultiSelect = false;
	[DefaultValue(false)]
	public bool MultiSelect
	{
		get { return m_MultiSelect; }
		set { m_MultiSelect = value; }
	}

	/// <summary>
	/// Multi-selected nodes in the order they were added; SelectedNodes builds a new array on each
	/// call, so callers cannot change this list through it.
	/// </summary>
	ArrayList m_Selection = new ArrayList();
	public TreeNode[] SelectedNodes
	{
		get { return (TreeNode[])m_Selection.ToArray(typeof(TreeNode)); }
	}

	#endregion Properties

	#region Supply Drag Image event

	/// <summary>
	/// Backing delegate for SupplyDragImage, raised once per drag just before DoDragDrop.
	/// </summary>
	SupplyDragImageEventHandler SupplyDragImageEvent;
	public event SupplyDragImageEventHandler SupplyDragImage
	{
		add { SupplyDragImageEvent += value; }
		remove { SupplyDragImageEvent -= value; }
	}
	/// <summary>
	/// Gives a handler the dragged nodes and lets it set Image and Opacity; Opacity starts at 1.0,
	/// and a null Image means no transparent preview is shown.
	/// </summary>
	public class SupplyDragImageEventArgs : EventArgs
	{
		public SupplyDragImageEventArgs(TreeNode[] Nodes)
		{
			m_Nodes = Nodes;
			m_Opacity = 1.0;
		}

		private TreeNode[] m_Nodes;
		public TreeNode[] Nodes
		{
			get { return m_Nodes; }
		}

		private Image m_Image;
		public Image Image
		{
			get { return m_Image; }
			set { m_Image = value; }
		}

		private double m_Opacity;
		public double Opacity
		{
			get { return m_Opacity; }
			set { m_Opacity = value; }
		}
	}
	public delegate void SupplyDragImageEventHandler(Object sender, SupplyDragImageEventArgs Args);

	#endregion Supply Drag Image event

	#region NodesMoved event

	/// <summary>
	/// Backing delegate for NodesMoved, raised after a drop with the nodes that were moved.
	/// </summary>
	NodeMovedEventHandler IndexChangedEvent;
	public event NodeMovedEventHandler NodesMoved
	{
		add { IndexChangedEvent+=value; }
		remove { IndexChangedEvent-=value; }
	}

	public class NodeMovedEventArgs : EventArgs
	{
		private IList m_Nodes;

		public NodeMovedEventArgs(IList nodes)
		{
			Nodes = nodes;
		}

		public IList Nodes
		{
			get { return m_Nodes; }
			set { m_Nodes = value; }
		}
	}

	public delegate void NodeMovedEventHandler(Object sender, NodeMovedEventArgs args);

	#endregion NodesMoved event

	#region Drawing

	/// <summary>
	/// Picks the drop mode from the mouse position, each mode only if the flags allow it: within 3
	/// pixels of the node's top means before, within 3 of its bottom means after, otherwise over.
	/// For a node spanning Y 40..56, Y 41 gives BeforeNode, Y 54 AfterNode and Y 48 OverNode.
	/// </summary>
	public void DrawFeedback(TreeNode node, DropModes modes)
	{
		Graphics g = CreateGraphics();
		Point pt = PointToClient(Control.MousePosition);
		Pen dropPen = new Pen(m_DropColor);
		int drawY;
		Rectangle iBounds;

		if ((modes & GalrozaTreeView.DropModes.BeforeNode) != 0 && pt.Y < node.Bounds.Top + 3)
		{
			// Mouse hovering above node
			m_DropMode = GalrozaTreeView.DropModes.BeforeNode;
			drawY = node.Bounds.Top;
			iBounds = node.Bounds;
			TreeNode iNode = node.PrevVisibleNode;
			// The union with the neighbouring visible node makes the line as wide as the wider of
			// the two, so it also covers a neighbour with different indentation.
			if (iNode != null)
				iBounds = Rectangle.Union(node.Bounds, iNode.Bounds);
			g.DrawLine(dropPen, iBounds.Left, drawY, iBounds.Right, drawY);
		}
		else if ((modes & GalrozaTreeView.DropModes.AfterNode) != 0 && pt.Y > node.Bounds.Bottom - 3)
		{
			// Mouse hovering below node
			m_DropMode = GalrozaTreeView.DropModes.AfterNode;
			drawY = node.Bounds.Bottom;
			iBounds = node.Bounds;
			TreeNode iNode = node.NextVisibleNode;
			if (iNode != null)
				iBounds = Rectangle.Union(node.Bounds, iNode.Bounds);
			else
				drawY--; // Last node
			g.DrawLine(dropPen, iBounds.Left, drawY, iBounds.Right, drawY);
		}
		else if ((modes & GalrozaTreeView.DropModes.OverNode) != 0)
		{
			m_DropMode = GalrozaTreeView.DropModes.OverNode;
			// One pixel is taken off width and height because DrawRectangle draws one pixel past
			// the given size, which keeps the outline inside the node's bounds.
			g.DrawRectangle(dropPen, node.Bounds.Left, node.Bounds.Top, node.Bounds.Width - 1, node.Bounds.Height - 1);
		}
		else
			m_DropMode = GalrozaTreeView.DropModes.None;
		// Stored even when the mode is None, so RemoveFeedback still repaints this node's area.
		m_DropNode = node;
	}

	/// <summary>
	/// Erases the marker by repainting a full-width band around the last feedback node; the extra
	/// pixel on each side covers lines drawn exactly on its top or bottom edge.
	/// </summary>
	public void RemoveFeedback()
	{
		if (m_DropNode != null)
		{
			// The invalid area is 1pixel above and 1 pixel below the node
			Rectangle area = new Rectangle(0, m_DropNode.Bounds.Top - 1, this.Width, m_DropNode.Bounds.Height + 2);
			Invalidate(area);
			Update(); // Redraw right now (not async using the paint thread)
			m_DropNode = null;
		}
	}

	/// <summary>
	/// Only has an effect in MultiSelect mode; the node is highlighted with system colours and
	/// appended to the list.
	/// </summary>
	public void SelectNode(TreeNode node)
	{
		if (!MultiSelect)
			return;
		node.BackColor = SystemColors.Highlight;
		node.ForeColor = SystemColors.HighlightText;
		m_Selection.Add(node);
	}

	/// <summary>
	/// Recurses into every descendant, restoring the tree's own colours and removing each one from
	/// the list as well.
	/// </summary>
	public void UnselectNode(TreeNode node)
	{
		if (!MultiSelect)
			return;
		node.BackColor = this.BackColor;
		node.ForeColor = this.ForeColor;
		m_Selection.Remove(node);
		foreach (TreeNode child in node.Nodes)
			UnselectNode(child);
	}

	/// <summary>
	/// Visits only the listed nodes and not their children, since a node can only be selected by
	/// being added to the list.
	/// </summary>
	public void UnselectAll()
	{
		if (!MultiSelect)
			return;
		foreach (TreeNode node in m_Selection)
		{
			node.BackColor = this.BackColor;
			node.ForeColor = this.ForeColor;
		}
		m_Selection.Clear();
	}

	#endregion Drawing

	#region Events

	protected override void WndProc(ref System.Windows.Forms.Message m)
	{
		// The base handles the message first, so the helper measures the tree after the item has
		// been inserted or removed.
		base.WndProc(ref m);

		if(m.Msg == 0x1100 || m.Msg == 0x1132 || m.Msg == 0x1101) // TVM_INSERTITEMA / TVM_INSERTITEMW / TVM_DELETEITEM
		{
			if (AutoSize)
				TreeViewHelper.AutoSize(this);
		}
	}

	protected override void OnAfterExpand(TreeViewEventArgs e)
	{
		base.OnAfterExpand(e);
		if (AutoSize)
			TreeViewHelper.AutoSize(this);
	}

	protected override void OnAfterCollapse(TreeViewEventArgs e)
	{
		base.OnAfterCollapse(e);
		if (AutoSize)
			TreeViewHelper.AutoSize(this);
	}

	/// <summary>
	/// A Ctrl-click on an already selected node removes it and cancels the native selection, so
	/// OnAfterSelect does not run for that click and both range ends stay where they were.
	/// </summary>
	protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
	{
		base.OnBeforeSelect(e);
		if (!MultiSelect)
			return;

		// unselect sole nodes
		if (Control.ModifierKeys == Keys.Control
			&& m_Selection.Contains(e.Node))
		{
			UnselectNode(e.Node);
			e.Cancel = true;
		}
	}

	protected override void OnAfterSelect(TreeViewEventArgs e)
	{
		base.OnAfterSelect(e);
		// Without MultiSelect the list mirrors the single native selection, so SelectedNodes and
		// dragging still work.
		if (!MultiSelect)
		{
			m_Selection.Clear();
			m_Selection.Add(e.Node);
			return;
		}

		// Ctrl and Shift only extend the selection when the clicked node has the same parent as
		// the start node. ModifierKeys must equal the key exactly, so Ctrl+Shift counts as neither
		// and ends up as a plain single selection.
		bool multi = m_SelStart != null && m_SelStart.Parent == e.Node.Parent;

		// if node grip selected
		if (multi && Control.ModifierKeys == Keys.Control)
		{
			// Toggles the clicked node and moves both range ends to it, so a following Shift-click
			// ranges from here.
			if (!m_Selection.Contains(e.Node))
				SelectNode(e.Node);
			else
				UnselectNode(e.Node);
			m_SelStart = m_SelEnd = e.Node;
			return;
		}

		// if multiple nodes selected
		if (multi && Control.ModifierKeys == Keys.Shift)
		{
			// determine selection area relative to its parent
			TreeNodeCollection parentNodes = TreeViewHelper.GetSiblingNodes(e.Node);
			// First clears the old range from start to previous end, then selects the range from
			// start to the clicked node. For example, start 2, previous end 5 and a click at 0
			// clear 2..5 and select 0..2; m_SelStart stays put, so later Shift-clicks pivot around
			// it.
			int index1 = parentNodes.IndexOf(m_SelStart);
			int index2 = parentNodes.IndexOf(m_SelEnd);
			if (index1 > index2)
			{
				int swap = index1;
				index1 = index2;
				index2 = swap;
			}
			// first We need unselect the current selection
			for (int i = index1; i <= index2; i++)
				UnselectNode(parentNodes[i]);
			// compute new selection area
			index1 = parentNodes.IndexOf(m_SelStart);
			index2 = parentNodes.IndexOf(e.Node);
			if (index1 > index2)
			{
				int swap = index1;
				index1 = index2;
				index2 = swap;
			}
			// select all nodes in this area
			for (int i = index1; i <= index2; i++)
				SelectNode(parentNodes[i]);
			m_SelEnd = e.Node;
			return;
		}

		// A plain click drops the whole previous selection and starts both range ends at this
		// node.
		UnselectAll();
		SelectNode(e.Node);
		m_SelStart = m_SelEnd = e.Node;
	}

	protected override void OnBeforeLabelEdit(System.Windows.Forms.NodeLabelEditEventArgs e)
	{
		base.OnBeforeLabelEdit(e);
		if (m_Selection.Count > 1) // Edit only single
			e.CancelEdit = true;
	}

  protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);
		// Clearing the drag rectangle on release stops OnMouseMove from starting a drag after the
		// button is up.
		m_DragRect = Rectangle.Empty;
	}

	protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
	{
		base.OnMouseMove (e);

		// A drag starts only when the left button moves outside m_DragRect while no drag is
		// running. DoDragDrop does not return until the drop ends, and m_IsDragging stays set for
		// that time; the drag handlers use it to tell this tree's own drag from an incoming one.
		if (e.Button == MouseButtons.Left && !m_IsDragging
				&& !m_DragRect.IsEmpty && !m_DragRect.Contains(e.X, e.Y))
		{
			// Stop queued selection timeout
			m_DragRect = Rectangle.Empty;

			// Give dragged item focus
			TreeNode node = TreeViewHelper.GetNodeUnderMouse(this, false);
			// Dragging an unselected node first makes it the native selection, and through
			// OnAfterSelect that decides which nodes SelectedNodes carries.
			if (!m_Selection.Contains(node))
				SelectedNode = node;

			// Start dragging
			m_IsDragging = true;

			// let client supply drag image preview
			GalrozaTreeView.SupplyDragImageEventArgs iargs = new GalrozaTreeView.SupplyDragImageEventArgs(this.SelectedNodes);
			OnSupplyDragImage(iargs);
			if (iargs.Image != null)
			{
				// Opacity is read only when the preview is created; the preview is released and
				// set to null after each drag, so every drag creates a new one.
				if (m_TransparentDrag == null)
				{
					m_TransparentDrag = new TransparentDrag();
					m_TransparentDrag.Opacity = iargs.Opacity;
				}
				m_TransparentDrag.StartDrag(iargs.Image, iargs.Image.Width / 2, -10);
			}

			// Start actual DragDrop
			IDataObject dataObject = this.GetDataObject();
			// Synchronous: OnDragOver, OnGiveFeedback and OnDragDrop run during this call, and it
			// returns once the drop finishes or is cancelled.
			DoDragDrop(dataObject, DragDropEffects.All);

			// finish dragging
			m_IsDragging = false;
			if (m_TransparentDrag != null)
			{
				m_TransparentDrag.CompleteDrag();
				m_TransparentDrag = null;
			}
		}
	} // OnMouseMove

	/// <summary>
	/// Last mode chosen by DrawFeedback; OnDragDrop reads it to decide where the nodes go.
	/// </summary>
	DropModes m_DropMode = DropModes.None;
	protected override void OnDragOver(System.Windows.Forms.DragEventArgs e)
	{
		if (!m_IsDragging)
		{
			// Accept all unknown incoming drag events
			base.OnDragOver(e);
			return;
		}

		// Handle known outgoing drag events
		e.Effect = DragDropEffects.None;
		RemoveFeedback();

		TreeNode node = TreeViewHelper.GetNodeUnderMouse(this, false);
		if (node == null)
			return;

		// Refuses a drop onto a dragged node or onto a descendant of one, since moving a node
		// under itself would detach it from the tree.
		TreeNode[] dragging = e.Data.GetData(typeof(TreeNode[])) as TreeNode[];

		// Determine drag over if we are still on the same inital node as when we started the drag
		if (dragging == null || Array.IndexOf(dragging, node) >= 0 || IsDescendantOfAny(dragging, node))
		{
			e.Effect = DragDropEffects.None;
			return;
		}

		e.Effect = DragDropEffects.Move;
		DrawFeedback(node, GalrozaTreeView.DropModes.All);
	}

	/// <summary>
	/// Walks the ancestor chain and returns true if any ancestor is in nodes; the node itself is
	/// not checked, because the caller does that separately.
	/// </summary>
	private static bool IsDescendantOfAny(TreeNode[] nodes, TreeNode node)
	{
		for (TreeNode p = node.Parent; p != null; p = p.Parent)
			if (Array.IndexOf(nodes, p) >= 0)
				return true;
		return false;
	}

	// Handle known outgoing drag events
	protected override void OnGiveFeedback(System.Windows.Forms.GiveFeedbackEventArgs gfbevent)
	{
		// Moves the transparent preview with the cursor each time the drag loop asks for feedback.
		base.OnGiveFeedback(gfbevent);
		if (m_TransparentDrag != null)
			m_TransparentDrag.MoveDrag();
	}

	protected override void OnDragLeave(EventArgs e)
	{
		if (!m_IsDragging) {
			base.OnDragLeave(e); // Accept all unknown incoming drag events
			return;
		}

		// Handle known outgoing drag events
		RemoveFeedback();
	}

	/// <summary>
	/// Maps the mode to a target collection and index. After inserts behind the node among its
	/// siblings, before inserts at its index, and over appends as the last child; with None nothing
	/// moves. For a target at sibling index 3, after gives 4 and before gives 3.
	/// </summary>
	protected override void OnDragDrop(System.Windows.Forms.DragEventArgs e)
	{
		if (!m_IsDragging)
		{
			// Accept all unknown incoming drag events
			base.OnDragDrop(e);
			return;
		}

		// Handle known outgoing drag events
		TreeNode node = TreeViewHelper.GetNodeUnderMouse(this, false);
		if (node == null)
			return;

		// Determine wether to be dropped as child node or sibling node and its desired position
		TreeNodeCollection nodes;
		int insertIndex;
		switch (m_DropMode)
		{
			case GalrozaTreeView.DropModes.AfterNode:
				nodes = TreeViewHelper.GetSiblingNodes(node);
				insertIndex = nodes.IndexOf(node) + 1;
				break;
			case GalrozaTreeView.DropModes.BeforeNode:
				nodes = TreeViewHelper.GetSiblingNodes(node);
				insertIndex = nodes.IndexOf(node);
				break;
			case GalrozaTreeView.DropModes.OverNode:
				nodes = node.Nodes;
				insertIndex = nodes.Count;
				break;
			default:
				return;
		}

		// Remove selected nodes and add to dropped target in the right order
		TreeNode[] dragging = e.Data.GetData(typeof(TreeNode[])) as TreeNode[];
		foreach (TreeNode t in dragging)
		{
			t.Remove();
			if (insertIndex == nodes.Count)
				nodes.Add(t); // End of children
			else
				nodes.Insert(insertIndex, t);
		}

		// Unfold target automatically when dropping sub-nodes on a node
		if (node.Nodes.Count > 0)
			node.ExpandAll();

		// Let anything interested in affected nodes to act on the drag and drop
		OnNodesMoved(dragging);

	} // OnDragDrop

	protected override void OnGotFocus(EventArgs e)
	{
		base.OnGotFocus(e);
		OnUpdateNodeColors();
	}

	protected override void OnLostFocus(EventArgs e)
	{
		base.OnLostFocus(e);
		OnUpdateNodeColors();
	}

	// Dragging
	protected virtual System.Windows.Forms.IDataObject GetDataObject()
	{
		// Stores SelectedNodes under the TreeNode[] type key that OnDragOver and OnDragDrop look
		// up; overriding this changes what a drag carries.
		System.Windows.Forms.IDataObject retval = new DataObject();
		retval.SetData(typeof(TreeNode[]), this.SelectedNodes);
		return retval;
	}

	protected virtual void OnSupplyDragImage(SupplyDragImageEventArgs Args)
	{
		if (SupplyDragImageEvent != null)
			SupplyDragImageEvent(this, Args);
	}

	protected virtual void OnNodesMoved(TreeNode[] nodes)
	{
		if(IndexChangedEvent != null)
			IndexChangedEvent(this, new NodeMovedEventArgs(nodes));
	}

	/// <summary>
	/// Focused, the selection shows the system highlight; unfocused, it shows the Control
	/// background with the tree's foreground. Only MultiSelect trees are recoloured.
	/// </summary>
	protected virtual void OnUpdateNodeColors()
	{
		if (!MultiSelect)
			return;
		if (this.Focused)
		{
			// recolor multiple selections
			foreach (TreeNode node in m_Selection)
			{
				node.BackColor = SystemColors.Highlight;
				node.ForeColor = SystemColors.HighlightText;
			}
		}
		else
		{
			// recolor multiple selections
			foreach (TreeNode node in m_Selection)
			{
				node.BackColor = SystemColors.Control;
				node.ForeColor = this.ForeColor;
			}
		}
	}

	#endregion Events

	#region Drag Handling

	/// <summary>
	/// Bit flags passed to DrawFeedback to allow each drop position; All sets the low 16 bits, so
	/// it includes every defined flag.
	/// </summary>
	public enum DropModes
	{
		None = 0,
		BeforeNode = 0x01,
		OverNode = 0x02,
		AfterNode = 0x04,
		All = ushort.MaxValue
	}

	/// <summary>
	/// Start and moving end of a Ctrl or Shift range; the Shift path looks both up in the clicked
	/// node's sibling collection.
	/// </summary>
	private TreeNode m_SelStart = null;
	private TreeNode m_SelEnd = null;
	/// <summary>
	/// Area around a press in which mouse moves do not start a drag; it is cleared on mouse up and
	/// when a drag begins.
	/// </summary>
	private Rectangle m_DragRect = Rectangle.Empty;
	private TransparentDrag m_TransparentDrag;
	private bool m_IsDragging = false;
	/// <summary>
	/// Node whose area the current marker was drawn over, or null when no marker is shown.
	/// </summary>
	private TreeNode m_DropNode = null;

	#endregion Drag Handling
}

#endregion TreeView with multiselection and rearrangement of nodes
} // BraviVia.BaseControls

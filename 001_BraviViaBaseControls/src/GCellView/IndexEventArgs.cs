using System;
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// An event about the cell shown at Index.
	/// </summary>
	public class IndexEventArgs : EventArgs
	{
		private int m_Index;
		private IGCell m_Cell;

		public IndexEventArgs(int Index, IGCell Cell)
		{
			m_Index = Index;
			m_Cell = Cell;
		}

		public int Index
		{
			get { return m_Index; }
		}

		public IGCell Cell
		{
			get { return m_Cell; }
		}
	}

	/// <summary>
	/// An index event that handlers can cancel.
	/// </summary>
	public class IndexCancelEventArgs : IndexEventArgs
	{
		private bool m_Cancel;

		public IndexCancelEventArgs(int Index, IGCell Cell) : base(Index, Cell)
		{
		}

		public bool Cancel
		{
			get { return m_Cancel; }
			set { m_Cancel = value; }
		}
	}

	/// <summary>
	/// A mouse event on a cell; CellPoint is the mouse position in the cell's own coordinates.
	/// </summary>
	public class IndexMouseEventArgs : IndexEventArgs
	{
		private Point m_CellPoint;
		private MouseEventArgs m_MouseEventArgs;

		public IndexMouseEventArgs(int Index, IGCell Cell, Point CellPoint, MouseEventArgs e) : base(Index, Cell)
		{
			m_CellPoint = CellPoint;
			m_MouseEventArgs = e;
		}

		public Point CellPoint
		{
			get { return m_CellPoint; }
		}

		public MouseEventArgs MouseEventArgs
		{
			get { return m_MouseEventArgs; }
		}
	}

	/// <summary>
	/// A mouse event on a cell that handlers can cancel; the mouse position is the control's.
	/// </summary>
	public class IndexMouseCancelEventArgs : IndexCancelEventArgs
	{
		private MouseEventArgs m_MouseEventArgs;

		public IndexMouseCancelEventArgs(int Index, IGCell Cell, MouseEventArgs e) : base(Index, Cell)
		{
			m_MouseEventArgs = e;
		}

		public MouseEventArgs MouseEventArgs
		{
			get { return m_MouseEventArgs; }
		}
	}

	public class IndexKeyEventArgs : IndexEventArgs
	{
		private KeyEventArgs m_KeyEventArgs;

		public IndexKeyEventArgs(int Index, IGCell Cell, KeyEventArgs e) : base(Index, Cell)
		{
			m_KeyEventArgs = e;
		}

		public KeyEventArgs KeyEventArgs
		{
			get { return m_KeyEventArgs; }
		}
	}

	public class IndexKeyCancelEventArgs : IndexCancelEventArgs
	{
		private KeyEventArgs m_KeyEventArgs;

		public IndexKeyCancelEventArgs(int Index, IGCell Cell, KeyEventArgs e) : base(Index, Cell)
		{
			m_KeyEventArgs = e;
		}

		public KeyEventArgs KeyEventArgs
		{
			get { return m_KeyEventArgs; }
		}
	}

	public class IndexKeyPressEventArgs : IndexEventArgs
	{
		private KeyPressEventArgs m_KeyPressEventArgs;

		public IndexKeyPressEventArgs(int Index, IGCell Cell, KeyPressEventArgs e) : base(Index, Cell)
		{
			m_KeyPressEventArgs = e;
		}

		public KeyPressEventArgs KeyPressEventArgs
		{
			get { return m_KeyPressEventArgs; }
		}
	}

	public class IndexKeyPressCancelEventArgs : IndexCancelEventArgs
	{
		private KeyPressEventArgs m_KeyPressEventArgs;

		public IndexKeyPressCancelEventArgs(int Index, IGCell Cell, KeyPressEventArgs e) : base(Index, Cell)
		{
			m_KeyPressEventArgs = e;
		}

		public KeyPressEventArgs KeyPressEventArgs
		{
			get { return m_KeyPressEventArgs; }
		}
	}

	/// <summary>
	/// Drag and drop over a cell; handlers set DragDropFeedback and DragEventArgs.Effect to
	/// accept the drop.
	/// </summary>
	public class IndexDragEventArgs : IndexEventArgs
	{
		private DragDropFeedback m_DragDropFeedback;
		private DragEventArgs m_DragEventArgs;

		public IndexDragEventArgs(int Index, IGCell Cell, DragDropFeedback Feedback, DragEventArgs e) : base(Index, Cell)
		{
			m_DragDropFeedback = Feedback;
			m_DragEventArgs = e;
		}

		public DragDropFeedback DragDropFeedback
		{
			get { return m_DragDropFeedback; }
			set { m_DragDropFeedback = value; }
		}

		public DragEventArgs DragEventArgs
		{
			get { return m_DragEventArgs; }
		}
	}

	/// <summary>
	/// Asks for the context menu items of a cell; handlers fill ContextMenuItems.
	/// </summary>
	public class IndexContextMenuItemsEventArgs : IndexEventArgs
	{
		private MouseEventArgs m_MouseEventArgs;
		private GalrozaMenuItemList m_ContextMenuItems = new GalrozaMenuItemList();

		public IndexContextMenuItemsEventArgs(int Index, IGCell Cell, MouseEventArgs e) : base(Index, Cell)
		{
			m_MouseEventArgs = e;
		}

		public MouseEventArgs MouseEventArgs
		{
			get { return m_MouseEventArgs; }
		}

		public GalrozaMenuItemList ContextMenuItems
		{
			get { return m_ContextMenuItems; }
			set { m_ContextMenuItems = value; }
		}
	}

	public class IndexContextMenuItemsCancelEventArgs : IndexContextMenuItemsEventArgs
	{
		private bool m_Cancel;

		public IndexContextMenuItemsCancelEventArgs(int Index, IGCell Cell, MouseEventArgs e) : base(Index, Cell, e)
		{
		}

		public bool Cancel
		{
			get { return m_Cancel; }
			set { m_Cancel = value; }
		}
	}

	/// <summary>
	/// Asks for the tooltip text of a cell; handlers set ToolTipText.
	/// </summary>
	public class IndexToolTipEventArgs : IndexEventArgs
	{
		private string m_ToolTipText;

		public IndexToolTipEventArgs(int Index, IGCell Cell) : base(Index, Cell)
		{
		}

		public string ToolTipText
		{
			get { return m_ToolTipText; }
			set { m_ToolTipText = value; }
		}
	}

	public class IndexToolTipCancelEventArgs : IndexToolTipEventArgs
	{
		private bool m_Cancel;

		public IndexToolTipCancelEventArgs(int Index, IGCell Cell) : base(Index, Cell)
		{
		}

		public bool Cancel
		{
			get { return m_Cancel; }
			set { m_Cancel = value; }
		}
	}
}

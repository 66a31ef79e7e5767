using System;
using System.Drawing;

namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// What a point of a cell view hits: the cell at Index, its Position in the layout (the place
	/// within its group), and the point in the cell's own coordinates. Index is -1 and Cell null
	/// where no cell is hit.
	/// </summary>
	public class HitTestInfo
	{
		public HitTestInfo()
		{
		}

		public HitTestInfo(int Index, int Position, IGCell Cell, Point CellPoint, bool IsDataCell)
		{
			this.Index = Index;
			this.Position = Position;
			this.Cell = Cell;
			this.CellPoint = CellPoint;
			this.IsDataCell = IsDataCell;
		}

		public int Index = -1;
		public int Position = -1;
		public IGCell Cell;
		public Point CellPoint;

		/// <summary>
		/// The cell shows a list item, not a header.
		/// </summary>
		public bool IsDataCell;

		public bool IsHit
		{
			get { return Cell != null; }
		}
	}

	/// <summary>
	/// Where a drop on a cell view would go: the cell at Index and the feedback to draw there.
	/// </summary>
	public class DragDropTestInfo : ICloneable
	{
		public DragDropTestInfo()
		{
		}

		public DragDropTestInfo(int Index, IGCell Cell, DragDropFeedback Feedback)
		{
			this.Index = Index;
			this.Cell = Cell;
			this.DragDropFeedback = Feedback;
		}

		public int Index = -1;
		public IGCell Cell;
		public DragDropFeedback DragDropFeedback = DragDropFeedback.None;

		public object Clone()
		{
			return MemberwiseClone();
		}
	}
}

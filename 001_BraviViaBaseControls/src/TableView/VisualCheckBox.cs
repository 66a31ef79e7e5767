/*
 * Paints a check box in place of a cell's text and image, taking the checked state from the cell
 * through ICellCheckBox. The background is still painted by the inherited DrawCell.
 */
namespace BraviVia.BaseControls.TableView
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	using BraviVia.Misc.Drawing;

	public class VisualCheckBox : VisualBase
	{
		public VisualCheckBox()
		{
		}
		
		protected override void DrawImageAndText(ICell Cell, Position CellPosition, PaintEventArgs E, Rectangle ClientRect, DrawCellStatus CellStatus)
		{
			ICellCheckBox Cb = Cell as ICellCheckBox;
			if (Cb == null)
				throw new Exception("Cell does not implement ICellCheckBox");

			ClientRect.Inflate(-2,-2);

			// The box is at most 16 pixels and is centered after a 2-pixel inset. A 30-pixel-high
			// cell gives 26, so the box is 16; a 10-pixel cell gives 6, so the box is 6.
			int size = Math.Min(ClientRect.Height, 16);
			Size cb = new Size(size, size);
			Point Offset = ObjectAlign.Align(ContentAlignment.MiddleCenter, cb, ClientRect);
			CheckBoxStatus Status = Cb.GetCheckBoxStatus(CellPosition);
			ControlPaint.DrawCheckBox(E.Graphics, new Rectangle(Offset, cb), Status.Checked ? ButtonState.Checked : ButtonState.Normal);
		}
	}
}

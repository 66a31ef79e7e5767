/*
 * Paints a cell's value as an image, using Cell.GetValue instead of the display image and passing
 * no text.
 */
namespace BraviVia.BaseControls.TableView
{
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	using BraviVia.Misc.Drawing;

	public class VisualImage : VisualBase
	{
		public VisualImage()
		{
		}
		
		protected override void DrawImageAndText(ICell Cell, Position CellPosition, PaintEventArgs E, Rectangle ClientRect, DrawCellStatus CellStatus)
		{
			Color TextColor = this.ForeColor;
			// Unlike the base class, this ignores the Inactive bit when picking the text color.
			if (CellStatus == DrawCellStatus.Focus)
				TextColor = this.FocusForeColor;
			else if (CellStatus == DrawCellStatus.Selected)
				TextColor = this.SelectionForeColor;

			Font CellFont = GetCellFont();

			PaintImageAndText(
				E.Graphics,
				ClientRect,
				Cell.GetValue(CellPosition) as Image,
				ImageAlignment,
				ImageDrawMode.Normal,
				null,
				this.TextStringFormat,
				TextColor,
				CellFont,
				false);
		}
	}
}

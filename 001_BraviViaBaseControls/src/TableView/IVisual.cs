using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// IVisual defines the behavior based on GDIplus.
	/// </summary>
	public interface IVisual : ICloneable
	{

		/// <summary>
		/// Base appearance of the cell.
		/// </summary>
		Font Font
		{
			get;
			set;
		}

		Color BackColor
		{
			get;
			set;
		}

		/// <summary>
		/// Background colour used for alternating rows.
		/// </summary>
		Color AlternateBackColor
		{
			get;
			set;
		}

		Color ForeColor
		{
			get;
			set;
		}

		/// <summary>
		/// If the cell is selected, its visuals are changed. Instead of using its
		/// own visuals, the visuals of the view (parent) are used.
		/// </summary>
		Color SelectionBackColor
		{
			get;
			set;
		}

		/// <summary>
		/// If the cell is selected, its visuals are changed. Instead of using its
		/// own visuals, the visuals of the view (parent) are used.
		/// </summary>
		Color SelectionForeColor
		{
			get;
			set;
		}

		/// <summary>
		/// If the dataview does not have the focus but the cell is selected, its visuals are changed. Instead of using its
		/// own visuals, the visuals of the view (parent) are used.
		/// </summary>
		Color InactiveSelectionBackColor
		{
			get;
			set;
		}

		/// <summary>
		/// If the dataview does not have the focus but the cell is selected, its visuals are changed. Instead of using its
		/// own visuals, the visuals of the view (parent) are used.
		/// </summary>
		Color InactiveSelectionForeColor
		{
			get;
			set;
		}

		/// <summary>
		/// If the cell is focussed, its visuals are changed. Instead of using its
		/// own visuals, the visuals of the view (parent) are used.
		/// </summary>
		Color FocusBackColor
		{
			get;
			set;
		}

		/// <summary>
		/// If the cell is focussed, its visuals are changed. Instead of using its
		/// own visuals, the visuals of the view (parent) are used.
		/// </summary>
		Color FocusForeColor
		{
			get;
			set;
		}
		
		/// <summary>
		/// Alignment of the text.
		/// </summary>
		ContentAlignment TextAlignment
		{
			get;
			set;
		}

		/// <summary>
		/// Antialiasing used when drawing the text.
		/// </summary>
		System.Drawing.Text.TextRenderingHint TextAntialias
		{
			get;
			set;
		}
		
		/// <summary>
		/// Style for selected and focused cells.
		/// </summary>
		CellVisualStyle Style
		{
			get;
			set;
		}

		/// <summary>
		/// Alignment of the image.
		/// </summary>
		ContentAlignment ImageAlignment
		{
			get;
			set;
		}
		
		/// <summary>
		/// How the image is drawn.
		/// </summary>
		ImageDrawMode ImageDrawMode
		{
			get;
			set;
		}

		/// <summary>
		/// The printing margins
		/// </summary>
		Margins Margins
		{
			get;
			set;
		}

		/// <summary>
		/// Distance in pixels between text and image.
		/// </summary>
		int TextImageDistance
		{
			get;
			set;
		}
		/// <summary>
		/// Only important for vertical alignments or Fill alignment.
		/// If true -> uses the smallest rect of all. The normal case
		/// If false -> Alignment of image and text will differ if image is smaller than text.
		/// </summary>
		bool AlignTextToImage
		{
			get;
			set;
		}
		
		/// <summary>
		/// Draws the cell.
		/// Using the graphics you can draw to the right position.
		/// </summary>
		void DrawCell(ICell Cell, Position CellPosition, DrawCellStatus CellStatus, PaintEventArgs e, System.Drawing.Rectangle ClientRectangle);

		/// <summary>
		/// Returns the size of the cell.
		/// </summary>
		SizeF GetRequiredSize(Graphics Graphics, ICell Cell, Position CellPosition);

		/// <summary>
		/// Computes the rectangle where to display the editor control.
		/// </summary>
		Rectangle GetEditRect(ICell Cell, Position CellPosition, Rectangle ClientRectangle);
	}
}

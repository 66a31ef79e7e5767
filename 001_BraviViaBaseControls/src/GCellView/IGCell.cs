using System;
using System.Drawing;
using System.Drawing.Text;
using System.Collections;
using System.Windows.Forms;
using BraviVia.BaseControls.Themes;

namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// IGCell defines the properties and operations that a class must support to override a GCellBase
	/// </summary>
	public interface IGCell : ICloneable, IDisposable
	{
		#region Events
		/// <summary>
		/// Raised when the Layout of the cell has changed and the GCellView needs recalculation
		/// </summary>
		event CellChangedHandler LayoutChanged;
		/// <summary>
		/// Raised when the Visual of a Cell has changed and the GCellView needs to be redrawn
		/// </summary>
		event CellChangedHandler VisualChanged;
		#endregion

		#region Properties

		#region Common
		/// <summary>
		/// The GCellView the cell references to.
		/// </summary>
		GalrozaGCellView GCellView
		{
			get;
			set;
		}

		/// <summary>
		/// The list the cell has been associated with.
		/// </summary>
		IList List
		{
			get;
			set;
		}

		/// <summary>
		/// Specifies the Size in pixels including borders, image and text.
		/// </summary>
		Size MinimumSize
		{
			get;
		}

		/// <summary>
		/// Current size, assigned by the view.
		/// </summary>
		Size Size
		{
			get;
			set;
		}

		/// <summary>
		/// Size after layout in the view.
		/// </summary>
		Size FinalSize
		{
			get;
			set;
		}
		#endregion

		#region Visual
		/// <summary>
		/// The font of the cell.
		/// </summary>
		Font Font
		{
			get;
			set;
		}

		/// <summary>
		/// The background of the cell.
		/// </summary>
		IAreaRenderer Background
		{
			get;
			set;
		}

		/// <summary>
		/// The forecolor of the cell.
		/// </summary>
		Color ForeColor
		{
			get;
			set;
		}

		/// <summary>
		/// The background of the cell when it is selected.
		/// </summary>
		IAreaRenderer SelectionBackground
		{
			get;
			set;
		}

		/// <summary>
		/// The forecolor of the cell when it is selected.
		/// </summary>
		Color SelectionForeColor
		{
			get;
			set;
		}

		/// <summary>
		/// The background of the cell when it is inactive selected.
		/// </summary>
		IAreaRenderer InactiveSelectionBackground
		{
			get;
			set;
		}

		/// <summary>
		/// The forecolor of the cell when it is inactive selected.
		/// </summary>
		Color InactiveSelectionForeColor
		{
			get;
			set;
		}

		/// <summary>
		/// The background of the cell when it has the focus.
		/// </summary>
		IAreaRenderer FocusBackground
		{
			get;
			set;
		}

		/// <summary>
		/// The forecolor of the cell when it has the focus.
		/// </summary>
		Color FocusForeColor
		{
			get;
			set;
		}

		/// <summary>
		/// The bordercolor of the cell.
		/// </summary>
		Color BorderColor
		{
			get;
			set;
		}

		/// <summary>
		/// The bordercolor of the cell when it is selected.
		/// </summary>
		Color SelectionBorderColor
		{
			get;
			set;
		}

		/// <summary>
		/// The bordercolor of the cell when it is inactive selected.
		/// </summary>
		Color InactiveSelectionBorderColor
		{
			get;
			set;
		}

		/// <summary>
		/// The bordercolor of the cell when it has the focus.
		/// </summary>
		Color FocusBorderColor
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
		TextRenderingHint TextAntialias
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
		/// How the image is fitted into the cell.
		/// </summary>
		ImageSizeMode ImageSizeMode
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
		/// Placement of the text relative to the image.
		/// </summary>
		TextImageRelation TextImageRelation
		{
			get;
			set;
		}
		
		/// <summary>
		/// Size and colour of the shadow drawn under the image.
		/// </summary>
		int ImageDropShadowSize
		{
			get;
			set;
		}

		Color ImageDropShadowColor
		{
			get;
			set;
		}
		#endregion
		#endregion

		#region Methods

		#region Visual
		/// <summary>
		/// Draws the data of the requested index at the specified position.
		/// </summary>
		/// <param name="e">An PaintEventArgs object containing the graphics object to draw to. The clipregion denotes the invalid part of the surface.</param>
		/// <param name="Index">The index of the cell to draw.</param>
		/// <param name="DrawState">Specifies the currently applicable draw states.</param>
		/// <param name="CellRect">Rectangle where to draw the cell.</param>
		void Draw(PaintEventArgs e, int Index, DrawState DrawState, Rectangle CellRect);

		/// <summary>
		/// Gets the image for drag and drop of the requested index
		/// </summary>
		/// <param name="Index">The index of the cell to get the drag image for.</param>
		/// <param name="CellRect">Size of the dragimage</param>
		/// <returns>The image for drag and drop of the requested cell</returns>
		Image GetDragImage(int Index, Rectangle CellRect);

		/// <summary>
		/// Draws the marker for the given drop feedback over the cell at Index.
		/// </summary>
		void DrawDragDropFeedback(PaintEventArgs e, int Index, DragDropFeedback Feedback, Rectangle Rect);

		/// <summary>
		/// Tests a point inside the cell and returns the drop test info.
		/// </summary>
		DragDropTestInfo DragDropTest(Point CellPoint, DragDropTestInfo Test);
		#endregion

		#region Edit
		/// <summary>
		/// Editing state of the cell and whether it can be edited.
		/// </summary>
		bool IsEditing{get;}

		bool CanEdit{get;}

		/// <summary>
		/// Starts editing at Index; the editor control is handed back through EditControl.
		/// </summary>
		bool StartEdit(int Index, object StartEditValue, out Control EditControl);

		/// <summary>
		/// Ends editing; Cancel drops the edited value.
		/// </summary>
		bool EndEdit(bool Cancel);
		#endregion

		#region Other
		/// <summary>
		/// evaluate if a cell can be selected or not.
		/// Is called before setting focus in DoFocus.
		/// </summary>
		/// <param name="CellPoint">Where a selection occured.</param>
		/// <returns>TRUE: cell will be selected; FALSE: cell will not be selected</returns>
		bool CanSelect(int Index, Point CellPoint);
		#endregion

		#region Events handling
		/// <summary>
		/// Input and focus events forwarded for the cell at the given index.
		/// </summary>
		void OnMouseDown(IndexMouseEventArgs e);
		void OnMouseUp(IndexMouseEventArgs e);
		void OnMouseMove(IndexMouseEventArgs e);
		void OnMouseEnter(IndexEventArgs e);
		void OnMouseLeave(IndexEventArgs e);
		
		void OnDoubleClick(IndexMouseEventArgs e);
		void OnClick(IndexMouseEventArgs e);

		void OnKeyUp(IndexKeyEventArgs e);
		void OnKeyDown(IndexKeyEventArgs e);
		void OnKeyPress(IndexKeyPressEventArgs e);

		void OnFocusLeaving(IndexCancelEventArgs e);
		void OnFocusLeft(IndexEventArgs e);
		void OnFocusEntering(IndexCancelEventArgs e);
		void OnFocusEntered(IndexEventArgs e);

		void OnIndexDragAccept(IndexDragEventArgs e);
		void OnIndexDragDrop(IndexDragEventArgs e);

		void OnContextMenuItems(IndexContextMenuItemsCancelEventArgs e);

		void OnToolTip(IndexToolTipEventArgs e);
		#endregion

		#endregion
	}
}

using System.Drawing;
using System.Windows.Forms;
using BraviVia.Misc.Util;

namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// interface for the DataView
	/// </summary>
	public interface IDataView
	{
		/// <summary>
		/// The selection object containing all selected cells.
		/// </summary>
		ISelection Selection
		{
			get;
		}

		/// <summary>
		/// Controls attached to the view.
		/// </summary>
		AttachedControlsList AttachedControls
		{
			get;
		}

		/// <summary>
		/// The position of the last cell clicked.
		/// </summary>
		Position MouseDownPosition
		{
			get;
		}

		/// <summary>
		/// The position of the cell owning the focus.
		/// </summary>
		Position FocusCellPosition
		{
			get;
		}

		/// <summary>
		/// The cursor to use when mouse is over the data view.
		/// </summary>
		Cursor Cursor
		{
			get;
			set;
		}

		/// <summary>
		/// Sets the focus to the cell at the given position.
		/// </summary>
		bool SetFocusCell(Position FocusPos);

		/// <summary>
		/// Moves the focus onto the cells of the view.
		/// </summary>
		bool SetFocusOnCells();
		/// <summary>
		/// Invalidate parts of the view so they are repainted.
		/// </summary>
		void InvalidateHeader();
		void InvalidateDataRows();
		void InvalidateCell(Position DisplayPosition);

		/// <summary>
		/// Gets the cell at the given position within the dataview.
		/// </summary>
		ICell GetCell(Position Pos);

		/// <summary>
		/// Converts a client point to absolute coordinates.
		/// </summary>
		Point PointClientToAbsolute(Point Relativ);

		/// <summary>
		/// Compute the positons relation to the canged displayed columns.
		/// </summary>
		Position DisplayPositionFromPosition(Position Pos);
		/// <summary>
		/// Compute the positons relation to the canged displayed columns.
		/// </summary>
		Position PositionFromDisplayPosition(Position DisplayPos);

		/// <summary>
		/// Compute the DataView Position for any point on the client surface of the DataView.
		/// </summary>
		Position DisplayPositionAtPoint(Point ClientPoint);

		/// <summary>
		/// Provide the client rectangle of the cell at the given position.
		/// </summary>
		Rectangle DisplayPositionToDisplayRect (Position Pos);

		/// <summary>
		/// Returns a list of context menu items. The LIST only. The items are still not events wired. They must be
		/// handled/wired explicitly elsewere.
		/// </summary>
		GalrozaMenuItemList GetDataViewContextMenus();

		/// <summary>
		/// Sets the tooltip text of the dataview
		/// </summary>
		string ToolTipText
		{
			// Write-only; sets the tooltip text of the view.
			set;
		}
		/// <summary>
		/// Requests the tooltip text for a position.
		/// </summary>
		void OnGetToolTipText(PositionToolTipEventArgs Args);

		/// <summary>
		/// Called when the cell is trying enter the edit mode. 
		/// </summary>
		/// <param name="e"></param>
		void OnEditStarting(PositionCancelEventArgs e);

		/// <summary>
		/// Called when editing has been finished.
		/// </summary>
		/// <param name="e"></param>
		void OnEditEnded(PositionCancelEventArgs e);
	}
}

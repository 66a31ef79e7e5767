using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// The interface for Tables(Columns) connected to a DataView.
	/// </summary>
	public interface ITableView:  IDataView
	{
		/// <summary>
		/// The columns.
		/// </summary>
		ColumnInfoCollection Columns
		{
			// Columns of the table.
			get;
		}

		/// <summary>
		/// Returns the context menu items regarding the columns. This includes all possible columns
		/// when the context menu is actually used.
		/// </summary>
		GalrozaMenuItemList GetShowHideColumnMenu();

		/// <summary>
		/// Sizes the column at the given display index to its content.
		/// </summary>
		void AutoSizeDisplayColumn(int DisplayColumn);

		/// <summary>
		/// The sort direction in which the column is sorted.
		/// </summary>
		ListSortDirection SortDirection
		{
			get;
		}

		/// <summary>
		/// The column which is sorted.
		/// </summary>
		int SortingColumn
		{
			get;
		}

		/// <summary>
		/// Prepares and inserts sorting information into the SortingCollection.
		/// In addition, performs sorting if EnableSorting is true and AutoSort is true.
		/// </summary>
		void SetSorting(int Column, ListSortDirection SortDirection);
	}
}

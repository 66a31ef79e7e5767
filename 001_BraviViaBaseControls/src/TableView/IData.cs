using System.Windows.Forms;

namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// If a cell inherits from the CellBase class, the cell has only read- access.
	/// CellData seperates the cell into display and editing part, enabling editing capabilities of a cell.
	/// </summary>
	public interface IData
	{
		#region interface for editable cells
		/// <summary>
		/// The current cell control (Editor) showing.
		/// Null if the cell is not showing an editor control.
		/// </summary>
		ICell EditCell
		{
			get;
		}

		/// <summary>
		/// Position of the current editor control.
		/// Null if the cell is not showing an editor control.
		/// </summary>
		Position EditPosition
		{
			get;
		}

		/// <summary>
		/// Determines if the cell is showing an editor contol on top,
		/// means in edit mode.
		/// </summary>
		bool IsEditing
		{
			get;
		}

		/// <summary>
		/// Is the data of the cells editable.
		/// </summary>
		bool EnableEdit
		{
			get;
			set;
		}

		/// <summary>
		///  Starting put or a cell into edit-mode can be limited to the following cases.
		/// </summary>
		StartEditMode StartEditMode
		{
			get;
			set;
		}
		
		/// <summary>
		/// Return false if the cell paints the editor on its own.
		/// </summary>
		bool DrawCellOnEdit
		{
			get;
		}
		#endregion
		
		#region interface for Data Set and Get methods
		/// <summary>
		/// Value used when a cell is cleared, and its display format.
		/// </summary>
		object DefaultValue
		{
			get;
			set;
		}
		string Format
		{
			get;
			set;
		}
		#endregion
		
		#region direct internal access
		/// <summary>
		/// Converts the given object or null to its displayable string representation.
		/// </summary>
		string ValueToDisplayString(object Value);

		/// <summary>
		/// Replaces the content of the specified cell by a default value.
		/// </summary>
		void ClearCell(ICell Cell, Position Position);

		/// <summary>
		/// Performs validation on and assigns a new value to the specified cell.
		/// if the CanModifyCellValue event returns false, the method immediately returns false.
		/// Otherwise a Validating event is performed. 
		/// If the operation succeeds a Validated event is raised before the method returns true.
		/// </summary>
		bool SetCellValue(ICell Cell, Position Position, object NewValue);

		/// <summary>
		/// Raised before a new value is applied; see SetCellValue.
		/// </summary>
		event ValidatingCellEventHandler Validating;

		/// <summary>
		/// Raised after a value has been accepted.
		/// </summary>
		event CellEventHandler Validated;
		#endregion

		/// <summary>
		/// Controls starting the editing of a cell.
		/// </summary>
		void InternalStartEdit(ICell Cell, Position Position, object StartEditValue);

		/// <summary>
		/// Controls ending the editing of a cell.
		/// </summary>
		bool InternalEndEdit(bool Cancel);
	}
}

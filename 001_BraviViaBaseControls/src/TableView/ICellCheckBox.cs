namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Enhances a cell with the methods to handle the behavior as a checked cell.
	/// </summary>
	public interface ICellCheckBox
	{
		/// <summary>
		/// Requests the value that decides if the cell at the given position should be displayed 
		/// as a checked cell.
		/// </summary>
		/// <param name="Position">Position in the dataview.</param>
		/// <returns>Value that indicates the checked state.</returns>
		bool GetCheckedValue(Position Position);

		/// <summary>
		/// Sets the checked state for the cell at the given position.
		/// </summary>
		/// <param name="Position">Position in the dataview.</param>
		/// <param name="bChecked">True if the cell should be displayed as checked otherwise false</param>
		void SetCheckedValue(Position Position, bool bChecked);

		/// <summary>
		/// Gets the ChekBox status stored in the data.
		/// </summary>
		/// <param name="Position">Position in the dataview.</param>
		/// <returns>The ChekBox status for the cell at the given position.</returns>
		CheckBoxStatus GetCheckBoxStatus(Position Position);
	}
}

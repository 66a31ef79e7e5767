namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// Specifies the direction to move to when SetFocus is called on the GCellView.
	/// </summary>
	public enum Movement
	{
		/// <summary>
		/// Directions for moving the focus.
		/// </summary>
		Left,
		Right,
		Up,
		Down,
		PageUp,
		PageDown,
		First,
		Last
	}
}

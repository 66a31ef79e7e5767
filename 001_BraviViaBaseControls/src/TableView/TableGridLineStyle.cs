namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Describes in which kind grid lines can be shown.
	/// </summary>
	public enum TableGridLineStyle
	{
		/// <summary>
		/// No grid lines.
		/// </summary>
		None = 0,
		/// <summary>
		/// Only horizontal grid lines.
		/// </summary>
		Horizontal = 1,
		/// <summary>
		/// Only vertical grid lines.
		/// </summary>
		Vertical = 2,
		/// <summary>
		/// Both kinds.
		/// </summary>
		Grid = 3
	}
}

namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Describes the possible visualisations for selected and focused cells
	/// </summary>
	public enum CellVisualStyle
	{
		/// <summary>
		/// Drawing styles for selected and focused cells.
		/// </summary>
		Flat,
		Gradient,
		Round,
		BackgroundImage
	}
}

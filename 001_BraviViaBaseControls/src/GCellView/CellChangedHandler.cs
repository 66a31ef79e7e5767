namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// Represents the method that will handle a Layout or Visual event.
	/// </summary>
	public delegate void CellChangedHandler(object sender);
}

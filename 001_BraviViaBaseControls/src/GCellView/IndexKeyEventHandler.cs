namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// Represents the method that will handle an "IndexKey" event.
	/// </summary>
	public delegate void IndexKeyEventHandler(object sender, IndexKeyEventArgs e);
}

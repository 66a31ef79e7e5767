namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Provide user specific action when a row drag is going to start.
	/// </summary>
	public delegate void StartRowDragEventHandler(object sender, RowDragEventArgs e);
}

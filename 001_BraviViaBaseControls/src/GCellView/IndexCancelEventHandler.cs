namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// Represents the method that will handle an "IndexCancel" event.
	/// </summary>
	public delegate void IndexCancelEventHandler(object sender, IndexCancelEventArgs e);
}

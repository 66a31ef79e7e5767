namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// Represents the method that will handle an "IndexKeyCancel" event.
	/// </summary>
	public delegate void IndexKeyCancelEventHandler(object sender, IndexKeyCancelEventArgs e);
}

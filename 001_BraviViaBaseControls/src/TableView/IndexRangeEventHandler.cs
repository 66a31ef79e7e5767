namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Represents the method that will handle an range event.
	/// </summary>
	public delegate void IndexRangeEventHandler(object sender, IndexRangeEventArgs e);
}

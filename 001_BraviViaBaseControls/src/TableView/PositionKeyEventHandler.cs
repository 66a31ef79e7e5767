namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Represents the method that will handle an "PositionKey" event.
	/// </summary>
	public delegate void PositionKeyEventHandler(object sender, PositionKeyEventArgs e);
}

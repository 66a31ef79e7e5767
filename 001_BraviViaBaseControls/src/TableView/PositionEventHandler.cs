namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Represents the method that will handle an "Position" event.
	/// </summary>
	public delegate void PositionEventHandler(object sender, PositionEventArgs e);

}

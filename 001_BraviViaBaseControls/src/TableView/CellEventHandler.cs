namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Represents the method that will handle a Cell event.
	/// </summary>
	public delegate void CellEventHandler(object sender, CellEventArgs e);
}

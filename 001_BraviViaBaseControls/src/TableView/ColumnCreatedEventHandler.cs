namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Represents the method that will handle a ColumnInfoCreated event.
	/// </summary>
	public delegate void ColumnCreatedHandler(object sender, ColumnCreatedEventArgs e);
}

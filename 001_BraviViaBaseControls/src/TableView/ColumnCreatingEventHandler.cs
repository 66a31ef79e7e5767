namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Represents the method that will handle the ColumnInfoCreating event.
	/// </summary>
	public delegate void ColumnCreatingHandler(object sender, ColumnCreatingEventArgs e);
}

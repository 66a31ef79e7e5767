namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Represents the method that will handle an char ColumnInfo event
	/// </summary>
	public delegate void ColumnInfoEventHandler(object sender, ColumnInfoEventArgs e);
}

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Represents the method that will handle the event between data objects e.g drag & drop
	/// </summary>
	public delegate void DataObjectEventHandler(object sender, DataObjectEventArgs e);
}

namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// no description
	/// </summary>
	public delegate void IndexKeyPressCancelEventHandler(object sender, IndexKeyPressCancelEventArgs e);
}

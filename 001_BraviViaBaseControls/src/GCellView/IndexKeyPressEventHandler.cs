namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// no description
	/// </summary>
	public delegate void IndexKeyPressEventHandler(object sender, IndexKeyPressEventArgs e);
}

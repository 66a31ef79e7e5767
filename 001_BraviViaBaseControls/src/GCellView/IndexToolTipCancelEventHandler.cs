namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// no description
	/// </summary>
	public delegate void IndexToolTipCancelEventHandler(object sender, IndexToolTipCancelEventArgs e);
}

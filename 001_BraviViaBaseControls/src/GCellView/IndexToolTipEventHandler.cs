namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// no description
	/// </summary>
	public delegate void IndexToolTipEventHandler(object sender, IndexToolTipEventArgs e);
}

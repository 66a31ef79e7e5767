namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// no description
	/// </summary>
	public delegate void PositionToolTipEventHandler(object sender, PositionToolTipEventArgs e);
}

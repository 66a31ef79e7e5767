namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// no description
	/// </summary>
	public delegate void PositionKeyPressCancelEventHandler(object sender, PositionKeyPressCancelEventArgs e);
}

namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// no description
	/// </summary>
	public delegate void PositionKeyPressEventHandler(object sender, PositionKeyPressEventArgs e);
}

using System.Windows.Forms;

namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Provide cell specific context menues to the user.
	/// </summary>
	public delegate void PositionContextMenuEventHandler(object sender, PositionContextMenuEventArgs e);
}

using System.Windows.Forms;

namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// Provide rows specific context menues to the user.
	/// </summary>
	public delegate void IndexContextMenuItemsCancelEventHandler(object sender, IndexContextMenuItemsCancelEventArgs e);
}

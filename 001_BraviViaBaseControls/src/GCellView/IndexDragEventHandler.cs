using System.Windows.Forms;

namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// no description
	/// </summary>
	public delegate void IndexDragEventHandler(object sender, IndexDragEventArgs e);
}

using System.Windows.Forms;

namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// Represents the method that will handle an mouse relate "IndexCancel" event,
	/// e.g. MouseDow and  MouseUp.
	/// This event only gets raised when the mouse is not captured.
	/// Provide rows specific context menues to the user.
	/// </summary>
	public delegate void IndexMouseCancelEventHandler(object sender, IndexMouseCancelEventArgs e);
}

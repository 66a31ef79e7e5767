using System.Windows.Forms;

namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Represents the method that will handle an "KeyCancel" event.
	/// </summary>
	public delegate void PositionCancelEventHandler(object sender, PositionCancelEventArgs e);
}

using System.Windows.Forms;

namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Represents the method that will handle an mouse relate "Position" event,
	/// e.g. MouseMove.
	/// Provide rows specific context menues to the user.
	/// </summary>
	public delegate void PositionMouseEventHandler(object sender, PositionMouseEventArgs e);
}

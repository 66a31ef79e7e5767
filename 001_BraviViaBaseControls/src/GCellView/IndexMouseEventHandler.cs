using System;
using System.Windows.Forms;

namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// Represents the method that will handle an mouse relate "Index" event,
	/// e.g. MouseMove.
	/// Provide rows specific context menues to the user.
	/// </summary>
	public delegate void IndexMouseEventHandler(object sender, IndexMouseEventArgs e);
}

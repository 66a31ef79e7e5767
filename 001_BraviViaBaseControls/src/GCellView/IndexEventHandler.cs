using System;

namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// Represents the method that will handle an "Index" event.
	/// </summary>
	public delegate void IndexEventHandler(object sender, IndexEventArgs e);

}

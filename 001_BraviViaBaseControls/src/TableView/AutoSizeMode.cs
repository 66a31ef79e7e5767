using System;

namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Describes how the AutoSizing should be processed.
	/// </summary>
	[Flags]
	public enum AutoSizeMode
	{
		/// <summary>
		/// No AutoSizing.
		/// </summary>
		Off = 0x0,
		/// <summary>
		/// AutoSize rows and columns by the size of the cells.
		/// </summary>
		Cell = 0x1,
		/// <summary>
		/// AutoSize rows and columns by the size of the header.
		/// </summary>
		Header = 0x2,
		/// <summary>
		/// AutoSize rows and columns by the size of the header and the cells.
		/// </summary>
		HeaderAndCell = Cell + Header
	}
}

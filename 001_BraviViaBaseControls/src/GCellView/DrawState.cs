using System;

namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// Flags; several draw states can apply at once.
	/// </summary>
	[Flags]
	/// <summary>
	/// Specifies the currently apllicable drawings state of a cell.
	/// </summary>
	public enum DrawState
	{
		Normal					= 0x0000,
		Selected			    = 0x0001,
		Focused					= 0x0002,
		InactiveSelected		= 0x0004,
		Marked					= 0x0008
	}
}

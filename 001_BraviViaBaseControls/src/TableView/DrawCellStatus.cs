using System;

namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Specifies the currently apllicable drawings state of a cell.
	/// </summary>
	[Flags]
	public enum DrawCellStatus
	{
		/// <summary>
		/// Flags; focus, selection, sort and inactive state combine.
		/// </summary>
		Normal						= 0x00000000,
		Focus						= 0x00000001,
		Selected					= 0x00000002,
		/// <summary>
		/// Sort bits lie in the upper word, apart from the focus and selection bits.
		/// </summary>
		SortingAsc					= 0x00010000,
		SortingDesc					= 0x00020000,
		Inactive					= 0x40000000
	}
}

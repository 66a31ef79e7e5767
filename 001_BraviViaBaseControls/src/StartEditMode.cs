using System;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Editing can be started when a cell has the focus.
	/// 
	/// F2Key:	Editing will be started when a any cell has the focus and
	///			the user presses the F2 Key
	/// DoubleClick: Editing will be started when the user clicks onto a cell
	///				 with the double Mouse button. If the cell already has the focus
	///				 editing starts allready on single click.
	/// AnyKey: Editing will be started when the user presses any Key
	///
	/// Default: DoubleClick and F2Key;
	/// </summary>
	[Flags]
	public enum StartEditMode
	{
		None				= 0,
		F2Key				= 1,
		DoubleClick			= 2,
		SingleClick			= 4,
		/// <summary>
		/// Value 9 includes the F2Key bit (1), so testing for F2Key also succeeds when AnyKey is
		/// set.
		/// </summary>
		AnyKey				= 9,
		Focus				= 16,
		Enter				= 32,
		/// <summary>
		/// Sum of two distinct bits, so it equals F2Key | DoubleClick, which is 3.
		/// </summary>
		Default				= F2Key+DoubleClick
	}
}

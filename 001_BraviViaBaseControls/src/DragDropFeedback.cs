using System;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Enumeration showing possible drag drop feedbacks.
	/// </summary>
	[Flags]
	public enum DragDropFeedback
	{
		/// <summary>
		/// Flags; a feedback can combine several drop positions.
		/// </summary>
		None			 =  0,
		DropCellHit		 =  1,
		DropCellLeft	 =  2,
		DropCellRight	 =  4,
		DropCellTop		 =  8,
		DropCellBottom	 =  16,
		DropOnTableRow	 =  32,
		DropBeforeTableRow	 =  64
	}
}

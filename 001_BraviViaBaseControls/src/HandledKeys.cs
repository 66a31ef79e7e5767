using System;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Enumeration showing which Keys are handled by an object
	/// </summary>
	[Flags]
	public enum HandledKeys
	{
		None			      = 0x0000,
		Ctrl_C				  = 0x0001,
		Ctrl_V				  = 0x0002,
		Ctrl_X				  = 0x0004,
		Delete				  = 0x0008,
		Arrows				  = 0x0010,
		Tab					  = 0x0020,
		PageDownUpHomeEnd	  = 0x0040,
		Enter				  = 0x0080,
		Escape				  = 0x0100,

		/// <summary>
		/// Each flag is a distinct bit, so mixing | and + gives the same value, which is 0x01FF.
		/// </summary>
		Default = 
			Ctrl_C | Ctrl_V | Ctrl_X | Delete
			+ Arrows + Tab + PageDownUpHomeEnd
			+ Enter + Escape
	}
}

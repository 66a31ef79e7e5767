/*
 * Control states are bit flags, so one value can hold several at once. Normal is 0, which means no
 * flags are set; it is not a bit that can be tested.
 */
using System;
using System.ComponentModel;
using System.Design;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.ComponentModel;

namespace BraviVia.BaseControls.Themes
{
	#region ControlState
	/// <summary>
	/// The state of a control
	/// </summary>
	[Flags]
	public enum ControlState
	{
		Normal						= 0x0000,
		Focused						= 0x0001,
		MouseOver					= 0x0002,
		Down						= 0x0004,
		Disabled					= 0x0008,
		Checked						= 0x0010,
		Indeterminate				= 0x0020,
		ReadOnly					= 0x0040,
		Alternate					= 0x0080,

		/// <summary>
		/// Combined values match one exact bit pattern. For example, CheckedMouseOver is 0x0010 |
		/// 0x0002 = 0x0012.
		/// </summary>
		CheckedMouseOver			= Checked | MouseOver,
		CheckedDisabled				= Checked | Disabled,
		CheckedDown					= Checked | Down,

		IndeterminateMouseOver		= Indeterminate | MouseOver,
		IndeterminateDisabled		= Indeterminate | Disabled,
		IndeterminateDown			= Indeterminate | Down,
	}
	#endregion
} // namespace BraviVia.BaseControls.Themes

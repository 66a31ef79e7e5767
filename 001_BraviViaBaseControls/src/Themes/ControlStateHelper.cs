/*
 * Looks up a per-state value in a Hashtable keyed by ControlState and falls back to simpler states
 * when the exact one is missing.
 */
using System.Collections;
using System.Windows.Forms;

namespace BraviVia.BaseControls.Themes 
{	
	public class ControlStateHelper
	{
		/// <summary>
		/// Flags are stripped one at a time in a fixed priority: Alternate, Focused, Indeterminate,
		/// Down, MouseOver, Disabled, then Checked. Example: Checked|MouseOver|Focused with no
		/// entry tries Checked|MouseOver, then Checked, then the state with no flags, then returns
		/// null. Flags outside this list are never removed.
		/// </summary>
		public static object GetFallbackObject(Hashtable ht, ControlState state)
		{
			object o = ht[state];
			if (o != null)
				return o;
			if ((state & ControlState.Alternate) != 0)
				return GetFallbackObject(ht, state & (~ControlState.Alternate));
			if ((state & ControlState.Focused) != 0)
				return GetFallbackObject(ht, state & ~ControlState.Focused);
			if ((state & ControlState.Indeterminate) != 0)
				return GetFallbackObject(ht, state & ~ControlState.Indeterminate);
			if ((state & ControlState.Down) != 0)
				return GetFallbackObject(ht, state & ~ControlState.Down);
			if ((state & ControlState.MouseOver) != 0)
				return GetFallbackObject(ht, state & ~ControlState.MouseOver);
			if ((state & ControlState.Disabled) != 0)
				return GetFallbackObject(ht, state & ~ControlState.Disabled);
			if ((state & ControlState.Checked) != 0)
				return GetFallbackObject(ht, state & ~ControlState.Checked);

			// Reached only when the remaining state has none of the strippable flags and has no
			// entry of its own.
			return null;
		}
	}
}

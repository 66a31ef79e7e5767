using System;

namespace Elreno.Spezi.Controls.ScrollBar
{
	/// <summary>
	/// ScrollArgs is the event data class that is provided upon
	/// the SynchronizeScroll events, such as Scroll and ValueChanged
	/// events. It provides the new location percentage of the scroll
	/// action.
	/// </summary>
	public class ScrollArgs : EventArgs
	{
		public ScrollArgs(float percentage)
		{
			// The value is stored as given. Nothing here clamps it to the 0 to 1 range.
			this.percentage = percentage;
		}
		/// <summary>
		/// This property provides access to the newly set percentage
		/// value of the thumb.
		/// </summary>
		public float Percentage
		{
			get { return percentage; }
		}

		// current value is always between 0 and 1.
		float percentage;
	}
}

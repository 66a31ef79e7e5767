/*
 * Snaps a child inside the owner onto the owner's bottom edge when the two bottoms are within
 * Range and the child overlaps the owner horizontally by more than Range. For example, owner
 * bottom 600 and child bottom 596 pass an offset of 4.
 */
using System;
using System.Windows.Forms;

namespace LORRETOR.UI.Docking
{
	public class DockingOnInnerBottomEdgeRule : IDockingRule 
	{
		public void Apply(DockingState aDockingState)
		{
			if (aDockingState.CurrentBounds.Right < aDockingState.OwnerBounds.Left + DockingState.Range || aDockingState.CurrentBounds.Left > aDockingState.OwnerBounds.Right - DockingState.Range) 
			{
				return;
			}
					
			if (Math.Abs(aDockingState.OwnerBounds.Bottom - aDockingState.CurrentBounds.Bottom) <= DockingState.Range) 
			{
				aDockingState.SetCurrentBoundsOffset(0, aDockingState.OwnerBounds.Bottom - aDockingState.CurrentBounds.Bottom);
				aDockingState.IsDocked = true;
				aDockingState.IsDockedInside = true;
			}
		}
	}			
}

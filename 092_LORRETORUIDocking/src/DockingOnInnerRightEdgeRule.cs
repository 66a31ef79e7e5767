/*
 * Snaps a child inside the owner onto the owner's right edge when the two right edges are within
 * Range and the child overlaps the owner vertically by more than Range. For example, owner right
 * 800 and child right 805 pass an offset of -5.
 */
using System;
using System.Windows.Forms;

namespace LORRETOR.UI.Docking
{
	public class DockingOnInnerRightEdgeRule : IDockingRule 
	{
		public void Apply(DockingState aDockingState)
		{
			if (aDockingState.CurrentBounds.Bottom < aDockingState.OwnerBounds.Top + DockingState.Range || aDockingState.CurrentBounds.Top > aDockingState.OwnerBounds.Bottom - DockingState.Range) 
			{
				return;
			}
					
			if (Math.Abs(aDockingState.OwnerBounds.Right - aDockingState.CurrentBounds.Right) <= DockingState.Range) 
			{
				aDockingState.SetCurrentBoundsOffset(aDockingState.OwnerBounds.Right - aDockingState.CurrentBounds.Right, 0);
				aDockingState.IsDocked = true;
				aDockingState.IsDockedInside = true;
			}
		}
	}			
}

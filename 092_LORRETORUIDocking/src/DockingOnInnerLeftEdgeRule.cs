/*
 * Snaps a child inside the owner onto the owner's left edge when the two left edges are within
 * Range and the child overlaps the owner vertically by more than Range. For example, owner left
 * 100 and child left 97 pass an offset of 3.
 */
using System;
using System.Windows.Forms;

namespace LORRETOR.UI.Docking
{
	public class DockingOnInnerLeftEdgeRule : IDockingRule 
	{
		public void Apply(DockingState aDockingState)
		{
			if (aDockingState.CurrentBounds.Bottom < aDockingState.OwnerBounds.Top + DockingState.Range || aDockingState.CurrentBounds.Top > aDockingState.OwnerBounds.Bottom - DockingState.Range) 
			{
				return;
			}
					
			if (Math.Abs(aDockingState.OwnerBounds.Left - aDockingState.CurrentBounds.Left) <= DockingState.Range) 
			{
				aDockingState.SetCurrentBoundsOffset(aDockingState.OwnerBounds.Left - aDockingState.CurrentBounds.Left, 0);
				aDockingState.IsDocked = true;
				aDockingState.IsDockedInside = true;
			}
		}
	}			
}

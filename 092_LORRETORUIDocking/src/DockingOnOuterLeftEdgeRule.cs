/*
 * Snaps a child to just left of the owner when the child's right edge is within Range of the
 * owner's left edge and the vertical spans touch or overlap. Only IsDocked is set, because the
 * child stays outside the owner.
 */
using System;
using System.Windows.Forms;

namespace LORRETOR.UI.Docking
{
	public class DockingOnOuterLeftEdgeRule : IDockingRule 
	{
		public void Apply(DockingState aDockingState)
		{
			if (aDockingState.CurrentBounds.Bottom < aDockingState.OwnerBounds.Top || aDockingState.CurrentBounds.Top > aDockingState.OwnerBounds.Bottom) 
			{
				return;
			}
					
			if (Math.Abs(aDockingState.OwnerBounds.Left - aDockingState.CurrentBounds.Right) <= DockingState.Range) 
			{
				aDockingState.SetCurrentBoundsOffset(aDockingState.OwnerBounds.Left - aDockingState.CurrentBounds.Right, 0);
				aDockingState.IsDocked = true;
			}
		}
	}			
}

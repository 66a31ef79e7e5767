/*
 * Snaps a child to just right of the owner when the child's left edge is within Range of the
 * owner's right edge and the vertical spans touch or overlap. Only IsDocked is set, because the
 * child stays outside the owner.
 */
using System;
using System.Windows.Forms;

namespace LORRETOR.UI.Docking
{
	public class DockingOnOuterRightEdgeRule : IDockingRule 
	{
		public void Apply(DockingState aDockingState)
		{
			if (aDockingState.CurrentBounds.Bottom < aDockingState.OwnerBounds.Top || aDockingState.CurrentBounds.Top > aDockingState.OwnerBounds.Bottom) 
			{
				return;
			}
					
			if (Math.Abs(aDockingState.OwnerBounds.Right - aDockingState.CurrentBounds.Left) <= DockingState.Range) 
			{
				aDockingState.SetCurrentBoundsOffset(aDockingState.OwnerBounds.Right - aDockingState.CurrentBounds.Left, 0);
				aDockingState.IsDocked = true;
			}
		}
	}			
}

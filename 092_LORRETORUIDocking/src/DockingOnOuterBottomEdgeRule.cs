/*
 * Snaps a child to just below the owner when the child's top is within Range of the owner's bottom
 * and the horizontal spans touch or overlap. Only IsDocked is set, because the child stays outside
 * the owner.
 */
using System;
using System.Windows.Forms;

namespace LORRETOR.UI.Docking
{
	public class DockingOnOuterBottomEdgeRule : IDockingRule 
	{
		public void Apply(DockingState aDockingState)
		{
			if (aDockingState.CurrentBounds.Right < aDockingState.OwnerBounds.Left || aDockingState.CurrentBounds.Left > aDockingState.OwnerBounds.Right) 
			{
				return;
			}
					
			if (Math.Abs(aDockingState.OwnerBounds.Bottom - aDockingState.CurrentBounds.Top) <= DockingState.Range) 
			{
				aDockingState.SetCurrentBoundsOffset(0, aDockingState.OwnerBounds.Bottom - aDockingState.CurrentBounds.Top);
				aDockingState.IsDocked = true;
			}
		}
	}			
}

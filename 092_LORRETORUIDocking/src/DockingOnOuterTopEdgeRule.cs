/*
 * Snaps a child to just above the owner when the child's bottom is within Range of the owner's top
 * and the horizontal spans touch or overlap. Only IsDocked is set, because the child stays outside
 * the owner.
 */
using System;
using System.Windows.Forms;

namespace LORRETOR.UI.Docking
{
	public class DockingOnOuterTopEdgeRule : IDockingRule 
	{
		public void Apply(DockingState aDockingState)
		{
			if (aDockingState.CurrentBounds.Right < aDockingState.OwnerBounds.Left || aDockingState.CurrentBounds.Left > aDockingState.OwnerBounds.Right) 
			{
				return;
			}
					
			if (Math.Abs(aDockingState.OwnerBounds.Top - aDockingState.CurrentBounds.Bottom) <= DockingState.Range) 
			{
				aDockingState.SetCurrentBoundsOffset(0, aDockingState.OwnerBounds.Top - aDockingState.CurrentBounds.Bottom);
				aDockingState.IsDocked = true;
			}
		}
	}			
}

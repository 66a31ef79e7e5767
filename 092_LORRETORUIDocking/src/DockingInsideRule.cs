/*
 * Marks the child as docked inside exactly when the owner rectangle fully contains it, shared
 * edges included, and overwrites any IsDocked value set by earlier rules.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LORRETOR.UI.Docking
{
	public class DockingInsideRule : IDockingRule 
	{
		public void Apply(DockingState aDockingState)
		{
			Rectangle currentBounds = aDockingState.CurrentBounds;
			Rectangle ownerBounds = aDockingState.OwnerBounds;

			aDockingState.IsDockedInside = ownerBounds.Contains(currentBounds);
			aDockingState.IsDocked = aDockingState.IsDockedInside;
		}
	}			
}

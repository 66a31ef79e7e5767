/*
 * Stretches a docked child along the owner's edge. Above or below the owner it takes the owner's X
 * and width; beside the owner it takes the owner's Y and height. It reads IsDocked, so the rules
 * that set it must run first.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LORRETOR.UI.Docking
{
	public class TakeOwnerSizeDockingRule : IDockingRule 
	{
		public void Apply(DockingState aDockingState)
		{
			// Rectangle is a struct, so the later checks see the bounds as they were on entry, not
			// after the setters below.
			Rectangle currentBounds = aDockingState.CurrentBounds;
			Rectangle ownerBounds = aDockingState.OwnerBounds;

			if (!aDockingState.IsDocked) 
			{
				/* 
				 * Take the owners' width if the childs' left and right
				 * positions are identical with that of its owner and if
				 * the childs' top or bottom position intersect the
				 * owners' top or bottom position.
				 */ 
				if (currentBounds.Left == ownerBounds.Left && currentBounds.Right == ownerBounds.Right) 
				{
					if (currentBounds.Top == ownerBounds.Top && ownerBounds.Top < currentBounds.Height)
					{
						aDockingState.IsDocked = true;
					}
					else if (currentBounds.Bottom == ownerBounds.Bottom && (SystemInformation.PrimaryMonitorSize.Height - ownerBounds.Bottom) < currentBounds.Height)
					{
						aDockingState.IsDocked = true;
					}
					else
					{
						return;
					}
				}
				else
				{
					return;
				}
			}

			// This case applies when the child lies above or below the owner with less than Range
			// of overlap, and one of its horizontal edges falls within the owner's span widened by
			// Range.
			if ((currentBounds.Bottom < ownerBounds.Top + DockingState.Range || currentBounds.Top > ownerBounds.Bottom - DockingState.Range) && 
				(currentBounds.Left >= ownerBounds.Left - DockingState.Range && currentBounds.Left <= ownerBounds.Right - DockingState.Range || currentBounds.Right >= ownerBounds.Left + DockingState.Range && currentBounds.Right <= ownerBounds.Right + DockingState.Range)) 
			{
				aDockingState.SetCurrentBoundsX(ownerBounds.Left);
				aDockingState.SetCurrentBoundsWidth(ownerBounds.Width);
			} 
			else if (currentBounds.Right < ownerBounds.Left + DockingState.Range || currentBounds.Left > ownerBounds.Right - DockingState.Range) 
			{
				if (currentBounds.Top >= ownerBounds.Top - DockingState.Range && currentBounds.Bottom <= ownerBounds.Bottom + DockingState.Range) 
				{
					aDockingState.SetCurrentBoundsY(ownerBounds.Top);
					aDockingState.SetCurrentBoundsHeight(ownerBounds.Height);
				}
			}

			// This flag is set whenever this point is reached, even if neither branch changed the
			// bounds.
			aDockingState.IsDockedTakingOwnerSize = true;
		}
	}			
}

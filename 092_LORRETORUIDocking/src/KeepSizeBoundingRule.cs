/*
 * Moves a child with its owner while trying to keep its size. On each axis it anchors the child to
 * whichever owner edge was nearer at the start and keeps the distance to that edge. The result is
 * then clamped into the current owner bounds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LORRETOR.UI.Docking
{
	public class KeepSizeBoundingRule : IBoundingRule 
	{
		/// <summary>
		/// This nested enum hides System.Windows.Forms.AnchorStyles inside the class, so every
		/// AnchorStyles here refers to these flags.
		/// </summary>
		[Flags()]
		private enum AnchorStyles 
		{
			Top = 0x0001, 
			Bottom = 0x0002, 
			Left = 0x0004, 
			Right = 0x0008
		};

		public Rectangle GetBounds(Rectangle anInitialOwnerBounds, Rectangle anInitialChildBounds, Rectangle aCurrentOwnerBounds, FormWindowState aCurrentOwnerState)
		{
			if (anInitialOwnerBounds == aCurrentOwnerBounds) 
			{
				return anInitialChildBounds;
			}

			AnchorStyles anchorStyle = GetAnchorStyle(anInitialOwnerBounds, anInitialChildBounds);

			int left = anInitialChildBounds.Left;
			int top = anInitialChildBounds.Top;
			int right = anInitialChildBounds.Right;
			int bottom = anInitialChildBounds.Bottom;

			// GetAnchorStyle sets exactly one horizontal flag, so both edges move by the same
			// amount and the width is kept. For example, if owner (0,0,1000,800) shrinks to 800
			// wide, child (700,100,200,100) is nearer the right, which gives right = 700 and left
			// = 500.
			if ((anchorStyle & AnchorStyles.Right) == AnchorStyles.Right) 
			{
				right = aCurrentOwnerBounds.Right - (anInitialOwnerBounds.Right - anInitialChildBounds.Right);
				
				if ((anchorStyle & AnchorStyles.Left) != AnchorStyles.Left) 
				{
					left = aCurrentOwnerBounds.Right - (anInitialOwnerBounds.Right - anInitialChildBounds.Left);
				}
			} 
			else if ((anchorStyle & AnchorStyles.Left) == AnchorStyles.Left) 
			{
				left = aCurrentOwnerBounds.Left + (anInitialChildBounds.Left -  anInitialOwnerBounds.Left);
				
				if ((anchorStyle & AnchorStyles.Right) != AnchorStyles.Right) 
				{
					right = aCurrentOwnerBounds.Left + (anInitialChildBounds.Right - anInitialOwnerBounds.Left);
				}
			}

			if ((anchorStyle & AnchorStyles.Bottom) == AnchorStyles.Bottom) 
			{
				bottom = aCurrentOwnerBounds.Bottom - (anInitialOwnerBounds.Bottom - anInitialChildBounds.Bottom);
				
				if ((anchorStyle & AnchorStyles.Top) != AnchorStyles.Top) 
				{
					top = aCurrentOwnerBounds.Bottom - (anInitialOwnerBounds.Bottom - anInitialChildBounds.Top);
				}
			} 
			else if ((anchorStyle & AnchorStyles.Top) == AnchorStyles.Top) 
			{
				top = aCurrentOwnerBounds.Top + (anInitialChildBounds.Top -  anInitialOwnerBounds.Top);

				if ((anchorStyle & AnchorStyles.Bottom) != AnchorStyles.Bottom) 
				{
					bottom = aCurrentOwnerBounds.Top + (anInitialChildBounds.Bottom - anInitialOwnerBounds.Top);
				}
			}

			// Clamping keeps the child inside the owner and shrinks it when the owner has become
			// smaller than the child.
			if (left < aCurrentOwnerBounds.Left) 
			{
				left = aCurrentOwnerBounds.Left;
			}

			if (top < aCurrentOwnerBounds.Top) 
			{
				top = aCurrentOwnerBounds.Top;
			}

			if (right > aCurrentOwnerBounds.Right) 
			{
				right = aCurrentOwnerBounds.Right;
			}

			if (bottom > aCurrentOwnerBounds.Bottom) 
			{
				bottom = aCurrentOwnerBounds.Bottom;
			}

			// Keeps the left and top edges at least 2 pixels inside the owner's right and bottom
			// edges.
			if (left + 2	 > aCurrentOwnerBounds.Right) 
			{
				left = aCurrentOwnerBounds.Right - 2;
			}

			if (top + 2 > aCurrentOwnerBounds.Bottom) 
			{
				top = aCurrentOwnerBounds.Bottom - 2;
			}

			return new Rectangle(left, top, right - left, bottom - top);
		}
		
		private AnchorStyles GetAnchorStyle(Rectangle anOwnerBounds, Rectangle aChildBounds) 
		{
			int distOwnerleftToChildLeft = Math.Abs(aChildBounds.Left - anOwnerBounds.Left);
			int distOwnerrightToChildRight = Math.Abs(aChildBounds.Right - anOwnerBounds.Right);
			int distOwnerTopToChildTop = Math.Abs(aChildBounds.Top - anOwnerBounds.Top);
			int distOwnerBottomToChildBottom = Math.Abs(aChildBounds.Bottom - anOwnerBounds.Bottom);
			
			// The comparison is strict, so ties go to Right and Bottom.
			AnchorStyles anchorStyle = (distOwnerleftToChildLeft < distOwnerrightToChildRight) ? 
				AnchorStyles.Left : AnchorStyles.Right;
			
			anchorStyle |= (distOwnerTopToChildTop < distOwnerBottomToChildBottom) ? 
				AnchorStyles.Top : AnchorStyles.Bottom;

			return anchorStyle;
		}
	}
}

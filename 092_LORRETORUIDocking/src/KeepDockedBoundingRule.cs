/*
 * Keeps a child of unchanged size against the outside edge it touched after the owner moves or
 * resizes. The touched edge decides whether the child's Y or X follows the owner. With a maximized
 * owner the child keeps its initial bounds; with style None it keeps its initial position.
 */
using System.Windows.Forms;
using System.Drawing;

namespace LORRETOR.UI.Docking
{
	public class KeepDockedBoundingRule : BaseKeepDockedBoundingRule 
	{
		protected override Rectangle GetBounds(Rectangle anInitialOwnerBounds, Rectangle anInitialChildBounds, Rectangle aCurrentOwnerBounds, FormWindowState aCurrentOwnerState, DockingStyle aDockingStyle)
		{
			if (aCurrentOwnerState == FormWindowState.Maximized) 
			{
				return anInitialChildBounds;
			}
			
			int x = anInitialChildBounds.Left;
			int y = anInitialChildBounds.Top;

			switch (aDockingStyle) 
			{
				case DockingStyle.Top:
				case DockingStyle.Bottom:

					// The child slides along the edge only when the owner moved without resizing.
					// For example, an owner moved from (100,100) to (150,120) at the same size
					// gives a top-docked child of height 50 x + 50 and y = 70.
					if (aCurrentOwnerBounds.Size == anInitialOwnerBounds.Size) 
					{
						x += aCurrentOwnerBounds.Left - anInitialOwnerBounds.Left;
					}

					y = (aDockingStyle == DockingStyle.Top) ? aCurrentOwnerBounds.Top - anInitialChildBounds.Height : aCurrentOwnerBounds.Bottom;

					break;

				case DockingStyle.Left:
				case DockingStyle.Right:
					if (aCurrentOwnerBounds.Size == anInitialOwnerBounds.Size) 
					{
						y += aCurrentOwnerBounds.Top - anInitialOwnerBounds.Top;
					}

					x = (aDockingStyle == DockingStyle.Left) ? aCurrentOwnerBounds.Left - anInitialChildBounds.Width : aCurrentOwnerBounds.Right;

					break;
			}

			return new Rectangle(new Point(x, y), anInitialChildBounds.Size);
		}
	}
}

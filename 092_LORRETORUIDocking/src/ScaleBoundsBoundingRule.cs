/*
 * Scales a child's size, and its offset from the owner's top-left corner, by the owner's width and
 * height ratios. The child thus keeps its relative position and proportion in a resized owner.
 * Unchanged owner bounds return the initial child bounds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LORRETOR.UI.Docking
{
	public class ScaleBoundsBoundingRule : IBoundingRule 
	{
		public Rectangle GetBounds(Rectangle anInitialOwnerBounds, Rectangle anInitialChildBounds, Rectangle aCurrentOwnerBounds, FormWindowState aCurrentOwnerState)
		{
			if (anInitialOwnerBounds == aCurrentOwnerBounds) 
			{
				return anInitialChildBounds;
			}

			double xScale = (double) aCurrentOwnerBounds.Width / (double) anInitialOwnerBounds.Width;
			double yScale = (double) aCurrentOwnerBounds.Height / (double) anInitialOwnerBounds.Height;

			// Size rounds up and offset rounds down. At scale 1.5, width 101 becomes 152 and
			// offset 33 becomes 49.
			int width = (int) Math.Ceiling(anInitialChildBounds.Width * xScale);
			int height = (int) Math.Ceiling(anInitialChildBounds.Height * yScale);

			float x = anInitialChildBounds.Left - anInitialOwnerBounds.Left;
			float y = anInitialChildBounds.Top - anInitialOwnerBounds.Top;

			int currentX = aCurrentOwnerBounds.Left + (int) Math.Floor(x * xScale);
			int currentY = aCurrentOwnerBounds.Top + (int) Math.Floor(y * yScale);

			return new Rectangle(new Point(currentX, currentY), new Size(width, height));
		}
	}
}

/*
 * Places a child as a full-width band above or below its owner, depending on the style fixed at
 * construction. The x position and width come from the owner, and the child's height is kept. When
 * the owner is maximized, the band is placed inside the owner along that edge instead.
 */
using System.Windows.Forms;
using System.Collections;
using System.Drawing;

namespace LORRETOR.UI.Docking
{
	public class KeepDockedTakingOwnerSizeArrangingRule : IArrangingRule 
	{
		public enum ArrangingStyle {Top, Bottom};

		private ArrangingStyle arrangingStyle;

		/// <summary>
		/// Constructor
		/// </summary>
		public KeepDockedTakingOwnerSizeArrangingRule(ArrangingStyle anArrangingStyle)
		{
			arrangingStyle = anArrangingStyle;
		}

		public Rectangle GetBounds(Rectangle aCurrentOwnerBounds, Rectangle aCurrentChildBounds, ArrayList aCurrentChildBoundsList, FormWindowState aCurrentOwnerState)
		{
			int x = aCurrentChildBounds.Left;
			int y = aCurrentChildBounds.Top;
			Size size = aCurrentChildBounds.Size;

			switch(arrangingStyle)
			{
				case ArrangingStyle.Top:
					x = aCurrentOwnerBounds.Left;

					// For example, owner top 0 and child height 30 give y = -30 normally, but y =
					// 0 when the owner is maximized.
					if (aCurrentOwnerState == FormWindowState.Maximized)
					{
						y = aCurrentOwnerBounds.Top;
					}
					else
					{
						y = aCurrentOwnerBounds.Top - size.Height;
					}

					size.Width = aCurrentOwnerBounds.Width;

					break;

				case ArrangingStyle.Bottom:
					x = aCurrentOwnerBounds.Left;

					if (aCurrentOwnerState == FormWindowState.Maximized)
					{
						y = aCurrentOwnerBounds.Bottom - size.Height;
					}
					else
					{
						y = aCurrentOwnerBounds.Bottom;
					}

					size.Width = aCurrentOwnerBounds.Width;

					break;
			}
			
			return new Rectangle(new Point(x, y), size);
		}
	}			
}

/*
 * Resizes a docked child to its owner after the owner changes. A child on the top or bottom takes
 * the owner's width, and a child on the left or right takes its height; the other dimension is
 * kept. Style detection also accepts a child flush with the owner's top or bottom when there is
 * too little room outside. Otherwise it falls back to the styles given at construction.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LORRETOR.UI.Docking
{
	public class KeepDockedTakingOwnerSizeBoundingRule : BaseKeepDockedBoundingRule 
	{
		/// <summary>
		/// Used when no edge matches and the owner is not maximized. None leaves the child at its
		/// initial bounds.
		/// </summary>
		private DockingStyle defaultDockingStyle;
		private DockingStyle maximizedDockingStyle;

		public KeepDockedTakingOwnerSizeBoundingRule() : this(DockingStyle.None, DockingStyle.None)
		{
		}
		
		public KeepDockedTakingOwnerSizeBoundingRule(DockingStyle aDefaultDockingStyle, DockingStyle aMaximizedDockingStyle)
		{
			defaultDockingStyle = aDefaultDockingStyle;
			maximizedDockingStyle = aMaximizedDockingStyle;
		}

		protected override Rectangle GetBounds(Rectangle anInitialOwnerBounds, Rectangle anInitialChildBounds, Rectangle aCurrentOwnerBounds, FormWindowState aCurrentOwnerState, DockingStyle aDockingStyle)
		{
			int x = anInitialChildBounds.Left;
			int y = anInitialChildBounds.Top;
			Size size = anInitialChildBounds.Size;

			switch (aDockingStyle) 
			{
				case DockingStyle.Top:
					x = aCurrentOwnerBounds.Left;

					// A maximized owner gets the band inside along its top edge. For example,
					// owner top 0 and height 30 give y = 0 instead of -30.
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

				case DockingStyle.Bottom:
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

				case DockingStyle.Left:
					// Left and right docking keep the child outside the owner even when maximized;
					// only Top and Bottom switch to placement inside the owner.
					x = aCurrentOwnerBounds.Left - size.Width;
					y = aCurrentOwnerBounds.Top;

					size.Height = aCurrentOwnerBounds.Height;

					break;

				case DockingStyle.Right:
					x = aCurrentOwnerBounds.Right;
					y = aCurrentOwnerBounds.Top;

					size.Height = aCurrentOwnerBounds.Height;

					break;
			}
	
			return new Rectangle(new Point(x, y), size);
		}

		protected override DockingStyle GetDockingStyle(Rectangle anInitialOwnerBounds, Rectangle anInitialChildBounds, FormWindowState aCurrentOwnerState)
		{
			// A child sharing the owner's top also counts as Top when the owner's top is less than
			// the child's height, for example owner top 20 and child height 100.
			if ( Math.Abs(anInitialChildBounds.Bottom - anInitialOwnerBounds.Top) == 0 || (anInitialChildBounds.Top == anInitialOwnerBounds.Top && anInitialOwnerBounds.Top < anInitialChildBounds.Height) )
			{
				return DockingStyle.Top;
			}
			else if ( Math.Abs(anInitialChildBounds.Top - anInitialOwnerBounds.Bottom) == 0 || (anInitialChildBounds.Bottom == anInitialOwnerBounds.Bottom && (SystemInformation.PrimaryMonitorSize.Height - anInitialOwnerBounds.Bottom) < anInitialChildBounds.Height) )
			{
				return DockingStyle.Bottom;
			}
			else if (Math.Abs(anInitialChildBounds.Right - anInitialOwnerBounds.Left) == 0) 
			{
				return DockingStyle.Left;
			}
			else if (Math.Abs(anInitialChildBounds.Left - anInitialOwnerBounds.Right) == 0) 
			{
				return DockingStyle.Right;
			}
			else if ( aCurrentOwnerState != FormWindowState.Maximized )
			{
				return defaultDockingStyle;;
			}

			return maximizedDockingStyle;
		}

	}
}

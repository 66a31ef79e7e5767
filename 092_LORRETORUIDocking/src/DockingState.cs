using System;
using System.Drawing;

namespace LORRETOR.UI.Docking
{
	/// <summary>
	/// The child's bounds and docking flags that the docking rules work on, together with the
	/// owner's bounds they are measured against.
	/// </summary>
	public class DockingState 
	{
		/// <summary>
		/// Pixel distance within which an edge of the child snaps to an edge of the owner.
		/// </summary>
		public const int Range = 10;

		private Rectangle currentBounds;
		private Rectangle ownerBounds;

		private bool isDocked;
		private bool isDockedInside;
		private bool isDockedTakingOwnerSize;

		/// <summary>
		/// A new state is not docked.
		/// </summary>
		public DockingState(Rectangle aCurrentBounds, Rectangle anOwnerBounds)
		{
			currentBounds = aCurrentBounds;
			ownerBounds = anOwnerBounds;
		}

		public Rectangle CurrentBounds
		{
			get 
			{
				return currentBounds;
			}
		}

		public Rectangle OwnerBounds
		{
			get 
			{
				return ownerBounds;
			}
		}

		public bool IsDocked
		{
			get 
			{
				return isDocked;
			}

			set 
			{
				isDocked = value;
			}
		}

		public bool IsDockedInside
		{
			get 
			{
				return isDockedInside;
			}

			set 
			{
				isDockedInside = value;
			}
		}

		public bool IsDockedTakingOwnerSize
		{
			get 
			{
				return isDockedTakingOwnerSize;
			}

			set 
			{
				isDockedTakingOwnerSize = value;
			}
		}

		/// <summary>
		/// Moves the child by the given amounts, keeping its size.
		/// </summary>
		public void SetCurrentBoundsOffset(int anOffsetX, int anOffsetY)
		{
			currentBounds.Offset(anOffsetX, anOffsetY);
		}

		public void SetCurrentBoundsX(int aX)
		{
			currentBounds.X = aX;
		}

		public void SetCurrentBoundsY(int aY)
		{
			currentBounds.Y = aY;
		}

		public void SetCurrentBoundsWidth(int aWidth)
		{
			currentBounds.Width = aWidth;
		}

		public void SetCurrentBoundsHeight(int aHeight)
		{
			currentBounds.Height = aHeight;
		}
	}
}

/*
 * Computes where a child window belongs after its owner's bounds change. The public GetBounds
 * returns the initial child bounds when the owner bounds are unchanged. Otherwise it classifies
 * which owner edge the child touched and hands that style to a protected overload that subclasses
 * override.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LORRETOR.UI.Docking
{
	public class BaseKeepDockedBoundingRule : IBoundingRule 
	{
		/// <summary>
		/// Docking styles
		/// </summary>
		public enum DockingStyle {None, Top, Bottom, Left, Right};

		public Rectangle GetBounds(Rectangle anInitialOwnerBounds, Rectangle anInitialChildBounds, Rectangle aCurrentOwnerBounds, FormWindowState aCurrentOwnerState)
		{
			if (anInitialOwnerBounds == aCurrentOwnerBounds) 
			{
				return anInitialChildBounds;
			}

			DockingStyle dockingStyle = GetDockingStyle(anInitialOwnerBounds, anInitialChildBounds, aCurrentOwnerState);

			return GetBounds(anInitialOwnerBounds, anInitialChildBounds, aCurrentOwnerBounds, aCurrentOwnerState, dockingStyle);
		}
		
		/// <summary>
		/// The default placement ignores the style and leaves the child where it was; subclasses
		/// override this to reposition it.
		/// </summary>
		protected virtual Rectangle GetBounds(Rectangle anInitialOwnerBounds, Rectangle anInitialChildBounds, Rectangle aCurrentOwnerBounds, FormWindowState aCurrentOwnerState, DockingStyle aDockingStyle)
		{
			return anInitialChildBounds;
		}

		protected virtual DockingStyle GetDockingStyle(Rectangle anInitialOwnerBounds, Rectangle anInitialChildBounds, FormWindowState aCurrentOwnerState)
		{
			/* 
			 * If the child bounds intersect the owner bounds the child is docked to the 
			 * corresponding border of the owner.
			 * This is true even if the child is formerly not docked. 
			 */ 
			if (Math.Abs(anInitialChildBounds.Bottom - anInitialOwnerBounds.Top) == 0) 
			{
				return DockingStyle.Top;
			} 
			else if (Math.Abs(anInitialChildBounds.Top - anInitialOwnerBounds.Bottom) == 0) 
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

			return DockingStyle.None;
		}
	}
}

/*
 * Holds a window's saved bounds, window state and aspect ratio, plus an arbitrary tag. It offers
 * two helpers based on the primary monitor: a test of whether the saved bounds still touch it, and
 * a centered default placement. Only Bounds and Tag can change after construction.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LORRETOR.UI.Docking
{
	[Serializable]
	public class FormState 
	{
		private Rectangle bounds;
		private FormWindowState state;

		private double aspectRatio;

		/// <summary>
		/// The tag is serialized with the object, so any value stored here must itself be
		/// serializable for binary serialization to succeed.
		/// </summary>
		private Object tag;

		public FormState(Rectangle aBounds) : this(aBounds, FormWindowState.Normal, 0)
		{
		}

		public FormState(Rectangle aBounds, FormWindowState aState, double anAspectRatio)
		{
			bounds = aBounds;
			state = aState;

			aspectRatio = anAspectRatio;
		}

		public Rectangle Bounds
		{
			get 
			{
				return bounds;
			}

			set 
			{
				bounds = value;
			}
		}

		public FormWindowState State
		{
			get 
			{
				return state;
			}
		}

		public double AspectRatio
		{
			get 
			{
				return aspectRatio;
			}
		}

		public Object Tag
		{
			get 
			{
				return tag;
			}

			set
			{
				tag = value;
			}
		}

		public bool HasBoundsInVisibleArea()
		{
			// Only the primary monitor, anchored at the origin, counts as visible. Bounds that
			// touch only another monitor report false.
			Rectangle visibleArea = new Rectangle(new Point(0, 0), SystemInformation.PrimaryMonitorSize);

			return bounds.IntersectsWith(visibleArea);
		}

		public static FormState GetDefaultState(Rectangle anInitialBounds)
		{
			// For example, a 1920x1080 monitor and an 800x600 window give x = 560 and y = 240. The
			// result has Normal state and aspect ratio 0.
			int x = (SystemInformation.PrimaryMonitorSize.Width - anInitialBounds.Width) / 2;
			int y = (SystemInformation.PrimaryMonitorSize.Height - anInitialBounds.Height) / 2;

			Rectangle bounds = new Rectangle(new Point(x, y), anInitialBounds.Size);

			return new FormState(bounds);
		}
	}
}

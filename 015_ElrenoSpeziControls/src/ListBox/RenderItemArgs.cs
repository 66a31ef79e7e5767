using System;
using System.Drawing;

namespace Elreno.Spezi.Controls.ListBox
{
	/// <summary>
	/// This class wraps up the event data for item rendering.
	/// </summary>
	public class RenderItemArgs
	{
		/// <summary>
		/// This constructor initializes a new event-data arguments object with
		/// the item index, graphics context, state context, and bounds rectangle.
		/// </summary>
		/// <param name="gfx">The graphics context on which to render the item.</param>
		/// <param name="index">The item index that is being rendered.</param>
		/// <param name="state">The state context of the item being rendered.</param>
		/// <param name="bounds">The bounds of the item being redndered.</param>
		public RenderItemArgs(Graphics gfx, int index, StateContext state, Rectangle bounds)
		{
			// Index, graphics and state are fixed at construction. The Graphics comes from the
			// caller's paint cycle and is not owned by this object.
			this.index = index;
			this.gfx = gfx;
			this.state = state;
			this.bounds = bounds;
		}

		/// <summary>
		/// This property provides access to the item index.
		/// </summary>
		public int Index
		{
			get { return index; }
		}

		/// <summary>
		/// This property provides access to the graphics context.
		/// </summary>
		public Graphics Graphics
		{
			get { return gfx; }
		}

		/// <summary>
		/// This property provides access to the item's state context.
		/// </summary>
		public StateContext StateContext
		{
			get { return state; }
		}

		/// <summary>
		/// This property provides access to the item's bounding rectangle.
		/// </summary>
		public Rectangle Bounds
		{
			get { return bounds; }
			// Bounds is the only settable member, so a renderer can change the drawing rectangle
			// while the other values stay fixed.
			set { bounds = value; }
		}

		private Graphics gfx;

		private int index;

		private StateContext state;

		private Rectangle bounds;
	}
}

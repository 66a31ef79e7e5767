/*
 * Defines two plain integer structs, a point and a rectangle, whose ToString methods print their
 * fields inside parentheses.
 */
namespace Elreno.Spezi.Controls.OSD
{
	using System;

	public struct tagPOINT
	{
		public int x;
		public int y;

		public override string ToString()
		{
			return String.Format("({0},{1})", x, y); ;
		}
	}

	public struct tagRECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;

		public override string ToString()
		{
			// Left 1, top 2, right 3, bottom 4 prints as ((1,2), (3,4)).
			return String.Format("(({0},{1}), ({2},{3}))", left, top, right, bottom);
		}
	}
}

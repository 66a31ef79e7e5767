/*
 * Maps between WinForms ContentAlignment, which names nine positions, and the pair of horizontal
 * and vertical StringAlignment values used to draw text. Near stands for left or top, and Far for
 * right or bottom.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace XmlForms.Util
{
	public class AlignConverter
	{
		/// <summary>
		/// Convert a ContentAlignment into a horizontal StringAlignment
		/// </summary>
		/// <param name="ca">ContentAlignment</param>
		/// <returns>Left,Center,Right</returns>
		public static StringAlignment GetHorizontalStringAlignment( ContentAlignment ca )
		{
			// Only the column matters here, so the three rows of each column map to the same
			// value; any value that is not one of the nine cases falls through to Near.
			switch ( ca )
			{
				case ContentAlignment.TopLeft :
				case ContentAlignment.MiddleLeft :
				case ContentAlignment.BottomLeft :
					return StringAlignment.Near;

				// The middle column maps to Center, so BottomCenter gives StringAlignment.Center.
				case ContentAlignment.TopCenter :
				case ContentAlignment.MiddleCenter :
				case ContentAlignment.BottomCenter :
					return StringAlignment.Center;

				case ContentAlignment.TopRight :
				case ContentAlignment.MiddleRight :
				case ContentAlignment.BottomRight :
					return StringAlignment.Far;
			}

			// gotta return something...
			return StringAlignment.Near;
		}


		/// <summary>
		/// Convert a ContentAlignment into a vertical StringAlignment
		/// </summary>
		/// <param name="ca">ContentAlignment</param>
		/// <returns>Top,Center,Bottom</returns>
		public static StringAlignment GetVerticalStringAlignment( ContentAlignment ca )
		{
			// Only the row matters here, so TopRight gives Near and MiddleLeft gives Center.
			switch ( ca )
			{
				case ContentAlignment.TopLeft :
				case ContentAlignment.TopCenter :
				case ContentAlignment.TopRight :
					return StringAlignment.Near;

				case ContentAlignment.MiddleLeft :
				case ContentAlignment.MiddleCenter :
				case ContentAlignment.MiddleRight :
					return StringAlignment.Center;

				case ContentAlignment.BottomLeft :
				case ContentAlignment.BottomCenter :
				case ContentAlignment.BottomRight :
					return StringAlignment.Far;
			}

			// gotta return something...
			return StringAlignment.Near;
		}

		/// <summary>
		/// Convert into a ContentAlignment
		/// </summary>
		/// <param name="horz">StringAlignment.Near,Center,Far</param>
		/// <param name="vert">StringAlignment.Near,Center,Far</param>
		/// <remarks>StringAlignment has no Top/Bottom Left/Right.</remarks>
		public static ContentAlignment GetContentAlignment( StringAlignment horz, StringAlignment vert )
		{
			// The horizontal value picks the column and the vertical one the row, so (Far, Center)
			// gives MiddleRight; any vertical value other than Near or Center counts as bottom.
			if ( horz == StringAlignment.Near )
			{
				// Row selection is repeated the same way in each of the three column branches.
				if ( vert == StringAlignment.Near )
					return ContentAlignment.TopLeft;
				else if ( vert == StringAlignment.Center )
					return ContentAlignment.MiddleLeft;
				else
					return ContentAlignment.BottomLeft;
			}
			else if ( horz == StringAlignment.Center )
			{
				if ( vert == StringAlignment.Near )
					return ContentAlignment.TopCenter;
				else if ( vert == StringAlignment.Center )
					return ContentAlignment.MiddleCenter;
				else
					return ContentAlignment.BottomCenter;
			}
			else
			{
				// Any horizontal value other than Near or Center lands in the right column.
				if ( vert == StringAlignment.Near )
					return ContentAlignment.TopRight;
				else if ( vert == StringAlignment.Center )
					return ContentAlignment.MiddleRight;
				else
					return ContentAlignment.BottomRight;
			}
		}
	}
}

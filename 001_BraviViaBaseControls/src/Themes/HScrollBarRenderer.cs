/*
 * Reports the arrow width and minimum thumb width of a horizontal scroll bar. A negative setting
 * means "use the width of the related image", and a negative setting with no image gives 0.
 */
using System;
using System.Drawing;

namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Summary description for HScrollBarRenderer.
	/// </summary>
	[ThemeType(typeof(IHScrollBarRenderer))]
	public class HScrollBarRenderer : ScrollBarRenderer, IHScrollBarRenderer
	{
		private int m_nArrowWidth = -1;
		private int m_nMinThumbWidth = 8;

		public int ArrowWidth { get { return GetImageWidth(m_nArrowWidth, MinArrow.Image); } set { m_nArrowWidth = value; } }
		public int MinimumThumbWidth { get { return GetImageWidth(m_nMinThumbWidth, Thumb.Image); } set { m_nMinThumbWidth = value; } }

		/// <summary>
		/// Example: nVal -1 with a 16-pixel image gives 16, and nVal -1 with no image gives 0. A
		/// non-negative nVal is returned unchanged, even when an image exists.
		/// </summary>
		private int GetImageWidth(int nVal, Image img)
		{
			if (nVal < 0 && img != null) return img.Width;
			return Math.Max(nVal, 0);
		}
	}
}

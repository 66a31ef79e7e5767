/*
 * Reports the arrow height and minimum thumb height of a vertical scroll bar. A negative setting
 * means "use the height of the related image", and a negative setting with no image gives 0.
 */
using System;
using System.Drawing;

namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Summary description for VScrollBarRenderer.
	/// </summary>
	[ThemeType(typeof(IVScrollBarRenderer))]
	public class VScrollBarRenderer : ScrollBarRenderer, IVScrollBarRenderer
	{
		private int m_nArrowHeight = -1;
		private int m_nMinThumbHeight = 8;

		public int ArrowHeight { get { return GetImageHeight(m_nArrowHeight, MinArrow.Image); } set { m_nArrowHeight = value; } }
		public int MinimumThumbHeight { get { return GetImageHeight(m_nMinThumbHeight, Thumb.Image); } set { m_nMinThumbHeight = value; } }
		
		/// <summary>
		/// Example: nVal -1 with a 16-pixel-high image gives 16, and nVal 8 gives 8 whatever the
		/// image.
		/// </summary>
		private int GetImageHeight(int nVal, Image img)
		{
			if (nVal < 0 && img != null) return img.Height;
			return Math.Max(nVal, 0);
		}
	}
}

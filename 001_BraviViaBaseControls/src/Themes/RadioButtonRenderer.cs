/*
 * Places a radio button's indicator image at the left, centred vertically, with the text
 * left-aligned in the space to its right.
 */
using System.Drawing;

namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Summary description for RadioButtonRenderer.
	/// </summary>
	[ThemeType(typeof(IRadioButtonRenderer))]
	public class RadioButtonRenderer : ButtonRendererBase, IRadioButtonRenderer
	{
		public RadioButtonRenderer()
		{
			Text.Align = ContentAlignment.MiddleLeft;
		}

		/// <summary>
		/// Example: with a 13-pixel image, a rectangle starting at X 0 with width 100 becomes X 13
		/// with width 87.
		/// </summary>
		protected override Rectangle GetTextRectangle(Rectangle rc, Image imgForeground)
		{
			rc.Width -= Image.Width;
			rc.X += Image.Width;
			return rc;
		}
		protected override Rectangle GetBackgroundImageRectangle(Rectangle rc)
		{
			Size sz = Image.Size;
			// Example: height 20 and a 13-pixel image give a Y of (20-13)/2 = 3.
			Point pt = new Point(0, (rc.Height - sz.Height) / 2);
			return new Rectangle(pt, sz);
		}
	}
}

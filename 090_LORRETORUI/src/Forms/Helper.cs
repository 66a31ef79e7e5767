using System.Drawing;

namespace LORRETOR.UI.Forms
{
	public class Helper
	{
		// This method takes an image's width and height, along with another given width and height, and a rectangle
		// pertaining the width and height. It returns a RectangleF aimed at mapping the given width and height
		// to the original image width and height.
		public static RectangleF SourceSubRect(Size origSize, Size actualSize, Rectangle actualSubRect)
		{
			// A zero width or height would divide by zero below, so an empty rectangle is returned
			// instead.
			if (actualSize.Width * actualSize.Height == 0) {
				return RectangleF.Empty;
			}
			// Example: a 200x100 image shown at 400x200 gives scales of 0.5, mapping a 40,20
			// sub-rect to 20,10.
			float xScale = (float) origSize.Width / (float) actualSize.Width;
			float yScale = (float) origSize.Height / (float) actualSize.Height;

			return new RectangleF(actualSubRect.X * xScale, actualSubRect.Y * yScale, actualSubRect.Width * xScale, actualSubRect.Height * yScale);
		}
	}
}

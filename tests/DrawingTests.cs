/*
 * Checks that CompositeImage, built from a 30×30 image with 10-pixel margins on every side,
 * stretches only the centre part when resized.
 */
using System.Drawing;
using BraviVia.Misc.Drawing;
using Xunit;

namespace MediaCenter.Tests
{
	public class DrawingTests
	{
		[Fact]
		public void NinePartImageKeepsItsBorderWhenResized()
		{
			Bitmap source = new Bitmap(30, 30);
			using (Graphics g = Graphics.FromImage(source))
			{
				g.Clear(Color.Red);
				g.FillRectangle(Brushes.Blue, 10, 10, 10, 10);
			}
			// The 10-pixel margins leave the blue 10×10 square as the centre part.
			CompositeImage composite = new CompositeImage(source, 10, 10, 10, 10);
			Bitmap result = (Bitmap)composite.GetImage(new Size(100, 60));
			Assert.Equal(new Size(100, 60), result.Size);
			Assert.Equal(Color.Red.ToArgb(), result.GetPixel(0, 0).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), result.GetPixel(99, 59).ToArgb());
			// At (50,5) the top border strip stays red; at (50,30) the stretched centre is blue.
			Assert.Equal(Color.Red.ToArgb(), result.GetPixel(50, 5).ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), result.GetPixel(50, 30).ToArgb());
			// A size smaller than the borders comes back as 20×20, the two 10-pixel margins added
			// together.
			Assert.Equal(new Size(20, 20), composite.GetImage(new Size(5, 5)).Size);
		}
	}
}

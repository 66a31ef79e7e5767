using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace LORRETOR.UI.FX
{
	/// <summary>
	/// Window regions made from bitmaps: with ColorKeyTransparent the pixels of the key colour
	/// are left out (so what lies behind the window shows there), with ColorKeyOpaque the region
	/// is the whole bitmap.
	/// </summary>
	public class BitmapRegionFx
	{
		public static Region Convert(Bitmap aBitmap, Color aColorKey, TransparencyMode aMode)
		{
			Rectangle bounds = new Rectangle(0, 0, aBitmap.Width, aBitmap.Height);
			if (aMode != TransparencyMode.ColorKeyTransparent)
			{
				return new Region(bounds);
			}
			BitmapData data = aBitmap.LockBits(bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			int[] pixels = new int[data.Stride / 4 * data.Height];
			Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
			aBitmap.UnlockBits(data);

			int key = aColorKey.ToArgb() & 0xFFFFFF;
			GraphicsPath path = new GraphicsPath();
			for (int y = 0; y < bounds.Height; y++)
			{
				int row = y * data.Stride / 4;
				int x = 0;
				while (x < bounds.Width)
				{
					while (x < bounds.Width && (pixels[row + x] & 0xFFFFFF) == key)
					{
						x++;
					}
					int start = x;
					while (x < bounds.Width && (pixels[row + x] & 0xFFFFFF) != key)
					{
						x++;
					}
					if (x > start)
					{
						path.AddRectangle(new Rectangle(start, y, x - start, 1));
					}
				}
			}
			Region region = new Region(path);
			path.Dispose();
			return region;
		}
	}
}

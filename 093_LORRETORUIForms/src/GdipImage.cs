using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// An image file opened for scaling down to a size: GetThumbnail scales fast (the file's own
	/// thumbnail where it has one), GetImage in high quality. Both keep the aspect ratio, fitting
	/// the image into the size; the file is released by Dispose.
	/// </summary>
	public class GdipImage : IDisposable
	{
		private Image image;

		public GdipImage(string aFilePath)
		{
			// read through the file API, which takes the path as the callers build it (Capture.Path
			// with a backslash); the image decoder would open that name as it is
			image = Image.FromStream(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(aFilePath)));
		}

		public Image GetThumbnail(Size aSize)
		{
			Size size = FitSize(aSize);
			return image.GetThumbnailImage(size.Width, size.Height, null, IntPtr.Zero);
		}

		public Image GetImage(Size aSize)
		{
			Size size = FitSize(aSize);
			Bitmap bitmap = new Bitmap(size.Width, size.Height);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.InterpolationMode = InterpolationMode.HighQualityBicubic;
				g.DrawImage(image, 0, 0, size.Width, size.Height);
			}
			return bitmap;
		}

		public void Dispose()
		{
			if (image != null)
			{
				image.Dispose();
				image = null;
			}
		}

		private Size FitSize(Size aSize)
		{
			double scale = Math.Min((double)aSize.Width / image.Width, (double)aSize.Height / image.Height);
			return new Size(Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
		}
	}
}

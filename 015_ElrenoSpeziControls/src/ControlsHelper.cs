using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Elreno.Spezi.Controls
{
	/// <summary>
	/// Shared helpers of the Galroza controls: default images, alpha attributes and background
	/// painting.
	/// </summary>
	public class ControlsHelper
	{
		/// <summary>
		/// Loads one of the controls' default images from this assembly's resources (the resource
		/// name ends with the file name). An image that is not there gives a blank 16x16
		/// placeholder.
		/// </summary>
		public static Bitmap LoadBitmap(string fileName)
		{
			Assembly assy = typeof(ControlsHelper).Assembly;
			foreach (string name in assy.GetManifestResourceNames())
			{
				if (name == fileName || name.EndsWith("." + fileName))
				{
					using (Stream stream = assy.GetManifestResourceStream(name))
					using (Image img = Image.FromStream(stream))
						return new Bitmap(img);
				}
			}
			return new Bitmap(16, 16);
		}

		/// <summary>
		/// Disposes the image only if its flag says the control loaded it itself, and clears the
		/// flag, so an image the caller passed in is left alone.
		/// </summary>
		public static void DisposeImage(Image image, ref bool isDisposable)
		{
			if (isDisposable && image != null)
				image.Dispose();
			isDisposable = false;
		}

		/// <summary>
		/// Attributes that draw an image at the given opacity (0 transparent .. 1 opaque).
		/// </summary>
		public static ImageAttributes GetAttrForAlpha(float alpha)
		{
			ColorMatrix matrix = new ColorMatrix();
			matrix.Matrix33 = alpha;
			ImageAttributes attr = new ImageAttributes();
			attr.SetColorMatrix(matrix);
			return attr;
		}

		/// <summary>
		/// Draws the control's background image stretched over its client area at the given
		/// transparency, with the parent's pixels underneath when drawParentBackground is set
		/// (a control without a background image gets only those).
		/// </summary>
		public static void DrawBackgroundImage(Control control, Rectangle clipRect, Graphics gfx, double transparency, bool drawParentBackground)
		{
			if (drawParentBackground)
				DrawParentBackground(control, clipRect, gfx);
			Image img = control.BackgroundImage;
			if (img == null)
				return;
			if (transparency != 1)
			{
				using (ImageAttributes attr = GetAttrForAlpha((float)transparency))
					gfx.DrawImage(img, control.ClientRectangle, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, attr);
			}
			else
				gfx.DrawImage(img, control.ClientRectangle, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Paints what the parent shows behind the clip rectangle of the control: the parent's
		/// own painting for a Galroza control, otherwise its back colour and background image.
		/// </summary>
		public static void DrawParentBackground(Control control, Rectangle clipRect, Graphics gfx)
		{
			Control parent = control.Parent;
			if (parent == null || parent.Width <= 0 || parent.Height <= 0)
				return;
			using (Bitmap bmp = new Bitmap(parent.Width, parent.Height))
			{
				using (Graphics parentGfx = Graphics.FromImage(bmp))
				{
					if (parent is GalrozaControlBase)
						((GalrozaControlBase)parent).DrawControl(parentGfx);
					else
					{
						using (SolidBrush brush = new SolidBrush(parent.BackColor))
							parentGfx.FillRectangle(brush, parent.ClientRectangle);
						if (parent.BackgroundImage != null)
							parentGfx.DrawImage(parent.BackgroundImage, parent.ClientRectangle);
					}
				}
				Rectangle source = new Rectangle(control.Left + clipRect.X, control.Top + clipRect.Y, clipRect.Width, clipRect.Height);
				gfx.DrawImage(bmp, clipRect, source, GraphicsUnit.Pixel);
			}
		}
	}
}

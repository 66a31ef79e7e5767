/*
 * Paints a themed area into a rectangle at a given opacity, choosing by Style between image
 * drawing, colour and gradient fills, a frame, a shape or a border ring. Draw is the only entry
 * point. Alpha, GetAlphaAttributes and AlphaBlend turn the opacity into scaled colours or an alpha
 * colour matrix, so every style fades the same way. Sliced images are built into a cached
 * CompositeImage, which is dropped when the image, the resize modes or the margins change and is
 * rebuilt on the next composite draw.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using BraviVia.Misc.Drawing;

namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Paints one area in one of the AreaRendererStyle ways: an image (plain, tiled, stretched or
	/// sliced by Margins into a composite), a colour fill or gradient, a frame, or a rectangle or
	/// ellipse outlined by ShapeBorder. For the shape styles Margins insets the shape.
	/// </summary>
	public class AreaRenderer : RendererBase, IAreaRenderer
	{
		#region IAreaRenderer Members

		/// <summary>
		/// Opacity scales from 0 to 1; a value of 1 or more takes the unscaled path, so colours and
		/// images are drawn as stored.
		/// </summary>
		public void Draw(PaintEventArgs e, Rectangle rcDest, double opacity)
		{
			// An empty or negative area paints nothing, which also keeps the gradient brush from
			// being built on a zero-size rectangle, something its constructor rejects.
			if (rcDest.Width <= 0 || rcDest.Height <= 0)
				return;

			Graphics g = e.Graphics;
			switch (m_Style)
			{
				// Only the area's location is used: the image keeps its own size and may paint
				// past rcDest.
				case AreaRendererStyle.NormalImage:
					if (m_Image != null)
						DrawImage(g, m_Image, new Rectangle(rcDest.Location, m_Image.Size), opacity);
					break;

				case AreaRendererStyle.StretchedImage:
					if (m_Image != null)
						DrawImage(g, m_Image, rcDest, opacity);
					break;

				case AreaRendererStyle.TiledImage:
					if (m_Image != null)
					{
						using (ImageAttributes ia = GetAlphaAttributes(opacity))
						using (TextureBrush brush = new TextureBrush(m_Image, new Rectangle(Point.Empty, m_Image.Size), ia))
						{
							// Moves the texture origin to the area's corner, so the first tile
							// starts at rcDest's top-left rather than at the Graphics origin.
							brush.TranslateTransform(rcDest.X, rcDest.Y);
							g.FillRectangle(brush, rcDest);
						}
					}
					break;

				case AreaRendererStyle.CompositeImage:
					if (m_Image != null)
						DrawImage(g, GetCompositeImage(rcDest.Size), rcDest, opacity);
					break;

				case AreaRendererStyle.SolidColor:
					Fill(g, m_Color, rcDest, opacity);
					break;

				case AreaRendererStyle.LinearGradient:
				case AreaRendererStyle.ColorBlend:
					// Both gradient styles start as Color to AlternateColor along Angle; the
					// ColorBlend style with no blend set paints this two-colour gradient.
					using (LinearGradientBrush brush = new LinearGradientBrush(rcDest, Alpha(m_Color, opacity), Alpha(m_AlternateColor, opacity), m_Angle))
					{
						// InterpolationColors replaces the two end colours with the blend's stops,
						// and AlphaBlend hands it a faded copy so the stored ColorBlend is left
						// unchanged.
						if (m_Style == AreaRendererStyle.ColorBlend && m_ColorBlend != null)
							brush.InterpolationColors = AlphaBlend(m_ColorBlend, opacity);
						g.FillRectangle(brush, rcDest);
					}
					break;

				case AreaRendererStyle.Frame:
					// A one pixel frame in Color around a body filled with AlternateColor.
					Fill(g, m_AlternateColor, rcDest, opacity);
					// Width and height are reduced by one because a GDI+ outline covers one pixel
					// more than its size: for a 10 by 10 area the pen draws a 9 by 9 rectangle
					// touching pixels 0 through 9.
					using (Pen pen = new Pen(Alpha(m_Color, opacity)))
						g.DrawRectangle(pen, rcDest.X, rcDest.Y, rcDest.Width - 1, rcDest.Height - 1);
					break;

				case AreaRendererStyle.Rectangle:
				case AreaRendererStyle.Ellipse:
					{
						Rectangle rc = DrawingHelper.Deflate(rcDest, Margins);
						// When the margins leave no room, both the fill and the outline are
						// skipped.
						if (rc.Width <= 0 || rc.Height <= 0)
							break;
						// A fully transparent Color, such as the default Color.Empty, skips the
						// fill and leaves only the outline.
						if (m_Color.A != 0)
						{
							using (Brush brush = new SolidBrush(Alpha(m_Color, opacity)))
							{
								if (m_Style == AreaRendererStyle.Rectangle)
									g.FillRectangle(brush, rc);
								else
									g.FillEllipse(brush, rc);
							}
						}
						// The stored pen is cloned so that applying the opacity to its colour
						// never alters ShapeBorder itself.
						using (Pen pen = (Pen)m_ShapeBorder.Clone())
						{
							pen.Color = Alpha(pen.Color, opacity);
							if (m_Style == AreaRendererStyle.Rectangle)
								g.DrawRectangle(pen, rc.X, rc.Y, rc.Width - 1, rc.Height - 1);
							else
								g.DrawEllipse(pen, rc.X, rc.Y, rc.Width - 1, rc.Height - 1);
						}
					}
					break;

				case AreaRendererStyle.Border:
					{
						// The ring between the area and the area inset by Margins, in Color.
						Region rgn = new Region(rcDest);
						rgn.Exclude(DrawingHelper.Deflate(rcDest, Margins));
						using (Brush brush = new SolidBrush(Alpha(m_Color, opacity)))
							g.FillRegion(brush, rgn);
						rgn.Dispose();
					}
					break;
			}
		}

		#endregion

		#region RendererBase

		/// <summary>
		/// The image's size, or ShapeSize when there is no image.
		/// </summary>
		public override Size OriginalSize
		{
			get { return (m_Image != null) ? m_Image.Size : m_ShapeSize; }
		}

		/// <summary>
		/// NormalImage draws at the image's own size whatever rectangle it gets, so it reports no
		/// resizing; every other style fills the rectangle it is given.
		/// </summary>
		public override ResizeOptions ResizeOptions
		{
			get { return (m_Style == AreaRendererStyle.NormalImage) ? ResizeOptions.None : ResizeOptions.Full; }
		}

		#endregion

		#region Public properties

		public AreaRendererStyle Style
		{
			get { return m_Style; }
			set { m_Style = value; }
		}

		public Image Image
		{
			get { return m_Image; }
			// A new image makes the cached composite stale, so it is dropped here and rebuilt from
			// the new image on the next composite draw.
			set
			{
				m_Image = value;
				ResetComposite();
			}
		}

		public Color Color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public Color AlternateColor
		{
			get { return m_AlternateColor; }
			set { m_AlternateColor = value; }
		}

		/// <summary>
		/// Direction of the gradients in degrees, clockwise from the x axis.
		/// </summary>
		public float Angle
		{
			get { return m_Angle; }
			set { m_Angle = value; }
		}

		public ColorBlend ColorBlend
		{
			get { return m_ColorBlend; }
			set { m_ColorBlend = value; }
		}

		/// <summary>
		/// The modes are copied into the composite only when it is built, so changing one has to
		/// drop the cache to take effect.
		/// </summary>
		public CompositeImage.Modes BorderResizeMode
		{
			get { return m_BorderResizeMode; }
			set
			{
				m_BorderResizeMode = value;
				ResetComposite();
			}
		}

		public CompositeImage.Modes CenterResizeMode
		{
			get { return m_CenterResizeMode; }
			set
			{
				m_CenterResizeMode = value;
				ResetComposite();
			}
		}

		/// <summary>
		/// Outline of the Rectangle and Ellipse styles.
		/// </summary>
		public Pen ShapeBorder
		{
			get { return m_ShapeBorder; }
			set { m_ShapeBorder = value; }
		}

		/// <summary>
		/// Size of the area when it has no image.
		/// </summary>
		public Size ShapeSize
		{
			get { return m_ShapeSize; }
			set { m_ShapeSize = value; }
		}

		#endregion

		#region ICloneable / IDisposable

		/// <summary>
		/// MemberwiseClone shares the image and the ColorBlend with the original. The pen is cloned
		/// because each renderer disposes its own, and the cache is cleared so that neither copy
		/// disposes a composite the other still uses.
		/// </summary>
		public object Clone()
		{
			AreaRenderer ar = (AreaRenderer)MemberwiseClone();
			ar.m_ShapeBorder = (Pen)m_ShapeBorder.Clone();
			ar.m_Composite = null;
			return ar;
		}

		/// <summary>
		/// Releases the pen and the cached composite; the image set through Image is not disposed
		/// here.
		/// </summary>
		public void Dispose()
		{
			m_ShapeBorder.Dispose();
			ResetComposite();
		}

		#endregion

		#region Private

		/// <summary>
		/// The cache is rebuilt when none exists or when Margins differ from the ones it was sliced
		/// with; image and mode changes have already cleared it through their setters. The slices
		/// come from a Bitmap copy of the image.
		/// </summary>
		private Image GetCompositeImage(Size size)
		{
			Margins m = Margins;
			if (m_Composite == null || m_CompositeMargins != m)
			{
				ResetComposite();
				m_Composite = new CompositeImage(new Bitmap(m_Image), m.Left, m.Top, m.Right, m.Bottom);
				m_Composite.BorderResizeMode = m_BorderResizeMode;
				m_Composite.CenterResizeMode = m_CenterResizeMode;
				m_CompositeMargins = m;
			}
			return m_Composite.GetImage(size);
		}

		private void ResetComposite()
		{
			if (m_Composite != null)
			{
				m_Composite.Dispose();
				m_Composite = null;
			}
		}

		/// <summary>
		/// At full opacity the image is drawn directly; below that, an alpha colour matrix is
		/// applied across the whole source image.
		/// </summary>
		private static void DrawImage(Graphics g, Image img, Rectangle rc, double opacity)
		{
			if (opacity >= 1)
			{
				g.DrawImage(img, rc);
				return;
			}
			using (ImageAttributes ia = GetAlphaAttributes(opacity))
				g.DrawImage(img, rc, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, ia);
		}

		/// <summary>
		/// A colour with alpha 0 is not painted at all, and that includes the default Color.Empty.
		/// </summary>
		private static void Fill(Graphics g, Color c, Rectangle rc, double opacity)
		{
			if (c.A == 0)
				return;
			using (Brush brush = new SolidBrush(Alpha(c, opacity)))
				g.FillRectangle(brush, rc);
		}

		private static ImageAttributes GetAlphaAttributes(double opacity)
		{
			ImageAttributes ia = new ImageAttributes();
			ColorMatrix cm = new ColorMatrix();
			// Matrix33 multiplies each pixel's alpha while the rest of the matrix stays the
			// identity: opacity 0.4 turns alpha 255 into 102, and values above 1 are held at 1.
			// Callers dispose the returned attributes.
			cm.Matrix33 = (float)Math.Min(1, opacity);
			ia.SetColorMatrix(cm);
			return ia;
		}

		private static Color Alpha(Color c, double opacity)
		{
			// The colour's own alpha is scaled and truncated: alpha 200 at opacity 0.5 becomes
			// 100, and 255 at 0.5 becomes 127.
			return (opacity >= 1) ? c : Color.FromArgb((int)(c.A * opacity), c);
		}

		private static ColorBlend AlphaBlend(ColorBlend cb, double opacity)
		{
			ColorBlend res = new ColorBlend(cb.Colors.Length);
			for (int i = 0; i < cb.Colors.Length; i++)
				res.Colors[i] = Alpha(cb.Colors[i], opacity);
			res.Positions = (float[])cb.Positions.Clone();
			return res;
		}

		/// <summary>
		/// CompositeImage is the default style, so a renderer given only an image paints it sliced
		/// by Margins.
		/// </summary>
		private AreaRendererStyle m_Style = AreaRendererStyle.CompositeImage;
		private Image m_Image;
		/// <summary>
		/// Both colours default to Color.Empty, whose alpha is 0, so fills that use them paint
		/// nothing until they are set.
		/// </summary>
		private Color m_Color = Color.Empty;
		private Color m_AlternateColor = Color.Empty;
		private float m_Angle;
		private ColorBlend m_ColorBlend;
		private CompositeImage.Modes m_BorderResizeMode = CompositeImage.Modes.Stretch;
		private CompositeImage.Modes m_CenterResizeMode = CompositeImage.Modes.Stretch;
		/// <summary>
		/// Starts as a transparent pen, so shapes show no visible outline until ShapeBorder is set.
		/// </summary>
		private Pen m_ShapeBorder = new Pen(Color.Empty);
		private Size m_ShapeSize = Size.Empty;
		private CompositeImage m_Composite;
		/// <summary>
		/// The margins the cached composite was sliced with, compared in GetCompositeImage to
		/// notice a change.
		/// </summary>
		private Margins m_CompositeMargins;

		#endregion
	}
}

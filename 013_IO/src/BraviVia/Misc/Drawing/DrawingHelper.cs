using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;

namespace BraviVia.Misc.Drawing
{
    /// <summary>
    /// Arithmetic of sizes, rectangles and margins, and image blending.
    /// </summary>
    public class DrawingHelper
    {
        public static bool IsEmpty(Margins m)
        {
            return m == null || (m.Left == 0 && m.Right == 0 && m.Top == 0 && m.Bottom == 0);
        }

        public static Size Inflate(Size size, int width, int height)
        {
            return new Size(size.Width + width, size.Height + height);
        }

        /// <summary>
        /// The size grown by the margins on every side.
        /// </summary>
        public static Size Inflate(Size size, Margins m)
        {
            return new Size(size.Width + m.Left + m.Right, size.Height + m.Top + m.Bottom);
        }

        /// <summary>
        /// The rectangle shrunk by the margins on every side.
        /// </summary>
        public static Rectangle Deflate(Rectangle rc, Margins m)
        {
            return new Rectangle(rc.Left + m.Left, rc.Top + m.Top,
                rc.Width - m.Left - m.Right, rc.Height - m.Top - m.Bottom);
        }

        /// <summary>
        /// The rectangle moved (not resized) the least distance that brings it inside bounds; its
        /// top left corner wins where it is larger than bounds.
        /// </summary>
        public static Rectangle MoveInto(Rectangle rc, Rectangle bounds)
        {
            if (rc.Right > bounds.Right)
                rc.X = bounds.Right - rc.Width;
            if (rc.Bottom > bounds.Bottom)
                rc.Y = bounds.Bottom - rc.Height;
            if (rc.X < bounds.X)
                rc.X = bounds.X;
            if (rc.Y < bounds.Y)
                rc.Y = bounds.Y;
            return rc;
        }

        /// <summary>
        /// A new image of img1's size: img1 with img2 drawn over it at the opacity factor
        /// (0 = img1 only, 1 = img2 only). A missing image gives the other one; both missing give
        /// null.
        /// </summary>
        public static Image AlphaBlend(Image img1, Image img2, double factor)
        {
            if (img1 == null || img2 == null)
                return img1 ?? img2;
            Bitmap bmp = new Bitmap(img1.Width, img1.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                ColorMatrix cm1 = new ColorMatrix();
                cm1.Matrix33 = (float)(1 - factor);
                ColorMatrix cm2 = new ColorMatrix();
                cm2.Matrix33 = (float)factor;
                Rectangle rc = new Rectangle(0, 0, bmp.Width, bmp.Height);
                using (ImageAttributes ia = new ImageAttributes())
                {
                    ia.SetColorMatrix(cm1);
                    g.DrawImage(img1, rc, 0, 0, img1.Width, img1.Height, GraphicsUnit.Pixel, ia);
                    ia.SetColorMatrix(cm2);
                    g.DrawImage(img2, rc, 0, 0, img2.Width, img2.Height, GraphicsUnit.Pixel, ia);
                }
            }
            return bmp;
        }
    }
}

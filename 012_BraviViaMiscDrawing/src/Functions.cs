using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace BraviVia.Misc.Drawing
{
    // Small collection of functions
    public class Functions
    {
        public static void TileToMinSize(ref Image img, Size sz)
        {
            // A null image, or one already at least sz in both directions, is left unchanged.
            if (img == null || (img.Width >= sz.Width && img.Height >= sz.Height))
            {
                return;
            }
            // Each side only grows, e.g. 1x5 padded to 2x2 becomes 2x5.
            int newWidth = Math.Max(img.Width, sz.Width);
            int newHeight = Math.Max(img.Height, sz.Height);
            Image newImg = new Bitmap(newWidth, newHeight);
            Graphics gr = Graphics.FromImage(newImg);
            TextureBrush br = new TextureBrush(img);
            gr.FillRectangle(br, 0, 0, newWidth, newHeight);
            // The caller's reference is swapped for the new tiled bitmap; the old image is left
            // alone here.
            img = newImg;
        }

        // Draw img into a bounding rectangle in such a way
        // that the last line is not stretched - cuts off one row/column
        // This is a helper function
        public static void PragmaticStretch(Graphics gr, Image img, int left, int top, int width, int height)
        {
            PragmaticStretch(gr, img, new Rectangle(left, top, width, height));
        }

        // Draw img into a bounding rectangle in such a way
        // that the last line is not stretched - cuts off one row/column
        public static void PragmaticStretch(Graphics gr, Image img, Rectangle rcDest)
        {
            int imgWidth = img.Width;
            int imgHeight = img.Height;
            // The height of the image
            if (imgWidth * 2 < rcDest.Width) imgWidth--;
            if (imgHeight * 2 < rcDest.Height) imgHeight--;

            Rectangle rcSource = new Rectangle(0, 0, imgWidth, imgHeight);

            gr.DrawImage(img, rcDest, rcSource, GraphicsUnit.Pixel);
        }

        public static void PragmaticStretch(Graphics gr,
            Image img,
            Rectangle rcDest,
            GraphicsUnit gu,
            ImageAttributes att)
        {
            int imgWidth = img.Width;
            int imgHeight = img.Height;
            // The height of the image
            if (imgWidth * 2 < rcDest.Width) imgWidth--;
            if (imgHeight * 2 < rcDest.Height) imgHeight--;

            Rectangle rcSource = new Rectangle(0, 0, imgWidth, imgHeight);

            gr.DrawImage(img,
                rcDest,
                0, 0, imgWidth, imgHeight,
                gu, att);
        }
    }
}

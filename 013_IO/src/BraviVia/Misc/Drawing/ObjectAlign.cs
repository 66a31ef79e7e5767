using System;
using System.Drawing;

namespace BraviVia.Misc.Drawing
{
    /// <summary>
    /// Placing an object of a given size in a rectangle by a ContentAlignment, and converting
    /// between ContentAlignment and StringFormat.
    /// </summary>
    public class ObjectAlign
    {
        const ContentAlignment Lefts = ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft;
        const ContentAlignment Rights = ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight;
        const ContentAlignment Tops = ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight;
        const ContentAlignment Bottoms = ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight;

        public static bool IsLeft(ContentAlignment a) { return (a & Lefts) != 0; }
        public static bool IsRight(ContentAlignment a) { return (a & Rights) != 0; }
        public static bool IsTop(ContentAlignment a) { return (a & Tops) != 0; }
        public static bool IsBottom(ContentAlignment a) { return (a & Bottoms) != 0; }

        public static bool IsLeft(StringFormat f) { return IsLeft(StringFormatToContentAlignment(f)); }
        public static bool IsRight(StringFormat f) { return IsRight(StringFormatToContentAlignment(f)); }
        public static bool IsTop(StringFormat f) { return IsTop(StringFormatToContentAlignment(f)); }
        public static bool IsBottom(StringFormat f) { return IsBottom(StringFormatToContentAlignment(f)); }

        /// <summary>
        /// Top left corner of an object of size sz placed in rc.
        /// </summary>
        public static Point Align(ContentAlignment a, Size sz, Rectangle rc)
        {
            int x = IsLeft(a) ? rc.Left : IsRight(a) ? rc.Right - sz.Width : rc.Left + (rc.Width - sz.Width) / 2;
            int y = IsTop(a) ? rc.Top : IsBottom(a) ? rc.Bottom - sz.Height : rc.Top + (rc.Height - sz.Height) / 2;
            return new Point(x, y);
        }

        public static Rectangle AlignRect(ContentAlignment a, Size sz, Rectangle rc)
        {
            return new Rectangle(Align(a, sz, rc), sz);
        }

        /// <summary>
        /// The largest size with sz's aspect ratio that fits into bounds.
        /// </summary>
        public static Size FillWithRatio(Size sz, Size bounds)
        {
            if (sz.Width == 0 || sz.Height == 0)
                return Size.Empty;
            if ((long)sz.Width * bounds.Height > (long)sz.Height * bounds.Width)
                return new Size(bounds.Width, (int)((long)sz.Height * bounds.Width / sz.Width));
            return new Size((int)((long)sz.Width * bounds.Height / sz.Height), bounds.Height);
        }

        /// <summary>
        /// Near is left or top, Far is right or bottom.
        /// </summary>
        public static ContentAlignment StringFormatToContentAlignment(StringFormat f)
        {
            // ContentAlignment values go 1, 2, 4 along a row and shift by 4 bits per row.
            int col = (f.Alignment == StringAlignment.Near) ? 1 : (f.Alignment == StringAlignment.Center) ? 2 : 4;
            int row = (f.LineAlignment == StringAlignment.Near) ? 0 : (f.LineAlignment == StringAlignment.Center) ? 4 : 8;
            return (ContentAlignment)(col << row);
        }

        public static void ContentAlignmentToStringFormat(ContentAlignment a, StringFormat f)
        {
            f.Alignment = IsLeft(a) ? StringAlignment.Near : IsRight(a) ? StringAlignment.Far : StringAlignment.Center;
            f.LineAlignment = IsTop(a) ? StringAlignment.Near : IsBottom(a) ? StringAlignment.Far : StringAlignment.Center;
        }
    }
}

/*
 * Maps between the nine ContentAlignment values and a horizontal/vertical pair of StringAlignment
 * values, with Near, Center and Far standing for left/top, middle and right/bottom. The two
 * Get...StringAlignment methods split one ContentAlignment into its column and row, and
 * GetContentAlignment joins them back. For each of the nine defined values, that round trip
 * returns the value it started from.
 */
using System.Drawing;

namespace BraviVia.Misc.Drawing
{
    // This is a class to translate between StringAlignment and ContentAlignment
    public class AlignConverter
    {
        // Convert ContentAlignment to StringAlignment
        public static StringAlignment GetHorizontalStringAlignment(ContentAlignment ca)
        {
            // Reads only the column: the Center column gives Center, the Right column gives Far,
            // and the Left column or any other value falls to Near.
            switch (ca)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    {
                        return StringAlignment.Center;
                    }
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    {
                        return StringAlignment.Far;
                    }
                default:
                    {
                        return StringAlignment.Near;
                    }
            }
        }
        public static StringAlignment GetVerticalStringAlignment(ContentAlignment ca)
        {
            // Reads only the row in the same way: Middle gives Center, Bottom gives Far, and Top
            // or anything else gives Near.
            switch (ca)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    {
                        return StringAlignment.Center;
                    }
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    {
                        return StringAlignment.Far;
                    }
                default:
                    {
                        return StringAlignment.Near;
                    }
            }
        }

        // Convert StringAlignments to ContentAlignment
        public static ContentAlignment GetContentAlignment(StringAlignment horz, StringAlignment vert)
        {
            // The horizontal value picks the column and the vertical value picks the row; for
            // example, Center with Far gives BottomCenter.
            if (horz == StringAlignment.Near)
            {
                if (vert == StringAlignment.Near)
                {
                    return ContentAlignment.TopLeft;
                }
                else if (vert == StringAlignment.Center)
                {
                    return ContentAlignment.MiddleLeft;
                }
                else
                {
                    return ContentAlignment.BottomLeft;
                }
            }
            else if (horz == StringAlignment.Center)
            {
                if (vert == StringAlignment.Near)
                {
                    return ContentAlignment.TopCenter;
                }
                else if (vert == StringAlignment.Center)
                {
                    return ContentAlignment.MiddleCenter;
                }
                else
                {
                    return ContentAlignment.BottomCenter;
                }
            }
            else
            {
                // Any horizontal value other than Near or Center is treated as Far, and the final
                // else of each branch does the same for the vertical value.
                if (vert == StringAlignment.Near)
                {
                    return ContentAlignment.TopRight;
                }
                else if (vert == StringAlignment.Center)
                {
                    return ContentAlignment.MiddleRight;
                }
                else
                {
                    return ContentAlignment.BottomRight;
                }
            }
        }
    }
}

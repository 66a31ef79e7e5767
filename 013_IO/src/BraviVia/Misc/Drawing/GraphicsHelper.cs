using System;
using System.Drawing.Drawing2D;

namespace BraviVia.Misc.Drawing
{
    /// <summary>
    /// Shapes for drawing and clipping.
    /// </summary>
    public class GraphicsHelper
    {
        /// <summary>
        /// Outline of a rectangle whose corners are quarter circles of the given radius; a radius
        /// of 0 or less gives the plain rectangle.
        /// </summary>
        public static GraphicsPath GetRoundedRectanglePath(int x, int y, int width, int height, int radius)
        {
            GraphicsPath path = new GraphicsPath();
            if (radius <= 0)
            {
                path.AddRectangle(new System.Drawing.Rectangle(x, y, width, height));
                return path;
            }
            int d = Math.Min(2 * radius, Math.Min(width, height));
            path.AddArc(x, y, d, d, 180, 90);
            path.AddArc(x + width - d, y, d, d, 270, 90);
            path.AddArc(x + width - d, y + height - d, d, d, 0, 90);
            path.AddArc(x, y + height - d, d, d, 90, 90);
            path.CloseFigure();
            return path;
        }
    }
}

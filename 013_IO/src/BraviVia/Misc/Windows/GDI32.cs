using System;
using System.Runtime.InteropServices;

namespace BraviVia.Misc.Windows
{
    /// <summary>
    /// Region calls for painting a window's non-client area.
    /// </summary>
    public class GDI32
    {
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateRectRgn(int left, int top, int right, int bottom);

        /// <summary>
        /// Writes the combination of src1 and src2 into dest, which may be one of them.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern int CombineRgn(IntPtr dest, IntPtr src1, IntPtr src2, uint mode);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
    }
}

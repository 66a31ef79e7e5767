using System;
using System.Runtime.InteropServices;

namespace BraviVia.Misc.Windows
{
    /// <summary>
    /// Device context and region calls for painting a window's non-client area.
    /// </summary>
    public class GDI32
    {
        /// <summary>
        /// Device context of the window clipped to hrgnClip; hand it back with ReleaseDC.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetDCEx(IntPtr hWnd, IntPtr hrgnClip, uint flags);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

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

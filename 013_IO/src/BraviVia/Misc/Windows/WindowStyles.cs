using System;
using System.Runtime.InteropServices;

namespace BraviVia.Misc.Windows
{
    /// <summary>
    /// Changes the style bits (GWL_STYLE) of a window.
    /// </summary>
    public class WindowStyles
    {
        private const int GWL_STYLE = -16;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int index, int newLong);

        /// <summary>
        /// Clears the bits of remove, then sets the bits of add; false when the style stays as it
        /// was.
        /// </summary>
        public static bool ModifyStyle(IntPtr hWnd, uint remove, uint add)
        {
            uint style = (uint)GetWindowLong(hWnd, GWL_STYLE);
            uint newStyle = (style & ~remove) | add;
            if (newStyle == style)
                return false;
            SetWindowLong(hWnd, GWL_STYLE, (int)newStyle);
            return true;
        }
    }
}

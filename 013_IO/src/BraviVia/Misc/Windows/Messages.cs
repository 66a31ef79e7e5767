using System;
using System.Runtime.InteropServices;

namespace BraviVia.Misc.Windows
{
    /// <summary>
    /// Win32 window message calls.
    /// </summary>
    public class Messages
    {
        /// <summary>
        /// Ends the mouse capture of the calling thread's window, e.g. to stop a drag.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        public const int WM_SYSCOMMAND = 0x0112;
        public const int WM_NCLBUTTONDOWN = 0x00A1;

        /// <summary>
        /// Sends the message to the window's procedure and waits for its answer.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Puts the message in the window's queue and returns at once.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        public static bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            return PostMessage(hWnd, (uint)msg, wParam, lParam);
        }
    }
}

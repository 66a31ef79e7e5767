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
    }
}

/*
 * Asks the shell about the taskbar through SHAppBarMessage: its auto-hide and always-on-top flags,
 * and the screen edge it is docked on, mapped to a DockStyle. Each call fills a fresh APPBARDATA
 * whose cbSize must be set first.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BraviVia.Misc.Windows
{
    /// <summary>
    /// State and position of the taskbar, asked from the shell.
    /// </summary>
    public class Shell
    {
        public const int ABS_AUTOHIDE = 0x1;
        public const int ABS_ALWAYSONTOP = 0x2;

        const int ABM_GETSTATE = 0x4;
        const int ABM_GETTASKBARPOS = 0x5;
        const int ABE_LEFT = 0, ABE_TOP = 1, ABE_RIGHT = 2;

        [StructLayout(LayoutKind.Sequential)]
        struct APPBARDATA
        {
            public int cbSize;
            public IntPtr hWnd;
            public int uCallbackMessage;
            public int uEdge;
            public int left, top, right, bottom;
            public IntPtr lParam;
        }

        [DllImport("shell32.dll")]
        static extern IntPtr SHAppBarMessage(int dwMessage, ref APPBARDATA pData);

        /// <summary>
        /// The ABS_* flags of the taskbar.
        /// </summary>
        public static int GetTaskbarState()
        {
            APPBARDATA abd = new APPBARDATA();
            abd.cbSize = Marshal.SizeOf(typeof(APPBARDATA));
            // For ABM_GETSTATE the return value is the set of flag bits itself. Test it with the
            // ABS_* constants, for example GetTaskbarState() & ABS_AUTOHIDE.
            return (int)SHAppBarMessage(ABM_GETSTATE, ref abd);
        }

        /// <summary>
        /// The screen edge the taskbar sits on.
        /// </summary>
        public static DockStyle GetTaskbarPos()
        {
            APPBARDATA abd = new APPBARDATA();
            abd.cbSize = Marshal.SizeOf(typeof(APPBARDATA));
            // ABM_GETTASKBARPOS reports through abd, filling uEdge and the rectangle. Only uEdge
            // is read here.
            SHAppBarMessage(ABM_GETTASKBARPOS, ref abd);
            switch (abd.uEdge)
            {
                case ABE_LEFT: return DockStyle.Left;
                case ABE_TOP: return DockStyle.Top;
                case ABE_RIGHT: return DockStyle.Right;
                // Every other edge value, the bottom edge included, maps to Bottom.
                default: return DockStyle.Bottom;
            }
        }
    }
}

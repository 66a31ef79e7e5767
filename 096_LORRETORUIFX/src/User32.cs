/*
 * Declares Win32 user32 functions for use through platform invoke, with the delegate, structures
 * and constants that go with them. The constants are the indexes, message identifiers,
 * notification codes and flags that these calls and window procedures take. For example,
 * GWL_EXSTYLE with GetWindowLong and SetWindowLong reads and writes a window's extended style,
 * such as WS_EX_LAYERED. Each device context from GetDC or GetDCEx must be returned with ReleaseDC
 * on the same window handle. RECT fills the output of GetWindowRect and GetClientRect and is also
 * embedded three times in NCCALCSIZE_PARAMS.
 */
using System.Runtime.InteropServices;

namespace LORRETOR.UI.FX;

public class User32
{
    // Methods.


    [DllImport("user32", EntryPoint = "SetWindowLong", SetLastError = true)]
    public static extern nint SetWindowLong(nint hWnd, int index, nint iNewValue);

    /// <summary>
    /// SetLastError lets Marshal.GetLastWin32Error report a failure after the call. A flag is set
    /// by reading the style with GWL_EXSTYLE, ORing in a value such as WS_EX_LAYERED (0x00080000),
    /// and writing the result back with SetWindowLong.
    /// </summary>
    [DllImport("user32", EntryPoint = "GetWindowLong", SetLastError = true)]
    public static extern int GetWindowLong(nint window, int index);

    /// <summary>
    /// A zero handle gives a device context for the whole screen rather than for one window.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "GetDC", SetLastError = true)]
    public static extern nint GetDC(nint ptr);

    [DllImport("user32.dll", EntryPoint = "ReleaseDC", SetLastError = true)]
    public static extern nint ReleaseDC(nint hWnd, nint hDc);

    /// <summary>
    /// Ends mouse capture, so a following WM_NCLBUTTONDOWN with HTCAPTION can be handled by the
    /// system as a press on the caption.
    /// </summary>
    [DllImport("User32.dll", EntryPoint = "ReleaseCapture")]
    public static extern bool ReleaseCapture();

    /// <summary>
    /// PostMessage queues the message and returns at once, while SendMessage waits for the window
    /// procedure and returns its result. PostMessage takes msg as uint, so the int constants below
    /// need a cast for it.
    /// </summary>
    [DllImport("User32.dll", EntryPoint = "PostMessage")]
    public static extern bool PostMessage(nint hwnd, uint msg, nint wParam, nint lParam);

    [DllImport("User32.dll", EntryPoint = "SendMessage")]
    public static extern int SendMessage(nint hwnd, int msg, nint wParam, nint lParam);

    [DllImport("User32.dll", EntryPoint = "GetParent")]
    public static extern nint GetParent(nint handle);

    [DllImport("User32.dll", EntryPoint = "LockWindowUpdate")]
    public static extern bool LockWindowUpdate(nint handle);

    /// <summary>
    /// The callback runs for each child window. Returning false from it stops the enumeration, and
    /// leftParam is passed through to every call unchanged.
    /// </summary>
    [DllImport("User32.dll", EntryPoint = "EnumChildWindows")]
    public static extern bool EnumChildWindows(nint parentHandle, EnumChildProc callback, nint leftParam);

    [DllImport("User32.dll", EntryPoint = "FindWindow")]
    public static extern nint FindWindow(string className, string windowName);

    [DllImport("User32.dll", EntryPoint = "FindWindowEx")]
    public static extern nint FindWindowEx(nint parentHandle, nint childAfterHandle, string className, string windowName);

    /// <summary>
    /// GetWindowRect gives screen coordinates that include the non-client area. GetClientRect gives
    /// client coordinates, so its left and top are 0 and right and bottom equal the size.
    /// </summary>
    [DllImport("user32", EntryPoint = "GetWindowRect")]
    public static extern bool GetWindowRect(nint hWnd, ref RECT lpRect);

    [DllImport("user32", EntryPoint = "GetClientRect")]
    public static extern bool GetClientRect(nint hWnd, ref RECT lpRect);

    /// <summary>
    /// The flags are DCX_ values combined with bitwise OR. For example, DCX_WINDOW |
    /// DCX_INTERSECTRGN is 0x81 and clips drawing to hrgnClip.
    /// </summary>
    [DllImport("user32", EntryPoint = "GetDCEx")]
    public static extern nint GetDCEx(nint hWnd, nint hrgnClip, uint flags);


    // Delegates.


    public delegate bool EnumChildProc(nint handle, nint leftParam);

    // Structures.


    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        /// <summary>
        /// There is no override keyword, so this hides ValueType.ToString and runs only when called
        /// on a RECT-typed value. With left 10, top 20, right 110 and bottom 70, it gives "X:10
        /// Y:20 Width:100 Height:50".
        /// </summary>
        public string ToString()
        {
            return string.Format("X:{0} Y:{1} Width:{2} Height:{3}",
                                 left,
                                 top,
                                 right - left,
                                 bottom - top);
        }


        /// <summary>
        /// Width and Height are computed from the edges, so they are negative when right is less
        /// than left or bottom less than top.
        /// </summary>
        public int Width
        {
            get { return right - left; }
        }

        public int Height
        {
            get { return bottom - top; }
        }


        /// <summary>
        /// Sequential layout follows field declaration order, so these four fields must stay in the
        /// Win32 RECT order of left, top, right, bottom.
        /// </summary>
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    /// <summary>
    /// This structure is read through lParam of WM_NCCALCSIZE. rgrc0 first holds the proposed
    /// window rectangle and becomes the client rectangle, and lppos points to a WINDOWPOS.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NCCALCSIZE_PARAMS
    {
        public RECT rgrc0;
        public RECT rgrc1;
        public RECT rgrc2;
        public nint lppos;
    }


    // Constants.


    public const int WS_EX_LAYERED = 0x00080000;

    public const int GWL_EXSTYLE = (-20);
    /// <summary>
    /// Returning this from WM_NCHITTEST makes the system treat the point as part of the title bar.
    /// </summary>
    public const int HTCAPTION = 0x02;

    public const int EM_GETSEL = 0x00B0;
    public const int EM_LINEFROMCHAR = 0x00C9;
    public const int EM_LINEINDEX = 0x00BB;
    public const int EM_POSFROMCHAR = 0x00D6;

    /// <summary>
    /// EN_ codes are notification codes, not message identifiers, so overlaps such as EN_UPDATE and
    /// WM_USER both being 0x0400 do not clash.
    /// </summary>
    public const int EN_CHANGE = 0x0300;
    public const int EN_ERRSPACE = 0x0500;
    public const int EN_HSCROLL = 0x0601;
    public const int EN_KILLFOCUS = 0x0200;
    public const int EN_MAXTEXT = 0x0501;
    public const int EN_SETFOCUS = 0x0100;
    public const int EN_UPDATE = 0x0400;
    public const int EN_VSCROLL = 0x0602;

    public const int PRF_CHECKVISIBLE = 0x00000001;  // Draw only if the window is visible.
    public const int PRF_CHILDREN = 0x00000010;   // Draw all visible children.
    public const int PRF_CLIENT = 0x00000004;   // Draw the window's client area.
    public const int PRF_ERASEBKGND = 0x00000008;  // Erase the background before drawing.
    public const int PRF_NONCLIENT = 0x00000002;  // Draw the nonclient area.
    public const int PRF_OWNED = 0x00000020;  // Draw all owned windows.

    public const int SB_LINEDOWN = 1;
    public const int SB_LINEUP = 0;

    public const int WM_ACTIVATEAPP = 0x1C;
    public const int WM_CLOSE = 0x0010;
    public const int WM_DESTROY = 0x0002;
    public const int WM_DRAWITEM = 0x002B;
    public const int WM_ERASEBKGND = 0x14;
    public const int WM_EXITSIZEMOVE = 0x0232;
    public const int WM_HSCROLL = 0x0114;
    public const int WM_KEYDOWN = 0x0100;
    public const int WM_KEYUP = 0x0101;
    public const int WM_KILLFOCUS = 0x0008;
    public const int WM_LBUTTONDBLCLK = 0x0203;
    public const int WM_LBUTTONDOWN = 0x0201;
    public const int WM_LBUTTONUP = 0x0202;
    public const int WM_MBUTTONDOWN = 0x0207;
    public const int WM_MOUSELAST = 0x020D;
    public const int WM_MOUSELEAVE = 675;
    public const int WM_MOUSEMOVE = 0x0200;
    public const int WM_NCACTIVATE = 0x0086;
    public const int WM_NCHITTEST = 0x84;
    public const int WM_NCLBUTTONDBLCLK = 0x00A3;
    public const int WM_NCLBUTTONDOWN = 0x00A1;
    public const int WM_NCLBUTTONUP = 0x00A2;
    public const int WM_NCMBUTTONDBLCLK = 0x00A9;
    public const int WM_NCMBUTTONDOWN = 0x00A7;
    public const int WM_NCMBUTTONUP = 0x00A8;
    public const int WM_NCMOUSELEAVE = 674;
    public const int WM_NCMOUSEMOVE = 0x00A0;
    public const int WM_NCCALCSIZE = 0x0083;
    public const int WM_NCPAINT = 0x0085;
    public const int WM_NCRBUTTONDBLCLK = 0x00A6;
    public const int WM_NCRBUTTONDOWN = 0x00A4;
    public const int WM_NCRBUTTONUP = 0x00A5;
    public const int WM_NOTIFY = 0x004E;
    public const int WM_PAINT = 0x000F;
    public const int WM_POWER = 0x048;
    public const int WM_PRINT = 791;
    public const int WM_PRINTCLIENT = 792;
    public const int WM_RBUTTONDOWN = 0x0204;
    public const int WM_REFLECT = 0x2000;
    public const int WM_SETFOCUS = 0x0007;
    public const int WM_USER = 0x0400;
    public const int WM_VSCROLL = 0x0115;
    public const int WM_WINDOWPOSCHANGED = 0x0047;
    public const int WM_WINDOWPOSCHANGING = 0x0046;
    public const int WM_SHOWWINDOW = 24;
    public const int WM_CAPTURECHANGED = 533;

    public const int WM_SIZING = 532;

    /// <summary>
    /// These values arrive in wParam of WM_SIZING and name the edge being dragged.
    /// </summary>
    public const int WMSZ_LEFT = 1;
    public const int WMSZ_RIGHT = 2;
    public const int WMSZ_TOP = 3;
    public const int WMSZ_TOPLEFT = 4;
    public const int WMSZ_TOPRIGHT = 5;
    public const int WMSZ_BOTTOM = 6;

    public const int DCX_WINDOW = 0x00000001;
    public const int DCX_CACHE = 0x00000002;
    public const int DCX_NORESETATTRS = 0x00000004;
    public const int DCX_CLIPCHILDREN = 0x00000008;
    public const int DCX_CLIPSIBLINGS = 0x00000010;
    public const int DCX_PARENTCLIP = 0x00000020;
    public const int DCX_EXCLUDERGN = 0x00000040;
    public const int DCX_INTERSECTRGN = 0x00000080;
    public const int DCX_EXCLUDEUPDATE = 0x00000100;
    public const int DCX_INTERSECTUPDATE = 0x00000200;
    public const int DCX_LOCKWINDOWUPDATE = 0x00000400;
    public const int DCX_VALIDATE = 0x00200000;
    public const int DCX_USESTYLE = 0x00010000;
}

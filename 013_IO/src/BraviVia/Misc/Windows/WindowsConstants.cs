namespace BraviVia.Misc.Windows
{
    /// <summary>
    /// Window message numbers (WM_*).
    /// </summary>
    public enum WM
    {
        PAINT = 0x000F,
        KEYDOWN = 0x0100,
        KEYUP = 0x0101,
        HSCROLL = 0x0114,
        VSCROLL = 0x0115,
        MOUSEMOVE = 0x0200,
        LBUTTONDOWN = 0x0201,
        LBUTTONDBLCLK = 0x0203,
        RBUTTONDOWN = 0x0204,
        MBUTTONDOWN = 0x0207,
        MOUSEWHEEL = 0x020A,
        PRINTCLIENT = 0x0318
    }

    /// <summary>
    /// Window messages by their full names.
    /// </summary>
    public enum Msgs
    {
        WM_SETREDRAW = 0x000B
    }

    /// <summary>
    /// Non-client window messages.
    /// </summary>
    public enum WindowMessage
    {
        NCPAINT = 0x0085
    }

    /// <summary>
    /// Virtual key codes (VK_*).
    /// </summary>
    public enum VK
    {
        END = 0x23,
        HOME = 0x24,
        LEFT = 0x25,
        UP = 0x26,
        RIGHT = 0x27,
        DOWN = 0x28
    }

    /// <summary>
    /// Edit control messages (EM_*).
    /// </summary>
    public enum EM
    {
        POSFROMCHAR = 0x00D6
    }

    /// <summary>
    /// Flags of WM_PRINT and WM_PRINTCLIENT (PRF_*).
    /// </summary>
    public enum PRF
    {
        CHECKVISIBLE = 0x0001,
        NONCLIENT = 0x0002,
        CLIENT = 0x0004,
        ERASEBKGND = 0x0008,
        CHILDREN = 0x0010,
        OWNED = 0x0020
    }

    /// <summary>
    /// Answers of WM_NCHITTEST (HT*).
    /// </summary>
    public enum HitTest
    {
        HTCLIENT = 1,
        HTCAPTION = 2
    }

    /// <summary>
    /// Flags of RedrawWindow (RDW_*).
    /// </summary>
    public enum RedrawWindowFlags : uint
    {
        Invalidate = 0x0001,
        UpdateNow = 0x0100,
        Frame = 0x0400
    }

    /// <summary>
    /// Flags of GetDCEx (DCX_*).
    /// </summary>
    public enum GetDCExFlags : uint
    {
        Window = 0x00000001,
        Cache = 0x00000002
    }

    /// <summary>
    /// Modes of CombineRgn (RGN_*).
    /// </summary>
    public enum CombineRgnOp : uint
    {
        And = 1,
        Or = 2,
        Xor = 3,
        Diff = 4,
        Copy = 5
    }

    /// <summary>
    /// Return values of the region functions.
    /// </summary>
    public enum Function
    {
        ERROR = 0
    }
}

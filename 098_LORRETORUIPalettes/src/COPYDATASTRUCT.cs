using System.Runtime.InteropServices;

namespace LORRETOR.UI.Palettes;

/// <summary>
/// Structure for send message.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct COPYDATASTRUCT
{
    /// <summary>
    /// Data Member.
    /// </summary>
    public nint dwData;

    /// <summary>
    /// Byte count of the block at lpData; with sequential layout the fields must stay in this order
    /// to match the native structure.
    /// </summary>
    public int cbData;

    /// <summary>
    /// lp of data.
    /// </summary>
    public nint lpData;
}

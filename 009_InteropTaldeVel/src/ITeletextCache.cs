namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The teletext pages received on a channel, as a channel object gives them through
    /// IGetSetParamDisp.GetObjectParam(propChannelTeletextCache). Pages are numbered as sent
    /// (magazine * 0x100 + page, e.g. 0x100, 0x1F0), sub-pages from 1.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("2B6D9E47-0C83-4F15-A7E2-95D1C3F80B6A")]
    public interface ITeletextCache
    {
        /// <summary>
        /// 0 when the page was not received.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        int GetSubPageCount([In] int Page);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        int GetLastReceivedSubPage([In] int Page);
        /// <summary>
        /// Rows: the page's rows as received, 40 bytes each, row 0 (the header) first, parity and
        /// Hamming coding as sent. ControlBits: the 8 Hamming-coded bytes of the header's page
        /// address and control bits. Language: the national option (C12 to C14). Reserved1 and
        /// Reserved2 stay empty.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        bool GetPage([In] int Page, [In] int SubPage, [In, Out] ref byte[] Rows, [In, Out] ref byte[] ControlBits, [In, Out] ref byte[] Language, [In, Out] ref byte[] Reserved1, [In, Out] ref byte[] Reserved2);
        /// <summary>
        /// The country and network identification the channel sends (packet 8/30).
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        int GetCNI();
    }
}

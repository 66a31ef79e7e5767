/*
 * Read-only dual COM interface reporting a scan: a description, start, end and current positions
 * as ints, a tagScanState value and an int Error.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("9F574A9E-9187-4C17-AD22-8185A0998B4C")]
    public interface IScanInfo
    {
        [DispId(1)]
        string Description { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)]
        int CurrentPos { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(3)]
        int StartPos { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(4)]
        int EndPos { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Every member here, State and Error included, is a getter, so a caller can only observe
        /// the scan through this interface.
        /// </summary>
        [DispId(5)]
        tagScanState State { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(6)]
        int Error { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}

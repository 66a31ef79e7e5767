/*
 * Exposes an IPvrs3 collection and positions a view rectangle with an alignment for a target named
 * by a string id, the same key type that IPvrs3.Add takes.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("ED783AA2-ACC6-4F9E-A935-B960414C4D87"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IPvrControl3
    {
        [DispId(1)]
        IPvrs3 Pvrs { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(2)]
        void SetViewRect([In, MarshalAs(UnmanagedType.BStr)] string pvrId, [In] tagPvr3VideoAlignment align, [In] int left, [In] int top, [In] int right, [In] int bottom);
    }
}

/*
 * Declares the two IUnknown interfaces through which a buffer source and a buffer destination are
 * linked. A source receives its destination through Init and has Deinit as its counterpart. The
 * destination registers a source with AdviseSource, which yields a cookie that UnadviseSource,
 * EnableFileBuffer and IsFileBufferEnabled then take to pick that source.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("39B3FA6A-6849-4DAE-8B90-3907F5584C56")]
    public interface _IBufferDestination
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AdviseSource([MarshalAs(UnmanagedType.IUnknown), In] object pUnkSource, out uint pCookie);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UnadviseSource([In] uint cookie);
        /// <summary>
        /// Enable and pEnable are plain 32-bit ints rather than bool, so the flag crosses as a
        /// number.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void EnableFileBuffer([In] uint cookie, [In] int Enable);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsFileBufferEnabled([In] uint cookie, out int pEnable);
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeLibType(TypeLibTypeFlags.FNonExtensible), Guid("CE84F15C-40DF-4B8C-8EF9-D1C1057C210B"), ComImport]
    public interface _IBufferSource
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Init([In, MarshalAs(UnmanagedType.Interface)] _IBufferDestination pDest);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Deinit();
    }
}

/*
 * Read-only dual COM interface for one mode, identified by a string Id and exposing two
 * IController objects, Codec and Destination. Instances are items of the IPvrModes collection
 * returned by IPvr3.GetModeEnumerator.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("1195781C-1419-4702-BD71-931159B51E9F"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IPvrMode
    {
        [DispId(0x578)]
        string Id { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x579)]
        IController Codec { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x57a)]
        IController Destination { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}

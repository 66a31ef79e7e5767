/*
 * COM collection of Pvr objects, the type IPvrControl.Pvrs returns, with enumeration, a default
 * indexer and Count.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("0EC01C5D-019F-4BC3-ABE0-407A2A793F0C"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IPvrs : System.Collections.IEnumerable
    {
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new System.Collections.IEnumerator GetEnumerator();

        /// <summary>
        /// DispId 0 makes this the default member. The object index is marshalled as a VARIANT, so
        /// the key's runtime type decides what the COM side receives.
        /// </summary>
        [DispId(0)]
        Pvr this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}

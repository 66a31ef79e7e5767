/*
 * Wraps a COM collection of IAudioDestination objects with an indexer, a count and enumeration, so
 * it can be iterated with foreach.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.TaldeVel
{
    [Guid("FD16275D-E6F8-4697-8DF1-3FC04584EF98")]
    [TypeLibType(4288)]
    [ComImport]
    public interface IAudioDestinations : IEnumerable
    {
        /// <summary>
        /// DispId 0 makes the indexer the collection's default member. The index is a VARIANT, so
        /// any boxed value the server understands can be passed.
        /// </summary>
        [DispId(0)]
        IAudioDestination this[[In] [MarshalAs(UnmanagedType.Struct)] object Index]
        {
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// DispId -4 is the standard id for _NewEnum. The custom marshaler wraps the server's
        /// IEnumVARIANT as a .NET IEnumerator, and new hides IEnumerable.GetEnumerator, so foreach
        /// binds here.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        [DispId(1)]
        int Count
        {
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }
}

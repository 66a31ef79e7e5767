/*
 * COM collection of ISource objects, returned by IPvr.AvailableSources and
 * IPvrDeviceEnumerator.Sources, that supports foreach, a VARIANT-keyed default indexer and Count.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("428A0A8F-64D9-4614-B299-C4E4FCD60CB1")]
    public interface ISources : System.Collections.IEnumerable
    {
        /// <summary>
        /// The marshaler turns the COM enumerator behind DispId -4 into a managed IEnumerator. A
        /// foreach over ISources therefore yields each item as object, and it needs a cast to
        /// ISource.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new System.Collections.IEnumerator GetEnumerator();

        [DispId(0)]
        ISource this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}

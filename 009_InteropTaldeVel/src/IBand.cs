/*
 * Declares the COM dispatch interfaces through which .NET code reads a tuner band and walks the
 * band collection. IBands exposes three DispIds: -4 as the collection's enumerator, which the
 * custom marshaler wraps as an IEnumerator so foreach works; 0 as the default indexer, taking a
 * VARIANT; and 1 as the count.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Base of the tuner bands (IAnalogTvBand, IDVBBand, IFMRadioBand), which redeclare Name and Id
    /// with the same DispIds.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("C4A9E2F0-7B31-4D86-A5C2-9E0F13B7D642")]
    public interface IBand
    {
        [DispId(100)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(101)]
        int Id { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    /// <summary>
    /// Bands of a tuner input (ITunerInput.Bands), 1-based.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("8D3B6C1E-2F57-4A90-B1E4-5C7A0D92E3F6")]
    public interface IBands : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard COM new-enumerator slot. The EnumeratorToEnumVariantMarshaler
        /// turns the IEnumVARIANT it returns into a .NET IEnumerator.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new IEnumerator GetEnumerator();
        /// <summary>
        /// The index is marshalled as a VARIANT, so any boxed value can be passed. The result comes
        /// back as an interface pointer wrapped as IBand.
        /// </summary>
        [DispId(0)]
        IBand this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}

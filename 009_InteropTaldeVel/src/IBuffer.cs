/*
 * Declares the COM dispatch interfaces of a timeshift buffer and of its collection. IBuffer adds
 * the two position properties after the IController members, which it repeats. IBuffers has the
 * same enumerator, indexer and count layout as the band collection.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The timeshift buffer of a PVR (IPvr.Buffer). Positions are milliseconds: MinPos is the
    /// oldest position still held, LivePos the newest; ITimeshiftControl seeks between them.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("4F8A2C6D-91E3-4B75-A0D8-6C3E57B1F920")]
    public interface IBuffer : IController
    {
        /// <summary>
        /// COM interop lays out an interface's vtable only from the members it declares itself, so
        /// the IController members are repeated here with new. They must stay first and in this
        /// order, or MinPos and LivePos would land in the wrong slots.
        /// </summary>
        [DispId(100)]
        new IParameters Parameters { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x65)]
        new bool IsAvailable { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x66)]
        new string Name { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x67)]
        new IExtensions Extensions { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x68)]
        new IPropertyPages PropertyPages { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Both positions are read-only snapshots, and the buffer moves on its own, so read MinPos
        /// and LivePos together just before seeking.
        /// </summary>
        [DispId(300)]
        int MinPos { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(301)]
        int LivePos { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    /// <summary>
    /// Collection of buffers with the same shape as IBands: an enumerator at DispId -4, a default
    /// item indexed by VARIANT at DispId 0, and Count at DispId 1.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("B93D07E2-5A1C-4F86-8E24-D17A6C05B3F8")]
    public interface IBuffers : IEnumerable
    {
        /// <summary>
        /// The marshaler exposes the COM enumerator returned for DispId -4 as an IEnumerator, so a
        /// foreach over IBuffers works.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new IEnumerator GetEnumerator();
        [DispId(0)]
        IBuffer this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}

/*
 * Editable COM collection of Pvr3 objects, reached through IPvrControl3.Pvrs, that can be
 * enumerated, indexed, counted, added to under a string Id and removed from.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("C3322B09-C895-4A01-A14F-BB2A105CC5AA")]
    public interface IPvrs3 : System.Collections.IEnumerable
    {
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new System.Collections.IEnumerator GetEnumerator();

        [DispId(0)]
        Pvr3 this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// Add stores under a BSTR Id, but Remove takes the same VARIANT key as the indexer, so the
        /// key passed on removal is not restricted to a string.
        /// </summary>
        [DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.BStr)] string Id, [In, MarshalAs(UnmanagedType.Interface)] Pvr3 pVal);
        [DispId(3)]
        void Remove([In, MarshalAs(UnmanagedType.Struct)] object Index);
    }
}

/*
 * Editable form of IStrObjMap: the same count, indexer and enumerator, plus Add of an IDispatch
 * value under a string Id, Remove by Id, and RemoveAll.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("10E541AA-34E1-4E71-BDAC-B8270808C7D1")]
    public interface IStrObjMapEdit : IStrObjMap, System.Collections.IEnumerable
    {
        /// <summary>
        /// COM interop does not carry interface inheritance into the vtable, so the base members
        /// are redeclared with new, in IStrObjMap's order, ahead of the editing methods. Reordering
        /// them would shift every later slot.
        /// </summary>
        [DispId(1)]
        new int Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0)]
        new object this[[In, MarshalAs(UnmanagedType.Struct)] object Id] { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new System.Collections.IEnumerator GetEnumerator();

        [DispId(4)]
        void Add([In, MarshalAs(UnmanagedType.BStr)] string Id, [In, MarshalAs(UnmanagedType.IDispatch)] object pVal);
        [DispId(5)]
        void Remove([In, MarshalAs(UnmanagedType.BStr)] string Id);
        [DispId(6)]
        void RemoveAll();
    }
}

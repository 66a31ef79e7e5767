/*
 * Declares the editable form of IIntObjMap, which adds Add, Remove and RemoveAll. COM interop does
 * not carry base interface members into a derived vtable, so the base members are redeclared with
 * new, first and in the base's order. This keeps their slots ahead of the added methods.
 */
namespace Interop.TaldeVel {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// Dual, non-extensible, dispatchable interface with its own IID, distinct from IIntObjMap's.
    /// </summary>
    [TypeLibType(((short)(4288)))]
    [Guid("6F82B62E-54D7-44C1-B49C-9285ECF02854")]
    [ComImport()]
    public interface IIntObjMapEdit : IIntObjMap {
        
        /// <summary>
        /// Count
        /// </summary>
        [DispId(1)]
        new int Count {
            // The new redeclaration of Count fills the first slot after IDispatch and keeps DispId
            // 1.
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// The redeclared Id indexer keeps DispId 0, so late binding resolves the same default
        /// member as the base.
        /// </summary>
        [DispId(0)]
        new object this[[In()] int Id] {
            // Returns the mapped IDispatch as object.
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// The enumerator slot is redeclared before Add so the added methods start at the right
        /// vtable positions.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
        
        /// <summary>
        /// Add
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Add([In()] int Id, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pVal);
        
        /// <summary>
        /// Remove
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Remove([In()] int Id);
        
        /// <summary>
        /// RemoveAll
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveAll();
    }
}

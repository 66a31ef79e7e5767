/*
 * Declares the editable integer vector. It redeclares IIntVector's members with new so they occupy
 * this interface's leading vtable slots, then appends Add and RemoveAll.
 */
namespace Interop.TaldeVel {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// Dual, non-extensible, dispatchable, with a separate IID from IIntVector.
    /// </summary>
    [TypeLibType(((short)(4288)))]
    [Guid("D89BBD18-AFC1-42A3-AC9E-B927C0AA8236")]
    [ComImport()]
    public interface IIntVectorEdit : IIntVector {
        
        /// <summary>
        /// Count
        /// </summary>
        [DispId(1)]
        new int Count {
            // Redeclared Count keeps the base's slot position and DispId 1.
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// Redeclared positional indexer, DispId 0.
        /// </summary>
        [DispId(0)]
        new int this[[In()] int idx] {
            // The getter keeps the same DispId as the indexer.
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// The enumerator stays third so that Add and RemoveAll land after the base's slots.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new System.Collections.IEnumerator GetEnumerator();
        
        /// <summary>
        /// Add
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Add([In()] int val);
        
        /// <summary>
        /// RemoveAll
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveAll();
    }
}

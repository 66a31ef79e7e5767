/*
 * Declares an enumerable COM collection of IInput objects. An indexer takes a VARIANT index, and
 * the COM enumerator is converted so managed code can use foreach.
 */
namespace Interop.TaldeVel {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// Dual, non-extensible, dispatchable interface with the Guid as its IID.
    /// </summary>
    [TypeLibType(((short)(4288)))]
    [Guid("F047EE57-A1BE-422E-ABD6-867B68E8D732")]
    [ComImport()]
    public interface IInputs : System.Collections.IEnumerable {
        
        /// <summary>
        /// Count
        /// </summary>
        [DispId(1)]
        int Count {
            // Count as reported by the COM object.
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// DispId 0 makes this the default member for late-bound callers. Marshalling the index as
        /// Struct passes it as a VARIANT, so its type is left to the object to interpret.
        /// </summary>
        [DispId(0)]
        IInput this[[In()] [MarshalAs(UnmanagedType.Struct)] object Index] {
            // The returned IInput pointer is wrapped; null if the object returns none.
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// DispId -4 is DISPID_NEWENUM. EnumeratorToEnumVariantMarshaler wraps the returned
        /// IEnumVARIANT as an IEnumerator. The new redeclaration gives IEnumerable.GetEnumerator a
        /// slot in this interface's vtable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
    }
}

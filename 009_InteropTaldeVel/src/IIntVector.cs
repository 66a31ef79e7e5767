/*
 * Declares a read-only, enumerable COM vector of integers with a count, a positional indexer and
 * an enumerator that the custom marshaler adapts for foreach.
 */
namespace Interop.TaldeVel {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// Dual, non-extensible, dispatchable COM interface.
    /// </summary>
    [TypeLibType(((short)(4288)))]
    [Guid("035B2B52-FD06-449C-B587-0C5BF6845E3D")]
    [ComImport()]
    public interface IIntVector : System.Collections.IEnumerable {
        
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
        /// DispId 0 makes the positional indexer the default member. Valid index values are decided
        /// by the object.
        /// </summary>
        [DispId(0)]
        int this[[In()] int idx] {
            // The integer is returned by value with no extra marshalling.
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// DISPID_NEWENUM member; the returned IEnumVARIANT is exposed as an IEnumerator.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new System.Collections.IEnumerator GetEnumerator();
    }
}

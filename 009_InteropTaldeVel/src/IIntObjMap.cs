/*
 * Declares a read-only, enumerable COM map from integer Id to IDispatch objects. It offers a
 * count, an indexer keyed by Id, and an enumerator converted for foreach.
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
    [Guid("478E1AD9-2045-41CE-8CA1-A0FD644E45A9")]
    [ComImport()]
    public interface IIntObjMap : System.Collections.IEnumerable {
        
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
        /// Indexed by Id with DispId 0, the default member. The result is an IDispatch wrapped as
        /// object.
        /// </summary>
        [DispId(0)]
        object this[[In()] int Id] {
            // The IDispatch return reaches callers typed as object, so they must cast it
            // themselves.
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// DISPID_NEWENUM getter whose IEnumVARIANT is adapted to IEnumerator by the custom
        /// marshaler.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
    }
}

/*
 * Declares a read-only COM collection of integer values with a count, a positional indexer and a
 * raw enumerator property.
 */
namespace Interop.TaldeVel {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// Dual, non-extensible, dispatchable interface identified by the Guid IID.
    /// </summary>
    [TypeLibType(((short)(4288)))]
    [Guid("155C3394-C48E-47B6-93B8-74B626ECB796")]
    [ComImport()]
    public interface IIdCollection {
        
        /// <summary>
        /// Count
        /// </summary>
        [DispId(1)]
        int Count {
            // Number of items the object reports.
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// The indexer uses DispId 2, not 0, so late-bound callers do not treat it as the default
        /// member. Which index range the object accepts is up to the object.
        /// </summary>
        [DispId(2)]
        int this[[In()] int idx] {
            // The accessor carries DispId 2, matching the indexer.
            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// _NewEnum
        /// </summary>
        [DispId(3)]
        object _NewEnum {
            // Returns the enumerator object as a bare IUnknown with no custom marshaler. Since
            // this interface does not extend IEnumerable, foreach is not available on it directly.
            [DispId(3)]
            [return: MarshalAs(UnmanagedType.IUnknown)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
    }
}

/*
 * Declares a COM collection of media stream objects that extends IObjCollection. It redeclares
 * that collection's members with new so they hold this interface's leading vtable slots in the
 * same order: count, positional indexer, raw enumerator, FindItem by Id, Add, Remove and
 * RemoveAll. It then appends Create, which takes a _MediaStreamType and hands the resulting
 * IDispatch object back through an [In, Out] ref argument.
 */
namespace Interop.TaldeVel {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// Dual, non-extensible, dispatchable interface with its own IID.
    /// </summary>
    [TypeLibType(((short)(4288)))]
    [Guid("4920BBFF-3BC6-480F-AE31-1D80C0D55D91")]
    [ComImport()]
    public interface IMediaStreams3 : IObjCollection {
        
        /// <summary>
        /// Count
        /// </summary>
        [DispId(1)]
        new int Count {
            // Redeclared Count, slot and DispId 1 as in the base.
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// This indexer takes a position (idx) with DispId 2, while FindItem looks items up by an
        /// Id argument.
        /// </summary>
        [DispId(2)]
        new object this[[In()] int idx] {
            // The IDispatch item is returned as object.
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// _NewEnum
        /// </summary>
        [DispId(3)]
        new object _NewEnum {
            // The enumerator comes back as a bare IUnknown, and this interface does not extend
            // IEnumerable, so foreach needs an enumerator obtained from this object.
            [DispId(3)]
            [return: MarshalAs(UnmanagedType.IUnknown)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// FindItem
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void FindItem([In()] int Id, [In()] [Out()] [MarshalAs(UnmanagedType.IDispatch)] ref object Item);
        
        /// <summary>
        /// Add
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void Add([In()] [MarshalAs(UnmanagedType.IDispatch)] object Item);
        
        /// <summary>
        /// Remove
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void Remove([In()] int Id);
        
        /// <summary>
        /// RemoveAll
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        new void RemoveAll();
        
        /// <summary>
        /// Create
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Create([In()] _MediaStreamType type, [In()] [Out()] [MarshalAs(UnmanagedType.IDispatch)] ref object Item);
    }
}

/*
 * Declares a COM dual interface that stores and reads typed values keyed by an integer Id, with a
 * setter/getter pair for each of long, double, Guid, BSTR string and IDispatch object. Setters
 * take the value in. Getters take it as an [In, Out] ref, so C# requires the variable to be
 * assigned before the call, and the object writes the result back into it. SetGuidParam passes its
 * Guid by reference because the native signature takes a pointer to the GUID, although it is
 * marked In only. Each pair has consecutive DispIds from 1 to 10.
 */
namespace Interop.TaldeVel {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// 4288 combines FDual, FNonExtensible and FDispatchable. Slot order follows declaration, so
    /// the setter/getter pairs must keep their order.
    /// </summary>
    [TypeLibType(((short)(4288)))]
    [Guid("43A3F45C-1930-43FA-8499-41620B75D8FF")]
    [ComImport()]
    public interface IGetSetParamDisp {
        
        /// <summary>
        /// SetLongParam
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLongParam([In()] int Id, [In()] int val);
        
        /// <summary>
        /// GetLongParam
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void GetLongParam([In()] int Id, [In()] [Out()] ref int val);
        
        /// <summary>
        /// SetDoubleParam
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDoubleParam([In()] int Id, [In()] double val);
        
        /// <summary>
        /// GetDoubleParam
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDoubleParam([In()] int Id, [In()] [Out()] ref double val);
        
        /// <summary>
        /// SetGuidParam
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetGuidParam([In()] int Id, [In()] ref Guid val);
        
        /// <summary>
        /// GetGuidParam
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetGuidParam([In()] int Id, [In()] [Out()] ref Guid val);
        
        /// <summary>
        /// SetStringParam
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetStringParam([In()] int Id, [In()] [MarshalAs(UnmanagedType.BStr)] string val);
        
        /// <summary>
        /// GetStringParam
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetStringParam([In()] int Id, [In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string val);
        
        /// <summary>
        /// SetObjectParam
        /// </summary>
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetObjectParam([In()] int Id, [In()] [MarshalAs(UnmanagedType.IDispatch)] object val);
        
        /// <summary>
        /// GetObjectParam
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetObjectParam([In()] int Id, [In()] [Out()] [MarshalAs(UnmanagedType.IDispatch)] ref object val);
    }
}

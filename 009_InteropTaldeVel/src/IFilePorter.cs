/*
 * Imports from and exports to a file named by a BSTR path, through a two-method COM dual interface
 * whose results come back only as HRESULTs, so a failure surfaces as an exception.
 */
namespace Interop.TaldeVel {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// Flags 0x10C0 mark the interface as dual, non-extensible and dispatchable.
    /// </summary>
    [TypeLibType(((short)(4288)))]
    [Guid("09194F04-A252-4765-B71B-FB5A5A9C4177")]
    [ComImport()]
    public interface IFilePorter {
        
        /// <summary>
        /// Import
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Import([In()] [MarshalAs(UnmanagedType.BStr)] string strFile);
        
        /// <summary>
        /// Export
        /// </summary>
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Export([In()] [MarshalAs(UnmanagedType.BStr)] string strFile);
    }
}

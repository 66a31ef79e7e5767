/*
 * Declares the COM dual interface for a file destination. It exposes a parameter object, an
 * availability flag, a name, supported extensions and property pages, plus SetFile, which takes a
 * path as a BSTR and returns a bool through the [out, retval] slot. Members map to vtable slots in
 * declaration order.
 */
namespace Interop.TaldeVel {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// Flags 0x10C0 make the interface dual, non-extensible and dispatchable. The Guid is the IID
    /// used when casting a wrapper to IFileDestination.
    /// </summary>
    [TypeLibType(((short)(4288)))]
    [Guid("16970262-0737-4A1A-B6FE-D73900CB55FC")]
    [ComImport()]
    public interface IFileDestination : IDestination {
        
        /// <summary>
        /// Parameters
        /// </summary>
        [DispId(100)]
        IParameters Parameters {
            // The parameters object is returned as a COM interface pointer; null if the object
            // supplies none.
            [DispId(100)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// IsAvailable
        /// </summary>
        [DispId(101)]
        bool IsAvailable {
            // With no MarshalAs, this bool getter uses the COM interop default for Boolean, a
            // VARIANT_BOOL, read as true or false.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(101)]
            get;
        }
        
        /// <summary>
        /// Name
        /// </summary>
        [DispId(102)]
        string Name {
            // Returns a BSTR that is converted to a managed string.
            [DispId(102)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// Extensions
        /// </summary>
        [DispId(103)]
        IExtensions Extensions {
            // Exposes the extensions collection object as a wrapped interface pointer.
            [DispId(103)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// PropertyPages
        /// </summary>
        [DispId(104)]
        IPropertyPages PropertyPages {
            // Exposes the property pages object, read-only through this declaration.
            [DispId(104)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// SetFile
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SetFile([In()] [MarshalAs(UnmanagedType.BStr)] string FileName);
    }
}

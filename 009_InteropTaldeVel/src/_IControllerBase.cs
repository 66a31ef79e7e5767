/*
 * Declares the IUnknown interfaces a controller exposes and uses, plus the handler delegates for
 * PVR events. _IControllerBase carries Path and Id as BSTR strings and hands out its input and
 * output collections, alongside the Freeze and Unfreeze pair and the Attach and Detach pair.
 * _IControllerSite reports whether state is locked and gives the root directory.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FNonExtensible), Guid("8FCF00A5-7C1F-4E69-A555-B71B8712222E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface _IControllerBase
    {
        [DispId(4)]
        string Path { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.BStr), In] set; }

        [DispId(6)]
        string Id { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.BStr), In] set; }

        /// <summary>
        /// The collection comes back through the ref parameter, so the caller's variable is
        /// overwritten with the interface the native side supplies.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ControllerInputs([MarshalAs(UnmanagedType.Interface)] ref _IControllerInputs pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ControllerOutputs([MarshalAs(UnmanagedType.Interface)] ref _IControllerOutputs pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Freeze();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Unfreeze();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Attach();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Detach();
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeLibType(TypeLibTypeFlags.FNonExtensible), Guid("B0863C17-5B1D-428F-A3DA-1575466F8574")]
    public interface _IControllerSite
    {
        /// <summary>
        /// On this IUnknown interface the bool return marshals by default as a 4-byte Win32 BOOL.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool IsStateLocked();
        [DispId(2)]
        string RootDirectory { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    /// <summary>
    /// These parameterless delegates are hidden from COM and serve as the .NET handler types for
    /// the OnDestroy, OnPause, OnRun and OnStop events.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IPvrEvents_OnDestroyEventHandler();
    [ComVisible(false)]
    public delegate void _IPvrEvents_OnPauseEventHandler();
    [ComVisible(false)]
    public delegate void _IPvrEvents_OnRunEventHandler();
    [ComVisible(false)]
    public delegate void _IPvrEvents_OnStopEventHandler();
}

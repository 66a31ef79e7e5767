/*
 * Declares the controller event interface, the IUnknown PVR interface, the enumerable input and
 * output collections and a service container. _IControllerEvents is dual, so OnAttached and
 * OnDetached can be called by dispatch ID. _IPvr takes a caller Guid in Detach, ActivateWindow and
 * DeactivateWindow, and reports attach counts through out parameters. The collections map COM
 * enumeration and indexing onto foreach and a C# indexer.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("A2ED80C2-CCE3-4D09-B615-871076995760"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FHidden)]
    public interface _IControllerEvents
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void OnAttached();
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void OnDetached();
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("81AEDDD9-C747-4000-AD03-C02CC3ED9F38")]
    public interface _IPvr
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Attach();
        /// <summary>
        /// pCID is passed by reference because a GUID crosses COM as a pointer; ForceUnlock is a
        /// 32-bit int flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Detach([In] ref Guid pCID, [In] int ForceUnlock);
        /// <summary>
        /// The window and device-context handles are typed as int with ComAliasName markers, so
        /// they are marshaled as 32-bit values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetWindow([ComAliasName("Interop.TaldeVel.wireHWND"), In] int hwnd);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetWindowRect([In] ref tagRECT pRect);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RepaintWindow([ComAliasName("Interop.TaldeVel.wireHDC"), In] int hDC);
        /// <summary>
        /// The count comes back through the out parameter; because PreserveSig is not set, a
        /// failing HRESULT from the native call surfaces as an exception instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ProcessAttachCount([In] int Pid, out int pResult);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void NumberOfAttachedProcesses(out int pResult);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void NotifyDisplayModeChanged();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ActivateWindow([In] ref Guid pCID, [In] int Exclusive);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeactivateWindow([In] ref Guid pCID);
    }

    [Guid("C7A7B1C7-F6F3-468E-ACD4-FB4918F4A945"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual), ComImport]
    public interface _IControllerInputs : IEnumerable
    {
        /// <summary>
        /// DispId -4 is DISPID_NEWENUM; the custom marshaler wraps the returned IEnumVARIANT as an
        /// IEnumerator so foreach works over the collection.
        /// </summary>
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        /// <summary>
        /// DispId 0 makes this the default member; Index is marshaled as a VARIANT, so the native
        /// side decides which key types it accepts.
        /// </summary>
        [DispId(0)]
        _IControllerInput this[[MarshalAs(UnmanagedType.Struct), In] object Index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
    }

    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual), Guid("5FCF31A8-920C-4E8A-AB0E-C5DB52EA4EC1"), ComImport]
    public interface _IControllerOutputs : IEnumerable
    {
        /// <summary>
        /// Same enumeration mapping as the inputs collection: DISPID_NEWENUM wrapped as an
        /// IEnumerator.
        /// </summary>
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        [DispId(0)]
        _IControllerOutput this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
    }

    [ComImport, Guid("E3BE5291-A643-4DE1-A22E-63F40D79DAF6"), TypeLibType(TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface _IServiceContainer
    {
        /// <summary>
        /// The Guid is the key that RemoveService takes to name a service added here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddService(ref Guid pGuidService, [MarshalAs(UnmanagedType.IUnknown)] object pService);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveService(ref Guid pGuidService);
    }
}

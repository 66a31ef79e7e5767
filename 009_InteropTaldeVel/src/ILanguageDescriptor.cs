/*
 * Declares two COM dual interfaces that managed code uses to read descriptor properties from COM
 * objects. Each property has only a getter, which the runtime forwards to the COM object, either
 * through the vtable or through IDispatch using its DispId.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Interop.TaldeVel
{
    /// <summary>
    /// Member order sets the vtable slot order for early-bound calls, so reordering members breaks
    /// calls into the COM object.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("0A6C2F05-9A96-4527-9F32-CA3DA91EAD51")]
    public interface ILanguageDescriptor : IDescriptor
    {
        /// <summary>
        /// Tag is declared again here because COM interop does not take vtable slots from the base
        /// interface, so it fills the first slot after IDispatch's.
        /// </summary>
        [DispId(100)]
        tagDescriptorTag Tag { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(100)] get; }

        [DispId(200)]
        int LanguageCode { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(200)] get; }

        [DispId(201)]
        int AudioType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(201)] get; }
    }

    /// <summary>
    /// Keeps the same layout as ILanguageDescriptor through DispId 201, then adds 202 and 203.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("1BE2DD70-5EF7-4C68-8DD2-35904C382341")]
    public interface ITeletextDescriptor : IDescriptor
    {
        [DispId(100)]
        tagDescriptorTag Tag { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(100)] get; }

        [DispId(200)]
        int LanguageCode { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(200)] get; }

        [DispId(201)]
        int TeletextType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(201)] get; }

        [DispId(202)]
        int MagazineNumber { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(202)] get; }

        [DispId(203)]
        int PageNumber { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(203)] get; }
    }
}

/*
 * Describes one source, extending IController with parameters, an availability flag, a name,
 * extensions and property pages.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("F88004F7-DBE7-46C9-AB90-E1189654645B")]
    public interface ISource : IController
    {
        /// <summary>
        /// Instances are listed by ISources and IPvrDeviceEnumerator.Sources, and they are passed
        /// back to the IPvr.Source setter, CreateCapturer and ReleaseCapturer. DispIds 100 to 104
        /// follow declaration order.
        /// </summary>
        [DispId(100)]
        IParameters Parameters { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x65)]
        bool IsAvailable { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x66)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x67)]
        IExtensions Extensions { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x68)]
        IPropertyPages PropertyPages { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}

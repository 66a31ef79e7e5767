namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A source that is a capture device: its inputs (tuners, composite, S-Video) and the one it
    /// captures from. The IController members are redeclared ahead of its own, as ISource does.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("7C5E1A93-4B2F-4D08-9E6A-2F81C3B0D54E")]
    public interface IDeviceSource : ISource
    {
        [DispId(100)]
        new IParameters Parameters { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x65)]
        new bool IsAvailable { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x66)]
        new string Name { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x67)]
        new IExtensions Extensions { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x68)]
        new IPropertyPages PropertyPages { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(200)]
        IInputs Inputs { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(201)]
        IInput CurrentInput { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Pass an input taken from Inputs; a false return means the input was not selected.
        /// </summary>
        [DispId(202), MethodImpl(MethodImplOptions.InternalCall)]
        bool SetInput([In, MarshalAs(UnmanagedType.Interface)] IInput pInput);
    }
}

/*
 * Extends IInput with a name, a collection of audio sources, the current audio source and a call
 * that selects one.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("5F1A890C-962E-47AB-8516-84A9F8E71BAC"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ISVideoInput : IInput
    {
        [DispId(100)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x65)]
        IAudioSources AudioSources { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// CurrentAudioSource (0x67, 103) is declared before SetAudioSource (0x66, 102). Vtable
        /// calls use this declaration order and late-bound calls use the DispIds, so neither may be
        /// reordered.
        /// </summary>
        [DispId(0x67)]
        IAudioSource CurrentAudioSource { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x66), MethodImpl(MethodImplOptions.InternalCall)]
        bool SetAudioSource([In, MarshalAs(UnmanagedType.Interface)] IAudioSource pAudioSource);
    }
}

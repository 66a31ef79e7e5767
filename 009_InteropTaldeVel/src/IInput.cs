/*
 * Declares the COM dual interface for an input source: its name, its audio source collection, the
 * current audio source, and SetAudioSource to choose one. The same four members with the same
 * DispIds also lead IFMRadioTuner.
 */
namespace Interop.TaldeVel {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// Flags 0x10C0 again: dual, non-extensible, dispatchable.
    /// </summary>
    [TypeLibType(((short)(4288)))]
    [Guid("C900BC49-E4F4-44BE-A6DF-F36510478821")]
    [ComImport()]
    public interface IInput {
        
        /// <summary>
        /// Name
        /// </summary>
        [DispId(100)]
        string Name {
            // The BSTR name is converted to a managed string.
            [DispId(100)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// AudioSources
        /// </summary>
        [DispId(101)]
        IAudioSources AudioSources {
            // Returns the audio sources collection as a wrapped interface.
            [DispId(101)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// CurrentAudioSource
        /// </summary>
        [DispId(103)]
        IAudioSource CurrentAudioSource {
            // Read-only, so switching the source goes through SetAudioSource.
            [DispId(103)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// SetAudioSource
        /// </summary>
        [DispId(102)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SetAudioSource([In()] [MarshalAs(UnmanagedType.Interface)] IAudioSource pAudioSource);
    }
}

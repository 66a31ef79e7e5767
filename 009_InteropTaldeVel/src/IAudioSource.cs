/*
 * Represents an audio source in a COM object: its name, its IAudioInputs collection, the selected
 * input, and read-write record level and pan. An input is chosen with SetInput and read back
 * through CurrentInput. IAnalogTvTuner hands these sources out through CurrentAudioSource and
 * accepts them in SetAudioSource.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.TaldeVel
{
    [Guid("870A5ADE-5FE6-4C1F-9EA4-C3BAB4B59B69")]
    [TypeLibType(4288)]
    [ComImport]
    public interface IAudioSource
    {
        [DispId(700)]
        string Name
        {
            [DispId(700)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(701)]
        IAudioInputs Inputs
        {
            [DispId(701)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// The bool is the server's retval. A failing HRESULT is raised as an exception instead.
        /// </summary>
        [DispId(702)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool SetInput([In] [MarshalAs(UnmanagedType.Interface)] IAudioInput pInput);

        [DispId(703)]
        IAudioInput CurrentInput
        {
            [DispId(703)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// RecordLevel is an int with no range stated here. Its getter and setter share DispId 704
        /// and are told apart by invoke kind.
        /// </summary>
        [DispId(704)]
        int RecordLevel
        {
            [DispId(704)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(704)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        /// <summary>
        /// RecordPan works the same way on DispId 705, and no range is stated here either.
        /// </summary>
        [DispId(705)]
        int RecordPan
        {
            [DispId(705)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(705)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }
    }
}

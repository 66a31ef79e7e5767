/*
 * Drives an analog TV tuner behind COM. It picks an audio source, scans between bands, selects
 * channels, and reads or sets the country code, input type and audio mode. Sources, bands and
 * channels come back as further COM interfaces. The active item is read through the Current*
 * properties after a Set* call. Most methods give a bool retval, while a failing HRESULT is raised
 * by the runtime as an exception rather than returned.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.TaldeVel
{
    [Guid("2C15DDEB-9D74-4D17-8862-EC49C16509A2")]
    [TypeLibType(4288)]
    [ComImport]
    public interface IAnalogTvTuner : ITunerInput
    {
        [DispId(100)]
        string Name
        {
            [DispId(100)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(101)]
        IAudioSources AudioSources
        {
            [DispId(101)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(103)]
        IAudioSource CurrentAudioSource
        {
            [DispId(103)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// DispIds do not follow declaration order here: SetAudioSource is 102 and
        /// CurrentAudioSource is 103. Late-bound callers must use these numbers, not member
        /// positions.
        /// </summary>
        [DispId(102)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool SetAudioSource([In] [MarshalAs(UnmanagedType.Interface)] IAudioSource pAudioSource);

        /// <summary>
        /// Both band arguments are marshaled as VARIANTs, because UnmanagedType.Struct is applied
        /// to object. The caller passes a boxed value or a COM object, and the server interprets
        /// it. Strategy is passed as the tagTuningStrategy enum.
        /// </summary>
        [DispId(200)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool StartScan([In] [MarshalAs(UnmanagedType.Struct)] object StartBand, [In] [MarshalAs(UnmanagedType.Struct)] object pEndBand, [In] tagTuningStrategy Strategy);

        [DispId(201)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool StopScan();

        /// <summary>
        /// pScanInfo is in/out. The server may replace the interface the caller passed, so read the
        /// variable again after the call.
        /// </summary>
        [DispId(202)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool GetScanStatus([In] [Out] [MarshalAs(UnmanagedType.Interface)] ref IScanInfo pScanInfo);

        /// <summary>
        /// SetChannel takes the base IChannel type, the same type CurrentChannel returns.
        /// </summary>
        [DispId(203)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool SetChannel([In] [MarshalAs(UnmanagedType.Interface)] IChannel pChannel);

        [DispId(204)]
        IBands Bands
        {
            [DispId(204)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(205)]
        IChannelList Channels
        {
            [DispId(205)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(206)]
        IChannel CurrentChannel
        {
            [DispId(206)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(300)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool SetCountryCode([In] int CountryCode);

        /// <summary>
        /// The country code comes back through the out parameter, separately from the bool retval.
        /// </summary>
        [DispId(301)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool GetCountryCode(out int pCountryCode);

        [DispId(302)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool SetInputType([In] tagAnalogTvInputType InputType);

        /// <summary>
        /// This method returns void and passes its results through parameters. Because pVal is ref
        /// rather than out, C# requires it to be assigned before the call.
        /// </summary>
        [DispId(303)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetInputType(out tagAnalogTvInputType pInputType, ref bool pVal);

        /// <summary>
        /// Both audio-mode getters hand back a plain int rather than the tagAnalogTvAudioMode enum
        /// used by GetAudioMode and SetAudioMode.
        /// </summary>
        [DispId(304)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool GetAvailableAudioModes(out int Modes);

        [DispId(305)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool GetSupportedAudioModes(out int pModes);

        [DispId(306)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool GetAudioMode(out tagAnalogTvAudioMode pMode);

        /// <summary>
        /// Like GetInputType, this method reports through ref bool pVal instead of a return value.
        /// </summary>
        [DispId(307)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SetAudioMode([In] tagAnalogTvAudioMode Mode, ref bool pVal);
    }
}

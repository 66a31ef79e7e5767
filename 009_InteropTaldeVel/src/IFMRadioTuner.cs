/*
 * Declares the managed binding for a COM dual interface that drives an FM radio tuner: the input's
 * name and audio sources, band scanning, channel selection, country code and audio mode. Callers
 * cast a runtime callable wrapper to this interface, and each member call goes to the COM object's
 * vtable slot matching its declaration position, while the DispId serves late-bound callers.
 * Methods declared to return bool get that value from the COM [out, retval] parameter. A failing
 * HRESULT surfaces as an exception rather than as a false result. Scanning is driven by StartScan,
 * StopScan and GetScanStatus, and GetScanStatus hands scan information back through a ref
 * interface argument.
 */
namespace Interop.TaldeVel {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// 4288 is 0x10C0, which is TypeLibTypeFlags FDispatchable, FNonExtensible and FDual together.
    /// The Guid is the IID the runtime queries for when the wrapper is cast to this interface.
    /// ComImport marks the type as implemented by COM, not by managed code. Because vtable slots
    /// follow declaration order, inserting, removing or reordering members here shifts every later
    /// call to the wrong native method.
    /// </summary>
    [TypeLibType(((short)(4288)))]
    [Guid("C7FD14BC-A066-4F68-AAF5-D9C06D3106F4")]
    [ComImport()]
    public interface IFMRadioTuner : ITunerInput {
        
        /// <summary>
        /// Name
        /// </summary>
        [DispId(100)]
        string Name {
            // The runtime converts the returned BSTR into a managed string and frees the native
            // copy. InternalCall leaves the accessor without a managed body, so the call is routed
            // to the COM slot.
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
            // The interface pointer comes back wrapped for managed use. A null pointer from the
            // object arrives as null.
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
            // DispId 103 comes before SetAudioSource's 102 in declaration. DispIds only affect
            // late binding, so this getter's vtable slot is set by where it sits, not by its
            // number.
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
        
        /// <summary>
        /// StartScan
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(200)]
        bool StartScan([In()] [MarshalAs(UnmanagedType.Struct)] object StartBand, [In()] [MarshalAs(UnmanagedType.Struct)] object pEndBand, [In()] tagTuningStrategy Strategy);
        
        /// <summary>
        /// StopScan
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(201)]
        bool StopScan();
        
        /// <summary>
        /// GetScanStatus
        /// </summary>
        [DispId(202)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetScanStatus([In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref IScanInfo pScanInfo);
        
        /// <summary>
        /// SetChannel
        /// </summary>
        [DispId(203)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SetChannel([In()] [MarshalAs(UnmanagedType.Interface)] IChannel pChannel);
        
        /// <summary>
        /// Bands
        /// </summary>
        [DispId(204)]
        IBands Bands {
            // The property is read-only here; the bands collection is only fetched, never assigned
            // through this interface.
            [DispId(204)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// Channels
        /// </summary>
        [DispId(205)]
        IChannelList Channels {
            // Read-only access to the channel list object.
            [DispId(205)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// CurrentChannel
        /// </summary>
        [DispId(206)]
        IChannel CurrentChannel {
            // No set accessor is declared, so changing channels goes through the SetChannel
            // method, not through this property.
            [DispId(206)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// SetCountryCode
        /// </summary>
        [DispId(300)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SetCountryCode([In()] int CountryCode);
        
        /// <summary>
        /// GetCountryCode
        /// </summary>
        [DispId(301)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetCountryCode(out int pCountryCode);
        
        /// <summary>
        /// GetAvailableAudioModes
        /// </summary>
        [DispId(302)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetAvailableAudioModes(out int Modes);
        
        /// <summary>
        /// GetSupportedAudioModes
        /// </summary>
        [DispId(303)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetSupportedAudioModes(out int pModes);
        
        /// <summary>
        /// GetAudioMode
        /// </summary>
        [DispId(304)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetAudioMode(out tagFmRadioAudioMode pMode);
        
        /// <summary>
        /// SetAudioMode
        /// </summary>
        [DispId(305)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAudioMode([In()] tagFmRadioAudioMode Mode, ref bool pVal);
    }
}

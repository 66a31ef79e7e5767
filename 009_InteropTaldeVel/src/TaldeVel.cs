/*
 * Declares the managed side of a COM type library for tuner and capture components: event
 * interfaces, window notification interfaces, the enums of property ids, states and error codes,
 * and the structs passed across the boundary. None of it runs managed logic. The runtime's COM
 * interop handles every interface method, by DISPID through IDispatch for the event interfaces and
 * by vtable slot for the window interfaces. Native code reads enum values and struct layouts as
 * raw numbers and bytes, so changing any value, field order, field type or Pack setting changes
 * what crosses the boundary. The delegate types give each event method a managed handler with the
 * same parameters and marshaling.
 */
namespace Interop.TaldeVel
{


    /// <summary>
    /// Dispinterface (InterfaceType 2, TypeLibType 4096 dispatchable). Calls arrive through
    /// IDispatch::Invoke and are matched by DISPID, not by declaration order. Reordering members is
    /// harmless, but renumbering a DISPID stops that event from reaching its method.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4096)))]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.GuidAttribute("C1A3E382-D171-4985-8B42-E2076638A8EA")]
    public interface _ITunerConnectionEvents
    {

        /// <summary>
        /// DISPID 1. The channel is marshaled as a COM interface pointer, so handlers receive the
        /// channel object itself typed as IChannel.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnChannelChangeBegin([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Interop.TaldeVel.IChannel pChannel);

        /// <summary>
        /// DISPID 2 takes the same IChannel argument type as DISPID 1, so one handler shape fits
        /// both.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void OnChannelChangeEnd([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Interop.TaldeVel.IChannel pChannel);

        /// <summary>
        /// DISPIDs 3 and 4 carry no arguments, so a handler learns only that the event fired. In
        /// this interface, channel and scan data come only through DISPIDs 1, 2, 5 and 6.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        void OnChannelScanBegin();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void OnChannelScanEnd();

        /// <summary>
        /// DISPID 5 names its parameter pNewChannel, but the marshaled type is the same IChannel
        /// pointer as in DISPIDs 1 and 2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        void OnChannelFound([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Interop.TaldeVel.IChannel pNewChannel);

        /// <summary>
        /// DISPID 6 passes an IScanInfo interface pointer. The matching delegate uses the same
        /// MarshalAs, so a handler of that delegate type fits this event.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        void OnScanInfoUpdate([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Interop.TaldeVel.IScanInfo pScanInfo);
    }
    /// <summary>
    /// A second event dispinterface with DISPIDs 10 to 15, which do not overlap 1 to 6. A single
    /// IDispatch sink that serves both interfaces can therefore still tell every event apart by
    /// DISPID. It does not derive from _ITunerConnectionEvents.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4096)))]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(((short)(2)))]

    [System.Runtime.InteropServices.GuidAttribute("CB5E931E-D029-4510-AAE4-BBC441C66D97")]
    public interface _ITunerConnectionEvents3
    {

        /// <summary>
        /// Unlike DISPID 1, the channel arrives as an IDispatch object typed as object. Handlers
        /// must cast it to a known interface or use late binding to read it, and a failed cast
        /// throws InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        void OnChannelChangeBegin3(
            [System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
 object Channel);

        /// <summary>
        /// Same object-typed channel as DISPID 10. Keep this MarshalAs in step with
        /// _ITunerConnectionEvents3_OnChannelChangeEnd3EventHandler, or the two will marshal the
        /// argument differently.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        void OnChannelChangeEnd3(
            [System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
 object Channel);

        /// <summary>
        /// DISPIDs 12 and 13 take no arguments, like DISPIDs 3 and 4.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        void OnChannelScanBegin3();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        void OnChannelScanEnd3();

        /// <summary>
        /// DISPID 14 passes the channel as an IDispatch object, the same way as DISPIDs 10 and 11.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        void OnChannelFound3(
            [System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
 object Channel);

        /// <summary>
        /// DISPID 15 is the only event in this interface that keeps a typed interface, IScanInfo,
        /// instead of IDispatch.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        void OnScanInfoUpdate3([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Interop.TaldeVel.IScanInfo scaninfo);
    }
    /// <summary>
    /// TypeLibType 16 marks these delegates as hidden, and ComVisible(false) keeps them out of any
    /// exported type library. They exist only as managed event handler shapes, and each signature
    /// must match its event method exactly.
    /// </summary>
    // [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(16)))]: C# allows it on no delegate
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ITunerConnectionEvents3_OnChannelChangeBegin3EventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object Channel);

    // [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(16)))]: C# allows it on no delegate
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ITunerConnectionEvents3_OnChannelChangeEnd3EventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object Channel);

    // [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(16)))]: C# allows it on no delegate
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ITunerConnectionEvents3_OnChannelFound3EventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object Channel);

    // [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(16)))]: C# allows it on no delegate
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ITunerConnectionEvents3_OnChannelScanBegin3EventHandler();

    // [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(16)))]: C# allows it on no delegate
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ITunerConnectionEvents3_OnChannelScanEnd3EventHandler();

    // [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(16)))]: C# allows it on no delegate
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ITunerConnectionEvents3_OnScanInfoUpdate3EventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Interop.TaldeVel.IScanInfo scaninfo);

    // [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(16)))]: C# allows it on no delegate
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ITunerConnectionEvents_OnChannelChangeBeginEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Interop.TaldeVel.IChannel pChannel);

    // [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(16)))]: C# allows it on no delegate
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ITunerConnectionEvents_OnChannelChangeEndEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Interop.TaldeVel.IChannel pChannel);

    // [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(16)))]: C# allows it on no delegate
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ITunerConnectionEvents_OnChannelFoundEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Interop.TaldeVel.IChannel pNewChannel);

    // [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(16)))]: C# allows it on no delegate
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ITunerConnectionEvents_OnChannelScanBeginEventHandler();

    // [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(16)))]: C# allows it on no delegate
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ITunerConnectionEvents_OnChannelScanEndEventHandler();

    // [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(16)))]: C# allows it on no delegate
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ITunerConnectionEvents_OnScanInfoUpdateEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Interop.TaldeVel.IScanInfo pScanInfo);

    /// <summary>
    /// IUnknown-based interface (InterfaceType 1, TypeLibType 128 non-extensible), so native code
    /// calls it by vtable slot. The four methods fill slots 3 to 6, counting from zero after
    /// QueryInterface, AddRef and Release, in declaration order. Reordering them would send each
    /// call to the wrong method.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(128)))]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(((short)(1)))]

    [System.Runtime.InteropServices.GuidAttribute("1C740FAE-9654-4C48-95DE-CC5C2EC88B4E")]
    public interface _IWindowDestination
    {

        /// <summary>
        /// The window handle crosses as a 32-bit int through the OLE_HANDLE alias, not as IntPtr. A
        /// managed caller converts an IntPtr handle with ToInt32, which throws OverflowException
        /// for a value outside the int range.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnWindowAttach([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_HANDLE")] int hwnd);

        /// <summary>
        /// Width and height are signed 32-bit ints passed by value. Nothing in the signature rules
        /// out zero or negative sizes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnWindowSize(
            [System.Runtime.InteropServices.InAttribute()]
            int NewWidth,
            [System.Runtime.InteropServices.InAttribute()]
            int NewHeight);

        /// <summary>
        /// The device context crosses as an OLE_HANDLE int, the same way as hwnd in OnWindowAttach.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnWindowPaint([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_HANDLE")] int hDC);

        /// <summary>
        /// Takes no arguments, so details of the new display mode do not come through this call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnDisplayModeChanged();
    }
    /// <summary>
    /// Extends _IWindowDestination. COM interop does not copy base interface methods into a derived
    /// interface's vtable, so the four base methods are declared again with new, in the same order,
    /// to fill slots 3 to 6. The two added methods take slots 7 and 8. Casting an object to this
    /// interface succeeds only if it answers QueryInterface for this GUID.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(128)))]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(((short)(1)))]

    [System.Runtime.InteropServices.GuidAttribute("FA7C5B7C-B135-4DB5-8CEF-BCFA9A65A158")]
    public interface _IWindowDestination3 : Interop.TaldeVel._IWindowDestination
    {

        /// <summary>
        /// The signature must stay identical to the base declaration so that the slot it fills
        /// matches what native code calls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void OnWindowAttach([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_HANDLE")] int hwnd);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void OnWindowSize([System.Runtime.InteropServices.InAttribute()] int NewWidth, [System.Runtime.InteropServices.InAttribute()] int NewHeight);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void OnWindowPaint([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_HANDLE")] int hDC);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void OnDisplayModeChanged();

        /// <summary>
        /// Arguments go in the order X, Y, width, height. For example, a 640 by 480 area at (10,
        /// 20) is sent as OnWindowPos(10, 20, 640, 480).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnWindowPos(
            [System.Runtime.InteropServices.InAttribute()]
            int NewX,
            [System.Runtime.InteropServices.InAttribute()]
            int NewY,
            [System.Runtime.InteropServices.InAttribute()]
            int NewWidth,
            [System.Runtime.InteropServices.InAttribute()]
            int NewHeight);

        /// <summary>
        /// State and Mask are unsigned 32-bit values passed by value. This is the last vtable slot,
        /// so anything added to the native interface would have to be declared after it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnWindowState([System.Runtime.InteropServices.InAttribute()] uint State, [System.Runtime.InteropServices.InAttribute()] uint Mask);
    }
    /// <summary>
    /// Property ids cross the boundary as plain ints and must match the native component exactly.
    /// In hex the values fall in blocks: 0x3000 to 0x3002, 0x3010 to 0x3011 and 0x3020 to 0x3022.
    /// The set is not contiguous, so it cannot be walked by incrementing from the first member.
    /// </summary>
    public enum _MediaStreamProperty
    {

        propMediaStreamId = 12288,

        propMediaStreamType = 12289,

        propMediaStreamScrambled = 12290,

        propMediaStreamPid = 12304,

        propMediaStreamStreamType = 12305,

        propMediaStreamLanguageCode = 12320,

        propMediaStreamAudioType = 12321,

        propMediaStreamTeletextType = 12322,
    }

    /// <summary>
    /// Analog kinds use 0 to 2 and the others 10 to 15; values 3 to 9 have no member. Casting an
    /// arbitrary int such as 5 gives a value whose ToString prints the number.
    /// </summary>
    public enum _MediaStreamType
    {

        mediaAnalogVideo = 0,

        mediaAnalogAudio = 1,

        mediaAnalogTeletext = 2,

        mediaMpeg2Video = 10,

        mediaMpeg4Video = 11,

        mediaMpeg4AvcVideo = 12,

        mediaMpeg2Audio = 13,

        mediaAc3Audio = 14,

        mediaDvbTeletext = 15,
    }

    /// <summary>
    /// The only property enum here that starts at 0 and runs without gaps, 0 to 5, so a range check
    /// from the first to the last member covers exactly its members.
    /// </summary>
    public enum _ParametersProperty
    {

        propParametersVideoFrameRate = 0,

        propParametersVideoWidth = 1,

        propParametersVideoHeight = 2,

        propParametersAudioChannels = 3,

        propParametersAudioBitPerSample = 4,

        propParametersAudioSampleRate = 5,
    }

    /// <summary>
    /// Error codes returned as HRESULTs. Read as unsigned 32-bit numbers, each has the top bit set,
    /// which marks failure. A COMException carrying one has HResult equal to the member cast to
    /// int; for example, (int)_PvrErrors.E_PVR_MODE_NOT_SET is -1560248313. The values run from
    /// -1560248319 to -1560248308, but no member has -1560248317.
    /// </summary>
    public enum _PvrErrors
    {

        E_PVR_CANNOT_LOAD_SOURCE = -1560248319,

        E_PVR_CANNOT_LOAD_COMPRESSOR = -1560248318,

        E_PVR_CAPTURER_CONFIG_INCOMPLETE = -1560248316,

        E_PVR_CORRUPT_SOURCE_DESCRIPTOR = -1560248315,

        E_PVR_CORRUPT_MODES_DESCRIPTOR = -1560248314,

        E_PVR_MODE_NOT_SET = -1560248313,

        E_PVR_CAPTURER_NOT_LOCKED = -1560248312,

        E_PVR_GRAPHBUILDER_FAILURE = -1560248311,

        E_PVR_GRAPH_FAILURE = -1560248310,

        E_PVR_CAPTURER_RUNNING = -1560248309,

        E_PVR_SOURCE_EXCLUSIVELY_USED = -1560248308,
    }

    /// <summary>
    /// Sequential with Pack 4: an int fContext followed by the 4-byte union u, 8 bytes in all.
    /// Native code writes these bytes directly, so fields cannot be reordered or retyped.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
    public struct _RemotableHandle
    {

        public int fContext;

        public Interop.TaldeVel.__MIDL_IWinTypes_0009 u;
    }

    /// <summary>
    /// Uses the same block scheme as _MediaStreamProperty but starts at 0x4000: 0x4000 to 0x4003,
    /// 0x4010 to 0x4011 and 0x4020. The two enums therefore never share a value.
    /// </summary>
    public enum _TunerProperty
    {

        propTunerType = 16384,

        propTunerMediaStreams = 16385,

        propTunerChannelListId = 16386,

        propTunerLnbListId = 16387,

        propTunerSignalStrength = 16400,

        propTunerSignalQuality = 16401,

        propTunerVideoStandard = 16416,
    }
    /// <summary>
    /// Values run without gaps from 0 to 7. tunerDvbS2 is 7, after tunerLnb at 6, so sorting by
    /// value does not place it next to tunerDvbS.
    /// </summary>
    public enum _TunerType
    {

        tunerAnalogRadio = 0,

        tunerAnalogTv = 1,

        tunerDvbC = 2,

        tunerDvbH = 3,

        tunerDvbS = 4,

        tunerDvbT = 5,

        tunerLnb = 6,

        tunerDvbS2 = 7,
    }
    /// <summary>
    /// Explicit layout places hInproc and hRemote both at offset 0, so they share the same 4 bytes.
    /// Writing 5 to hRemote makes hInproc read 5 too. The union is 4 bytes, which gives
    /// _RemotableHandle its 8-byte size.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit, Pack = 4)]
    public struct __MIDL_IWinTypes_0009
    {
        [System.Runtime.InteropServices.FieldOffset(0)]
        public int hInproc;
        [System.Runtime.InteropServices.FieldOffset(0)]
        public int hRemote;
    }

    /// <summary>
    /// Each member is a single bit (1, 2, 16, 32, 64), so members can be OR'd: amStereo | amLangA
    /// is 18. Without [Flags], such a combination prints as 18, and testing for one mode needs
    /// (mode &amp; amLangA) != 0 rather than equality.
    /// </summary>
    public enum tagAnalogTvAudioMode
    {

        amMono = 1,

        amStereo = 2,

        amLangA = 16,

        amLangB = 32,

        amLangC = 64,
    }

    /// <summary>
    /// Only 1 and 2 are members, so a default-initialized field of this type holds 0, which has no
    /// name.
    /// </summary>
    public enum tagAnalogTvInputType
    {

        itCable = 1,

        itAntenna = 2,
    }

    /// <summary>
    /// Each standard after AnalogVideo_None is one bit, from 1 up to 1048576 (bit 20), with no
    /// member for 8. Several standards fit in one mask, for example PAL_B | PAL_G is 80. There is
    /// no [Flags], so test bits with &amp; and compare the result to 0.
    /// </summary>
    public enum tagAnalogVideoStandard
    {

        /// <summary>
        /// Zero has no bits, so (mask &amp; AnalogVideo_None) is always 0. Test for it by equality,
        /// not with a bitwise AND.
        /// </summary>
        AnalogVideo_None = 0,

        AnalogVideo_NTSC_M = 1,

        AnalogVideo_NTSC_M_J = 2,

        AnalogVideo_NTSC_433 = 4,

        AnalogVideo_PAL_B = 16,

        AnalogVideo_PAL_D = 32,

        AnalogVideo_PAL_G = 64,

        AnalogVideo_PAL_H = 128,

        AnalogVideo_PAL_I = 256,

        AnalogVideo_PAL_M = 512,

        AnalogVideo_PAL_N = 1024,

        AnalogVideo_PAL_60 = 2048,

        AnalogVideo_SECAM_B = 4096,

        AnalogVideo_SECAM_D = 8192,

        AnalogVideo_SECAM_G = 16384,

        AnalogVideo_SECAM_H = 32768,

        AnalogVideo_SECAM_K = 65536,

        AnalogVideo_SECAM_K1 = 131072,

        AnalogVideo_SECAM_L = 262144,

        AnalogVideo_SECAM_L1 = 524288,

        AnalogVideo_PAL_N_COMBO = 1048576,
    }

    /// <summary>
    /// Mirrors the COM CONNECTDATA record that connection-point enumeration returns: a connected
    /// sink and the cookie its Advise call received.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
    public struct tagCONNECTDATA
    {

        /// <summary>
        /// Marshaled as IUnknown, so managed code must cast this object to a specific interface
        /// before calling anything on it.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        public object pUnk;

        /// <summary>
        /// An opaque unsigned 32-bit cookie identifying one connection.
        /// </summary>
        public uint dwCookie;
    }

    /// <summary>
    /// Values run without gaps from 0 to 3. capturerInvalid is 0, so a default-initialized variable
    /// already reads as capturerInvalid.
    /// </summary>
    public enum tagCapturerState
    {

        capturerInvalid = 0,

        capturerCreated = 1,

        capturerStopped = 2,

        capturerRunning = 3,
    }

    public enum tagDescriptorTag
    {

        /// <summary>
        /// The only member is 0, so every default value of this type equals desc.
        /// </summary>
        desc = 0,
    }

    public enum tagDvbtAntennaStatus
    {

        dasOff = 0,

        dasOn = 1,

        dasShorted = 2,
    }

    /// <summary>
    /// Like tagAnalogTvAudioMode it starts at 1, and 0 has no member.
    /// </summary>
    public enum tagFmRadioAudioMode
    {

        fmMono = 1,

        fmStereo = 2,
    }

    /// <summary>
    /// Sequential layout with Pack 4. ComConversionLoss marks that the managed field types do not
    /// keep all the native type detail.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
    [System.Runtime.InteropServices.ComConversionLossAttribute()]
    public struct tagMSG
    {

        /// <summary>
        /// hwnd is IntPtr and follows the process pointer size, unlike the int OLE_HANDLE values in
        /// _IWindowDestination.
        /// </summary>
        [System.Runtime.InteropServices.ComAliasNameAttribute("Interop.TaldeVel.wireHWND")]
        [System.Runtime.InteropServices.ComConversionLossAttribute()]
        public System.IntPtr hwnd;

        public uint message;

        /// <summary>
        /// wParam and lParam are fixed 32-bit fields here, so wider values cannot be stored in
        /// them.
        /// </summary>
        [System.Runtime.InteropServices.ComAliasNameAttribute("Interop.TaldeVel.UINT_PTR")]
        public uint wParam;

        [System.Runtime.InteropServices.ComAliasNameAttribute("Interop.TaldeVel.LONG_PTR")]
        public int lParam;

        public uint time;

        /// <summary>
        /// pt is embedded inline as two ints, adding 8 bytes to the record.
        /// </summary>
        public Interop.TaldeVel.tagPOINT pt;
    }

    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
    public struct tagPOINT
    {

        public int x;

        public int y;
    }

    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
    public struct tagPROPPAGEINFO
    {

        /// <summary>
        /// Native readers of this record expect cb to hold its size;
        /// Marshal.SizeOf(typeof(tagPROPPAGEINFO)) gives the marshaled size.
        /// </summary>
        public uint cb;

        /// <summary>
        /// Each LPWStr field crosses as a pointer to null-terminated UTF-16 text, and a null string
        /// crosses as a null pointer.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
        public string pszTitle;

        public Interop.TaldeVel.tagSIZE size;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
        public string pszDocString;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
        public string pszHelpFile;

        public uint dwHelpContext;
    }

    /// <summary>
    /// Values start at 1, so the default 0 is not an alignment.
    /// </summary>
    public enum tagPvr3VideoAlignment
    {

        alignStretch = 1,

        alignCenter = 2,

        alignScale = 3,

        alignFix = 4,
    }

    /// <summary>
    /// pvrRunning is 4, not 3. A range check from pvrCreated to pvrRunning would accept 3, which
    /// has no member.
    /// </summary>
    public enum tagPvrState
    {

        pvrCreated = 0,

        pvrConstructed = 1,

        pvrStopped = 2,

        pvrRunning = 4,
    }

    /// <summary>
    /// Edges as four ints. Width is right - left and height is bottom - top, so (10, 20, 650, 500)
    /// gives 640 by 480.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
    public struct tagRECT
    {

        public int left;

        public int top;

        public int right;

        public int bottom;
    }

    /// <summary>
    /// Two ints laid out like tagPOINT; tagPROPPAGEINFO embeds one inline.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
    public struct tagSIZE
    {

        public int cx;

        public int cy;
    }

    /// <summary>
    /// The default 0 is ssIdle.
    /// </summary>
    public enum tagScanState
    {

        ssIdle = 0,

        ssRunning = 1,

        ssError = 2,
    }

    /// <summary>
    /// Two groups of values share this enum, and native code sees all of them as plain ints.
    /// </summary>
    public enum tagTuningStrategy
    {

        tsExact = 0,

        tsCoarse = 1,

        tsFine = 2,

        /// <summary>
        /// Bit 16 (65536) marks calibration, and the low bits repeat tsExact to tsFine. So
        /// tsCalibrationCoarse is 65536 | 1 = 65537, and (value &amp; 0xFFFF) recovers 0, 1 or 2.
        /// </summary>
        tsCalibration = 65536,

        tsCalibrationCoarse = 65537,

        tsCalibrationFine = 65538,

        // Strategies of particular tuner chips, chosen per device in the scan settings.
        TuningStrategy_Default = 3,

        /// <summary>
        /// The chip values 3 to 5 continue right after tsFine. For them (value &amp; 65536) is 0,
        /// the same as for tsExact to tsFine.
        /// </summary>
        TuningStrategy_Conexant = 4,

        TuningStrategy_Microtune = 5,
    }
}

#pragma warning disable CS1591

namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// Every interface here is dual and dispatchable, so calls work either through the vtable or by
    /// DispId; the member order in each declaration must follow the type library, because the
    /// vtable path binds by position, not by name.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("07315822-1556-415B-83A4-F7B43C53F6C4")]
    [ComImport()]
    public interface IStrVector : System.Collections.IEnumerable
    {
        [DispId(1)]
        int Count
        {
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        /// DispId 0 marks the default member, so late-bound callers reach this indexer without
        /// naming it; the string comes back as a BSTR and is freed by the marshaler.
        /// </summary>
        [DispId(0)]
        string this[[In()] int idx]
        {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler" +
            ", CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7" +
            "f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
    }
    
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("92AE0FFE-C505-43CA-A833-DF6A75336BED")]
    [ComImport()]
    public interface IStrVectorEdit : IStrVector
    {
        /// <summary>
        /// Members of IStrVector are redeclared with "new" so that this interface's vtable lists
        /// them in the same order as the COM definition; removing them would shift Add and
        /// RemoveAll to wrong slots.
        /// </summary>
        [DispId(1)]
        new int Count
        {
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(0)]
        new string this[[In()] int idx]
        {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Redeclared so the vtable order matches the COM definition; the DispId and marshaler must
        /// stay identical to the base declaration.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler" +
            ", CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7" +
            "f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();

        /// <summary>
        /// Add and RemoveAll use DispIds 4 and 6; the gap at 5 is kept as the type library defines
        /// it, and renumbering would call a different member through IDispatch.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Add([In()] [MarshalAs(UnmanagedType.BStr)] string val);

        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void RemoveAll();
    }
    
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("88463874-2A0A-4E29-8016-62F547A84052")]
    [ComImport()]
    public interface ISubStream
    {
        [DispId(100)]
        int Mpeg2StreamType
        {
            [DispId(100)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispId(100)]
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        
        [DispId(101)]
        int Pid
        {
            [DispId(101)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispId(101)]
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        
        [DispId(102)]
        IDescriptors Descriptors
        {
            [DispId(102)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
    
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("FDA68E8B-5BE0-4607-8706-B380329B7C43")]
    [ComImport()]
    public interface ISubStreams : System.Collections.IEnumerable
    {
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler" +
            ", CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7" +
            "f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
        
        [DispId(0)]
        ISubStream this[[In()] int Index]
        {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(1)]
        int Count
        {
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// The stream slot is passed by reference in both directions, so the caller's variable is
        /// replaced with whatever the component returns.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool Create(
            [In(), Out()] [MarshalAs(UnmanagedType.Interface)] ref ISubStream ppSubStream);

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool Add([In()] [MarshalAs(UnmanagedType.Interface)] ISubStream pSubStream);

        /// <summary>
        /// The argument is marshaled as a VARIANT, so any value the component accepts as an
        /// identifier of a stream part can be passed here, not only an ISubStream.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool Remove([In()] [MarshalAs(UnmanagedType.Struct)] object SubStream);

        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool RemoveAll();
    }
    
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("0E8EDC57-11DD-4588-9F8B-8B0EE3990C11")]
    [ComImport()]
    public interface ITimeshiftControl
    {
        /// <summary>
        /// Seek, CurrentPos and the Run, Pause, Stop calls drive pausing and seeking of live TV;
        /// positions are plain ints whose unit the interface does not fix.
        /// </summary>
        [DispId(1300)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Seek([In()] int NewPos);

        [DispId(1301)]
        int CurrentPos
        {
            [DispId(1301)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(1302)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Run();

        [DispId(1303)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Pause();

        [DispId(1304)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Stop();
    }
    
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("059A2D17-865A-42BC-8129-59C08FF3C9CE")]
    [ComImport()]
    public interface ITimeshiftControl3
    {
        /// <summary>
        /// Unlike ITimeshiftControl, the position here is writable, so seeking can also be done by
        /// setting CurrentPos; MinPos and LivePos are read-only and give the bounds that positions
        /// are reported against.
        /// </summary>
        [DispId(1700)]
        int CurrentPos
        {
            [DispId(1700)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispId(1700)]
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        
        [DispId(1701)]
        int MinPos
        {
            [DispId(1701)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(1702)]
        int LivePos
        {
            [DispId(1702)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(1703)]
        bool Enabled
        {
            [DispId(1703)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispId(1703)]
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
    }
    
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("B726E248-494D-4676-81D1-4642E1331642")]
    [ComImport()]
    public interface ITuner3
    {
        /// <summary>
        /// start and end bound the scan, and the channel list receives what the scan finds;
        /// StopScan3 ends a scan early.
        /// </summary>
        [DispId(250)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void StartScan3(
            [In()] int start, 
            [In()] int end, 
            [In()] tagTuningStrategy Strategy, 
            [In()] [MarshalAs(UnmanagedType.Interface)] IChannelList3 channellist);

        [DispId(251)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void StopScan3();

        /// <summary>
        /// The channel travels as IDispatch, so any automation object the tuner accepts can be
        /// passed, unlike ITunerInput.SetChannel which needs a typed IChannel.
        /// </summary>
        [DispId(253)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetChannel3([In()] [MarshalAs(UnmanagedType.IDispatch)] object Channel);

        [DispId(254)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        object GetChannel3();
    }
    
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("5F9FB837-287B-44F7-84A3-ED12417ADC58")]
    [ComImport()]
    public interface ITunerConnection
    {
        /// <summary>
        /// The event source is passed as IDispatch; Connect and Disconnect report success as a bool
        /// instead of throwing, so callers must check the result.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool Connect([In()] [MarshalAs(UnmanagedType.IDispatch)] object pEventSource);

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool Disconnect();
    }
    
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("77BC3347-E8CD-4A80-88C4-DB7E37FA5C26")]
    [ComImport()]
    public interface ITunerEvents
    {
        /// <summary>
        /// These callbacks are implemented by the caller and invoked by the tuner, so their DispIds
        /// and signatures must stay exactly as declared or the calls will not arrive.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnChannelChangeBegin([In()] [MarshalAs(UnmanagedType.Interface)] IChannel pChannel);

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnChannelChangeEnd([In()] [MarshalAs(UnmanagedType.Interface)] IChannel pChannel);

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnChannelScanBegin();

        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnChannelScanEnd();

        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnChannelFound([In()] [MarshalAs(UnmanagedType.Interface)] IChannel pNewChannel);

        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnScanInfoUpdate([In()] [MarshalAs(UnmanagedType.Interface)] IScanInfo pScanInfo);
    }
    
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("8D1FCDDC-6892-4C29-8F0D-312BA35CB264")]
    [ComImport()]
    public interface ITunerEvents3
    {
        /// <summary>
        /// The "3" events use DispIds 10 to 15, distinct from ITunerEvents' 1 to 6, and pass
        /// channels as IDispatch rather than IChannel.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnChannelChangeBegin3([In()] [MarshalAs(UnmanagedType.IDispatch)] object Channel);

        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnChannelChangeEnd3([In()] [MarshalAs(UnmanagedType.IDispatch)] object Channel);

        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnChannelScanBegin3();

        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnChannelScanEnd3();

        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnChannelFound3([In()] [MarshalAs(UnmanagedType.IDispatch)] object Channel);

        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnScanInfoUpdate3([In()] [MarshalAs(UnmanagedType.Interface)] IScanInfo scaninfo);
    }
    
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("2E431558-E776-4EAB-AA99-D68E26402225")]
    [ComImport()]
    public interface ITunerInput : IInput
    {
        [DispId(100)]
        string Name
        {
            [DispId(100)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(101)]
        IAudioSources AudioSources
        {
            [DispId(101)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(103)]
        IAudioSource CurrentAudioSource
        {
            [DispId(103)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Success is reported through the bool result rather than an exception, so a false return
        /// must be handled by the caller.
        /// </summary>
        [DispId(102)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool SetAudioSource([In()] [MarshalAs(UnmanagedType.Interface)] IAudioSource pAudioSource);

        [DispId(200)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool StartScan(
            [In()] [MarshalAs(UnmanagedType.Struct)] object StartBand, 
            [In()] [MarshalAs(UnmanagedType.Struct)] object pEndBand, 
            [In()] tagTuningStrategy Strategy);

        [DispId(201)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool StopScan();

        [DispId(202)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool GetScanStatus(
            [In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref IScanInfo pScanInfo);

        [DispId(203)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool SetChannel([In()] [MarshalAs(UnmanagedType.Interface)] IChannel pChannel);

        [DispId(204)]
        IBands Bands
        {
            [DispId(204)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(205)]
        IChannelList Channels
        {
            [DispId(205)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(206)]
        IChannel CurrentChannel
        {
            [DispId(206)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
    
#if TALDEVEL_COM // coclasses Pvr3Class, PvrClass, PvrControl3Class: stand-ins in stubs/TaldeVel
    /// <summary>
    /// Creatable COM class; methods are extern and dispatched by the runtime to the registered
    /// component, so the Guid must match the registration or creation fails.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("2FB50924-AA68-4BE2-81FA-C9220A0830A7")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport()]
    public class Pvr3Class : IPvr3, Pvr3
    {
        
        [DispId(1500)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetDeviceEnumerator(
            [MarshalAs(UnmanagedType.Interface)] out IPvrDeviceEnumerator ppDevEnum);

        [DispId(1503)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetModeEnumerator(
            [MarshalAs(UnmanagedType.Interface)] out IPvrModes ppPvrModes);

        [DispId(1504)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Run();

        [DispId(1505)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Pause();

        [DispId(1506)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Stop();
    }
    
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("E8338CE6-6D8D-4D6C-B7F9-08FB01296B17")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("Interop.TaldeVel._IPvrEvents\0\0")]
    [ComImport()]
    public class PvrClass : IPvr, Pvr, _IPvrEvents_Event
    {
        
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool Run();

        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool Stop();

        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool Pause();

        /// <summary>
        /// LockState and UnlockState return bool and are meant to be called as a pair around state
        /// changes.
        /// </summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool LockState();

        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool UnlockState();

        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool Construct();

        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool Destroy();
    }
    
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("0CCCF442-E5F0-4DC9-A15C-343091D4EE8E")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport()]
    public class PvrControl3Class : IPvrControl3, PvrControl3
    {
        
        [DispId(1)]
        public virtual extern IPvrs3 Pvrs
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// The view rectangle is given as left, top, right and bottom edges for the device named by
        /// pvrId, with the alignment chosen by tagPvr3VideoAlignment.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetViewRect(
            [In()] [MarshalAs(UnmanagedType.BStr)] string pvrId, 
            [In()] tagPvr3VideoAlignment align, 
            [In()] int left, 
            [In()] int top, 
            [In()] int right, 
            [In()] int bottom);
    }
#endif
}

#pragma warning restore CS1591

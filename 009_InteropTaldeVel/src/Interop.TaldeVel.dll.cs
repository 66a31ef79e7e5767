/*
 * Declares managed views of COM interfaces: a channel manager, an input, controller and compressor
 * objects, a band, a cloning helper and the standard connection-point pair. Every member is
 * bodiless and marked InternalCall with Runtime code type, so the runtime's COM interop supplies
 * the call: it marshals arguments as the MarshalAs attributes say and invokes the matching vtable
 * slot. Because no member sets PreserveSig, a failing HRESULT surfaces as an exception, and a
 * non-void return comes from the hidden retval argument. Callers get an interface by casting a COM
 * object, which makes the runtime QueryInterface for that interface's Guid. Derived interfaces
 * repeat their base members first, in the base order, because a member's slot comes from where it
 * is declared.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// With no InterfaceType attribute this is treated as dual, so its eight methods occupy vtable
    /// slots after IDispatch's, in declaration order. DispIds 1 to 8 follow that same order for
    /// late-bound callers.
    /// </summary>
    [Guid("49487902-54B7-4BD1-83A8-A5C5E5B5FAD2"), TypeLibType((short)0x10c0), ComImport]
    public interface IChannelManager3
    {
        /// <summary>
        /// In and Out on a ref interface argument send the caller's current reference in and write
        /// back whatever the callee returns, replacing the caller's variable.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ExportList([In] int Id, [In, Out, MarshalAs(UnmanagedType.Interface)] ref IChannelList3 channellist);
        /// <summary>
        /// Channel crosses the boundary as an IDispatch pointer in both directions, so any managed
        /// object passed in must be reachable through IDispatch.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ExportChannel([In] int listid, [In] int Id, [In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object Channel);
        /// <summary>
        /// Item is input only. Within this interface, the only member that produces an int named
        /// cookie is Create's out parameter.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Import([In] int cookie, [In, MarshalAs(UnmanagedType.IDispatch)] object Item);
        /// <summary>
        /// The _TunerType enum is passed by value. The collection comes back through the ref
        /// argument, not a return value.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void QueryLists([In] _TunerType type, [In, Out, MarshalAs(UnmanagedType.Interface)] ref IIdCollection channellists);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void QueryChannels([In] int listid, [In, Out, MarshalAs(UnmanagedType.Interface)] ref IIdCollection Channels);
        /// <summary>
        /// The cookie is out only, so its starting value is not sent. The list comes back through
        /// the in/out ref argument like ExportList.
        /// </summary>
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Create([In] _TunerType type, out int cookie, [In, Out, MarshalAs(UnmanagedType.Interface)] ref IChannelList3 channellist);
        /// <summary>
        /// Edit is the only member here with a result. A failure throws, so callers never see an
        /// error code in place of the int.
        /// </summary>
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int Edit([In] int Id);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Unedit([In] int Id, [In] int cookie);
    }

    /// <summary>
    /// Extends IChannelManager3 with one method. The base's eight members are declared again, with
    /// new and the same DispIds, so they keep slots 1 to 8 ahead of CreateTemp. Reordering or
    /// dropping them would shift CreateTemp's slot and route calls to the wrong native function.
    /// </summary>
    [Guid("987BFE0D-6AC6-4143-8378-FE1EC49A5DA8"), TypeLibType((short)0x10c0), ComImport]
    public interface IChannelManager4 : IChannelManager3
    {
        #pragma warning disable 109
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void ExportList([In] int Id, [In, Out, MarshalAs(UnmanagedType.Interface)] ref IChannelList3 channellist);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void ExportChannel([In] int listid, [In] int Id, [In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object Channel);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Import([In] int cookie, [In, MarshalAs(UnmanagedType.IDispatch)] object Item);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void QueryLists([In] _TunerType type, [In, Out, MarshalAs(UnmanagedType.Interface)] ref IIdCollection channellists);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void QueryChannels([In] int listid, [In, Out, MarshalAs(UnmanagedType.Interface)] ref IIdCollection Channels);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Create([In] _TunerType type, out int cookie, [In, Out, MarshalAs(UnmanagedType.Interface)] ref IChannelList3 channellist);
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new int Edit([In] int Id);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Unedit([In] int Id, [In] int cookie);
        #pragma warning restore 109
        /// <summary>
        /// Slot nine, after the repeated members. Unlike Create it hands back no cookie, only the
        /// list through the ref argument.
        /// </summary>
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void CreateTemp([In] _TunerType type, [In, Out, MarshalAs(UnmanagedType.Interface)] ref IChannelList3 channellist);
    }

    /// <summary>
    /// Copy takes its source as an IDispatch pointer. Any managed argument must therefore be
    /// COM-visible through IDispatch.
    /// </summary>
    [Guid("2337BB93-BEF2-4175-B099-D08430BEADA2"), TypeLibType((short)0x10c0), ComImport]
    public interface IClonableDisp
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Copy([In, MarshalAs(UnmanagedType.IDispatch)] object val);
    }

    /// <summary>
    /// Slot order follows declaration order, not DispId order: Name (100), AudioSources (0x65,
    /// 101), CurrentAudioSource (0x67, 103), then SetAudioSource (0x66, 102). Sorting these members
    /// by DispId would change the vtable layout.
    /// </summary>
    [Guid("310A4957-510A-4723-BC1B-117C2049C204"), TypeLibType((short)0x10c0), ComImport]
    public interface ICompositeInput : IInput
    {
        #pragma warning disable 109
        /// <summary>
        /// Unlike the members after it, Name carries no new modifier. The disabled warning CS0109
        /// keeps new on the others from warning if they hide nothing.
        /// </summary>
        [DispId(100)]
        string Name
        {
            [DispId(100), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        [DispId(0x65)]
        new IAudioSources AudioSources
        {
            [DispId(0x65), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        [DispId(0x67)]
        new IAudioSource CurrentAudioSource
        {
            [DispId(0x67), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        /// <summary>
        /// With no MarshalAs, a bool on a COM interface marshals as VARIANT_BOOL, which the runtime
        /// turns into true or false.
        /// </summary>
        [DispId(0x66), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new bool SetAudioSource([In, MarshalAs(UnmanagedType.Interface)] IAudioSource pAudioSource);
        #pragma warning restore 109
    }

    /// <summary>
    /// Repeats IController's five members in the same order and with the same DispIds, 100 to 0x68
    /// (104), so they keep their slots. It adds no members of its own.
    /// </summary>
    [Guid("314B2ADA-4E22-4146-A088-535D34E75DBC"), TypeLibType((short)0x10c0), ComImport]
    public interface ICompressor : IController
    {
        [DispId(100)]
        new IParameters Parameters
        {
            [DispId(100), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        [DispId(0x65)]
        new bool IsAvailable
        {
            [DispId(0x65), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        [DispId(0x66)]
        new string Name
        {
            [DispId(0x66), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        [DispId(0x67)]
        new IExtensions Extensions
        {
            [DispId(0x67), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        [DispId(0x68)]
        new IPropertyPages PropertyPages
        {
            [DispId(0x68), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// Deriving from IEnumerable lets managed code foreach over the collection. Items can also be
    /// fetched through the indexer.
    /// </summary>
    [Guid("B034556E-7BF6-43CA-8D21-212C331FF4D3"), ComImport, TypeLibType((short)0x10c0)]
    public interface ICompressors : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard OLE id for a new enumerator. The custom marshaler wraps the
        /// returned IEnumVARIANT so managed code sees an IEnumerator.
        /// </summary>
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        /// <summary>
        /// DispId 0 makes this the default member. UnmanagedType.Struct sends Index as a VARIANT,
        /// so the boxed value's runtime type decides the variant type the COM side receives.
        /// </summary>
        [DispId(0)]
        ICompressor this[[In, MarshalAs(UnmanagedType.Struct)] object Index]
        {
            [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        /// <summary>
        /// Count is read through its own getter slot after the indexer's.
        /// </summary>
        [DispId(1)]
        int Count { [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
    }

    /// <summary>
    /// Standard OLE connection point, declared IUnknown-only. Its five methods follow
    /// QueryInterface, AddRef and Release directly, with no IDispatch slots between.
    /// </summary>
    [Guid("B196B286-BAB4-101A-B69C-00AA00341D07"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport]
    public interface IConnectionPoint
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetConnectionInterface(out Guid pIID);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetConnectionPointContainer([MarshalAs(UnmanagedType.Interface)] out IConnectionPointContainer ppCPC);
        /// <summary>
        /// Advise registers pUnkSink and returns a cookie. Pass the same cookie to Unadvise to end
        /// that connection.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Advise([MarshalAs(UnmanagedType.IUnknown), In] object pUnkSink, out uint pdwCookie);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Unadvise([In] uint dwCookie);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void EnumConnections([MarshalAs(UnmanagedType.Interface)] out IEnumConnections ppEnum);
    }

    /// <summary>
    /// Standard OLE container, also IUnknown-only. FindConnectionPoint takes the IID of the
    /// outgoing interface by reference and returns the matching connection point.
    /// </summary>
    [Guid("B196B284-BAB4-101A-B69C-00AA00341D07"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport]
    public interface IConnectionPointContainer
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void EnumConnectionPoints([MarshalAs(UnmanagedType.Interface)] out IEnumConnectionPoints ppEnum);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void FindConnectionPoint([In] ref Guid riid, [MarshalAs(UnmanagedType.Interface)] out IConnectionPoint ppCP);
    }

    /// <summary>
    /// Base for ICompressor. Its five read-only properties use DispIds 100 to 0x68 (104) in
    /// declaration order, and any derived interface must keep that order.
    /// </summary>
    [Guid("C8F68EE1-45A8-4326-B308-27A7E8EA08A6"), TypeLibType((short)0x10c0), ComImport]
    public interface IController
    {
        [DispId(100)]
        IParameters Parameters
        {
            [DispId(100), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        [DispId(0x65)]
        bool IsAvailable
        {
            [DispId(0x65), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        [DispId(0x66)]
        string Name
        {
            [DispId(0x66), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        [DispId(0x67)]
        IExtensions Extensions
        {
            [DispId(0x67), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        [DispId(0x68)]
        IPropertyPages PropertyPages
        {
            [DispId(0x68), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// Every property is read-only and repeated with new. DispIds fall into two runs: 100 and 0x65
    /// (101) for Name and Id, then 200 through 0xd0 (208) for the frequency and coding values.
    /// </summary>
    [Guid("DC7CF56E-14D2-413D-981C-7D878951B8CF"), TypeLibType((short)0x10c0), ComImport]
    public interface IDVBBand : IBand
    {
        #pragma warning disable 109
        [DispId(100)]
        new string Name
        {
            [DispId(100), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        [DispId(0x65)]
        new int Id
        {
            [DispId(0x65), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        /// <summary>
        /// MidFrequency's DispId is written in decimal (200). The following ids are hex, 0xc9 = 201
        /// through 0xcf = 207, so the run is contiguous.
        /// </summary>
        [DispId(200)]
        new int MidFrequency
        {
            [DispId(200), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        [DispId(0xc9)]
        new int LowerFrequency
        {
            [DispId(0xc9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        [DispId(0xca)]
        new int UpperFrequency
        {
            [DispId(0xca), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        [DispId(0xcb)]
        new int InnerFEC
        {
            [DispId(0xcb), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        [DispId(0xcc)]
        new int InnerFECRate
        {
            [DispId(0xcc), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        [DispId(0xcd)]
        new int Modulation
        {
            [DispId(0xcd), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        [DispId(0xce)]
        new int OuterFEC
        {
            [DispId(0xce), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        [DispId(0xcf)]
        new int OuterFECRate
        {
            [DispId(0xcf), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        /// <summary>
        /// SymbolRate is last, at 0xd0 (208), so it takes the final slot. New members belong after
        /// it to keep existing slots unchanged.
        /// </summary>
        [DispId(0xd0)]
        new int SymbolRate
        {
            [DispId(0xd0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        #pragma warning restore 109
    }
}

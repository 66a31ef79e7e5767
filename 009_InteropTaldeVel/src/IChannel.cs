namespace Interop.TaldeVel
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Base of the tuner channels (IAnalogTvChannel, IDVBChannel, IFMRadioChannel), which redeclare
    /// Name and Id with the same DispIds.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("B2F1D8A4-5C3E-4E0B-9D57-2A61C0E4F7B1")]
    public interface IChannel
    {
        [DispId(100)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(101)]
        int Id { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    /// <summary>
    /// Channels of a tuner input, 1-based like the other collections of the library.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("6E0C93B7-1A4D-4F62-8C0E-3B9D5A7C21E4")]
    public interface IChannelList : IEnumerable
    {
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new IEnumerator GetEnumerator();
        [DispId(0)]
        IChannel this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    /// <summary>
    /// Channel list kept by the channel manager (IChannelManager3); a scan (ITuner3.StartScan3)
    /// adds the channels it finds to it.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("0B7E5D21-93C4-4A8F-B6E2-71D4C9A05F38")]
    public interface IChannelList3 : IEnumerable
    {
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// 1-based; the item is a channel object (IGetSetParamDisp, IChannel).
        /// </summary>
        [DispId(0)]
        object this[[In] int idx] { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new IEnumerator GetEnumerator();
        /// <summary>
        /// Makes a new channel object of the list's tuner type; it joins the list only by Add.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void Create([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object Item);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void Add([In, MarshalAs(UnmanagedType.IDispatch)] object Item);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void FindItem([In] int Id, [In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object Item);
        /// <summary>
        /// Removes the item at a 1-based position.
        /// </summary>
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void Remove([In] int Index);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveAll();
    }

    /// <summary>
    /// The channel list as IChannelManager3.ExportList hands it out (callers cast the
    /// IChannelList3 they get to it).
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("F05C8B3A-6D27-4E91-B4A3-8E2D19C760B5")]
    public interface IChannelList4 : IChannelList3
    {
        /// <summary>
        /// Removes the item whose id (propChannelId) is Id.
        /// </summary>
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveById([In] int Id);
    }
}

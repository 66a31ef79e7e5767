/*
 * Declares a COM class that can be created with new; each extern InternalCall method has no
 * managed body and is routed by the runtime to the COM object behind the class ID in the Guid,
 * under its DispId. Results come back through ref and out parameters that the COM side fills in:
 * lists, channels and ID collections.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Interop.TaldeVel
{
  /// <summary>
  /// FCanCreate together with ComImport lets new ChannelManagerClass() start the COM object for
  /// this class ID, and ClassInterfaceType.None stops an extra class interface from being
  /// generated.
  /// </summary>
  [ComImport]
  [TypeLibType(TypeLibTypeFlags.FCanCreate)]
  [ClassInterface(ClassInterfaceType.None)]
  [Guid("68682F8D-4773-43BF-9719-6F682CA7DFB1")]
  public class ChannelManagerClass : IChannelManager3, ChannelManager
  {
    [DispId(1)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ExportList([In] int Id, [Out][In][MarshalAs(UnmanagedType.Interface)] ref IChannelList3 channellist);

    [DispId(2)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ExportChannel([In] int listid, [In] int Id, [Out][In][MarshalAs(UnmanagedType.IDispatch)] ref object Channel);

    [DispId(3)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void Import([In] int cookie, [In][MarshalAs(UnmanagedType.IDispatch)] object Item);

    [DispId(4)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void QueryLists([In] _TunerType type, [Out][In][MarshalAs(UnmanagedType.Interface)] ref IIdCollection channellists);

    [DispId(5)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void QueryChannels([In] int listid, [Out][In][MarshalAs(UnmanagedType.Interface)] ref IIdCollection Channels);

    /// <summary>
    /// cookie is only written back, while channellist is sent in and read back out as an interface
    /// pointer.
    /// </summary>
    [DispId(6)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void Create([In] _TunerType type, out int cookie, [Out][In][MarshalAs(UnmanagedType.Interface)] ref IChannelList3 channellist);

    [DispId(7)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int Edit([In] int Id);

    [DispId(8)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void Unedit([In] int Id, [In] int cookie);
  }
}

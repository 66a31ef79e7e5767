/*
 * Declares the dispinterface a PVR object fires its events through, the delegates for events that
 * carry arguments, and the .NET event interfaces that tie each COM source interface to its event
 * provider. The events report filters being added, connected and rendered, each with a name and
 * the filter as IUnknown, and state changes with no arguments. A .NET subscriber adds handlers to
 * the _Event interface, and the provider named in its ComEventInterface attribute connects a sink
 * to the object's connection point.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Source interface of PvrClass (ComSourceInterfaces "Interop.TaldeVel._IPvrEvents"); its Guid
    /// is the one _IPvrEvents_EventProvider asks the connection point container for.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("46C4BD81-F7CA-4FB8-8027-702DCA02E651")]
    public interface _IPvrEvents
    {
        /// <summary>
        /// Calls reach the sink through IDispatch by DispId, so these numbers must match the ones
        /// the source fires. Renaming a method is harmless; renumbering it is not.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void OnPostRender([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.IUnknown)] object Filter);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void OnPreRender([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.IUnknown)] object Filter);
        /// <summary>
        /// The output-side name and filter come before the input-side pair. The delegates below
        /// keep the same order, so arguments reach handlers in the same positions.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void OnPostConnect([In, MarshalAs(UnmanagedType.BStr)] string OutName, [In, MarshalAs(UnmanagedType.IUnknown)] object OutFilter, [In, MarshalAs(UnmanagedType.BStr)] string InName, [In, MarshalAs(UnmanagedType.IUnknown)] object InFilter);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void OnPreConnect([In, MarshalAs(UnmanagedType.BStr)] string OutName, [In, MarshalAs(UnmanagedType.IUnknown)] object OutFilter, [In, MarshalAs(UnmanagedType.BStr)] string InName, [In, MarshalAs(UnmanagedType.IUnknown)] object InFilter);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void OnFilterAdded([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.IUnknown)] object Filter);
        /// <summary>
        /// DispIds 6 to 9 carry no arguments, so their handlers take none.
        /// </summary>
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        void OnDestroy();
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        void OnStop();
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        void OnPause();
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        void OnRun();
    }

    /// <summary>
    /// ComVisible(false) keeps the delegates out of any exported type library; only .NET
    /// subscribers use them.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IPvrEvents_OnPostRenderEventHandler(string Name, object Filter);
    [ComVisible(false)]
    public delegate void _IPvrEvents_OnPreRenderEventHandler(string Name, object Filter);
    [ComVisible(false)]
    public delegate void _IPvrEvents_OnPostConnectEventHandler(string OutName, object OutFilter, string InName, object InFilter);
    [ComVisible(false)]
    public delegate void _IPvrEvents_OnPreConnectEventHandler(string OutName, object OutFilter, string InName, object InFilter);
    [ComVisible(false)]
    public delegate void _IPvrEvents_OnFilterAddedEventHandler(string Name, object Filter);

    /// <summary>
    /// The events of _IPvrEvents as .NET events, as PvrClass offers them.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_IPvrEvents), typeof(_IPvrEvents_EventProvider))]
    public interface _IPvrEvents_Event
    {
        /// <summary>
        /// Each event matches a method of _IPvrEvents by name. Adding the first handler makes the
        /// provider advise the COM object's connection point, and removing handlers undoes it.
        /// </summary>
        event _IPvrEvents_OnPostRenderEventHandler OnPostRender;
        event _IPvrEvents_OnPreRenderEventHandler OnPreRender;
        event _IPvrEvents_OnPostConnectEventHandler OnPostConnect;
        event _IPvrEvents_OnPreConnectEventHandler OnPreConnect;
        event _IPvrEvents_OnFilterAddedEventHandler OnFilterAdded;
        event _IPvrEvents_OnDestroyEventHandler OnDestroy;
        event _IPvrEvents_OnStopEventHandler OnStop;
        event _IPvrEvents_OnPauseEventHandler OnPause;
        event _IPvrEvents_OnRunEventHandler OnRun;
    }

    /// <summary>
    /// The events of _ITunerConnectionEvents as .NET events, as TunerConnectionClass offers them.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_ITunerConnectionEvents), typeof(_ITunerConnectionEvents_EventProvider))]
    public interface _ITunerConnectionEvents_Event
    {
        /// <summary>
        /// Same pattern for the tuner connection events: each event maps to a method of
        /// _ITunerConnectionEvents and goes through its own provider.
        /// </summary>
        event _ITunerConnectionEvents_OnChannelChangeBeginEventHandler OnChannelChangeBegin;
        event _ITunerConnectionEvents_OnChannelChangeEndEventHandler OnChannelChangeEnd;
        event _ITunerConnectionEvents_OnChannelScanBeginEventHandler OnChannelScanBegin;
        event _ITunerConnectionEvents_OnChannelScanEndEventHandler OnChannelScanEnd;
        event _ITunerConnectionEvents_OnChannelFoundEventHandler OnChannelFound;
        event _ITunerConnectionEvents_OnScanInfoUpdateEventHandler OnScanInfoUpdate;
    }

    /// <summary>
    /// The events of _ITunerConnectionEvents3 as .NET events, as TunerConnection3Class offers them.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_ITunerConnectionEvents3), typeof(_ITunerConnectionEvents3_EventProvider))]
    public interface _ITunerConnectionEvents3_Event
    {
        /// <summary>
        /// These come from a separate source interface with its own provider, so subscribing here
        /// uses a different connection point than _ITunerConnectionEvents_Event.
        /// </summary>
        event _ITunerConnectionEvents3_OnChannelChangeBegin3EventHandler OnChannelChangeBegin3;
        event _ITunerConnectionEvents3_OnChannelChangeEnd3EventHandler OnChannelChangeEnd3;
        event _ITunerConnectionEvents3_OnChannelScanBegin3EventHandler OnChannelScanBegin3;
        event _ITunerConnectionEvents3_OnChannelScanEnd3EventHandler OnChannelScanEnd3;
        event _ITunerConnectionEvents3_OnChannelFound3EventHandler OnChannelFound3;
        event _ITunerConnectionEvents3_OnScanInfoUpdate3EventHandler OnScanInfoUpdate3;
    }
}

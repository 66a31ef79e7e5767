/*
 * Completes three COM event provider classes for the _IPvrEvents, _ITunerConnectionEvents and
 * _ITunerConnectionEvents3 source interfaces. Subscribing to or unsubscribing from an event of the
 * matching _Event interface calls the provider's add_X or remove_X method. All three keep the same
 * state: the connection point in m_ConnectionPoint and the list m_aEventSinkHelpers, where each
 * sink carries the cookie that Unadvise needs. Teardown runs under a lock on the provider.
 */
namespace Interop.TaldeVel
{
    using System.Runtime.InteropServices;

    // The other parts of the event providers: their add_X/remove_X methods joined to the events of
    // their _Event interfaces (C# implements those only as events), and the Finalize that Dispose
    // calls, which ends every connection still advised.
    internal sealed partial class _IPvrEvents_EventProvider
    {
        /// <summary>
        /// Each accessor is an explicit interface event, reached only through an _IPvrEvents_Event
        /// reference, and it only forwards the delegate to the matching add_ or remove_ method.
        /// </summary>
        event _IPvrEvents_OnPostRenderEventHandler _IPvrEvents_Event.OnPostRender { add { add_OnPostRender(value); } remove { remove_OnPostRender(value); } }
        event _IPvrEvents_OnPreRenderEventHandler _IPvrEvents_Event.OnPreRender { add { add_OnPreRender(value); } remove { remove_OnPreRender(value); } }
        event _IPvrEvents_OnPostConnectEventHandler _IPvrEvents_Event.OnPostConnect { add { add_OnPostConnect(value); } remove { remove_OnPostConnect(value); } }
        event _IPvrEvents_OnPreConnectEventHandler _IPvrEvents_Event.OnPreConnect { add { add_OnPreConnect(value); } remove { remove_OnPreConnect(value); } }
        event _IPvrEvents_OnFilterAddedEventHandler _IPvrEvents_Event.OnFilterAdded { add { add_OnFilterAdded(value); } remove { remove_OnFilterAdded(value); } }
        event _IPvrEvents_OnDestroyEventHandler _IPvrEvents_Event.OnDestroy { add { add_OnDestroy(value); } remove { remove_OnDestroy(value); } }
        event _IPvrEvents_OnStopEventHandler _IPvrEvents_Event.OnStop { add { add_OnStop(value); } remove { remove_OnStop(value); } }
        event _IPvrEvents_OnPauseEventHandler _IPvrEvents_Event.OnPause { add { add_OnPause(value); } remove { remove_OnPause(value); } }
        event _IPvrEvents_OnRunEventHandler _IPvrEvents_Event.OnRun { add { add_OnRun(value); } remove { remove_OnRun(value); } }

        void Finalize()
        {
            // The lock on the provider keeps teardown from running at the same time as other code
            // that locks the same object.
            lock (this)
            {
                // A null connection point means teardown has already run or nothing was connected,
                // so repeated calls do nothing.
                if (m_ConnectionPoint == null) return;
                // Every sink still in the list is unadvised with its own cookie, so the source
                // stops calling it before the connection point is released.
                foreach (_IPvrEvents_SinkHelper sink in m_aEventSinkHelpers) m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                // Releases the runtime callable wrapper of the connection point; the fields are
                // then cleared so a later call stops at the guard above.
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
    }
    internal sealed partial class _ITunerConnectionEvents_EventProvider
    {
        /// <summary>
        /// Same forwarding as in the _IPvrEvents provider, here for the tuner connection events.
        /// </summary>
        event _ITunerConnectionEvents_OnChannelChangeBeginEventHandler _ITunerConnectionEvents_Event.OnChannelChangeBegin { add { add_OnChannelChangeBegin(value); } remove { remove_OnChannelChangeBegin(value); } }
        event _ITunerConnectionEvents_OnChannelChangeEndEventHandler _ITunerConnectionEvents_Event.OnChannelChangeEnd { add { add_OnChannelChangeEnd(value); } remove { remove_OnChannelChangeEnd(value); } }
        event _ITunerConnectionEvents_OnChannelScanBeginEventHandler _ITunerConnectionEvents_Event.OnChannelScanBegin { add { add_OnChannelScanBegin(value); } remove { remove_OnChannelScanBegin(value); } }
        event _ITunerConnectionEvents_OnChannelScanEndEventHandler _ITunerConnectionEvents_Event.OnChannelScanEnd { add { add_OnChannelScanEnd(value); } remove { remove_OnChannelScanEnd(value); } }
        event _ITunerConnectionEvents_OnChannelFoundEventHandler _ITunerConnectionEvents_Event.OnChannelFound { add { add_OnChannelFound(value); } remove { remove_OnChannelFound(value); } }
        event _ITunerConnectionEvents_OnScanInfoUpdateEventHandler _ITunerConnectionEvents_Event.OnScanInfoUpdate { add { add_OnScanInfoUpdate(value); } remove { remove_OnScanInfoUpdate(value); } }

        /// <summary>
        /// Same teardown as above, over _ITunerConnectionEvents_SinkHelper sinks.
        /// </summary>
        void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint == null) return;
                foreach (_ITunerConnectionEvents_SinkHelper sink in m_aEventSinkHelpers) m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
    }
    internal sealed partial class _ITunerConnectionEvents3_EventProvider
    {
        /// <summary>
        /// Same forwarding again, for the numbered version 3 tuner connection events.
        /// </summary>
        event _ITunerConnectionEvents3_OnChannelChangeBegin3EventHandler _ITunerConnectionEvents3_Event.OnChannelChangeBegin3 { add { add_OnChannelChangeBegin3(value); } remove { remove_OnChannelChangeBegin3(value); } }
        event _ITunerConnectionEvents3_OnChannelChangeEnd3EventHandler _ITunerConnectionEvents3_Event.OnChannelChangeEnd3 { add { add_OnChannelChangeEnd3(value); } remove { remove_OnChannelChangeEnd3(value); } }
        event _ITunerConnectionEvents3_OnChannelScanBegin3EventHandler _ITunerConnectionEvents3_Event.OnChannelScanBegin3 { add { add_OnChannelScanBegin3(value); } remove { remove_OnChannelScanBegin3(value); } }
        event _ITunerConnectionEvents3_OnChannelScanEnd3EventHandler _ITunerConnectionEvents3_Event.OnChannelScanEnd3 { add { add_OnChannelScanEnd3(value); } remove { remove_OnChannelScanEnd3(value); } }
        event _ITunerConnectionEvents3_OnChannelFound3EventHandler _ITunerConnectionEvents3_Event.OnChannelFound3 { add { add_OnChannelFound3(value); } remove { remove_OnChannelFound3(value); } }
        event _ITunerConnectionEvents3_OnScanInfoUpdate3EventHandler _ITunerConnectionEvents3_Event.OnScanInfoUpdate3 { add { add_OnScanInfoUpdate3(value); } remove { remove_OnScanInfoUpdate3(value); } }

        /// <summary>
        /// Same teardown, over _ITunerConnectionEvents3_SinkHelper sinks.
        /// </summary>
        void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint == null) return;
                foreach (_ITunerConnectionEvents3_SinkHelper sink in m_aEventSinkHelpers) m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
    }
}

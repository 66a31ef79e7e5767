/*
 * Receives _IPvrEvents callbacks from the COM source and forwards each one to the matching public
 * delegate field, if that field is set. A callback whose delegate is null is ignored. The event
 * provider fills one delegate per instance and stores the advise cookie in m_dwCookie for the
 * later Unadvise.
 */
using System.Runtime.InteropServices;

namespace Interop.TaldeVel {
    /// <summary>
    ///  Helper class that implements the [_IPvrEvents] interface
    ///  and sinks the COM object's events for it.
    /// </summary>
    [ClassInterface( ClassInterfaceType.None )]
    public sealed class _IPvrEvents_SinkHelper : _IPvrEvents {
        /// <summary>
        /// Passes the name and filter object through unchanged; the null check keeps a sink advised
        /// for another event from throwing here.
        /// </summary>
        public void OnPostRender( string Name , object Filter ) {
            if ( m_OnPostRenderDelegate!=null ) m_OnPostRenderDelegate.Invoke( Name, Filter );
        }
        public void OnPreRender( string Name , object Filter ) {
            if ( m_OnPreRenderDelegate!=null ) m_OnPreRenderDelegate.Invoke( Name, Filter );
        }
        public void OnPostConnect( string OutName , object OutFilter , string InName , object InFilter ) {
            if ( m_OnPostConnectDelegate!=null ) m_OnPostConnectDelegate.Invoke( OutName, OutFilter, InName, InFilter );
        }
        public void OnPreConnect( string OutName , object OutFilter , string InName , object InFilter ) {
            if ( m_OnPreConnectDelegate!=null ) m_OnPreConnectDelegate.Invoke( OutName, OutFilter, InName, InFilter );
        }
        public void OnFilterAdded( string Name , object Filter ) {
            if ( m_OnFilterAddedDelegate!=null ) m_OnFilterAddedDelegate.Invoke( Name, Filter );
        }
        /// <summary>
        /// Parameterless callbacks such as this one simply invoke the delegate, when it is set.
        /// </summary>
        public void OnDestroy() {
            if ( m_OnDestroyDelegate!=null ) m_OnDestroyDelegate.Invoke();
        }
        public void OnStop() {
            if ( m_OnStopDelegate!=null ) m_OnStopDelegate.Invoke();
        }
        public void OnPause() {
            if ( m_OnPauseDelegate!=null ) m_OnPauseDelegate.Invoke();
        }
        public void OnRun() {
            if ( m_OnRunDelegate!=null ) m_OnRunDelegate.Invoke();
        }
        public _IPvrEvents_OnPostRenderEventHandler m_OnPostRenderDelegate;
        public _IPvrEvents_OnPreRenderEventHandler m_OnPreRenderDelegate;
        public _IPvrEvents_OnPostConnectEventHandler m_OnPostConnectDelegate;
        public _IPvrEvents_OnPreConnectEventHandler m_OnPreConnectDelegate;
        public _IPvrEvents_OnFilterAddedEventHandler m_OnFilterAddedDelegate;
        public _IPvrEvents_OnDestroyEventHandler m_OnDestroyDelegate;
        public _IPvrEvents_OnStopEventHandler m_OnStopDelegate;
        public _IPvrEvents_OnPauseEventHandler m_OnPauseDelegate;
        public _IPvrEvents_OnRunEventHandler m_OnRunDelegate;
        /// <summary>
        /// Cookie returned by Advise; the provider passes it to Unadvise when the subscription is
        /// removed. It is 0 until assigned.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// The internal constructor means only this assembly creates sinks. It starts with every
        /// delegate null and the cookie at 0.
        /// </summary>
        internal _IPvrEvents_SinkHelper() {
            m_dwCookie = 0;
            m_OnPostRenderDelegate = null;
            m_OnPreRenderDelegate = null;
            m_OnPostConnectDelegate = null;
            m_OnPreConnectDelegate = null;
            m_OnFilterAddedDelegate = null;
            m_OnDestroyDelegate = null;
            m_OnStopDelegate = null;
            m_OnPauseDelegate = null;
            m_OnRunDelegate = null;
        }
    }
}

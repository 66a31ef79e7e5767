/*
 * Receives _ITunerConnectionEvents3 callbacks on scan progress, found channels and channel
 * changes, and forwards each one to its public delegate field when that field is not null.
 * Callbacks with no delegate assigned are ignored. The m_dwCookie field holds an int cookie that
 * stays 0 until something assigns it.
 */
using System.Runtime.InteropServices;

namespace Interop.TaldeVel {
    /// <summary>
    ///  Helper class that implements the [_ITunerConnectionEvents3] interface
    ///  and sinks the COM object's events for it.
    /// </summary>
    [ClassInterface( ClassInterfaceType.None )]
    public sealed class _ITunerConnectionEvents3_SinkHelper : _ITunerConnectionEvents3 {
        /// <summary>
        /// Forwards the IScanInfo argument unchanged to the handler, if one is set.
        /// </summary>
        public void OnScanInfoUpdate3( IScanInfo scaninfo ) {
            if ( m_OnScanInfoUpdate3Delegate!=null ) m_OnScanInfoUpdate3Delegate.Invoke( scaninfo );
        }
        public void OnChannelFound3( object Channel ) {
            if ( m_OnChannelFound3Delegate!=null ) m_OnChannelFound3Delegate.Invoke( Channel );
        }
        /// <summary>
        /// Scan begin and end callbacks carry no arguments and just invoke their delegates.
        /// </summary>
        public void OnChannelScanEnd3() {
            if ( m_OnChannelScanEnd3Delegate!=null ) m_OnChannelScanEnd3Delegate.Invoke();
        }
        public void OnChannelScanBegin3() {
            if ( m_OnChannelScanBegin3Delegate!=null ) m_OnChannelScanBegin3Delegate.Invoke();
        }
        public void OnChannelChangeEnd3( object Channel ) {
            if ( m_OnChannelChangeEnd3Delegate!=null ) m_OnChannelChangeEnd3Delegate.Invoke( Channel );
        }
        public void OnChannelChangeBegin3( object Channel ) {
            if ( m_OnChannelChangeBegin3Delegate!=null ) m_OnChannelChangeBegin3Delegate.Invoke( Channel );
        }
        /// <summary>
        /// The delegate fields are public so code outside this class can assign them after
        /// construction; each field serves one callback.
        /// </summary>
        public _ITunerConnectionEvents3_OnScanInfoUpdate3EventHandler m_OnScanInfoUpdate3Delegate;
        public _ITunerConnectionEvents3_OnChannelFound3EventHandler m_OnChannelFound3Delegate;
        public _ITunerConnectionEvents3_OnChannelScanEnd3EventHandler m_OnChannelScanEnd3Delegate;
        public _ITunerConnectionEvents3_OnChannelScanBegin3EventHandler m_OnChannelScanBegin3Delegate;
        public _ITunerConnectionEvents3_OnChannelChangeEnd3EventHandler m_OnChannelChangeEnd3Delegate;
        public _ITunerConnectionEvents3_OnChannelChangeBegin3EventHandler m_OnChannelChangeBegin3Delegate;
        public int m_dwCookie;

        /// <summary>
        /// Only code in this assembly can create this sink. It starts with every delegate null and
        /// the cookie at 0.
        /// </summary>
        internal _ITunerConnectionEvents3_SinkHelper() {
            m_dwCookie = 0;
            m_OnScanInfoUpdate3Delegate = null;
            m_OnChannelFound3Delegate = null;
            m_OnChannelScanEnd3Delegate = null;
            m_OnChannelScanBegin3Delegate = null;
            m_OnChannelChangeEnd3Delegate = null;
            m_OnChannelChangeBegin3Delegate = null;
        }
    }
}

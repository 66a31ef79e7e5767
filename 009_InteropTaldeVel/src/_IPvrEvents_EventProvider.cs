/*
 * Bridges COM connection-point events for the _IPvrEvents interface to .NET delegates. The
 * constructor stores the source object's connection-point container. The first add_ call runs
 * Init, which looks up the connection point and creates the sink list. Each add_ call creates and
 * advises its own _IPvrEvents_SinkHelper holding one handler. Each remove_ call unadvises the
 * first matching sink. Removing the last sink in the list releases the connection point and clears
 * both fields, so a later add_ runs Init again.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace Interop.TaldeVel {
    /// <summary>
    ///  Event support class for:
    ///  Interop.TaldeVel._IPvrEvents.
    ///  Only the add / remove methods are supported - no direct
    ///   methods to invoke specific events, no support for conditional
    ///   access and no support for any additional methods.
    /// </summary>
    internal sealed partial class _IPvrEvents_EventProvider : 
        _IPvrEvents_Event ,
        IDisposable {
        /// <summary>
        /// Looks up the connection point on the container given to the constructor and starts an
        /// empty sink list. It is called only under the lock, from an add_ method, when
        /// m_ConnectionPoint is null.
        /// </summary>
        private void Init() {
            UCOMIConnectionPoint LCP = null;
            // Interface ID of the outgoing event interface whose connection point is requested; it
            // is rebuilt on each Init call.
            Guid LGuid = new Guid( new byte[] { 129, 189, 196, 70, 202, 247, 184, 79, 128, 39, 112, 45, 202, 2, 230, 81 } );
            // If this lookup throws, neither field is assigned and the calling add_ fails before
            // any sink is advised.
            m_ConnectionPointContainer.FindConnectionPoint(
                ref LGuid, out LCP );
            m_ConnectionPoint = LCP;
            // A fresh list is created on each Init, because the last successful remove_ sets the
            // previous list to null.
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Subscribes a handler by giving it a dedicated sink object with its own advise cookie.
        /// Adding the same handler twice creates two sinks, and one remove_ call then removes only
        /// one of them.
        /// </summary>
        public void add_OnPostRender( _IPvrEvents_OnPostRenderEventHandler handler ) {
            // Locking on the provider instance serializes every add_ and remove_ call, since all
            // of them share the sink list and the connection point.
            lock( this ) {
                // A null connection point means nothing is subscribed yet, or the last sink was
                // removed, so the lookup has to be done again.
                if ( m_ConnectionPoint==null ) Init();
                _IPvrEvents_SinkHelper LEventSink = new _IPvrEvents_SinkHelper();
                int LCookie = 0;
                // Advise hands the sink to the COM source and returns the cookie that Unadvise
                // needs later, so the cookie is stored on the sink itself.
                m_ConnectionPoint.Advise( LEventSink, out LCookie );
                LEventSink.m_dwCookie = LCookie;
                // Combining the sink's still-null delegate with the handler yields just the
                // handler, so each sink carries exactly one subscriber.
                LEventSink.m_OnPostRenderDelegate = (_IPvrEvents_OnPostRenderEventHandler)System.Delegate.Combine( LEventSink.m_OnPostRenderDelegate , handler );
                // The sink is listed only after Advise succeeds, so a failed Advise leaves no
                // entry that remove_ could try to unadvise.
                m_aEventSinkHelpers.Add( LEventSink );
            }
        }
        /// <summary>
        /// Unsubscribes by scanning for the first sink whose OnPostRender delegate equals the
        /// handler. Delegate equality compares target and method, so an equivalent delegate
        /// instance also matches. If nothing matches, nothing changes.
        /// </summary>
        public void remove_OnPostRender( _IPvrEvents_OnPostRenderEventHandler handler ) {
            lock( this ) {
                // A null list means no add_ has run since construction or since the last sink was
                // removed, so there is nothing to unadvise.
                if ( m_aEventSinkHelpers==null ) return;
                int Li = m_aEventSinkHelpers.Count;
                // The count is captured before any removal; it bounds the loop and later decides
                // whether this was the last sink.
                int LoopTo = Li;
                for ( Li = 0 ; Li<LoopTo ; Li++ ) {
                    var LEventSink = (_IPvrEvents_SinkHelper)m_aEventSinkHelpers[Li];
                    // Sinks created for other events leave this delegate null, so the null check
                    // skips them in the shared list.
                    if ( LEventSink.m_OnPostRenderDelegate!=null 
                        && LEventSink.m_OnPostRenderDelegate.Equals( handler ) ) {
                        // The loop breaks right after RemoveAt, so the shifted indexes are never
                        // read.
                        m_aEventSinkHelpers.RemoveAt( Li );
                        m_ConnectionPoint.Unadvise( LEventSink.m_dwCookie );
                        // The count covers sinks for every event type. With 2 sinks LoopTo is 2,
                        // so the method stops here and the connection point stays in use. With 1
                        // sink LoopTo is 1, so the method goes on to tear everything down.
                        if ( LoopTo>1 ) break;
                        // Releases the runtime callable wrapper for the connection point once no
                        // sinks remain.
                        Marshal.ReleaseComObject( m_ConnectionPoint );
                        // Clearing both fields makes the next add_ call run Init again and makes
                        // further remove_ calls return early.
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Same subscribe pattern as add_OnPostRender, filling only the OnPreRender delegate of a
        /// new sink.
        /// </summary>
        public void add_OnPreRender( _IPvrEvents_OnPreRenderEventHandler handler ) {
            lock( this ) {
                if ( m_ConnectionPoint==null ) Init();
                _IPvrEvents_SinkHelper LEventSink = new _IPvrEvents_SinkHelper();
                int LCookie = 0;
                m_ConnectionPoint.Advise( LEventSink, out LCookie );
                LEventSink.m_dwCookie = LCookie;
                LEventSink.m_OnPreRenderDelegate = (_IPvrEvents_OnPreRenderEventHandler)System.Delegate.Combine( LEventSink.m_OnPreRenderDelegate , handler );
                m_aEventSinkHelpers.Add( LEventSink );
            }
        }
        /// <summary>
        /// Same unsubscribe pattern as remove_OnPostRender, matching on the OnPreRender delegate.
        /// The teardown depends on the total sink count, not on the count of OnPreRender sinks.
        /// </summary>
        public void remove_OnPreRender( _IPvrEvents_OnPreRenderEventHandler handler ) {
            lock( this ) {
                if ( m_aEventSinkHelpers==null ) return;
                int Li = m_aEventSinkHelpers.Count;
                int LoopTo = Li;
                for ( Li = 0 ; Li<LoopTo ; Li++ ) {
                    var LEventSink = (_IPvrEvents_SinkHelper)m_aEventSinkHelpers[Li];
                    if ( LEventSink.m_OnPreRenderDelegate!=null 
                        && LEventSink.m_OnPreRenderDelegate.Equals( handler ) ) {
                        m_aEventSinkHelpers.RemoveAt( Li );
                        m_ConnectionPoint.Unadvise( LEventSink.m_dwCookie );
                        if ( LoopTo>1 ) break;
                        Marshal.ReleaseComObject( m_ConnectionPoint );
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes an OnPostConnect handler through its own advised sink, as the other add_
        /// methods do.
        /// </summary>
        public void add_OnPostConnect( _IPvrEvents_OnPostConnectEventHandler handler ) {
            lock( this ) {
                if ( m_ConnectionPoint==null ) Init();
                _IPvrEvents_SinkHelper LEventSink = new _IPvrEvents_SinkHelper();
                int LCookie = 0;
                m_ConnectionPoint.Advise( LEventSink, out LCookie );
                LEventSink.m_dwCookie = LCookie;
                LEventSink.m_OnPostConnectDelegate = (_IPvrEvents_OnPostConnectEventHandler)System.Delegate.Combine( LEventSink.m_OnPostConnectDelegate , handler );
                m_aEventSinkHelpers.Add( LEventSink );
            }
        }
        /// <summary>
        /// Finds and unadvises the first sink whose OnPostConnect delegate equals the handler. It
        /// releases the connection point only if that sink was the last one in the list.
        /// </summary>
        public void remove_OnPostConnect( _IPvrEvents_OnPostConnectEventHandler handler ) {
            lock( this ) {
                if ( m_aEventSinkHelpers==null ) return;
                int Li = m_aEventSinkHelpers.Count;
                int LoopTo = Li;
                for ( Li = 0 ; Li<LoopTo ; Li++ ) {
                    var LEventSink = (_IPvrEvents_SinkHelper)m_aEventSinkHelpers[Li];
                    if ( LEventSink.m_OnPostConnectDelegate!=null 
                        && LEventSink.m_OnPostConnectDelegate.Equals( handler ) ) {
                        m_aEventSinkHelpers.RemoveAt( Li );
                        m_ConnectionPoint.Unadvise( LEventSink.m_dwCookie );
                        if ( LoopTo>1 ) break;
                        Marshal.ReleaseComObject( m_ConnectionPoint );
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes an OnPreConnect handler with a new sink and stores that sink's cookie.
        /// </summary>
        public void add_OnPreConnect( _IPvrEvents_OnPreConnectEventHandler handler ) {
            lock( this ) {
                if ( m_ConnectionPoint==null ) Init();
                _IPvrEvents_SinkHelper LEventSink = new _IPvrEvents_SinkHelper();
                int LCookie = 0;
                m_ConnectionPoint.Advise( LEventSink, out LCookie );
                LEventSink.m_dwCookie = LCookie;
                LEventSink.m_OnPreConnectDelegate = (_IPvrEvents_OnPreConnectEventHandler)System.Delegate.Combine( LEventSink.m_OnPreConnectDelegate , handler );
                m_aEventSinkHelpers.Add( LEventSink );
            }
        }
        /// <summary>
        /// Removes one OnPreConnect subscription using the same scan, unadvise and last-sink
        /// teardown as the other remove_ methods.
        /// </summary>
        public void remove_OnPreConnect( _IPvrEvents_OnPreConnectEventHandler handler ) {
            lock( this ) {
                if ( m_aEventSinkHelpers==null ) return;
                int Li = m_aEventSinkHelpers.Count;
                int LoopTo = Li;
                for ( Li = 0 ; Li<LoopTo ; Li++ ) {
                    var LEventSink = (_IPvrEvents_SinkHelper)m_aEventSinkHelpers[Li];
                    if ( LEventSink.m_OnPreConnectDelegate!=null 
                        && LEventSink.m_OnPreConnectDelegate.Equals( handler ) ) {
                        m_aEventSinkHelpers.RemoveAt( Li );
                        m_ConnectionPoint.Unadvise( LEventSink.m_dwCookie );
                        if ( LoopTo>1 ) break;
                        Marshal.ReleaseComObject( m_ConnectionPoint );
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes an OnFilterAdded handler through a dedicated advised sink.
        /// </summary>
        public void add_OnFilterAdded( _IPvrEvents_OnFilterAddedEventHandler handler ) {
            lock( this ) {
                if ( m_ConnectionPoint==null ) Init();
                _IPvrEvents_SinkHelper LEventSink = new _IPvrEvents_SinkHelper();
                int LCookie = 0;
                m_ConnectionPoint.Advise( LEventSink, out LCookie );
                LEventSink.m_dwCookie = LCookie;
                LEventSink.m_OnFilterAddedDelegate = (_IPvrEvents_OnFilterAddedEventHandler)System.Delegate.Combine( LEventSink.m_OnFilterAddedDelegate , handler );
                m_aEventSinkHelpers.Add( LEventSink );
            }
        }
        /// <summary>
        /// Unadvises the first sink whose OnFilterAdded delegate equals the handler, and does
        /// nothing if no sink matches.
        /// </summary>
        public void remove_OnFilterAdded( _IPvrEvents_OnFilterAddedEventHandler handler ) {
            lock( this ) {
                if ( m_aEventSinkHelpers==null ) return;
                int Li = m_aEventSinkHelpers.Count;
                int LoopTo = Li;
                for ( Li = 0 ; Li<LoopTo ; Li++ ) {
                    var LEventSink = (_IPvrEvents_SinkHelper)m_aEventSinkHelpers[Li];
                    if ( LEventSink.m_OnFilterAddedDelegate!=null 
                        && LEventSink.m_OnFilterAddedDelegate.Equals( handler ) ) {
                        m_aEventSinkHelpers.RemoveAt( Li );
                        m_ConnectionPoint.Unadvise( LEventSink.m_dwCookie );
                        if ( LoopTo>1 ) break;
                        Marshal.ReleaseComObject( m_ConnectionPoint );
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes an OnDestroy handler; the sink's parameterless OnDestroy callback forwards to
        /// it.
        /// </summary>
        public void add_OnDestroy( _IPvrEvents_OnDestroyEventHandler handler ) {
            lock( this ) {
                if ( m_ConnectionPoint==null ) Init();
                _IPvrEvents_SinkHelper LEventSink = new _IPvrEvents_SinkHelper();
                int LCookie = 0;
                m_ConnectionPoint.Advise( LEventSink, out LCookie );
                LEventSink.m_dwCookie = LCookie;
                LEventSink.m_OnDestroyDelegate = (_IPvrEvents_OnDestroyEventHandler)System.Delegate.Combine( LEventSink.m_OnDestroyDelegate , handler );
                m_aEventSinkHelpers.Add( LEventSink );
            }
        }
        /// <summary>
        /// Removes one OnDestroy subscription. If this was the only sink of any kind, the
        /// connection point is released.
        /// </summary>
        public void remove_OnDestroy( _IPvrEvents_OnDestroyEventHandler handler ) {
            lock( this ) {
                if ( m_aEventSinkHelpers==null ) return;
                int Li = m_aEventSinkHelpers.Count;
                int LoopTo = Li;
                for ( Li = 0 ; Li<LoopTo ; Li++ ) {
                    var LEventSink = (_IPvrEvents_SinkHelper)m_aEventSinkHelpers[Li];
                    if ( LEventSink.m_OnDestroyDelegate!=null 
                        && LEventSink.m_OnDestroyDelegate.Equals( handler ) ) {
                        m_aEventSinkHelpers.RemoveAt( Li );
                        m_ConnectionPoint.Unadvise( LEventSink.m_dwCookie );
                        if ( LoopTo>1 ) break;
                        Marshal.ReleaseComObject( m_ConnectionPoint );
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes an OnStop handler via a new advised sink.
        /// </summary>
        public void add_OnStop( _IPvrEvents_OnStopEventHandler handler ) {
            lock( this ) {
                if ( m_ConnectionPoint==null ) Init();
                _IPvrEvents_SinkHelper LEventSink = new _IPvrEvents_SinkHelper();
                int LCookie = 0;
                m_ConnectionPoint.Advise( LEventSink, out LCookie );
                LEventSink.m_dwCookie = LCookie;
                LEventSink.m_OnStopDelegate = (_IPvrEvents_OnStopEventHandler)System.Delegate.Combine( LEventSink.m_OnStopDelegate , handler );
                m_aEventSinkHelpers.Add( LEventSink );
            }
        }
        /// <summary>
        /// Removes the first sink matching the OnStop handler and unadvises it using the cookie
        /// stored on that sink.
        /// </summary>
        public void remove_OnStop( _IPvrEvents_OnStopEventHandler handler ) {
            lock( this ) {
                if ( m_aEventSinkHelpers==null ) return;
                int Li = m_aEventSinkHelpers.Count;
                int LoopTo = Li;
                for ( Li = 0 ; Li<LoopTo ; Li++ ) {
                    var LEventSink = (_IPvrEvents_SinkHelper)m_aEventSinkHelpers[Li];
                    if ( LEventSink.m_OnStopDelegate!=null 
                        && LEventSink.m_OnStopDelegate.Equals( handler ) ) {
                        m_aEventSinkHelpers.RemoveAt( Li );
                        m_ConnectionPoint.Unadvise( LEventSink.m_dwCookie );
                        if ( LoopTo>1 ) break;
                        Marshal.ReleaseComObject( m_ConnectionPoint );
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes an OnPause handler via a new advised sink.
        /// </summary>
        public void add_OnPause( _IPvrEvents_OnPauseEventHandler handler ) {
            lock( this ) {
                if ( m_ConnectionPoint==null ) Init();
                _IPvrEvents_SinkHelper LEventSink = new _IPvrEvents_SinkHelper();
                int LCookie = 0;
                m_ConnectionPoint.Advise( LEventSink, out LCookie );
                LEventSink.m_dwCookie = LCookie;
                LEventSink.m_OnPauseDelegate = (_IPvrEvents_OnPauseEventHandler)System.Delegate.Combine( LEventSink.m_OnPauseDelegate , handler );
                m_aEventSinkHelpers.Add( LEventSink );
            }
        }
        /// <summary>
        /// Removes one OnPause subscription with the shared scan-and-unadvise logic.
        /// </summary>
        public void remove_OnPause( _IPvrEvents_OnPauseEventHandler handler ) {
            lock( this ) {
                if ( m_aEventSinkHelpers==null ) return;
                int Li = m_aEventSinkHelpers.Count;
                int LoopTo = Li;
                for ( Li = 0 ; Li<LoopTo ; Li++ ) {
                    var LEventSink = (_IPvrEvents_SinkHelper)m_aEventSinkHelpers[Li];
                    if ( LEventSink.m_OnPauseDelegate!=null 
                        && LEventSink.m_OnPauseDelegate.Equals( handler ) ) {
                        m_aEventSinkHelpers.RemoveAt( Li );
                        m_ConnectionPoint.Unadvise( LEventSink.m_dwCookie );
                        if ( LoopTo>1 ) break;
                        Marshal.ReleaseComObject( m_ConnectionPoint );
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes an OnRun handler via a new advised sink.
        /// </summary>
        public void add_OnRun( _IPvrEvents_OnRunEventHandler handler ) {
            lock( this ) {
                if ( m_ConnectionPoint==null ) Init();
                _IPvrEvents_SinkHelper LEventSink = new _IPvrEvents_SinkHelper();
                int LCookie = 0;
                m_ConnectionPoint.Advise( LEventSink, out LCookie );
                LEventSink.m_dwCookie = LCookie;
                LEventSink.m_OnRunDelegate = (_IPvrEvents_OnRunEventHandler)System.Delegate.Combine( LEventSink.m_OnRunDelegate , handler );
                m_aEventSinkHelpers.Add( LEventSink );
            }
        }
        /// <summary>
        /// Removes one OnRun subscription. Like every remove_, it stops after the first match even
        /// if other sinks hold an equal handler.
        /// </summary>
        public void remove_OnRun( _IPvrEvents_OnRunEventHandler handler ) {
            lock( this ) {
                if ( m_aEventSinkHelpers==null ) return;
                int Li = m_aEventSinkHelpers.Count;
                int LoopTo = Li;
                for ( Li = 0 ; Li<LoopTo ; Li++ ) {
                    var LEventSink = (_IPvrEvents_SinkHelper)m_aEventSinkHelpers[Li];
                    if ( LEventSink.m_OnRunDelegate!=null 
                        && LEventSink.m_OnRunDelegate.Equals( handler ) ) {
                        m_aEventSinkHelpers.RemoveAt( Li );
                        m_ConnectionPoint.Unadvise( LEventSink.m_dwCookie );
                        if ( LoopTo>1 ) break;
                        Marshal.ReleaseComObject( m_ConnectionPoint );
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The cast asks the COM object for its connection-point container interface and throws
        /// InvalidCastException if the object does not support it. No connection point is looked up
        /// until the first add_ call.
        /// </summary>
        public _IPvrEvents_EventProvider( object handler ) {
            m_ConnectionPointContainer = (UCOMIConnectionPointContainer)handler;
        }

        /// <summary>
        /// Runs the type's finalization logic right away, then tells the garbage collector not to
        /// run the finalizer again for this instance.
        /// </summary>
        public void Dispose() {
            Finalize();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Assigned only in the constructor; Init reads it on every lazy lookup.
        /// </summary>
        private UCOMIConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds the advised sinks for every event type in one list. It is null before the first
        /// add_ and after the last sink is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until Init runs and again after the last sink is removed; add_ methods use null as
        /// the signal to call Init.
        /// </summary>
        private UCOMIConnectionPoint m_ConnectionPoint;
    }
}

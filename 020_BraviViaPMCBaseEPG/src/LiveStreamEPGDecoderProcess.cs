/*
 * Keeps an EPG entry for the current channel available while the shared player process is playing,
 * and raises EPGEntryAvailable whenever one is found. Player events (object change, player
 * activation, a change to Playing) arm a timer. When it fires, StartEPGDecode either raises the
 * event and re-arms for just after the entry ends, or starts an EPGSyncProcess in live-stream
 * mode; when that finishes, its handler makes the same check. The timer, the sync process and the
 * tracked player and object are state shared by these handlers. StartImplementation hooks the
 * player process and StopImplementation unhooks it.
 */
#region namespaces

using System;

using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Processes;
using BraviVia.OOF;
using BraviVia.QUASL;

#endregion

namespace BraviVia.PMC.Base.EPG {
    public partial class LiveStreamEPGDecoderProcess : PMCWorkerProcess {
        #region singleton
        /// <summary>
        /// singleton instance of LiveStreamEPGDecoderProcess
        /// </summary>
        private static LiveStreamEPGDecoderProcess _instance;

        /// <summary>
        /// Player process whose Channel, CurrentObject and Player drive decoding; set from
        /// PlayerProcess.Instance here and replaceable through Process.
        /// </summary>
        private PlayerProcess _process;

        #endregion
        #region private fields
        #endregion

        /// <summary>
        /// Created on first arm and then reused; each Elapsed stops it, so it fires once per
        /// arming.
        /// </summary>
        private System.Timers.Timer _syncStartTimer;

        /// <summary>
        /// Sync process currently running, or null; cleared by _syncProcess_WorkerDone.
        /// </summary>
        private EPGSyncProcess _syncProcess;

        /// <summary>
        /// Last CurrentObject handled, so a repeated notification for the same object is ignored.
        /// </summary>
        private object _currentObject = null;

        /// <summary>
        /// Player whose PlayerStateChanged handler is attached; it stays set across
        /// StopImplementation so a restart can re-attach it.
        /// </summary>
        private IPlayer _currentPlayer;
        #region properties
        /// <summary>
        /// singleton
        /// </summary>
        public static LiveStreamEPGDecoderProcess Instance {
            // Created on first access; the constructor is public, so other instances can still be
            // made directly.
            get {
                if( _instance == null ) {
                    _instance = new LiveStreamEPGDecoderProcess();
                }
                return _instance;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// constructor
        /// call base constructor
        /// </summary>
        public LiveStreamEPGDecoderProcess() : base("LiveStreamEPGDecoderProcess") {
            _process = PlayerProcess.Instance;
        }
        #endregion

        #region events
        private EventHandler _epgEntryAvailable;
        public event EventHandler EPGEntryAvailable {
			// Adding and removing lock on this instance, so subscriptions from different threads
			// do not lose delegates.
			add {
				lock (this)
				{
					_epgEntryAvailable += value;
				}
			}
			remove {
				lock (this)
				{
					_epgEntryAvailable -= value;
				}
			}
        }
        #endregion

        #region PlayerProcess
        public PlayerProcess Process {
            get {
                if( _process == null ) {
                    Process = PlayerProcess.Instance;
                }
                return _process;
            }
            // Replacing a non-null process stops the worker so its handlers leave the old one; it
            // restarts only if it was running and the new value is not null.
            set {
                if( value != _process ) {
                    bool running = IsRunning();
                    if( _process != null ) {
                        Stop();
                    }
                    _process = value;
                    if( _process != null ) {
                        if( running ) {
                            Start();
                        }
                    }
                }
            }
        }
        #endregion

        #region methods

        #region startsynctimer 
        /// <summary>
        /// Picks the first delay: 2 s when the channel already has an entry, otherwise 10 s, which
        /// includes the case of no channel.
        /// </summary>
        private void StartSyncStartTimer() {
            Channel channel = GetCurrentChannel();
            if( channel != null ) {
                EPGEntry entry = GetEPGEntry( channel );
                if( entry != null ) {
                    StartSyncStartTimer( 2000 );
                    return;
                }
            }
            StartSyncStartTimer( 10000 );
        }

        /// <summary>
        /// Stopping before setting Interval restarts the countdown, so re-arming replaces a pending
        /// fire instead of adding one. The time is in milliseconds and must be positive for
        /// System.Timers.Timer.
        /// </summary>
        private void StartSyncStartTimer( int time ) {
            if( _syncStartTimer == null ) {
                _syncStartTimer = new System.Timers.Timer();
                // The handler is attached only when the timer is created, so repeated arming never
                // doubles callbacks.
                _syncStartTimer.Elapsed += new System.Timers.ElapsedEventHandler( _syncStartTimer_Elapsed );
            }
            _syncStartTimer.Stop();
            _syncStartTimer.Interval = time;
            _syncStartTimer.Start();
        }

        private void StopSyncStartTimer() {
            if( _syncStartTimer != null ) {
                _syncStartTimer.Stop();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread; the Stop keeps the auto-resetting timer from firing again
        /// until something re-arms it.
        /// </summary>
        private void _syncStartTimer_Elapsed( object sender, System.Timers.ElapsedEventArgs e ) {
            PTrace.D2( PTraceConfig.DefaultTraceModule, "timer elapsed" );
            _syncStartTimer.Stop();
            StartEPGDecode();
        }
        #endregion

        #region startEPGDecode
        private void StartEPGDecode() {
            Channel channel = GetCurrentChannel();
            if( channel == null ) {
                return;
            }
            EPGEntry epgEntry = GetEPGEntry( channel );
            if( epgEntry != null ) {
                RaiseEPGEntryAvailableEvent();
                // EndTime is compared with UTC now. Example: an entry ending 5 s from now gives
                // 5000 + 40 = 5040 ms. If the entry has already ended, delay is 0 or less and
                // nothing re-arms until a player event.
                int delay = (int)( ( epgEntry.EndTime.Ticks - DateTime.Now.ToUniversalTime().Ticks ) / TimeSpan.TicksPerMillisecond ) + 40;		//add delay for EPG to be updated
                if( delay > 0 ) {
                    StartSyncStartTimer( delay );
                }
            } else {
                // With the setting off (it defaults to true), no decoder starts; it only checks
                // again in 2 min for an entry found some other way.
                if( !PMC.PMCSettingsManager.PmcSettingsManager.GetInstance().GetPropertyAsBool( "EPG.LiveStreamDecoder.Enable", true ) ) {
                    StartSyncStartTimer( 120000 );	//check after 2 min if entry is available now
                    return;
                }
                // The old process is detached before it is stopped, so its done or ending events
                // cannot clear the new _syncProcess.
                if( _syncProcess != null ) {
                    _syncProcess.WorkerDone -= new EventHandler( _syncProcess_WorkerDone );
                    _syncProcess.ProcessEnding -= new EventHandler( _syncProcess_WorkerDone );
                    _syncProcess.Stop();
                }
                _syncProcess = new EPGSyncProcess();
                // WorkerDone and ProcessEnding share one handler; the null check there turns the
                // second notification into a no-op.
                _syncProcess.WorkerDone += new EventHandler( _syncProcess_WorkerDone );
                _syncProcess.ProcessEnding += new EventHandler( _syncProcess_WorkerDone );
                _syncProcess.Channel = channel;
                _syncProcess.Mode = EPGDecoderMode.LiveStream;
                _syncProcess.Start();
                _syncProcess.Priority = System.Threading.ThreadPriority.Lowest;
            }
        }
        #endregion

        #region StopEPGDecode
        /// <summary>
        /// Only stops the process; the reference is kept, and _syncProcess_WorkerDone clears it.
        /// </summary>
        private void StopEPGDecode() {
            if( _syncProcess != null ) {
                _syncProcess.Stop();
            }
        }

        #region _syncProcess_WorkerDone
        /// <summary>
        /// If there is still no entry after the sync, nothing re-arms the timer, and the next try
        /// waits for a player event.
        /// </summary>
        private void _syncProcess_WorkerDone( object sender, EventArgs e ) {
            if( _syncProcess != null ) {
                _syncProcess = null;
                Channel channel = GetCurrentChannel();
                if( channel != null ) {
                    EPGEntry entry = GetEPGEntry( channel );
                    if( entry != null ) {
                        RaiseEPGEntryAvailableEvent();
                        int delay = (int)( ( entry.EndTime.Ticks - DateTime.Now.ToUniversalTime().Ticks ) / TimeSpan.TicksPerMillisecond ) + 40;		//add delay for EPG to be updated
                        if( delay > 0 ) {
                            StartSyncStartTimer( delay );
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        private Channel GetCurrentChannel() {
            return Process.Channel;
        }

        #region GetEpgEntry
        private EPGEntry GetEPGEntry( Channel channel ) {
            return EPGEntryHelper.GetEPGEntry( channel );
        }
        #endregion

        #region RaiseEPGEntryAvailableEvent
        /// <summary>
        /// Exceptions from subscribers are swallowed so the timer or sync callback goes on; a
        /// throwing subscriber still keeps later delegates in the chain from running.
        /// </summary>
        private void RaiseEPGEntryAvailableEvent() {
            if( _epgEntryAvailable != null ) {
                try {
                    _epgEntryAvailable( this, EventArgs.Empty );
                } catch {
                }
            }
        }
        #endregion

        #region _process_CurrentObjectChanged
        /// <summary>
        /// Handles a new current object: moves the state handler if the player changed, stops any
        /// running decode, and arms the timer if the new player is already Playing.
        /// </summary>
        private void _process_CurrentObjectChanged( object sender, EventArgs e ) {
            if( _process.CurrentObject == _currentObject ) {
                return;
            }
            _currentObject = _process.CurrentObject;
            // playerChanged is true when the player has changed. Only then are the handlers moved, so the
            // same player is never subscribed twice.
            bool playerChanged = _process.Player == _currentPlayer ? false : true;
            if( playerChanged && _currentPlayer != null ) {
                _currentPlayer.PlayerStateChanged -= new EventHandler( Player_PlayerStateChanged );
            }
            StopEPGDecode();
            _currentPlayer = _process.Player;
            if( _currentPlayer != null ) {
                if( playerChanged ) {
                    _currentPlayer.PlayerStateChanged += new EventHandler( Player_PlayerStateChanged );
                }
                if( _currentPlayer.PlayerState == PlayerState.Playing ) {
                    StartSyncStartTimer();
                }
            }
        }

        /// <summary>
        /// Activation is handled as an object change, so it does nothing if CurrentObject is
        /// unchanged.
        /// </summary>
        private void Process_PlayerActivated( object sender, EventArgs e ) {
            _process_CurrentObjectChanged( sender, e );
        }

        private void Player_PlayerStateChanged( object sender, EventArgs e ) {
            // The sender check ignores late events from a player no longer tracked; changes to
            // states other than Playing leave the timer as it is.
            if( sender == _currentPlayer && _currentPlayer.PlayerState == PlayerState.Playing ) {
                StartSyncStartTimer();
            }
        }

        #endregion

        #endregion

        #region WorkProcess Overides
        /// <summary>
        /// Re-attaches the remembered player, whose handler StopImplementation removed; on a first
        /// start it is null and gets hooked at the first object change.
        /// </summary>
        public override void StartImplementation() {
            Process.CurrentObjectChanged += new EventHandler( _process_CurrentObjectChanged );
            Process.PlayerActivated += new EventHandler( Process_PlayerActivated );
            if( _currentPlayer != null ) {
                _currentPlayer.PlayerStateChanged += new EventHandler( Player_PlayerStateChanged );
            }
            base.StartImplementation();
        }

        /// <summary>
        /// _currentPlayer and _currentObject are kept, so after a restart a notification for the
        /// same object is still ignored.
        /// </summary>
        public override void StopImplementation() {
            StopSyncStartTimer();
            Process.CurrentObjectChanged -= new EventHandler( _process_CurrentObjectChanged );
            Process.PlayerActivated -= new EventHandler( Process_PlayerActivated );
            if( _currentPlayer != null ) {
                _currentPlayer.PlayerStateChanged -= new EventHandler( Player_PlayerStateChanged );
            }
            StopEPGDecode();
            base.StopImplementation();
        }
        /// <summary>
        /// Empty: all work is driven by events and the timer.
        /// </summary>
        protected override void RunWorker() { }
        #endregion
    }
}

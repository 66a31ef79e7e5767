/*
 * Counts plays of media items: it follows the player process's current object and player, and
 * while the current player is in the Playing state it runs a one-shot timer, one minute by
 * default. When the timer elapses, the current object's play count goes up by one, its play date
 * is set to now and, if it is persistent, it is committed. Events are subscribed in
 * StartImplementation and removed in StopImplementation, so nothing is counted unless the process
 * is started. A change of object stops the timer, so switching before the interval ends counts
 * nothing for the previous object.
 */
using System;
using System.Threading;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.PMC.Base.Processes;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.QUASL;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.Player
{
	public partial class PlaybackInfoUpdateProcess : PMCProcess
	{
        #region singleton pattern
        /// <summary>
        /// Only Instance stores an object here; the constructor does not.
        /// </summary>
        static private PlaybackInfoUpdateProcess _instance;
        #endregion

        static public PlaybackInfoUpdateProcess Instance
        {
            get 
            {
                if (_instance == null)
                    _instance = new PlaybackInfoUpdateProcess();
                return _instance;
            }
        }

        PlayerProcess _process;
        System.Timers.Timer _syncStartTimer;
        /// <summary>
        /// Player whose PlayerStateChanged event is currently subscribed.
        /// </summary>
        IPlayer _currentPlayer;

        public PlaybackInfoUpdateProcess() : base("PlaybackInfoUpdateProcess")
        {
            // Assigned directly rather than through the Process setter, so no stop or restart
            // happens during construction.
            _process = PlayerProcess.Instance;
        }

        /// <summary>
        /// Last object seen; compared by reference so repeated notifications for the same object
        /// leave the timer running.
        /// </summary>
        private object _currentObject = null;

        public override void StartImplementation()
        {
            Process.CurrentObjectChanged += new EventHandler(_process_CurrentObjectChanged);
            // Activating a player is handled like an object change, so a new player is picked up
            // even when the object stays the same.
            Process.PlayerActivated += new EventHandler(Process_PlayerActivated);
            base.StartImplementation ();
        }

        public override void StopImplementation()
        {
            StopSyncStartTimer();
            Process.CurrentObjectChanged -= new EventHandler(_process_CurrentObjectChanged);
            Process.PlayerActivated -= new EventHandler(Process_PlayerActivated);
            base.StopImplementation ();
        }

        public PlayerProcess Process
        {
            get
            {
                if (_process == null)
                {
                        Process = PlayerProcess.Instance;
                }
                return _process;
            }
            set
            {
                // Replacing the process while running stops and restarts this process, which moves
                // the event subscriptions to the new process since Start and Stop go through
                // Process.
                if (value != _process)
                {
                    bool isRunning = IsRunning();
                    if (_process != null)
                        Stop();
                    _process = value;
                    if (_process != null)
                    {
                        if (isRunning)
                            Start();
                    }
                }
            }
        }

        private void StartSyncStartTimer()
        {
            StartSyncStartTimer(60000);
        }

        private void StartSyncStartTimer(int time)
        {
            // The timer is created once and reused; Stop, then Interval, then Start restarts the
            // count from zero on every call.
            if (_syncStartTimer == null)
            {
                _syncStartTimer = new System.Timers.Timer();
                _syncStartTimer.Elapsed += new System.Timers.ElapsedEventHandler(_syncStartTimer_Elapsed);
            }
            _syncStartTimer.Stop();
            _syncStartTimer.Interval = time;
            _syncStartTimer.Start();
        }

        private void StopSyncStartTimer()
        {
            if (_syncStartTimer != null)
                _syncStartTimer.Stop();
        }

        /// <summary>
        /// The current object has played for the whole interval: counts the play and stores it.
        /// </summary>
        private void _syncStartTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer repeats by default, so stopping it here makes each start count
            // at most one play; the handler runs on a thread-pool thread.
            _syncStartTimer.Stop();
            IMediaItemPlaybackInfo info = _currentObject as IMediaItemPlaybackInfo;
            if (info == null)
                return;
            info.PlayCount = info.PlayCount + 1;
            info.PlayDate = DateTime.Now;
            if (info is IPersistentObject)
                (info as IPersistentObject).Commit();
        }

        private void _process_CurrentObjectChanged(object sender, EventArgs e)
        {
            if (_process.CurrentObject == _currentObject)
                return;
            _currentObject = _process.CurrentObject;

            // The old player is unsubscribed only when the player really changed; otherwise the
            // existing subscription is kept.
            bool changedPlayer = _process.Player != _currentPlayer;
            if (changedPlayer && _currentPlayer != null)
                _currentPlayer.PlayerStateChanged -= new EventHandler(Player_PlayerStateChanged);
            StopSyncStartTimer();

            _currentPlayer = _process.Player;

            if (_currentPlayer != null)
            {
                if (changedPlayer)
                    _currentPlayer.PlayerStateChanged += new EventHandler(Player_PlayerStateChanged);
                // If playback is already running, counting starts now; otherwise
                // Player_PlayerStateChanged starts it when the player enters Playing.
                if (_currentPlayer.PlayerState == PlayerState.Playing)
                    StartSyncStartTimer();
            }
        }

        private void Process_PlayerActivated(object sender, EventArgs e)
        {
            _process_CurrentObjectChanged(sender, e);
        }

        private void Player_PlayerStateChanged(object sender, EventArgs e)
        {
            // Every transition into Playing restarts the full interval; e.g. resuming after a
            // pause begins a fresh 60 s, and the time played before the pause is not kept.
            if (sender == _currentPlayer
                && _currentPlayer.PlayerState == PlayerState.Playing)
                StartSyncStartTimer();
        }
	}
}

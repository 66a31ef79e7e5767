/*
 * Keeps a single audio focus among the players announced through PlayerProcess events, so that
 * only the focused control plays sound. Each sender that is an IAudioControl joins a shared list
 * on its first prepared, activated or deactivated event, which raises AudioControlAdded. Closing a
 * player drops it from the list and raises AudioControlRemoved. When SynchronizeWithPlayerFocus is
 * set, activation moves focus to the sender: the old control is muted and the new one gets the
 * stored volume and mute state. If that switch throws, the control is remembered and activation is
 * replayed once, when the same player reports Playing.
 */
using System.Collections;
using BraviVia.PMC.Base.Processes;
using BraviVia.LORRETOR.Base.Player;

namespace BraviVia.PMC.Base.Player
{
    public class AudioControlProcess : PMCProcess, IAudioControl
    {
        /// <summary>
        /// Registered controls, each held at most once; CurrentAudioControl accepts only members of
        /// this list or null.
        /// </summary>
        private ArrayList _audioControls;
        private IAudioControl _currentAudioControl;
        /// <summary>
        /// Created on first use; the public constructor also stores itself in _instance, so the
        /// most recently constructed object is the one returned.
        /// </summary>
        public static AudioControlProcess Instance
        {
            get
            {
                if (AudioControlProcess._instance == null)
                    AudioControlProcess._instance = new AudioControlProcess();
                return AudioControlProcess._instance;
            }
        }

        private bool _synchronizeWithPlayerFocus = true;
        /// <summary>
        /// Control whose focus switch threw during activation and which waits for a single retry
        /// from Instance_PlayerStateChanged; every activation clears it first.
        /// </summary>
        private IAudioControl _retryAC = null;

        public AudioControlProcess() : base("AudioControlProcess")
        {
            AudioControlProcess._instance = this;
            this._audioControls = new ArrayList();
            // Players only become known to this class through these five events.
            PlayerProcess.Instance.PlayerActivated += new System.EventHandler(this.Instance_PlayerActivated);
            PlayerProcess.Instance.PlayerPrepared += new System.EventHandler(this.Instance_PlayerPrepared);
            PlayerProcess.Instance.PlayerDeactivated += new System.EventHandler(this.Instance_PlayerDeactivated);
            PlayerProcess.Instance.PlayerClosed += new System.EventHandler(this.Instance_PlayerClosed);
            PlayerProcess.Instance.PlayerStateChanged += new System.EventHandler(this.Instance_PlayerStateChanged);
        }

        public bool SynchronizeWithPlayerFocus
        {
            get
            {
                return this._synchronizeWithPlayerFocus;
            }
            set
            {
                if (value != this._synchronizeWithPlayerFocus)
                {
                    this._synchronizeWithPlayerFocus = value;
                }
            }
        }

        public event System.EventHandler AudioFocusChanged;

        public event AudioControlEventHandler AudioControlAdded;

        public event AudioControlEventHandler AudioControlRemoved;

        public ArrayList AudioControls
        {
            get
            {
                return this._audioControls;
            }
        }

        public IAudioControl CurrentAudioControl
        {
            get
            {
                return this._currentAudioControl;
            }
            set
            {
                if (this._currentAudioControl != value)
                {
                    // Only a registered control can take focus; any other non-null value is ignored
                    // and focus stays where it was. Null clears focus.
                    if (value != null && !this.AudioControls.Contains(value))
                        return;
                    // The previous control is muted before focus moves, so at most one control in
                    // the list is left unmuted by this setter.
                    if (this._currentAudioControl != null)
                        this._currentAudioControl.Mute = true;
                    this._currentAudioControl = value;
                    // Example: with _mute false and _volume 50, the new control gets Volume 50 and
                    // is then unmuted; with _mute true it is only muted and keeps its own volume.
                    if (value != null && !this._mute)
                    {
                        this._currentAudioControl.Volume = this._volume;
                        this._currentAudioControl.Mute = false;
                    }
                    else if (value != null)
                        this._currentAudioControl.Mute = true;
                    // Handler exceptions are swallowed so a failing subscriber neither undoes the
                    // focus change nor reaches the player event that caused it.
                    if (this.AudioFocusChanged != null)
                    {
                        try
                        {
                            this.AudioFocusChanged(this, System.EventArgs.Empty);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        public bool IsAudioAvailable
        {
            get
            {
                // False both when nothing has focus and when the focused control reports no audio.
                return this.CurrentAudioControl != null && this.CurrentAudioControl.IsAudioAvailable;
            }
        }

        /// <summary>
        /// Master volume, kept while nothing has focus and applied to each control that gains focus
        /// while unmuted.
        /// </summary>
        private int _volume = 50;

        public int Volume
        {
            get
            {
                return this._volume;
            }
            set
            {
                if (this._volume != value)
                {
                    this._volume = value;
                    // Only the focused control follows the master volume; other registered
                    // controls keep whatever volume they had.
                    if (this.CurrentAudioControl != null)
                        this.CurrentAudioControl.Volume = value;
                }
            }
        }

        private bool _mute = false;

        public bool Mute
        {
            get
            {
                return this._mute;
            }
            set
            {
                if (value != this._mute)
                {
                    this._mute = value;
                    if (this.CurrentAudioControl != null)
                    {
                        this.CurrentAudioControl.Mute = value;
                        // Unmuting reapplies the master volume so the control plays at _volume.
                        if (!this._mute)
                        {
                            this.CurrentAudioControl.Volume = this._volume;
                        }
                    }
                }
            }
        }

        private void Instance_PlayerActivated(object sender, System.EventArgs e)
        {
            // mayRetry is false only when this call is itself the retry for the same sender, so a
            // failed focus change is retried at most once.
            bool mayRetry = this._retryAC == null || !(this._retryAC == sender);
            this._retryAC = null;
            IAudioControl audioControl = sender as IAudioControl;
            if (audioControl == null)
                return;
            // Activation registers unknown senders as well, so a player that was never prepared
            // still joins the list.
            if (!this.AudioControls.Contains(audioControl))
            {
                this.AudioControls.Add(audioControl);
                this.RaiseAudioControlAddedEvent(audioControl);
            }
            // With synchronization off, the control is registered but focus is left to callers of
            // CurrentAudioControl.
            if (!this.SynchronizeWithPlayerFocus)
                return;
            try
            {
                this.CurrentAudioControl = audioControl;
            }
            catch
            {
                // A second failure for the same control leaves _retryAC null, since it was cleared
                // above, so no further retry is scheduled.
                if (!mayRetry)
                    return;
                this._retryAC = audioControl;
            }
        }

        /// <summary>
        /// Preparing a player only registers it and never moves focus.
        /// </summary>
        private void Instance_PlayerPrepared(object sender, System.EventArgs e)
        {
            IAudioControl audioControl = sender as IAudioControl;
            if (audioControl == null)
                return;
            if (!this.AudioControls.Contains(audioControl))
            {
                this.AudioControls.Add(audioControl);
                this.RaiseAudioControlAddedEvent(audioControl);
            }
        }

        /// <summary>
        /// Deactivation only registers the sender; focus stays on it if it had it.
        /// </summary>
        private void Instance_PlayerDeactivated(object sender, System.EventArgs e)
        {
            IAudioControl audioControl = sender as IAudioControl;
            if (audioControl == null)
                return;
            if (!this.AudioControls.Contains(audioControl))
            {
                this.AudioControls.Add(audioControl);
                this.RaiseAudioControlAddedEvent(audioControl);
            }
        }

        private void Instance_PlayerClosed(object sender, System.EventArgs e)
        {
            IAudioControl audioControl = sender as IAudioControl;
            if (audioControl == null)
                return;
            // Clearing focus mutes the closing control and raises AudioFocusChanged before it
            // leaves the list.
            if (audioControl == this.CurrentAudioControl)
                this.CurrentAudioControl = null;
            // Closing an unregistered control raises no removal event.
            if (!this.AudioControls.Contains(audioControl))
                return;
            this.AudioControls.Remove(audioControl);
            this.RaiseAudioControlRemovedEvent(audioControl);
        }

        /// <summary>
        /// Subscriber exceptions are swallowed here as they are for AudioFocusChanged.
        /// </summary>
        private void RaiseAudioControlAddedEvent(IAudioControl ac)
        {
            if (this.AudioControlAdded == null)
                return;
            try
            {
                this.AudioControlAdded(this, new AudioControlEventArgs(ac));
            }
            catch
            {
            }
        }

        private void RaiseAudioControlRemovedEvent(IAudioControl ac)
        {
            if (this.AudioControlRemoved == null)
                return;
            try
            {
                this.AudioControlRemoved(this, new AudioControlEventArgs(ac));
            }
            catch
            {
            }
        }

        private void Instance_PlayerStateChanged(object sender, System.EventArgs e)
        {
            IPlayer playerSender = sender as IPlayer;
            // Acts only for the control saved after a failed activation, and only once it reports
            // Playing; other state changes leave _retryAC as it is.
            if (this._retryAC == null || this._retryAC != sender || playerSender.PlayerState != PlayerState.Playing)
                return;
            // The replayed activation sees _retryAC equal to the sender, so mayRetry is false and
            // a further failure is not retried.
            this.Instance_PlayerActivated(sender, e);
        }

        private static AudioControlProcess _instance = null;
    }
}

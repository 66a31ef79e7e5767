/*
 * MediaPlayerController is an abstract base that owns one player built by CreatePlayer, together
 * with a volume wrapper, a playlist and a PlaybackController built by CreatePlaybackController. It
 * relays the player's position, aspect-ratio and OSD events as its own events, and it tears the
 * parts down in Dispose. PlaybackController is a state machine over playing, paused, stopped,
 * fast-forward and fast-backward. It sets the player's Paused and FastSpeed, and it raises one
 * event for each state it enters. Starting playback depends on the owner's Activated flag and on
 * StartPlayingImpl succeeding. Snapshots are written as JPEG files through IMoviePlayer and then
 * registered in the media library.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using BraviVia.OOF;
using BraviVia.Translation;
using LORRETOR.Controller.Base;
using LORRETOR.DSPC.Facade;
using LORRETOR.Logging;
using LORRETOR.Typedefs;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Base.MediaItems;

namespace LORRETOR.Controller.Media
{
    #region - Databinding -
    /// <summary>
    /// Adapts the base VolumeController to an IPlayer. Because the level conversions are identity
    /// mappings, the player receives the same numbers the base class uses.
    /// </summary>
    internal class MediaVolumeController : VolumeController
    {
        private IPlayer player;
        public MediaVolumeController(IPlayer aPlayer)
        {
            player = aPlayer;
            // Pushes the base class's current level and mute state to the player at construction,
            // so the device starts in sync with the stored values.
            player.Volume = Level;
            player.Mute = Mute;
        }

        public override bool DeviceMute
        {
            get { return player.Mute; }
            set { player.Mute = value; }
        }
        protected override void SetDeviceVolumeLevel(int volume)
        {
            player.Volume = volume;
        }
        protected override int Device2Volume(int value)
        {
            return value;
        }
        protected override int Volume2Device(int volume)
        {
            return volume;
        }
    }
    #endregion

    #region PlaybackController
    public class PlaybackController : IDisposable
    {
        /// <summary>
        /// Speeds are multipliers. A magnitude of 1 is normal play, 16 is the fastest allowed, and
        /// a negative sign means backward.
        /// </summary>
        private const double NORMAL_SPEED = 1.0;
        private const double MAXIM_SPEED = 16.0;
        enum PlaybackState
        {
            Playing = 0,
            Paused = 1,
            Stopped = 2,
            Fastforward = 3,
            Fastbackward = 4
        }

        /// <summary>
        /// Starts stopped at normal speed. Only the Do* methods and SetCurrentState change these
        /// two fields.
        /// </summary>
        private PlaybackState currentState = PlaybackState.Stopped;
        private double currentSpeed = NORMAL_SPEED;
        /// <summary>
        /// True only while RestartPlaying is inside StartPlaying, so StartPlayingImpl and event
        /// handlers can use PlayTheSameItem to tell a restart from a fresh start.
        /// </summary>
        private bool playTheSameItem = false;
        private MediaPlayerController playerController;

        public PlaybackController(MediaPlayerController aMediaPlayerController)
        {
			if (aMediaPlayerController == null)
                throw new ArgumentNullException("aMediaPlayerController");
            playerController = aMediaPlayerController;
            // Position updates let a rewind stop at the beginning (see OnPositionChanged). Dispose
            // detaches this handler.
            playerController.PositionChanged += OnPositionChanged;
        }


        
        #region - Playback Events -

        /// <summary>
        /// Manage Playing event
        /// </summary>
        private EmptyHandler myPlayingHandler;
        /// <summary>
        /// Event Playing. It is send when the current media reproduction start
        /// </summary>
        public event EmptyHandler Playing
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                myPlayingHandler += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                myPlayingHandler -= value;
            }
        }

        /// <summary>
        /// Manage Paused Event
        /// </summary>
        private EmptyHandler myPausedHandler;
        /// <summary>
        /// Event Paused. It is send when the current media pause. 
        /// </summary>
        public event EmptyHandler Paused
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                myPausedHandler += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                myPausedHandler -= value;
            }
        }
        private EmptyHandler myBeforePausedHandler;
        public event EmptyHandler BeforePaused
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { myBeforePausedHandler += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { myBeforePausedHandler -= value; }
        }
        /// <summary>
        /// Manage Stopped Event
        /// </summary>
        private EmptyHandler myStoppedHandler;
        /// <summary>
        /// Event Stopped. It is send when the current media end.
        /// </summary>
        public event EmptyHandler Stopped
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                myStoppedHandler += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                myStoppedHandler -= value;
            }
        }

        /// <summary>
        /// Manage FastForward Event
        /// </summary>
        private EmptyHandler myFastForwardHandler;
        /// <summary>
        /// Event FastForward. It is send when the current media reproduction is playing at superior speed.
        /// </summary>
        public event EmptyHandler FastForward
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                myFastForwardHandler += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                myFastForwardHandler -= value;
            }
        }

        /// <summary>
        /// Manage FastBackward Event
        /// </summary>
        private EmptyHandler myFastBackwardHandler;
        /// <summary>
        /// Event FastBackward. It is send when the current media reproduction is playing backward at superior speed.
        /// </summary>
        public event EmptyHandler FastBackward
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                myFastBackwardHandler += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                myFastBackwardHandler -= value;
            }
        }
        #endregion

        public bool IsStopped
        {
			get { return this.currentState == PlaybackState.Stopped; }
        }
        public bool PlayTheSameItem
        {
            get { return playTheSameItem; }
        }
        protected MediaPlayerController PlayerController
        { 
			get { return playerController; } 
		}

		/// <summary>
		/// Re-raises the event that matches the current state. DoFastPlaying calls it so listeners
		/// learn the new direction.
		/// </summary>
		public void CheckCurrentState()
		{
			switch(currentState)
			{
				case PlaybackState.Playing:
					InvokePlayingEvent();
					break;
				case PlaybackState.Stopped:
					InvokeStopEvent();
					break;
				case PlaybackState.Paused:
					InvokePausedEvent();
					break;
				case PlaybackState.Fastbackward:
					InvokeFastBackwardEvent();
					break;
				case PlaybackState.Fastforward:
					InvokeFastForwardEvent();
					break;
			}
		}
        protected virtual void OnPositionChanged()
        {
            // When playing backward at any speed, reaching a position of 1 or less switches back
            // to normal forward play, so a rewind does not run past the start.
            if ((playerController.Player.FastSpeed < 0) && (playerController.Player.Position <= 1))
            {
                ResumePlaying();
            }
        }
		
        public void Dispose()
        {
            // Dispose must be the last call, because the other methods dereference
            // playerController after this sets it to null.
            playerController.PositionChanged -= OnPositionChanged;
			playerController = null;
        }

        public void RestartPlaying()
        {
            playTheSameItem = true;
            StartPlaying();
            playTheSameItem = false;
        }

        public void StartPlaying()
        {
            DoStartPlaying();
        }
        public void ResumePlaying()
        {
            // Stopped starts from scratch. Paused and either fast mode return to normal-speed
            // play. Playing is left unchanged.
            switch (currentState)
            {
                case PlaybackState.Stopped:
                    DoStartPlaying();
                    return;
                case PlaybackState.Paused:
                case PlaybackState.Fastforward:
                case PlaybackState.Fastbackward:
                    DoResume();
                    return;
            }
        }

		public void Pause()
		{
			DoPause();
		}

		public void StopPlaying()
		{
			// Returning early here means a repeated stop does not raise Stopped again.
			if (currentState == PlaybackState.Stopped)
				return;
			DoStopPlaying();
		}

		public void TogglePlay()
		{
			// Playing and Paused toggle the pause state, Stopped starts playback, and a fast mode
			// drops back to normal speed.
			switch (currentState)
			{
				case PlaybackState.Playing:
				case PlaybackState.Paused:
					TogglePause();
					return;
				case PlaybackState.Stopped:
					DoStartPlaying();
					return;
				case PlaybackState.Fastforward:
				case PlaybackState.Fastbackward:
					DoResume();
					return;
			}
		}

		public void TogglePause()
		{
			// Every state except Paused is paused, including Stopped and the fast modes.
			if (currentState == PlaybackState.Paused)
				DoResume();
			else
				DoPause();
		}

		public void StartFastForward()
		{
			DoFastPlaying(PlaybackState.Fastforward);
		}

		public void StartFastBackward()
		{
			DoFastPlaying(PlaybackState.Fastbackward);
		}

		protected virtual void DoPause()
		{
			// BeforePaused fires before the player is paused, and Paused fires after the state is
			// updated.
			if (myBeforePausedHandler != null)
				myBeforePausedHandler();
			playerController.Player.Paused = true;
			currentState = PlaybackState.Paused;
			InvokePausedEvent();
		}

		protected virtual void DoStartPlaying()
		{
			// If the controller is inactive or StartPlayingImpl returns false, nothing changes and
			// no event is raised.
			if (!playerController.Activated)
				return;
			if (!playerController.StartPlayingImpl())
				return;
            LORRETOR.Logging.Logger.GetLogger().Info("DigitalMediaPlayback:Start");
            currentState = PlaybackState.Playing;
			InvokePlayingEvent();
		}
		
		protected virtual void DoStopPlaying()
		{
            LORRETOR.Logging.Logger.GetLogger().Info("DigitalMediaPlayback:Stop");
            // Here the player itself is not touched. Only the state and the Stopped event change,
            // and speed keeps its last value.
            currentState = PlaybackState.Stopped;
            InvokeStopEvent();
        }

        private void DoResume()
        {
            playerController.Player.Paused = false;
            // Any fast speed is reset to 1 both here and on the player.
            SetCurrentState(PlaybackState.Playing, NORMAL_SPEED);
            InvokePlayingEvent();
        }
        private void DoFastPlaying(PlaybackState playbackState)
        {
            // From Playing or a fast mode the speed doubles. From Paused or Stopped it is kept.
            // So, paused at normal speed, a fast request leaves the speed at 1 and just resumes.
            switch (currentState)
            {
                case PlaybackState.Playing:
                case PlaybackState.Fastforward:
                case PlaybackState.Fastbackward:
                    CalculateNextSpeed();
                    break;
            }

            // Exact comparison holds because the speeds are only 1 and its doublings, with signs.
            // Pressing fast-forward from Playing goes 2, 4, 8, 16, and then 32 exceeds the limit
            // and resets to 1, which resumes normal play.
            if (currentSpeed == NORMAL_SPEED)
            {
                DoResume();
                return;
            }

			// The sign is flipped only when it disagrees with the direction, so a rewind speed keeps
			// its sign as it doubles: -2, -4, -8, -16.
			playerController.Player.Paused = false;
			// A direction change keeps doubling. At fast-forward 4, a rewind request doubles to 8,
			// and since the value is positive while the direction is backward, it is negated to
			// -8.
			SetCurrentState(playbackState, currentSpeed * (((currentSpeed > 0) == (playbackState == PlaybackState.Fastbackward)) ? -1 : 1));
			CheckCurrentState();
        }
        
        /// <summary>
        /// The speed is written both to the field and to the player, so the two never differ after
        /// this call.
        /// </summary>
        private void SetCurrentState(PlaybackState playbackState, double speedValue)
        {
            currentSpeed = speedValue;
            playerController.Player.FastSpeed = speedValue;
            currentState = playbackState;
        }
        private void CalculateNextSpeed()
        {
            // A negative speed doubles in magnitude too. For example, -16 becomes -32, its
            // absolute value 32 exceeds 16, and the speed resets to positive 1.
            currentSpeed = currentSpeed * 2;
            if (Math.Abs(currentSpeed) > MAXIM_SPEED)
                currentSpeed = NORMAL_SPEED;
        }
        
        #region - Event Fire -
        private void InvokePlayingEvent()
        {
            if (myPlayingHandler != null)
            {
                myPlayingHandler();
            }
        }

        private void InvokePausedEvent()
        {
            if (myPausedHandler != null)
            {
                myPausedHandler();
            }
        }

        private void InvokeStopEvent()
        {
            if (myStoppedHandler != null)
            {
                myStoppedHandler();
            }
        }
        private void InvokeFastBackwardEvent()
        {
            if (myFastBackwardHandler != null)
            {
                myFastBackwardHandler();
            }
        }
        private void InvokeFastForwardEvent()
        {
            if (myFastForwardHandler != null)
            {
                myFastForwardHandler();
            }
        }
        #endregion

    }
    #endregion

    public abstract class MediaPlayerController : BaseController
    {
        private IPlayer player;
        private MediaVolumeController volume;
        private PlaybackController playback;
        private PlaylistController playlist;
        private bool startPlayInFullScreen;
        private bool automaticallyStartPlaying;

        /// <summary>
        /// The property name selects which settings key decides full-screen start for the concrete
        /// subclass.
        /// </summary>
        protected MediaPlayerController(string startInFullScreenPropertyName)
        {
            Logger.GetLogger().Debug("Creating " + GetType().Name + " ...");

            // Playback controller needs to be created before the player because the 
            // DiskEjected event is fired when the DVD or DVR is loaded, but the
            // method OnDiskEjected() is called only after the constructor has finished.
            playback = CreatePlaybackController();
            // InitializePlayer and the Create* methods are virtual calls made from this base
            // constructor, so overrides run before the derived class's constructor body and cannot
            // rely on its fields.
            InitializePlayer();
            // The volume wrapper needs the player, so it must come after InitializePlayer.
            volume = new MediaVolumeController(player);
            InitializePlaylist();
            var settingsManager =
                BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.GetInstance();
            // The setting defaults to false when the key is absent.
            StartPlayInFullScreen = settingsManager.GetPropertyAsBool(startInFullScreenPropertyName, false);
        }

        #region Event UnsupportedFile
        private EmptyHandler mUnsupportedFile;
        public event EmptyHandler UnsupportedFile
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mUnsupportedFile += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mUnsupportedFile -= value;
            }
        }
        #endregion
        #region Event UnknownError
        private EmptyHandler mUnknownError;
        public event EmptyHandler UnknownError
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mUnknownError += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mUnknownError -= value;
            }
        }
        #endregion
        #region Event AspectRatioChanged
        private LORRETOR.Typedefs.DoubleHandler aspectRatioChangedEvent;
        public event LORRETOR.Typedefs.DoubleHandler AspectRatioChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                aspectRatioChangedEvent += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                aspectRatioChangedEvent -= value;
            }
        }
        #endregion
		private EmptyHandler OsdManagerChangedEvent;
		public event EmptyHandler OsdManagerChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				OsdManagerChangedEvent += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				OsdManagerChangedEvent -= value;
			}
		}

		#region Event PositionChanged
        private EmptyHandler positionChanged;
        public event EmptyHandler PositionChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                positionChanged += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                positionChanged -= value;
            }
        }
        #endregion

        protected abstract void OnPlaylistRefreshed();

        protected abstract PlaybackController CreatePlaybackController();

        protected abstract IPlayer CreatePlayer();

        /// <summary>
        /// Called by PlaybackController.DoStartPlaying. Returning false leaves the playback state
        /// unchanged.
        /// </summary>
        protected internal abstract bool StartPlayingImpl();

        /// <summary>
		/// For the activation controller.
		/// </summary>
        private bool controllerActivated = false;
        public virtual VolumeController Volume
        {
			get { return this.volume; }
		}
        public virtual double Position
        {
            get { return Player.Position; }
            set { Player.Position = value; }
        }
        public virtual double Duration
        {
			get { return Player.Duration; }
		}
        public virtual System.Windows.Forms.Control Control
        {
			get { return Player.Control; }
		}
        public virtual double AspectRatio
        {
			set { Player.AspectRatio = value; }
		}
        public virtual object OsdManager
		{
			get { return Player.OsdManager.OsdObject; }
		}
		public virtual int OsdManagerId
		{
			get { return Player.OsdManager.OsdObjectId; }
		}
		public bool StartPlayInFullScreen
        {
            get { return startPlayInFullScreen; }
            set { startPlayInFullScreen = value; }
        }
        public bool AutomaticallyStartPlaying
        {
            get { return automaticallyStartPlaying; }
            set { automaticallyStartPlaying = value; }
        }
        /// <summary>
        /// The activation control is used to stop the playback and release the hardware used. 
        /// </summary>
        /// <value><c>true</c> for active, <c>false</c> for inactive</value>
        public bool Activated
        {
            get { return controllerActivated; }
            // Only deactivation has an effect: it stops playback. Activating just sets the flag
            // that DoStartPlaying checks.
            set
            {
                if (controllerActivated == value)
                    return;
				controllerActivated = value;
                if (controllerActivated)
                    return;
                // Playback is null once Dispose has run.
                if (Playback == null)
                    return;
                Playback.StopPlaying();
            }
        }
        public PlaylistController Playlist
        {
            get { return playlist; }
        }
        public PlaybackController Playback
        {
            get { return playback; }
        }

        #region - TakeSnapshot -
        /// <summary>
        /// return true if the snapshot was created
        /// </summary>
        public bool TakeSnapshot()
        {
            // The file is registered in the media library only when it was written. A failure
            // while registering does not change the returned result.
            string fileName = GetSnapshotFileName();
            bool result = SnapshotToFile(fileName);
            if (result)
            {
                SaveSnapshotToMediaLibrary(fileName);
            }
            return result;
        }
        #endregion

        public override void Dispose()
        {
            // Playback is stopped and disposed first, while the player still exists, and the
            // player is released last because the other parts use it.
            if (playback != null)
            {
                playback.StopPlaying();
                playback.Dispose();
                playback = null;
            }
            UninitializePlaylist();

            if (volume != null)
            {
                volume.SaveChanges();
                volume = null;
            }

            UninitializePlayer();
            base.Dispose();
        }

        protected internal IPlayer Player
        {
            get
            {
                // Once UninitializePlayer has cleared the field, this getter throws, so Position,
                // Duration, Control, AspectRatio and the OSD members throw as well.
                if (player == null)
                    throw (new ObjectDisposedException(GetType().ToString()));
                return player;
            }
        }

        virtual protected void OnDiskEjected(object sender, EventArgs e)
        {
        }

        virtual protected void InitializePlayer()
        {
            // Each subscription made here is removed in UninitializePlayer. The OSD transparency
            // comes from the settings manager.
            player = CreatePlayer();
            player.PositionChanged += OnPlayerPositionChanged;
            player.AspectRatioChanged += OnAspectRatioChanged;
            player.DiskEjected += OnDiskEjected;
            player.OsdManager.OsdObjectChanged += OnPlayerOsdObjectChanged;
			var settingsManager = PmcSettingsManager.GetInstance();
			player.OsdManager.OsdTransparency = settingsManager.GetOsdTransparency();
        }
        virtual protected void UninitializePlayer()
        {
            if (player != null)
            {
                player.AspectRatioChanged -= OnAspectRatioChanged;
                player.PositionChanged -= OnPlayerPositionChanged;
                player.DiskEjected -= OnDiskEjected;
                player.OsdManager.OsdObjectChanged -= OnPlayerOsdObjectChanged;
                player.Dispose();
                player = null;
            }
        }

		protected virtual void InitializePlaylist()
		{
			playlist = new PlaylistController();
			// Playlist refreshes are routed to the abstract OnPlaylistRefreshed so each subclass
			// reacts in its own way.
			playlist.PlaylistRefreshed += OnPlaylistRefreshed;
		}
		protected virtual void UninitializePlaylist()
		{
			if (playlist != null)
			{
				playlist.PlaylistRefreshed -= OnPlaylistRefreshed;
				playlist.Dispose();
				playlist = null;
			}
		}

        protected void OnOsdManagerChanged()
        {
			if (OsdManagerChangedEvent != null)
				OsdManagerChangedEvent();
		}

        protected void InvokeUnsupportedFileEvent()
        {
            if (mUnsupportedFile != null)
            {
                mUnsupportedFile();
            }
        }
        protected void InvokeUnknownErrorEvent()
        {
            if (mUnknownError != null)
            {
                mUnknownError();
            }
        }

        protected bool SnapshotToFile(string aFileName)
        {
            // This uses the field rather than Player, so it returns false instead of throwing when
            // the player is gone or does not support snapshots. An empty file name also returns
            // false.
            IMoviePlayer moviePlayer = player as IMoviePlayer;
            if (String.Empty == aFileName ||
                null == moviePlayer)
            {
                return false;
            }
            return moviePlayer.Snapshot(aFileName);
        }
		
        private void OnPlayerPositionChanged(object sender, EventArgs e)
        {
            if (positionChanged != null)
            {
                positionChanged();
            }
        }
        private void OnAspectRatioChanged(double anAspectRatioValue)
        {
            if (aspectRatioChangedEvent != null)
            {
                // The new ratio is forwarded with the second argument set to true.
                aspectRatioChangedEvent(anAspectRatioValue, true);
            }
        }
        private void OnPlayerOsdObjectChanged(object sender, EventArgs e)
        {
            OnOsdManagerChanged();
        }

        private void SaveSnapshotToMediaLibrary(string fileName)
        {
            // Any exception while creating or committing the library entry is logged and
            // swallowed, so TakeSnapshot still reports success for a written file.
            try
            {
                BaseMediaItem snapshotItem = new BaseMediaItem();
                snapshotItem.MediaType = MediaItemType.Image;
                snapshotItem.StoragePath = fileName;
                snapshotItem.Title = Path.GetFileNameWithoutExtension(fileName);
                snapshotItem.Description = "Snapshot file";
                snapshotItem.RecordingDate = DateTime.Now;
                snapshotItem.CreationDate = DateTime.Now;
                snapshotItem.StorageInProgress = false;

                snapshotItem.Create();
                snapshotItem.Commit();
            }
            catch
            {
                Logger.GetLogger().Error("Error saving snapshot file to media library (" + fileName + ")");
                return;
            }
        }
        private string GetSnapshotFileName()
        {
            // The name is a translated prefix plus the current time plus .jpg, placed in a
            // Snapshot folder under the Capture.Path setting.
            StringBuilder fileName = new StringBuilder();
            fileName.Append(LanguageManager.GetInstance().GetString("SNAPSHOT_FILE_NAME"));
            fileName.Append(DateTime.Now.ToString("yyyy-MM-dd hh-mm-ssh"));
            fileName.Append(".jpg");

            string capturePath = PmcSettingsManager.GetInstance().GetProperty("Capture.Path");
            string capturePhotoPath = Path.Combine(capturePath, "Snapshot");
            // Creating the folder is a no-op when it already exists, so this is safe to call for
            // every snapshot.
            Directory.CreateDirectory(capturePhotoPath);
            return Path.Combine(capturePhotoPath, fileName.ToString());
        }
    }
}

/*
 * Connects a media player controller to the on-screen player palette, the shared context menu and
 * an OSD container, and keeps all three in step with playback. The constructor gets the palette
 * from PaletteManager, has the subclass build the OSD container, and then Initialize subscribes to
 * controller, palette and context-menu events and pushes the current state into the UI. Input from
 * palette buttons, context-menu items and HandleKeyDown goes to shared actions such as TogglePlay,
 * StopPlaying or NextItem. Controller events come back into handlers that enable, disable and
 * check buttons. Dispose runs Uninitialize once, which unsubscribes everything and drops the
 * controller, palette and settings references.
 */
using System;
using BraviVia.PMC.UI.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Settings;

using LORRETOR.Logging;

using LORRETOR.Typedefs;

// using LORRETOR.UI.Forms.Message; (no such namespace)
using LORRETOR.UI.Palettes;

using BraviVia.Translation;
// using BraviVia.Util; (no such namespace)
// using LORRETOR.UI.Palettes.UseCase; (no such namespace)
// using LORRETOR.UI.Forms.PlayListArchive; (no such namespace)

namespace LORRETOR.UI.Forms
{
    /// <summary>
    /// Subclasses supply the OSD container and may override the item info, the failure message key,
    /// the jump interval and any of the virtual actions or state handlers.
    /// </summary>
    public abstract class MediaPlayerPaletteController : IDisposable
    {
        #region Events

        /// <summary>
        /// Raised by TogglePlay only when playback is stopped. Starting playback is left to
        /// subscribers; the controller is not asked to toggle.
        /// </summary>
        public event EventHandler Play;
        /// <summary>
        /// Raised after StopPlaying has told the playback controller to stop, including when the
        /// playlist completes.
        /// </summary>
        public event EventHandler Stopped;

        /// <summary>
        /// Raised after a shuffle toggle has been stored in settings, applied to the playlist and
        /// shown in the context menu.
        /// </summary>
        public event EventHandler ShuffleChanged;
        public event EventHandler RepeatChanged;

        #endregion

        #region Fields

        private MediaOsdContainer mediaOsdContainer;
        private MediaPlayerPalette mediaPlayerPalette;

        private MediaPlayerController mediaPlayerController;
        private MediaSettingsController mediaSettingsController;
        private BaseContextMenu contextMenu;

        /// <summary>
        /// Windows Forms timer used by JumpBackward to tell a single press from a second press
        /// within the interval; created in Initialize and disposed in Uninitialize.
        /// </summary>
        private System.Windows.Forms.Timer jumpActionTimer;
        /// <summary>
        /// Item last chosen through SetSelectedItem. IsPlayHandled uses it to decide whether the
        /// PLAY key applies to the running playback; it may be null.
        /// </summary>
        private IItem currentItem;

        #endregion

        #region Constructor

        /// <summary>
        /// Both controllers must be non-null here: Initialize dereferences the player controller's
        /// Playlist, Playback and Volume and reads Repeat and Shuffle from the settings controller.
        /// </summary>
        public MediaPlayerPaletteController(MediaPlayerController aPlayerController, MediaSettingsController aSettingsController)
        {
            mediaPlayerController = aPlayerController;
            mediaSettingsController = aSettingsController;

            // To prevent a torn down of the Palette by the PaletteManager, 
            // the Palette has tp be created here.
            mediaPlayerPalette = (MediaPlayerPalette)PaletteManager.GetInstance().
                GetPlayerPalette(typeof(MediaPlayerPalette));

            // CreateOsdContainer is abstract and is called from this constructor, so it runs
            // before the subclass constructor body; subclass fields set there are not yet
            // assigned. The container must exist before Initialize, because SetupControls writes
            // to it at once.
            mediaOsdContainer = CreateOsdContainer();

            Initialize();
        }

        #endregion

        #region Properties

        public MediaOsdContainer OsdContainer
        {
            get
            {
                return mediaOsdContainer;
            }
        }

        /// <summary>
        /// Returns null after Uninitialize, which clears the backing field.
        /// </summary>
        protected MediaPlayerController PlayerController
        {
            get
            {
                return mediaPlayerController;
            }
        }

        /// <summary>
        /// Returns null after UninitializePlayerPalette has run.
        /// </summary>
        protected MediaPlayerPalette PlayerPalette
        {
            get
            {
                return mediaPlayerPalette;
            }
        }

        /// <summary>
        /// Fetched lazily from ContextMenuManager on first access and then cached. Uninitialize
        /// does not clear the cache, so the same menu instance is used for unsubscribing.
        /// </summary>
        protected BaseContextMenu ContextMenu
        {
            get
            {
                if (contextMenu == null)
                {
                    contextMenu = ContextMenuManager.GetInstance().GetContextMenu();
                }

                return contextMenu;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// True only when the controller and both its Playlist and Playback parts exist; Volume is
        /// not checked.
        /// </summary>
        public bool IsPlayerControllerNotNull()
        {
            return (PlayerController != null) && (PlayerController.Playlist != null) && (PlayerController.Playback != null);
        }

        /// <summary>
        /// A no-op once disposed, because Uninitialize nulls the settings controller. SwitchRepeat
        /// flips the stored setting and returns the new value, which is then pushed to the playlist
        /// (only if it is available), the context menu and the RepeatChanged subscribers, in that
        /// order.
        /// </summary>
        public void ChangeRepeatState()
        {
            if (mediaSettingsController == null)
            {
                return;
            }

            bool repeat = mediaSettingsController.SwitchRepeat();

            if (IsPlayerControllerNotNull())
            {
                PlayerController.Playlist.Repeat = repeat;
            }
            ContextMenu.SetRepeatState(repeat);

            if (RepeatChanged != null)
            {
                RepeatChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Same flow as ChangeRepeatState for shuffle: the settings controller owns the value, and
        /// the playlist, context menu and ShuffleChanged subscribers follow it.
        /// </summary>
        public void ChangeShuffleState()
        {
            if (mediaSettingsController == null)
            {
                return;
            }

            bool shuffle = mediaSettingsController.SwitchShuffle();

            if (IsPlayerControllerNotNull())
            {
                PlayerController.Playlist.Shuffle = shuffle;
            }
            ContextMenu.SetShuffleState(shuffle);

            if (ShuffleChanged != null)
            {
                ShuffleChanged(this, EventArgs.Empty);
            }
        }

        public void SetSelectedItem(IItem aSelectedItem)
        {
            currentItem = aSelectedItem;
        }

        /// <summary>
        /// The disposed flag makes repeated calls harmless, so Uninitialize and the timer disposal
        /// run only once.
        /// </summary>
        public void Dispose()
        {
            if (!disposed)
            {
                Uninitialize();
                disposed = true;
            }
        }

        /// <summary>
        /// Input already marked handled by an earlier receiver is ignored. Any recognised key sets
        /// Handled; an unrecognised key leaves Handled false so other receivers can act on it.
        /// </summary>
        public virtual void HandleKeyDown(KeyEventArgs e)
        {
            if (e.Handled)
            {
                return;
            }

            bool handled = true;

            // When PLAY matches but IsPlayHandled returns false, the chain goes on. No other
            // mapping normally matches then, so the key stays unhandled and a different receiver
            // can start the selected item.
            if (MappedKey.PLAY.IsEqual(e) && IsPlayHandled())
            {
                TogglePlay();
            }
            else if (MappedKey.PAUSE.IsEqual(e))
            {
                PlayerController.Playback.Pause();
            }
            else if (MappedKey.STOP.IsEqual(e))
            {
                StopPlaying();
            }
            else if (MappedKey.NEXT_TITLE.IsEqual(e))
            {
                NextItem();
            }
            else if (MappedKey.PREVIOUS_TITLE.IsEqual(e))
            {
                PreviousItem();
            }
            else if (MappedKey.PLAYLIST.IsEqual(e))
            {
                ShowPlaylist();
            }
            else if (MappedKey.FAST_FORWARD.IsEqual(e))
            {
                FastForward();
            }
            else if (MappedKey.FAST_BACKWARD.IsEqual(e))
            {
                FastBackward();
            }
            else if (MappedKey.BEGIN.IsEqual(e))
            {
                JumpBegin();
            }
            else if (MappedKey.END.IsEqual(e))
            {
                JumpEnd();
            }
            else if (MappedKey.VOLUME_UP.IsEqual(e))
            {
                PlayerController.Volume.Increase();
            }
            else if (MappedKey.VOLUME_DOWN.IsEqual(e))
            {
                PlayerController.Volume.Decrease();
            }
            else if (MappedKey.VOLUME_MUTE.IsEqual(e))
            {
                ToggleMute();
            }
            else if (MappedKey.INFO.IsEqual(e))
            {
                ToggleShowInfo();
            }
            else
            {
                handled = false;
            }

            e.Handled = handled;
        }

        /// <summary>
        /// Safe to call after the palette has been released; it does nothing then.
        /// </summary>
        protected void CheckPlayButton(bool check)
        {
            if (PlayerPalette == null)
            {
                return;
            }

            PlayerPalette.PlayButtonChecked = check;
        }

        /// <summary>
        /// Empty by default, so the OSD info line shows an empty string unless a subclass supplies
        /// text.
        /// </summary>
        protected virtual string GetCurrentItemInfo()
        {
            return String.Empty;
        }

        /// <summary>
        /// Refreshes the display through the same path as an item change, so an emptied playlist
        /// shows the N/A placeholders with index 0 of 0.
        /// </summary>
        protected virtual void OnPlaylistCleared()
        {
            OnCurrentItemChanged();
        }

        /// <summary>
        /// Every field starts as "N/A" and 0 and is replaced only when the playlist has a current
        /// item. For example, the third of five items gives index 2 and count 5 as CurrentIndex and
        /// Count report them. Previous and next names come straight from the playlist, and a null
        /// result shows "N/A". The timeshift start is reset to tick 0 (DateTime.MinValue), and the
        /// position display is refreshed at the end.
        /// </summary>
        protected virtual void OnCurrentItemChanged()
        {
            string notAvail = "N/A";
            string current = notAvail;
            string info = notAvail;
            int index = 0;
            int count = 0;

            if (PlayerController.Playlist.ExistsCurrentItem)
            {
                current = PlayerController.Playlist.CurrentItem.DisplayName;
                info = GetCurrentItemInfo();
                index = PlayerController.Playlist.CurrentIndex;
                count = PlayerController.Playlist.Count;

            }

            PlayerPalette.CurrentItemText = current;
            this.OsdContainer.UpdateCurrentItem(current);
            this.OsdContainer.UpdateCurrentItemInfo(info);
            this.OsdContainer.UpdateIndex(index, count);

            IItem previous = PlayerController.Playlist.GetPreviousItem();
            this.OsdContainer.UpdatePreviousItem((previous == null) ? notAvail : previous.DisplayName);

            IItem next = PlayerController.Playlist.GetNextItem();
            this.OsdContainer.UpdateNextItem((next == null) ? notAvail : next.DisplayName);

            PlayerPalette.TimeshiftStartTime = new DateTime(TimeSpan.FromSeconds(0).Ticks);

            OnItemPositionChanged();
        }

        protected abstract MediaOsdContainer CreateOsdContainer();

        /// <summary>
        /// Interval in milliseconds for jumpActionTimer; 2500 means a second backward jump within
        /// 2.5 seconds moves to the previous item.
        /// </summary>
        protected virtual int GetJumpBackwardInterval()
        {
            return 2500;
        }

        protected virtual void FastBackward()
        {
            if (PlayerController.Playback == null)
            {
                return;
            }

            PlayerController.Playback.StartFastBackward();
        }

        protected virtual void JumpEnd()
        {
        }

        protected virtual void JumpBegin()
        {
            if (PlayerController.Playback == null)
            {
                return;
            }

            // Rewinds by setting the controller position to zero rather than calling a playback
            // method; OnItemPositionChanged then reflects it if the controller raises
            // PositionChanged.
            this.PlayerController.Position = 0;
        }

        /// <summary>
        /// The Stopped event is raised only when a playback controller exists and has been told to
        /// stop.
        /// </summary>
        protected virtual void StopPlaying()
        {
            if (PlayerController.Playback == null)
            {
                return;
            }

            PlayerController.Playback.StopPlaying();

            if (Stopped != null)
            {
                Stopped(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The order matters. All event subscriptions are in place before SetupControls, so any
        /// state events raised by CheckCurrentState reach this class. The play button is
        /// pre-checked, and the timer is created last, after the UI has been synchronised.
        /// </summary>
        protected virtual void Initialize()
        {
            PlayerPalette.PlayButtonChecked = true;
            InitializePlayerController();
            InitializePlayerPalette();
            InitializeContextMenu();
            SetupControls();

            InitializeJumpActionTimer();
        }

        /// <summary>
        /// The controller and palette are torn down first; each nulls its own field. The settings
        /// controller is cleared last, which turns ChangeRepeatState and ChangeShuffleState into
        /// no-ops.
        /// </summary>
        protected virtual void Uninitialize()
        {
            UninitializePlayerController();
            UninitializePlayerPalette();
            UninitializeContextMenu();
            UninitializeJumpActionTimer();

            mediaSettingsController = null;
        }

        /// <summary>
        /// Assumes Playlist, Playback and Volume all exist; unlike the unsubscribe path, nothing
        /// here is null-checked. UnsupportedFile and UnknownError share one handler, so both show
        /// the same failure dialog.
        /// </summary>
        protected virtual void InitializePlayerController()
        {
            PlayerController.PositionChanged += new LORRETOR.Controller.Base.EmptyHandler(OnItemPositionChanged);
            PlayerController.Playlist.CurrentItemChanged += new LORRETOR.Controller.Base.EmptyHandler(OnCurrentItemChanged);
            PlayerController.Playlist.PlaylistCompleted += new LORRETOR.Controller.Base.EmptyHandler(OnPlaylistCompleted);
            PlayerController.Playlist.PlaylistCleared += new LORRETOR.Controller.Base.EmptyHandler(OnPlaylistCleared);

            PlayerController.Playback.Playing += new LORRETOR.Controller.Base.EmptyHandler(OnControllerPlaying);
            PlayerController.Playback.BeforePaused += new LORRETOR.Controller.Base.EmptyHandler(OnControllerBeforePaused);
            PlayerController.Playback.Paused += new LORRETOR.Controller.Base.EmptyHandler(OnControllerPaused);
            PlayerController.Playback.Stopped += new LORRETOR.Controller.Base.EmptyHandler(OnControllerStopped);
            PlayerController.Playback.FastForward += new LORRETOR.Controller.Base.EmptyHandler(OnControllerFastForwarding);
            PlayerController.Playback.FastBackward += new LORRETOR.Controller.Base.EmptyHandler(OnControllerFastBackward);

            PlayerController.Volume.MuteChanged += new EventHandler(OnControllerMuteChanged);
            PlayerController.Volume.LevelChanged += new EventHandler(OnControllerLevelChanged);

            PlayerController.UnsupportedFile += new LORRETOR.Controller.Base.EmptyHandler(OnControllerError);
            PlayerController.UnknownError += new LORRETOR.Controller.Base.EmptyHandler(OnControllerError);
        }

        /// <summary>
        /// Removing a freshly created delegate works because delegates compare equal when target
        /// and method match. Each sub-controller is checked separately so a partly built controller
        /// can still be released.
        /// </summary>
        protected virtual void UninitializePlayerController()
        {
            if (PlayerController == null)
            {
                return;
            }

            PlayerController.PositionChanged -= new LORRETOR.Controller.Base.EmptyHandler(OnItemPositionChanged);

            if(PlayerController.Playlist != null)
            {
                PlayerController.Playlist.CurrentItemChanged -= new LORRETOR.Controller.Base.EmptyHandler(OnCurrentItemChanged);
                PlayerController.Playlist.PlaylistCompleted -= new LORRETOR.Controller.Base.EmptyHandler(OnPlaylistCompleted);
                PlayerController.Playlist.PlaylistCleared -= new LORRETOR.Controller.Base.EmptyHandler(OnPlaylistCleared);
            }

            if(PlayerController.Playback != null)
            {
                PlayerController.Playback.Playing -= new LORRETOR.Controller.Base.EmptyHandler(OnControllerPlaying);
                PlayerController.Playback.BeforePaused -= new LORRETOR.Controller.Base.EmptyHandler(OnControllerBeforePaused);
                PlayerController.Playback.Paused -= new LORRETOR.Controller.Base.EmptyHandler(OnControllerPaused);
                PlayerController.Playback.Stopped -= new LORRETOR.Controller.Base.EmptyHandler(OnControllerStopped);
                PlayerController.Playback.FastForward -= new LORRETOR.Controller.Base.EmptyHandler(OnControllerFastForwarding);
                PlayerController.Playback.FastBackward -= new LORRETOR.Controller.Base.EmptyHandler(OnControllerFastBackward);
            }

            if(PlayerController.Volume != null)
            {
                PlayerController.Volume.MuteChanged -= new EventHandler(OnControllerMuteChanged);
                PlayerController.Volume.LevelChanged -= new EventHandler(OnControllerLevelChanged);
            }

            PlayerController.UnsupportedFile -= new LORRETOR.Controller.Base.EmptyHandler(OnControllerError);
            PlayerController.UnknownError -= new LORRETOR.Controller.Base.EmptyHandler(OnControllerError);

            mediaPlayerController = null;
        }

        /// <summary>
        /// Palette buttons map onto the same shared actions as keys and context-menu items, so
        /// every input path gives the same behaviour. The current-item button opens the playlist.
        /// </summary>
        protected virtual void InitializePlayerPalette()
        {
            PlayerPalette.Play += new EventHandler(OnPaletteTogglePlaying);
            PlayerPalette.Stop += new EventHandler(OnPaletteStopPlaying);
            PlayerPalette.VolumeChanged += new ValueChangedSliderHandler(OnPaletteVolumeChanged);
            PlayerPalette.Mute += new EventHandler(OnPaletteToggleMute);
            PlayerPalette.FastForward += new EventHandler(OnPaletteFastForward);
            PlayerPalette.Begin += new EventHandler(OnPaletteJumpBegin);
            PlayerPalette.NextItem += new EventHandler(OnMoveToNextItem);
            PlayerPalette.PreviousItem += new EventHandler(OnMoveToPreviousItem);
            PlayerPalette.CurrentItem += new EventHandler(OnShowPlaylist);
            PlayerPalette.Snapshot += new EventHandler(OnClickSnapshot);

            PlayerPalette.EnabledMuteButton = true;
            PlayerPalette.EnabledPlayButton = true;
        }

        protected virtual void UninitializePlayerPalette()
        {
            if (PlayerPalette == null)
            {
                return;
            }

            PlayerPalette.Play -= new EventHandler(OnPaletteTogglePlaying);
            PlayerPalette.Stop -= new EventHandler(OnPaletteStopPlaying);
            PlayerPalette.VolumeChanged -= new ValueChangedSliderHandler(OnPaletteVolumeChanged);
            PlayerPalette.Mute -= new EventHandler(OnPaletteToggleMute);
            PlayerPalette.FastForward -= new EventHandler(OnPaletteFastForward);
            PlayerPalette.Begin -= new EventHandler(OnPaletteJumpBegin);
            PlayerPalette.NextItem -= new EventHandler(OnMoveToNextItem);
            PlayerPalette.PreviousItem -= new EventHandler(OnMoveToPreviousItem);
            PlayerPalette.CurrentItem -= new EventHandler(OnShowPlaylist);
            PlayerPalette.Snapshot -= new EventHandler(OnClickSnapshot);

            mediaPlayerPalette = null;
        }

        /// <summary>
        /// The initial repeat and shuffle checkmarks come from the settings controller, not the
        /// playlist. The playlist entry and its translated caption are added only when the menu is
        /// the extended ContextMenu2ft type.
        /// </summary>
        protected virtual void InitializeContextMenu()
        {
            ContextMenu.AspectRatio += new AspectRatioEventHandler(OnAspectRatioChanged);
            ContextMenu.FastForward += new EventHandler(OnFastForward);
            ContextMenu.Stop += new EventHandler(OnStop);
            ContextMenu.ToggleMute += new EventHandler(OnToggleMute);
            ContextMenu.TogglePlay += new EventHandler(OnTogglePlay);
            ContextMenu.Next += new EventHandler(OnMoveToNextItem);
            ContextMenu.Previous += new EventHandler(OnMoveToPreviousItem);
            ContextMenu.Snapshot += new EventHandler(OnClickSnapshot);
            ContextMenu.ToggleRepeat += new EventHandler(OnRepeatSelected);
            ContextMenu.ToggleShuffle += new EventHandler(OnShuffleSelected);
            ContextMenu.SetRepeatState(mediaSettingsController.Repeat);
            ContextMenu.SetShuffleState(mediaSettingsController.Shuffle);

            ContextMenu2ft moreContextMenu = ContextMenu as ContextMenu2ft;

            if (moreContextMenu != null)
            {
                moreContextMenu.List += new EventHandler(OnShowPlaylist);
                moreContextMenu.SetListMenuName(LanguageManager.GetInstance().GetString("CONTEXT_MENU_PLAYLIST"));
            }
        }

        private void OnShuffleSelected(object sender, EventArgs e)
        {
            ChangeShuffleState();
        }

        private void OnRepeatSelected(object sender, EventArgs e)
        {
            ChangeRepeatState();
        }

        /// <summary>
        /// Mirrors InitializeContextMenu so every handler added there is removed here, including
        /// the extended menu's List entry.
        /// </summary>
        protected virtual void UninitializeContextMenu()
        {
            ContextMenu.AspectRatio -= new AspectRatioEventHandler(OnAspectRatioChanged);
            ContextMenu.FastForward -= new EventHandler(OnFastForward);
            ContextMenu.Stop -= new EventHandler(OnStop);
            ContextMenu.ToggleMute -= new EventHandler(OnToggleMute);
            ContextMenu.TogglePlay -= new EventHandler(OnTogglePlay);
            ContextMenu.Next -= new EventHandler(OnMoveToNextItem);
            ContextMenu.Previous -= new EventHandler(OnMoveToPreviousItem);
            ContextMenu.Snapshot -= new EventHandler(OnClickSnapshot);
            ContextMenu.ToggleRepeat -= new EventHandler(OnRepeatSelected);
            ContextMenu.ToggleShuffle -= new EventHandler(OnShuffleSelected);

            ContextMenu2ft moreContextMenu = ContextMenu as ContextMenu2ft;

            if (moreContextMenu != null)
            {
                moreContextMenu.List -= new EventHandler(OnShowPlaylist);
            }
        }

        /// <summary>
        /// Button states derive from the playlist position. For example, with Count 3 while the
        /// first item plays, next is enabled but previous is not; with Count 1, previous and the
        /// list entries are disabled whatever the position. The display is then refreshed through
        /// OnCurrentItemChanged.
        /// </summary>
        protected virtual void OnControllerPlaying()
        {
            CheckPlayButton(true);

            bool enableNextItem = PlayerController.Playlist.IsLastItemPlaying == false;
            bool enablePreviousItem = PlayerController.Playlist.IsFirstItemPlaying == false;
            bool multiItems = PlayerController.Playlist.Count > 1;

            PlayerPalette.EnabledStopButton = true;
            PlayerPalette.EnabledFastForwardButton = true;
            PlayerPalette.EnabledBeginButton = true;
            PlayerPalette.EnabledNextItemButton = enableNextItem;
            PlayerPalette.EnabledPreviousItemButton = multiItems && enablePreviousItem;
            PlayerPalette.EnabledCurrentItemButton = multiItems;
            ContextMenu.EnableStop = true;
            ContextMenu.EnableFastForward = true;
            ContextMenu.EnableNext = enableNextItem;
            ContextMenu.EnablePrevious = multiItems && enablePreviousItem;

            ContextMenu2ft moreContextMenu = ContextMenu as ContextMenu2ft;

            if (moreContextMenu != null)
            {
                moreContextMenu.EnableList = multiItems;
            }

            OnCurrentItemChanged();
        }

        /// <summary>
        /// Pausing unchecks play and disables seeking controls, but keeps stop and the item
        /// navigation buttons as they were.
        /// </summary>
        protected virtual void OnControllerPaused()
        {
            CheckPlayButton(false);

            PlayerPalette.EnabledFastForwardButton = false;
            PlayerPalette.EnabledBeginButton = false;
            PlayerPalette.EnabledJumpForwardButton = false;
            PlayerPalette.EnabledJumpBackButton = false;
            ContextMenu.EnableFastForward = false;
        }

        /// <summary>
        /// CheckPlayButton tolerates a missing palette on its own; the later null check protects
        /// the remaining palette writes when the stop arrives after the palette was released.
        /// </summary>
        protected virtual void OnControllerStopped()
        {
            CheckPlayButton(false);

            if (PlayerPalette == null)
            {
                return;
            }

            PlayerPalette.EnabledStopButton = false;
            PlayerPalette.EnabledFastForwardButton = false;
            PlayerPalette.EnabledBeginButton = false;
            PlayerPalette.EnabledJumpForwardButton = false;
            PlayerPalette.EnabledJumpBackButton = false;
            ContextMenu.EnableStop = false;
            ContextMenu.EnableFastForward = false;
        }

        /// <summary>
        /// The play button is unchecked while fast-forwarding, so a later press goes through
        /// TogglePlay against the fast-forward state.
        /// </summary>
        protected virtual void OnControllerFastForwarding()
        {
            CheckPlayButton(false);

            PlayerPalette.EnabledFastForwardButton = true;
            PlayerPalette.EnabledBeginButton = true;
            PlayerPalette.EnabledEndButton = true;

            ContextMenu.EnableFastForward = true;
        }

        protected virtual void OnControllerFastBackward()
        {
        }

        /// <summary>
        /// Translation key passed to LanguageManager when playback fails; empty unless a subclass
        /// overrides it.
        /// </summary>
        protected virtual string FailedToPlayItemString
        {
            get
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Position and Duration are taken as seconds; for example, Duration 90 and Position 30
        /// show a maximum of 1:30 and a current time of 0:30. The OSD gets the raw values.
        /// </summary>
        protected virtual void OnItemPositionChanged()
        {
            PlayerPalette.TimeshiftMaxDuration = TimeSpan.FromSeconds(PlayerController.Duration);
            PlayerPalette.TimeshiftCurrentDuration = TimeSpan.FromSeconds(PlayerController.Position);
            this.OsdContainer.UpdateCurrentItemPosition(PlayerController.Position, PlayerController.Duration);
        }

        protected virtual void OnPlaylistCompleted()
        {
            StopPlaying();
        }

        /// <summary>
        /// Does nothing with fewer than two items or on the last item. The display is refreshed
        /// right after moving, without waiting for the playlist's own CurrentItemChanged event.
        /// </summary>
        protected virtual void NextItem()
        {
            if (HasMoreThanOneItem() == false)
            {
                return;
            }

            if (PlayerController.Playlist.IsLastItemPlaying)
            {
                return;
            }

            PlayerController.Playlist.NextItem();
            OnCurrentItemChanged();
        }

        protected LORRETOR.Controller.Settings.MediaSettingsController SettingsController
        {
            get
            {
                return mediaSettingsController;
            }
        }

        /// <summary>
        /// Opens a modeless playlist browser on the current playlist, only when there are at least
        /// two items.
        /// </summary>
        protected virtual void ShowPlaylist()
        {
            if (HasMoreThanOneItem() == false)
            {
                return;
            }

            PmcForm.MainForm.FloatingContainerManager.ShowModelessContainer(
                 new PlaylistBrowser2ftUI(PlayerController.Playlist),
                 true, null);
        }

        /// <summary>
        /// Mirror of NextItem: blocked with fewer than two items or on the first item.
        /// </summary>
        protected virtual void PreviousItem()
        {
            if (HasMoreThanOneItem() == false)
            {
                return;
            }

            if (PlayerController.Playlist.IsFirstItemPlaying)
            {
                return;
            }

            PlayerController.Playlist.PreviousItem();
            OnCurrentItemChanged();
        }

        /// <summary>
        /// Two-step behaviour. The first call only starts the timer, and if it ticks after the
        /// interval (2500 ms by default) the current item restarts. A second call before that tick
        /// stops the timer and goes to the previous item instead.
        /// </summary>
        protected virtual void JumpBackward()
        {
            if (jumpActionTimer.Enabled == false)
            {
                jumpActionTimer.Start();
            }
            else
            {
                jumpActionTimer.Stop();
                PreviousItem();
            }
        }

        /// <summary>
        /// Only one failure dialog is shown at a time; errors raised while a skinned message box is
        /// open are dropped.
        /// </summary>
        private void OnControllerError()
        {
            if (SkinedMessageBox.IsShown)
            {
                return;
            }

            SkinedMessageBox.ShowOkDialog(
                PmcForm.MainForm.GetContainer(),
                LanguageManager.GetInstance().GetString(FailedToPlayItemString),
                MessageBoxIconType.Exclamation);
        }

        /// <summary>
        /// With no selected item, PLAY is always handled. With a selected item, it is handled only
        /// when that item is the one playing or is a folder, and then only if playback is not
        /// stopped; otherwise the key is left to others.
        /// </summary>
        private bool IsPlayHandled()
        {
            bool notStopped = !PlayerController.Playback.IsStopped;

            if (currentItem != null)
            {
                if (PlayerController.Playlist.EqualsPlayingItem(currentItem) || currentItem is IFolder)
                {
                    return notStopped;
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Pushes the current item, mute and volume state into the palette, menu and OSD. The mute
        /// and level handlers ignore their arguments, so null is passed. CheckCurrentState comes
        /// last, after all handlers are attached.
        /// </summary>
        private void SetupControls()
        {
            OnCurrentItemChanged();
            OnControllerMuteChanged(null, null);
            OnControllerLevelChanged(null, null);

            PlayerController.Playback.CheckCurrentState();
        }

        private void OnAspectRatioChanged(object sender, AspectRatioEventArgs e)
        {
            PlayerController.AspectRatio = e.AspectRatio;
        }

        private void OnFastForward(object sender, EventArgs e)
        {
            FastForward();
        }

        private void OnStop(object sender, EventArgs e)
        {
            StopPlaying();
        }

        private void OnToggleMute(object sender, EventArgs e)
        {
            ToggleMute();
        }

        private void OnTogglePlay(object sender, EventArgs e)
        {
            TogglePlay();
        }

        private void ToggleShowInfo()
        {
            this.OsdContainer.ToggleShowInfo();
        }

        /// <summary>
        /// A stopped player is not restarted here; the Play event is raised so subscribers decide
        /// what to start. Otherwise the play button is disabled for the duration of the toggle to
        /// block a second press.
        /// </summary>
        private void TogglePlay()
        {
            if (PlayerController.Playback == null)
            {
                return;
            }

            if (PlayerController.Playback.IsStopped)
            {
                if (Play != null)
                {
                    Play(this, EventArgs.Empty);
                }

                return;
            }

            PlayerPalette.EnabledPlayButton = false;

            PlayerController.Playback.TogglePlay();

            PlayerPalette.EnabledPlayButton = true;
        }

        /// <summary>
        /// The palette's Mute handler is detached while toggling, so a Mute event raised by the
        /// palette during the change cannot call ToggleMute again. The finally block reattaches it
        /// even if toggling throws.
        /// </summary>
        private void ToggleMute()
        {
            try
            {
                PlayerPalette.Mute -= new EventHandler(OnPaletteToggleMute);
                PlayerController.Volume.ToggleMute();
                ContextMenu.SetMuteState(PlayerController.Volume.Mute);
            }
            finally
            {
                PlayerPalette.Mute += new EventHandler(OnPaletteToggleMute);
            }
        }

        private void FastForward()
        {
            if (PlayerController.Playback == null)
            {
                return;
            }

            PlayerController.Playback.StartFastForward();
        }

        /// <summary>
        /// False for a missing playlist and for counts of 0 or 1; used to guard next, previous and
        /// playlist display.
        /// </summary>
        private bool HasMoreThanOneItem()
        {
            if (PlayerController.Playlist == null)
            {
                return false;
            }

            if (PlayerController.Playlist.Count <= 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Created after the UI is set up; the interval is read once, so overriding
        /// GetJumpBackwardInterval affects only controllers created afterwards.
        /// </summary>
        private void InitializeJumpActionTimer()
        {
            this.jumpActionTimer = new System.Windows.Forms.Timer();
            jumpActionTimer.Interval = GetJumpBackwardInterval();

            jumpActionTimer.Tick += new EventHandler(OnJumpActionTimeElapsed);
        }

        /// <summary>
        /// Stops the timer before detaching and disposing it so no pending tick runs against a
        /// released controller.
        /// </summary>
        private void UninitializeJumpActionTimer()
        {
            jumpActionTimer.Stop();
            jumpActionTimer.Tick -= new EventHandler(OnJumpActionTimeElapsed);
            jumpActionTimer.Dispose();

            jumpActionTimer = null;
        }

        /// <summary>
        /// A single backward jump whose interval passed without a second press restarts the current
        /// item; the timer is stopped first so it fires only once.
        /// </summary>
        private void OnJumpActionTimeElapsed(object sender, EventArgs e)
        {
            jumpActionTimer.Stop();
            PlayerController.Playback.RestartPlaying();
        }

        /// <summary>
        /// The controller's mute state is the source of truth and is copied to the palette button,
        /// the context menu and the OSD.
        /// </summary>
        private void OnControllerMuteChanged(object sender, EventArgs e)
        {
            bool isMuted = PlayerController.Volume.Mute;
            this.PlayerPalette.MuteButtonChecked = isMuted;
            ContextMenu.SetMuteState(isMuted);
            this.OsdContainer.UpdateMute(isMuted);
        }

        private void OnControllerLevelChanged(object sender, EventArgs e)
        {
            this.PlayerPalette.VolumeValue = PlayerController.Volume.Level;
            this.OsdContainer.UpdateVolume(PlayerController.Volume.Level);
        }

        private void OnMoveToNextItem(object sender, EventArgs e)
        {
            NextItem();
        }

        private void OnMoveToPreviousItem(object sender, EventArgs e)
        {
            PreviousItem();
        }

        private void OnShowPlaylist(object sender, EventArgs e)
        {
            ShowPlaylist();
        }

        private void OnClickSnapshot(object sender, EventArgs e)
        {
            PlayerController.TakeSnapshot();
        }

        private void OnControllerBeforePaused()
        {
            this.OsdContainer.HideActiveControls();
        }

        private void OnPaletteTogglePlaying(object sender, EventArgs e)
        {
            TogglePlay();
        }

        private void OnPaletteStopPlaying(object sender, EventArgs e)
        {
            StopPlaying();
        }

        /// <summary>
        /// Only the new slider value is used; the controller's LevelChanged event then updates the
        /// palette and OSD.
        /// </summary>
        private void OnPaletteVolumeChanged(int oldValue, int newValue)
        {
            if (PlayerController.Volume == null)
            {
                return;
            }

            PlayerController.Volume.Level = newValue;
        }

        private void OnPaletteToggleMute(object sender, EventArgs e)
        {
            ToggleMute();
        }

        private void OnPaletteFastForward(object sender, EventArgs e)
        {
            FastForward();
        }

        private void OnPaletteJumpBegin(object sender, EventArgs e)
        {
            JumpBegin();
        }

        #endregion

        #region Variables

        /// <summary>
        /// Set by Dispose after Uninitialize so teardown is not repeated.
        /// </summary>
        private bool disposed = false;

        #endregion
    }
}

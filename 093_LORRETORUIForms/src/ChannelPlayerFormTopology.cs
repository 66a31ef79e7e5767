/*
 * Implements the TV and radio channel player screen on top of PlayerFormTopology, connecting one
 * ChannelPlayerController, a RecordingController, an EpgController, a NumericInput and the shared
 * PlayerArranger to the player palette, the context menu and the OSD container. Initialize creates
 * the controllers and subscribes to their events, CompleteInitialization attaches the OSD,
 * InitPlayback starts playback, and Uninitialize undoes these steps. User input arrives from keys,
 * palette buttons, context menu items and typed channel digits, and each path ends in a controller
 * call followed by a refresh of palette, menu and OSD state. Controller events such as channel
 * switches, periodic timeshift status and recording start or stop come back through handlers that
 * update the same UI pieces. Derived classes supply the concrete controller, the media type,
 * channel browsing and the recording task folder.
 */
using LORRETOR.PVR.Facade;
using LORRETOR.Logging;
using BraviVia.PMC;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using LORRETOR.Controller;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Tv;
using LORRETOR.Typedefs;
using LORRETOR.UI.FX;
using LORRETOR.UI.Palettes;
// using LORRETOR.UI.XmlForms.SkinedFormControls; (no such namespace)
using Elreno.Spezi.Controls;
using Elreno.Spezi.Controls.OSD;
using Elreno.Spezi.Controls.Sound;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.Translation;
using BraviVia.PMC.UI.Forms;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Browser;

namespace LORRETOR.UI.Forms
{
    /// <summary>
    /// Class that handles tv playback functionality in 2ft and 10ft mode.
    /// </summary>
    public abstract class ChannelPlayerFormTopology : PlayerFormTopology
    {
        #region Private members

        // PMC System Object Models
        private GalrozaTextControl channelNameTextControl;
        /// <summary>
        /// Concrete controller returned by the derived class's CreateChannelPlayerController. It is
        /// null before Initialize and after UninitializePlayerController, which is why CanEnter,
        /// InitPlayback and RefreshChannelInfoDialog test it first.
        /// </summary>
        protected ChannelPlayerController channelPlayerController;
        /// <summary>
        /// Obtained from ControllerManager in InitializeRecordingController and released in
        /// UninitializeRecordingController; its start, stop and stopping events drive the record
        /// button state and the stop confirmation.
        /// </summary>
        private RecordingController recordingController;
        /// <summary>
        /// Used only by ChannelSwitched to fill the current and next show lines of the OSD;
        /// Uninitialize releases it and sets the field to null.
        /// </summary>
        private EpgController epgController;

        /// <summary>
        /// Collects channel-number digits; HandleKeyDown feeds it keys, and its NumberChanged event
        /// arrives in OnNumericInputChanged.
        /// </summary>
        private NumericInput numericInput;
        /// <summary>
        /// When true, digits and teletext keys are not routed and number changes are dropped; it is
        /// set from outside through the write-only IgnoreNumericInput property.
        /// </summary>
        private bool ignoreNumericInput;

        /// <summary>
        /// Menu from ContextMenuManager whose record, play/pause and active-recordings items are
        /// enabled from channel and recording state.
        /// </summary>
        private BaseContextMenu contextMenu;
        /// <summary>
        /// Shared PlayerArranger singleton; this class answers its player queries through delegates
        /// hooked in Initialize and forwards layout, aspect ratio and size work to it.
        /// </summary>
        private PlayerArranger playerArranger;

        // Window region method for Transparent OSD related members
        private OsdClient osdClientWindowRegion;
        /// <summary>
        /// True when the configured OSD transparency is exactly 1.0; then a TeletextOsd overlay and
        /// a separate OsdClient are created, and the OSD container draws through that client
        /// instead of the controller's own OSD manager.
        /// </summary>
        private bool useWindowRegionMethod;

        /// <summary>
        /// Read from the General.NextChannelByUpArrow setting; when true the palette's next and
        /// previous buttons are swapped, while the channel keys in HandleKeyDown keep their plain
        /// direction.
        /// </summary>
        private bool nextChannelByUpArrow;

        /// <summary>
        /// Created only in window-region mode; it receives committed OSD bitmaps and, in the
        /// teletext modes, key presses.
        /// </summary>
        private TeletextOsd osdOverlay;

        /// <summary>
        /// Set at the end of InitPlayback, so UninitializePlayerController only saves and forces
        /// the mute state after playback has been started.
        /// </summary>
        private bool playbackStarted = false;
        /// <summary>
        /// Counts timeshift status updates so the heavier button refresh in OnPaletteStatusUpdate
        /// runs on every fourth one.
        /// </summary>
        private int updateTimerDivider = 0;

        /// <summary>
        /// Static, so the mute state is shared by all instances and survives leaving the player:
        /// read once from the General.Mute setting (default false), saved in
        /// UninitializePlayerController and applied again in InitPlayback.
        /// </summary>
        private static bool muteState = PmcSettingsManager.GetInstance().GetPropertyAsBool("General.Mute", false);

        private static ILogger logger = LORRETOR.Logging.Logger.GetLogger(typeof(ChannelPlayerFormTopology));

        #endregion Private members

        #region Construction and initialization
        public ChannelPlayerFormTopology(BaseForm aBaseForm, Type aPlayerPaletteType) : base(aBaseForm, aPlayerPaletteType)
        {
            // Fetched at construction, so playerArranger is already set when Initialize hooks its
            // delegates.
            playerArranger = PlayerArranger.GetInstance();
        }

        /// <summary>
        /// Toggles instant recording. A running recording is stopped and the method returns at
        /// once; otherwise a recording to the file writer is started, with the free disk space
        /// estimate for automatic quality passed as its duration. A false result shows the
        /// localized ERR_RECORD_FAILED dialog, and an exception is only logged.
        /// </summary>
        public void ToggleRecord()
        {
            if (recordingController.RecordingInProgress())
            {
                recordingController.StopRecording();
                return;
            }

            try
            {
                RecordingDiscSpace recordingDiscSpace = new RecordingDiscSpace();
                bool startedRecording = StartRecording(
                    RecordingController.DEST_FILE_WRITER, recordingDiscSpace.GetFreeHDSpace(LORRETORRecordingQuality.Auto));
                if (startedRecording == false)
                {
                    string s = LanguageManager.GetInstance().GetString("ERR_RECORD_FAILED");
                    SkinedMessageBox.ShowOkDialog(PmcForm.MainForm.GetContainer(), s, MessageBoxIconType.Error);
                }
            }
            catch (Exception ex)
            {
                logger.Error("Exception " + ex.GetType().ToString() + " trying to start recording", ex.Message);
            }

            // Runs after both success and failure, with isExternalStop false so no stop warning
            // appears; palette, context menu and OSD then show what RecordingInProgress reports.
            OnRecordingButtonUpdate(this, false);
        }

        /// <summary>
        /// Launches the service executable found under the shared path read from the registry; if
        /// the process cannot be started, callers continue without the service.
        /// </summary>
        public static void StartPMCService()
        {
            // RegistryAccess keeps its root key in static state, so the current root is saved,
            // replaced for the lookup and restored in finally even when the read throws.
            string savedRootKeyName = RegistryAccess.PcleRootKeyName;
            RegistryAccess.PcleRootKeyName = @"Software\Elreno Systems";
            string appPath;
            try
            {
                appPath = RegistryAccess.GetLocalMachineKey("SharedPath");
            }
            finally
            {
                RegistryAccess.PcleRootKeyName = savedRootKeyName; // restore galroza root key
            }

            // The relative executable path is appended directly to the SharedPath value. Example:
            // a SharedPath of C:\Shared gives C:\Shared\Programs\MediaCenterService\ followed by
            // the executable name.
            appPath += @"\Programs\MediaCenterService\PMC.Service.Main.exe";
            ProcessStartInfo processStartInfo = new ProcessStartInfo(appPath);
            processStartInfo.WindowStyle = ProcessWindowStyle.Minimized;

            // Starts PMC Service with added handling of a scenario where there is no Service.
            try
            {
                // Any exception from Process.Start, for example for a missing executable, is
                // swallowed by the empty catch.
                Process.Start(processStartInfo);
            }
            catch { }
        }

        /// <summary>
        /// Starts a recording while the four dialog callbacks are subscribed only for the
        /// synchronous StartRecording call, so conflict, duration-adjust and failure prompts appear
        /// only for recordings started through this method. Removal uses new delegate instances,
        /// which matches because delegate equality compares target and method. Afterwards the UI is
        /// synced with RecordingInProgress and the controller's result is returned unchanged.
        /// </summary>
        public bool StartRecording(string destination, TimeSpan duration)
        {
            recordingController.AdjustDuration += new AdjustDurationEventHandler(AdjustInstantRecordingDuration);
            recordingController.ConflictResolution += new ConflictResolutionEventHandler(ResolveInstantRecordingConflict);
            recordingController.FailedDeletion += new FailedDeletionEventHandler(FailedToDeleteMessage);
            recordingController.FailedScheduling += new FailedSchedulingEventHandler(FailedToScheduleMessage);
            bool result = recordingController.StartRecording(destination, duration);
            recordingController.AdjustDuration -= new AdjustDurationEventHandler(AdjustInstantRecordingDuration);
            recordingController.ConflictResolution -= new ConflictResolutionEventHandler(ResolveInstantRecordingConflict);
            recordingController.FailedDeletion -= new FailedDeletionEventHandler(FailedToDeleteMessage);
            recordingController.FailedScheduling -= new FailedSchedulingEventHandler(FailedToScheduleMessage);

            UpdateRecordingStatus(recordingController.RecordingInProgress());
            return result;
        }

        /// <summary>
        /// Order matters: the player controller has to exist before InitializePlayerPalette, which
        /// reads its languages, record capability and timeshift state, and before the arranger
        /// delegates below, which all query it.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Create the TextControl to display the channel name on and put it on video player panel
            channelNameTextControl = new GalrozaTextControl();
            // Ellipsis trimming shortens a channel name that does not fit, ending it with an
            // ellipsis; the label is parented to the form panel that holds the video player.
            channelNameTextControl.StretchMode = GalrozaTextStretchModes.Normal;
            channelNameTextControl.Trimming = StringTrimming.EllipsisCharacter;
            channelNameTextControl.AntiAlias = GalrozaTextAntiAlias.Video;
            channelNameTextControl.Parent = this.BaseForm.GetPanel();
            channelNameTextControl.ControlID = "35";

            // The EPG controller is created before ChannelSwitched can first run, because that
            // method fills the OSD show lines from it.
            epgController = ControllerManager.GetInstance().CreateEPGController();
            InitializePlayerController();
            InitializePlayerPalette();
            InitializeRecordingController();

            InitializeNumericInput();

            contextMenu = ContextMenuManager.GetInstance().GetContextMenu();

            // These delegates let the shared arranger ask this form about any player control; each
            // one is removed in Uninitialize, so the singleton holds no reference back to this
            // form afterwards.
            playerArranger.IsActivePlayer += new IsPlayerDoingItDelegate(IsActivePlayer);
            playerArranger.IsPlayerRecording += new IsPlayerDoingItDelegate(IsPlayerRecording);
            playerArranger.IsPlayerTimeshiftPause += new IsPlayerDoingItDelegate(IsPlayerTimeshiftPause);
            playerArranger.IsPlayerTimeshiftPlay += new IsPlayerDoingItDelegate(IsPlayerTimeshiftPlay);
            playerArranger.GetChannelInfo += new GetChannelInfoDelegate(GetChannelInfo);

            // Exact comparison with 1.0: any other transparency keeps the controller's own OSD
            // manager, and the overlay and window-region client are not created.
            useWindowRegionMethod = PmcSettingsManager.GetInstance().GetOsdTransparency() == 1.0;
            nextChannelByUpArrow = PmcSettingsManager.GetInstance().GetPropertyAsBool("General.NextChannelByUpArrow", false);

            if (useWindowRegionMethod)
            {
                InitializeOsdOverlay();
                InitializeOsdClientWindowRegion();
            }
        }

        /// <summary>
        /// Subscribes to the controller's OSD reattach and hide events and attaches the OSD
        /// container.
        /// </summary>
        public override void CompleteInitialization()
        {
            base.CompleteInitialization();

            channelPlayerController.ReattachOsd += new EventHandler(ReattachOsd);
            channelPlayerController.HideOsd += new EventHandler(OnHideOsd);
            AttachToOsd();

            // Example: in 2ft mode !IsTenFtFormMode() is true, so OverlayFillsWindow is true
            // whatever the controller says; in 10ft mode the controller's OverlayFillsWindow value
            // decides.
            this.FullScreenHandler.OverlayFillsWindow = !IsTenFtFormMode() || channelPlayerController.OverlayFillsWindow;
        }

        /// <summary>
        /// Hook for derived classes after InitPlayback finishes; the default refreshes channel
        /// name, palette, menu and OSD through ChannelSwitched as a real switch.
        /// </summary>
        protected virtual void OnPlayerInitialized()
        {
            ChannelSwitched(null, true);   // Update channel name and related
        }

        /// <summary>
        /// Does nothing before Initialize. Playback is only initialized when nothing is playing, so
        /// re-entering the player keeps a running stream; layout, saved mute state and the volume
        /// knob are applied on every call.
        /// </summary>
        public override void InitPlayback()
        {
            if (channelPlayerController == null)
                return;

            if (!channelPlayerController.IsPlaying(null))
                channelPlayerController.InitPlayback();

            channelPlayerController.ForcePlayersLayout();

            // Applies the mute state saved by UninitializePlayerController in the static field, or
            // the General.Mute setting on first use.
            channelPlayerController.Mute = muteState;

            // Give the graph time to settle down before setting the first ChannelPlayerController (TimeShift)
            if (PmcSettingsManager.GetInstance().GetPropertyAsBool("Timeshift.Enable", true))
                Thread.Sleep(200);

            if (channelPlayerController.Timeshift.IsTimeshifting(null))
                CreateChannelPlayerController();

            // Force the knob to match the player volume level
            channelPlayerController.Volume.InitializeState();

            // From here on, UninitializePlayerController saves the mute state and mutes the player
            // on exit.
            playbackStarted = true;

            OnPlayerInitialized();
        }

        /// <summary>
        /// Arranger delegates are removed first so the singleton no longer calls back into this
        /// form; then controllers and UI pieces are released, and base.Uninitialize runs last.
        /// </summary>
        public override void Uninitialize()
        {
            playerArranger.IsActivePlayer -= new IsPlayerDoingItDelegate(IsActivePlayer);
            playerArranger.IsPlayerRecording -= new IsPlayerDoingItDelegate(IsPlayerRecording);
            playerArranger.IsPlayerTimeshiftPause -= new IsPlayerDoingItDelegate(IsPlayerTimeshiftPause);
            playerArranger.IsPlayerTimeshiftPlay -= new IsPlayerDoingItDelegate(IsPlayerTimeshiftPlay);
            playerArranger.GetChannelInfo -= new GetChannelInfoDelegate(GetChannelInfo);

            // The EPG controller is released by type through ControllerManager and the field
            // cleared, so later ChannelSwitched calls skip the EPG lookups.
            if (epgController != null)
            {
                LORRETOR.Controller.ControllerManager.GetInstance().ReleaseController(epgController.GetType());
                epgController = null;
            }

            if (channelPlayerController != null)
            {
                // The controller is uninitialized before its OSD events are detached; a failure
                // while detaching is logged so the rest of the teardown still runs.
                channelPlayerController.Uninitialize();
                try
                {
                    channelPlayerController.ReattachOsd -= new EventHandler(ReattachOsd);
                    channelPlayerController.HideOsd -= new EventHandler(OnHideOsd);
                }
                catch (Exception ex)
                {
                    logger.Error("Couldn't detach OSD from ChannelPlayerController", ex.Message);
                }
            }

            // The channel label is unparented and dropped; ChannelSwitched writes to this control
            // without a null check, so it has to stay unreachable from here on.
            channelNameTextControl.Parent = null;
            channelNameTextControl = null;

            // Palette handlers are removed while channelPlayerController still exists;
            // UninitializePlayerController clears that field right after.
            UninitializePlayerPalette();

            UninitializePlayerController();
            UninitializeRecordingController();

            UninitializeNumericInput();

            UninitializeOsdOverlay();
            UninitializeOsdClientWindowRegion();

            base.Uninitialize();
        }
        #endregion Construction and initialization

        #region Protected members
        /// <summary>
        /// Routing order: a key already handled stops at once; the arranger gets first pick; unless
        /// numeric input is ignored, a teletext overlay in a teletext mode and then the digit
        /// collector see it; then the mapped player keys; anything left goes to the base form.
        /// </summary>
        public override void HandleKeyDown(KeyEventArgs e)
        {
            if (e.Handled)
                return;

            playerArranger.HandleKeyDown(e);

            if (e.Handled)
                return;

            if (!ignoreNumericInput)
            {
                if (OsdOverlay != null)
                {
                    // Keys go to the overlay only in the transparent or opaque teletext modes; if
                    // the overlay marks the key handled, routing stops there.
                    if (OsdOverlay.Mode == OverlayOsdMode.TeletextTransparent || OsdOverlay.Mode == OverlayOsdMode.TeletextOpac)
                    {
                        osdOverlay.HandleKeyDown(e);
                        if (e.Handled)
                            return;
                    }
                }

                // The result of HandleKeys is not checked, so the same key still goes through the
                // mapped-key comparisons below.
                if (numericInput != null)
                    numericInput.HandleKeys(e);
            }

            if (MappedKey.PLAY.IsEqual(e) || MappedKey.PAUSE.IsEqual(e))
            {
                TogglePlayPause();
                return;
            }
            else if (MappedKey.STOP.IsEqual(e))
            {
                OnClickStop(channelPlayerController, e);
                return;
            }
            else if (MappedKey.RECORD.IsEqual(e))
            {
                // The record key is consumed even when the current channel cannot be recorded, so
                // it never reaches base handling.
                if (channelPlayerController.CanRecordCurrentChannel())
                {
                    OnClickRecord(channelPlayerController, EventArgs.Empty);
                }
                return;
            }
            else if (MappedKey.VOLUME_MUTE.IsEqual(e))
            {
                OnClickMute(channelPlayerController, EventArgs.Empty);
                return;
            }
            else if (MappedKey.VOLUME_UP.IsEqual(e))
            {
                channelPlayerController.Volume.Increase();
                return;
            }
            else if (MappedKey.VOLUME_DOWN.IsEqual(e))
            {
                channelPlayerController.Volume.Decrease();
                return;
            }
            else if (MappedKey.BEGIN.IsEqual(e))
            {
                OnClickBegin(PlayerPalette, EventArgs.Empty);
                return;
            }
            else if (MappedKey.END.IsEqual(e))
            {
                OnClickEnd(PlayerPalette, EventArgs.Empty);
                return;
            }
            else if (MappedKey.FAST_BACKWARD.IsEqual(e))
            {
                OnClickFastBackward(PlayerPalette, EventArgs.Empty);
                return;
            }
            else if (MappedKey.FAST_FORWARD.IsEqual(e))
            {
                OnClickFastForward(PlayerPalette, EventArgs.Empty);
                return;
            }
            else if (MappedKey.JUMP_FORWARD.IsEqual(e))
            {
                OnClickJumpForward(PlayerPalette, EventArgs.Empty);
                return;
            }
            else if (MappedKey.JUMP_BACKWARD.IsEqual(e))
            {
                OnClickJumpBackward(PlayerPalette, EventArgs.Empty);
                return;
            }
            else if (MappedKey.CHANNEL_UP.IsEqual(e))
            {
                // Channel keys call the unswapped next and previous handlers directly, so
                // NextChannelByUpArrow does not affect them; both still pass through
                // TryToSwitchChannel.
                OnClickNextItem(PlayerPalette, EventArgs.Empty);
                return;
            }
            else if (MappedKey.CHANNEL_DOWN.IsEqual(e))
            {
                OnClickPreviousItem(PlayerPalette, EventArgs.Empty);
                return;
            }
            else if (MappedKey.LAST_CHANNEL.IsEqual(e))
            {
                channelPlayerController.SwitchToLastUsedChannel();
                return;
            }
            else if (MappedKey.ASPECT_RATIO.IsEqual(e))
            {
                // The controller changes the ratio first, and the arranger then applies it to the
                // player layout.
                channelPlayerController.SwitchAspectRatio();
                playerArranger.ForceAspectRatio();
                return;
            }
            else if (MappedKey.INFO.IsEqual(e))
            {
                // INFO refreshes all channel info, shows the timeshift bar when timeshifting is
                // available and toggles the OSD info panel.
                ChannelSwitched(null, true);   // Update channel name and related
                DisplayTimeshiftOSD();
                this.OsdContainer.ToggleShowInfo();
                return;
            }

            base.HandleKeyDown(e);
        }
        /// <summary>
        /// False before Initialize has created the controller; otherwise true only when
        /// CheckForAvailablePlayers finds a player.
        /// </summary>
        public virtual bool CanEnter()
        {
            if (channelPlayerController == null)
            {
                logger.Info("CanEnter called before Initialize!");
                return false;
            }

            if (!CheckForAvailablePlayers())
                return false;

            return true;
        }
        /// <summary>
        /// A player that is already playing counts as available; otherwise the controller is asked
        /// for a free player with argument false.
        /// </summary>
        public virtual bool CheckForAvailablePlayers()
        {
            if (channelPlayerController.IsPlaying(null))
                return true;
            else
                return channelPlayerController.HaveFreePlayer(false);
        }
        /// <summary>
        /// Write-only switch read by HandleKeyDown and OnNumericInputChanged.
        /// </summary>
        public bool IgnoreNumericInput
        {
            set
            {
                this.ignoreNumericInput = value;
            }
        }
        /// <summary>
        /// Requires Initialize to have run; the controller supplies the control that hosts the
        /// video.
        /// </summary>
        protected override Control GetPlayerControl()
        {
            return channelPlayerController.GetPlayerControl();
        }
        /// <summary>
        /// Base menu items are wired in both modes; the channel list, language and 2ft
        /// active-recordings items exist only on ContextMenu2ft, so they are hooked only outside
        /// 10ft mode.
        /// </summary>
        protected override void InitializeContextMenu()
        {
            base.InitializeContextMenu();

            ContextMenu.TogglePlay += new EventHandler(OnClickPlay);
            ContextMenu.ToggleMute += new EventHandler(OnClickMute);
            ContextMenu.Stop += new EventHandler(OnClickStop);
            ContextMenu.FastForward += new EventHandler(OnClickFastForward);
            ContextMenu.FastBackward += new EventHandler(OnClickFastBackward);
            ContextMenu.Record += new EventHandler(OnClickRecord);
            ContextMenu.Next += new EventHandler(OnClickNextItem);
            ContextMenu.Previous += new EventHandler(OnClickPreviousItem);
            ContextMenu.SetSameSize += new EventHandler(OnClickSetSameSize);
            ContextMenu.ActiveRecordings += new EventHandler(OnActiveRecordings10ftMode);

            if (IsTenFtFormMode() == false)
            {
                // Outside 10ft mode ContextMenu is required to be a ContextMenu2ft, since the
                // result of the cast is used directly.
                ContextMenu2ft menu = ContextMenu as ContextMenu2ft;
                menu.List += new EventHandler(OnClickCurrentItem);
                menu.SetListMenuName(LanguageManager.GetInstance().GetString("CONTEXT_MENU_CHANNEL_LIST"));
                menu.Language += new EventHandler(OnClickLanguageMode);
                menu.ActiveRecordings += new EventHandler(OnActiveRecordings2ftMode);
            }
        }

        /// <summary>
        /// Removes the handlers added in InitializeContextMenu before the base cleanup.
        /// </summary>
        protected override void UninitializeContextMenu()
        {
            ContextMenu.TogglePlay -= new EventHandler(OnClickPlay);
            ContextMenu.ToggleMute -= new EventHandler(OnClickMute);
            ContextMenu.Stop -= new EventHandler(OnClickStop);
            ContextMenu.FastForward -= new EventHandler(OnClickFastForward);
            ContextMenu.FastBackward -= new EventHandler(OnClickFastBackward);
            ContextMenu.Record -= new EventHandler(OnClickRecord);
            ContextMenu.Next -= new EventHandler(OnClickNextItem);
            ContextMenu.Previous -= new EventHandler(OnClickPreviousItem);
            ContextMenu.SetSameSize -= new EventHandler(OnClickSetSameSize);
            ContextMenu.ActiveRecordings -= new EventHandler(OnActiveRecordings10ftMode);

            if (IsTenFtFormMode() == false)
            {
                ContextMenu2ft menu = ContextMenu as ContextMenu2ft;

                if (menu == null)
                    return;

                menu.List -= new EventHandler(OnClickCurrentItem);
                menu.Language -= new EventHandler(OnClickLanguageMode);
                menu.ActiveRecordings -= new EventHandler(OnActiveRecordings2ftMode);
            }

            base.UninitializeContextMenu();
        }

        /// <summary>
        /// Switches the upper palette to TV or radio by the derived media type, then shows the EPG
        /// in a modeless floating window: an open EpgMain2ftUI is reused by changing its media
        /// type, otherwise a new one is created for that type.
        /// </summary>
        protected override void EpgUpperPaletteButtonClicked()
        {
            ChannelMediaType guideType = GetChannelMediaType();
            if (guideType == ChannelMediaType.videoChannel)
                TvUpperPaletteButtonClicked(false);
            else
                RadioUpperPaletteButtonClicked();

            EpgMain2ftUI epgWindow = (EpgMain2ftUI)PmcForm.MainForm.FloatingContainerManager.GetForm(typeof(EpgMain2ftUI));

            if (epgWindow == null)
            {
                epgWindow = new EpgMain2ftUI(guideType);

                PmcForm.MainForm.FloatingContainerManager.ShowModelessContainer(epgWindow, false, null);
            }
            else
            {
                epgWindow.CurrentMediaType = guideType;
            }
        }

        /// <summary>
        /// Pushes the ratio to the controller, shows the current ratio's text on the OSD, refreshes
        /// channel info as a real switch and finally lets the arranger apply aRatio to the layout.
        /// The controller's aspect ratio event also arrives here through OnAspectRatioChanged.
        /// </summary>
        protected override void ApplyAspectRatio(double aRatio)
        {
            if (channelPlayerController != null)
                channelPlayerController.SetCurrentAspectRatio();

            // AspectRatioCollection supplies the ratio now in effect; its text is shown only when
            // both it and the OSD container exist.
            AspectRatioCollection ratios = new AspectRatioCollection();
            AspectRatio ratio = ratios.GetCurrentAspectRatio();
            if (ratio != null && OsdContainer != null)
                OsdContainer.UpdateAspectRatio(ratio.AsString);

            ChannelSwitched(null, true);   // To update the aspect ratio in OSD
            playerArranger.ApplyAspectRatio(aRatio);
        }

        /// <summary>
        /// Size and aspect ratio of the active player are owned by the shared arranger; these
        /// overrides only delegate.
        /// </summary>
        protected override void ApplySize(Size aSize)
        {
            playerArranger.ApplySize(aSize);
        }

        protected override double GetActiveAspectRatio()
        {
            return playerArranger.GetActiveAspectRatio();
        }
        protected override Size GetActiveSize()
        {
            return playerArranger.GetActiveSize();
        }
        /// <summary>
        /// Registers the player's OSD manager with the OSD container under the controller's
        /// OsdManagerId. With the window-region method the container gets osdClientWindowRegion
        /// instead, whose commits OnOsdCommit draws on the TeletextOsd overlay; otherwise it draws
        /// through the controller's manager.
        /// </summary>
        protected virtual void AttachToOsd()
        {
            logger.Info("Attaching to Osd in ChannelPlayerFormTopology");

            if (OsdContainer == null)
            {
                logger.Info("The OsdContainer was uninitialized. No Osd will be attached");
                return;
            }

            // AttachLowLevelOsd has to run before OsdManager is read; a null manager means there
            // is nothing to attach, and the container is left as it was.
            channelPlayerController.AttachLowLevelOsd();
            IOsdClient osdClient = (IOsdClient)channelPlayerController.OsdManager;
            if (osdClient == null)
            {
                logger.Info("IOsdClient was unitialized. The player is either not started yet or does not support OSD");
                return;
            }

            object osdManager = useWindowRegionMethod ? (object)osdClientWindowRegion : (object)channelPlayerController.OsdManager;

            // Failures are logged, not rethrown, so initialization and reattachment continue
            // without an OSD.
            try
            {
                OsdContainer.SetOsdManager(channelPlayerController.OsdManagerId, osdManager);
            }
            catch (Exception e)
            {
                logger.Error("Attaching the OsdContainer for channel player failed!", e);
            }
        }

        /// <summary>
        /// Refreshes everything that depends on the current channel. The name comes from
        /// aNewChannelName unless it is null or empty, in which case the controller's current name
        /// is used; label, palette text and record availability are updated on every call, the OSD
        /// channel block only when the OSD is active and realSwitch is true, and the arranger
        /// title, an open info dialog and the palette info button at the end.
        /// </summary>
        protected virtual void ChannelSwitched(string aNewChannelName, bool realSwitch)
        {
            String channelName;
            if (aNewChannelName != null && aNewChannelName != String.Empty)
                channelName = aNewChannelName;
            else
                channelName = channelPlayerController.CurrentChannelName;

            channelNameTextControl.Text = channelName;
            bool canRecord = channelPlayerController.CanRecordCurrentChannel();

            if (PlayerPalette != null)
            {
                PlayerPalette.CurrentItemText = channelName;
                PlayerPalette.EnabledRecordButton = canRecord;
            }

            if (contextMenu != null)
                contextMenu.EnableRecord = canRecord;

            // With realSwitch false the call is limited to name and button updates, skipping the
            // EPG lookups and the OSD repaint.
            if (OsdContainer != null && channelPlayerController.OsdActive)
            {
                if (realSwitch == true)
                {
                    OsdContainer.UpdateChannelName(channelName);
                    OsdContainer.UpdateChannelNumber(channelPlayerController.CurrentChannelNumber.ToString());

                    AspectRatioCollection ratios = new AspectRatioCollection();
                    AspectRatio ratio = ratios.GetCurrentAspectRatio();
                    if (ratio != null)
                    {
                        OsdContainer.UpdateAspectRatio(ratio.AsString);
                    }

                    // Channels without language tracks clear the audio mode with an empty string,
                    // so the previous channel's mode is not left on screen.
                    if (channelPlayerController.HasLanguages)
                    {
                        OsdContainer.UpdateAudioMode(channelPlayerController.ActiveLanguage.AudioModeAsString);
                    }
                    else
                    {
                        OsdContainer.UpdateAudioMode(string.Empty);
                    }

                    channelPlayerController.SetCurrentAspectRatio();

                    // All show fields default to empty and progress to 0, so the OSD lines are
                    // blanked when there is no EPG data or no matching entry.
                    string currentHour = string.Empty;
                    string currentTitle = string.Empty;
                    string currentDescription = string.Empty;
                    string nextHour = string.Empty;
                    string nextTitle = string.Empty;
                    string nextDescription = string.Empty;
                    int progress = 0;

                    // The show lines are pushed only when an EPG controller exists; with one but
                    // no EPG data, the empty defaults are written.
                    if (epgController != null)
                    {
                        if (EpgController.HasEpg() == true)
                        {
                            //Get Current Show
                            IPMCEpgEntry entry = epgController.GetCurrentShow(channelPlayerController.CurrentChannelItem);

                            //Initialize next show to 1 minute after current, in case there is no current show
                            DateTime nextTime = DateTime.Now;

                            // The next show is looked up one minute after the current show's end,
                            // or one minute from now when there is no current show. Example: a
                            // current show ending at 20:00 makes the next lookup at 20:01.
                            if (entry != null)
                            {
                                currentHour = DateTimeFormatter.FormatTime(entry.StartTime);
                                currentTitle = entry.Title;
                                currentDescription = entry.ShortDescription;
                                progress = entry.GetShowProgress();
                                nextTime = entry.EndTime;
                            }

                            //Get Next Show
                            entry = epgController.GetShowAt(channelPlayerController.CurrentChannelItem, nextTime.AddMinutes(1));
                            if (entry != null)
                            {
                                nextHour = DateTimeFormatter.FormatTime(entry.StartTime);
                                nextTitle = entry.Title;
                                nextDescription = entry.ShortDescription;
                            }
                        }

                        OsdContainer.UpdateCurrentShowHour(currentHour);
                        OsdContainer.UpdateCurrentShowTitle(currentTitle);
                        OsdContainer.UpdateCurrentShowDescription(currentDescription);
                        OsdContainer.UpdateCurrentShowProgress(progress);

                        OsdContainer.UpdateNextShowHour(nextHour);
                        OsdContainer.UpdateNextShowTitle(nextTitle);
                        OsdContainer.UpdateNextShowDescription(nextDescription);
                    }

                    OsdContainer.UpdateDateTime();

                    // The channel info group is repainted once, after all its fields are set.
                    OsdContainer.RepaintOsdGroup(ChannelPlayerOsdContainer.CHANNEL_INFO_GROUP);
                }
            }

            // These run on every call, real switch or not.
            playerArranger.UpdateActivePlayerTitle();
            RefreshChannelInfoDialog(null);

            if (PlayerPalette != null)
            {
                // The info button is enabled only when the arranger has attributes for the active
                // player and they report channel info as available.
                PlayerAttributes playerAttributes = playerArranger.GetPlayerAttributes(channelPlayerController.ActivePlayer);
                bool channelInfoAvailable = (playerAttributes != null) && playerAttributes.IsChannelInfoAvailable;
                PlayerPalette.EnabledPaletteInfoButton = channelInfoAvailable;
            }
        }

        /// <summary>
        /// Reached from the controller's ActionsChanged event and on every fourth timeshift status
        /// update; enables the language button and, in 2ft mode, the language menu item when the
        /// channel has language tracks.
        /// </summary>
        protected virtual void OnActionsChanged(object sender, EventArgs e)
        {
            if (PlayerPalette == null)
                return;

            PlayerPalette.EnabledLanguageModeButton = channelPlayerController.HasLanguages;

            if (IsTenFtFormMode() == false)
            {
                ContextMenu2ft menu = ContextMenu as ContextMenu2ft;
                if (menu != null)
                    menu.EnableLanguage = channelPlayerController.HasLanguages;
            }
        }
        /// <summary>
        /// Shows the controller's failure message as an error dialog; derived classes can override
        /// it.
        /// </summary>
        protected virtual void OnPlayFailed(object aSender, string aMessage)
        {
            SkinedMessageBox.ShowOkDialog(PmcForm.MainForm.GetContainer(), aMessage, MessageBoxIconType.Error);
        }
        /// <summary>
        /// Each change shows the digits entered so far on the OSD. While the number is temporary
        /// nothing else happens; once it is final, the controller switches to that channel number
        /// and numericInput.Start() is called again, as in InitializeNumericInput.
        /// </summary>
        protected virtual void OnNumericInputChanged(object sender, EventArgs e)
        {
            if (ignoreNumericInput)
                return;

            if (OsdContainer != null)
                OsdContainer.UpdateNumericInput(numericInput.Number.ToString());

            if (numericInput.IsTempNumber)
                return;

            channelPlayerController.SwitchToChannel(numericInput.Number);
            numericInput.Start();
        }

        /// <summary>
        /// Virtual method allowing derived classes for checking whether recording is in progress.
        /// </summary>
        /// <param name="instant">Flag indicating whether only instant recording should be taken into account.</param>
        /// <returns>True when recording is in progress; false otherwise.</returns>
        protected virtual bool IsRecording(bool instant)
        {
            // Default reports no recording; UpdateRecordingStatus uses this form with instant
            // false for the active-recordings menu item.
            return false;
        }

        /// <summary>
        /// Virtual method allowing derived classes for checking whether recording is in progress.
        /// </summary>
        /// <param name="instant">Flag indicating whether only instant recording should be taken into account.</param>
        /// <param name="aPlayer">Player check recording on.</param>
        /// <returns>True when recording is in progress; false otherwise.</returns>
        protected virtual bool IsRecording(bool instant, Control aPlayer)
        {
            // Default reports no recording; TogglePlayPause calls this with instant true for the
            // active player and does nothing when it returns true.
            return false;
        }

        protected ChannelPlayerOsdContainer OsdContainer
        {
            // Narrows the base container to the channel player type; the result is null when none
            // is set or the base container is of another type.
            get { return base.OsdContainer as ChannelPlayerOsdContainer; }
        }

        #endregion Protected members

        #region Private members

        protected NumericInput NumericInput { get { return numericInput; } }

        protected PlayerArranger PlayerArranger { get { return playerArranger; } }

        protected TeletextOsd OsdOverlay { get { return osdOverlay; } }

        /// <summary>
        /// Target of the arranger's GetChannelInfo delegate; passes the player straight to the
        /// controller.
        /// </summary>
        protected IChannelInfo GetChannelInfo(Control aPlayer)
        {
            return channelPlayerController.GetChannelInfo(aPlayer);
        }

        #region Window region method for Transparent OSD related members

        /// <summary>
        /// Creates the overlay and subscribes to the full-screen handler's parent changes, so the
        /// overlay is re-parented onto the control that hosts the video each time that parent
        /// changes.
        /// </summary>
        protected void InitializeOsdOverlay()
        {
            osdOverlay = new TeletextOsd();

            if (FullScreenHandler != null)
                FullScreenHandler.ControlParentChanged += new ControlParentChangedEventHandler(OnControlParentChanged);
        }

        /// <summary>
        /// Only removes the parent-change subscription made in InitializeOsdOverlay.
        /// </summary>
        protected void UninitializeOsdOverlay()
        {
            if (FullScreenHandler != null)
                FullScreenHandler.ControlParentChanged -= new ControlParentChangedEventHandler(OnControlParentChanged);
        }

        #endregion Window region method for Transparent OSD related members

        #region Channel info related members

        /// <summary>
        /// Brings an open channel info dialog up to date. With no dialog passed, the open one is
        /// looked up; nothing happens if none is open or the controller has no channel info. A form
        /// for the current signal type is built; if a floating form of that type is open it is
        /// refreshed in place, otherwise the open dialog is closed and the new form shown. Example:
        /// a DVB-T dialog is open and the channel switches to FM radio; no RadioFmChannelInfo2ftUI
        /// is open, so the DVB-T dialog closes and a radio one appears.
        /// </summary>
        protected void RefreshChannelInfoDialog(BaseForm activeChannelInfoDialog)
        {
            if (channelPlayerController == null)
                return;

            if (activeChannelInfoDialog == null)
                activeChannelInfoDialog = GetActiveChannelInfoDialog();

            if (activeChannelInfoDialog == null)
                return;

            IChannelInfo channelInfo = channelPlayerController.GetChannelInfo(null);
            if (null == channelInfo)
                return;

            BaseForm channelInfoForm = GetChannelInfoForm(channelInfo);
            if (null != channelInfoForm)
            {
                // The lookup is by the new form's type, so an open dialog of that same type is
                // refreshed and the freshly built form is not shown.
                BaseChannelInfo2ftUI formToBeUpdated = (BaseChannelInfo2ftUI)PmcForm.MainForm.FloatingContainerManager.GetForm(channelInfoForm.GetType());
                if (formToBeUpdated != null)
                {
                    if (formToBeUpdated.GetType().FullName == channelInfoForm.GetType().FullName)
                    {
                        formToBeUpdated.RefreshForm(channelInfo);
                    }
                }
                else  if (activeChannelInfoDialog != null)
                {
                    PmcForm.MainForm.FloatingContainerManager.CloseDialog(activeChannelInfoDialog.GetType());
                    Show2ftWindow(channelInfoForm);
                }
            }
        }

        /// <summary>
        /// Returns the first open info dialog in a fixed order: analog TV, DVB-S, DVB-T, then FM
        /// radio; null when none is open or the main form or its floating container manager is
        /// missing.
        /// </summary>
        protected BaseForm GetActiveChannelInfoDialog()
        {
            if (PmcForm.MainForm == null || PmcForm.MainForm.FloatingContainerManager == null)
                return null;

            FloatingContainerManager floatingContainerManager = PmcForm.MainForm.FloatingContainerManager;
            BaseForm activeChannelInfoDialog = floatingContainerManager.GetForm(typeof(TvAnalogChannelInfo2ftUI));
            if (null != activeChannelInfoDialog)
                return activeChannelInfoDialog;

            activeChannelInfoDialog = floatingContainerManager.GetForm(typeof(TvDvbsChannelInfo2ftUI));
            if (null != activeChannelInfoDialog)
                return activeChannelInfoDialog;

            activeChannelInfoDialog = floatingContainerManager.GetForm(typeof(TvDvbtChannelInfo2ftUI));
            if (null != activeChannelInfoDialog)
                return activeChannelInfoDialog;

            activeChannelInfoDialog = floatingContainerManager.GetForm(typeof(RadioFmChannelInfo2ftUI));
            if (null != activeChannelInfoDialog)
                return activeChannelInfoDialog;

            return null;
        }

        #endregion Channel info related members

        #region PlayerPalette Handling

        /// <summary>
        /// Returns early without a palette. Otherwise syncs record, volume and mute state,
        /// subscribes to the palette's events and sets button enablement from the controller.
        /// </summary>
        private void InitializePlayerPalette()
        {
            if (PlayerPalette == null)
                return;

            // In Initialize this runs before InitializeRecordingController, so there the field is
            // still null and the check skips the update.
            if (recordingController != null)
                UpdateRecordingStatus(recordingController.RecordingInProgress());

            UpdatePlayerPaletteVolumeValue();
            UpdatePlayerPaletteMuteState();
            UpdateSoundEffectsMuteState();

            PlayerPalette.Play += new EventHandler(OnClickPlay);
            PlayerPalette.Stop += new EventHandler(OnClickStop);
            PlayerPalette.Record += new EventHandler(OnClickRecord);
            PlayerPalette.Mute += new EventHandler(OnClickMute);
            PlayerPalette.VolumeChanged += new ValueChangedSliderHandler(OnVolumeChanged);
            PlayerPalette.Begin += new EventHandler(OnClickBegin);
            PlayerPalette.End += new EventHandler(OnClickEnd);
            PlayerPalette.FastForward += new EventHandler(OnClickFastForward);
            PlayerPalette.FastReverse += new EventHandler(OnClickFastBackward);
            PlayerPalette.JumpBack += new EventHandler(OnClickJumpBackward);
            PlayerPalette.JumpForward += new EventHandler(OnClickJumpForward);
            PlayerPalette.TimeshiftPositionChanged += new TimeShiftPositionChangedEventHandler(OnTimeshiftPositionChanged);
            PlayerPalette.NextItem += new EventHandler(OnPlayerPaletteClickNextItem);
            PlayerPalette.PreviousItem += new EventHandler(OnPlayerPaletteClickPreviousItem);
            PlayerPalette.CurrentItem += new EventHandler(OnClickCurrentItem);
            PlayerPalette.LanguageMode += new EventHandler(OnClickLanguageMode);
            PlayerPalette.EnabledLanguageModeButton = channelPlayerController.HasLanguages;
            PlayerPalette.EnabledRecordButton = channelPlayerController.CanRecordCurrentChannel();
            PlayerPalette.EnabledNextItemButton = true;
            PlayerPalette.EnabledPreviousItemButton = true;
            PlayerPalette.EnabledMuteButton = true;
            
            // Play is enabled when timeshifting is available or the controller is a TV or radio
            // controller; a missing Timeshift object disables it.
            if (channelPlayerController.Timeshift != null)
            {
                PlayerPalette.EnabledPlayButton =
                    channelPlayerController.Timeshift.HasTimeshifting ||
                    channelPlayerController is TvController ||
                    channelPlayerController is LORRETOR.Controller.Radio.RadioController;
            }
            else
            {
                PlayerPalette.EnabledPlayButton = false;
            }

            // Long timeshift times include seconds unless Timeshift.DisplaySeconds is false
            // (default true); the short format starts as hours and minutes and
            // OnPaletteStatusUpdate may switch it to day and month.
            bool displaySeconds = PmcSettingsManager.GetInstance().GetPropertyAsBool("Timeshift.DisplaySeconds", true);
            PlayerPalette.TimeshiftLongTimeFormat = displaySeconds ? "HH:mm:ss" : "HH:mm";
            PlayerPalette.TimeshiftShortTimeFormat = "HH:mm";

            PlayerPalette.Info += new EventHandler(OnClickChannelInfo);
        }

        /// <summary>
        /// Removes every palette handler added in InitializePlayerPalette.
        /// </summary>
        private void UninitializePlayerPalette()
        {
            if (PlayerPalette == null)
                return;

            PlayerPalette.Play -= new EventHandler(OnClickPlay);
            PlayerPalette.Stop -= new EventHandler(OnClickStop);
            PlayerPalette.Record -= new EventHandler(OnClickRecord);
            PlayerPalette.Mute -= new EventHandler(OnClickMute);
            PlayerPalette.VolumeChanged -= new ValueChangedSliderHandler(OnVolumeChanged);
            PlayerPalette.Begin -= new EventHandler(OnClickBegin);
            PlayerPalette.End -= new EventHandler(OnClickEnd);
            PlayerPalette.FastForward -= new EventHandler(OnClickFastForward);
            PlayerPalette.FastReverse -= new EventHandler(OnClickFastBackward);
            PlayerPalette.JumpBack -= new EventHandler(OnClickJumpBackward);
            PlayerPalette.JumpForward -= new EventHandler(OnClickJumpForward);
            PlayerPalette.TimeshiftPositionChanged -= new TimeShiftPositionChangedEventHandler(OnTimeshiftPositionChanged);
            PlayerPalette.NextItem -= new EventHandler(OnPlayerPaletteClickNextItem);
            PlayerPalette.PreviousItem -= new EventHandler(OnPlayerPaletteClickPreviousItem);
            PlayerPalette.CurrentItem -= new EventHandler(OnClickCurrentItem);
            PlayerPalette.LanguageMode -= new EventHandler(OnClickLanguageMode);
            PlayerPalette.Info -= new EventHandler(OnClickChannelInfo);
        }

        /// <summary>
        /// Handler for the controller's ReattachOsd event: attaches the OSD again, then invalidates
        /// and repaints the channel info group so it is drawn on the new OSD.
        /// </summary>
        private void ReattachOsd(object sender, EventArgs e)
        {
            logger.Info("Reattaching to osd after the graph has been destroyed");
            AttachToOsd();

            if (OsdContainer != null)
            {
                OsdContainer.InvalidateOsdGroup(ChannelPlayerOsdContainer.CHANNEL_INFO_GROUP);
                OsdContainer.RepaintOsdGroup(ChannelPlayerOsdContainer.CHANNEL_INFO_GROUP);
            }
        }

        /// <summary>
        /// Hide requested by the controller; ignored when no OSD container exists.
        /// </summary>
        private void OnHideOsd(object sender, EventArgs e)
        {
            if (OsdContainer != null)
                OsdContainer.HideOSD();
        }
        #endregion PlayerPalette Handling

        #region ChannelPlayerController Handling
        /// <summary>
        /// Creates the concrete controller through the derived class and subscribes to its events;
        /// UninitializePlayerController removes the same set.
        /// </summary>
        private void InitializePlayerController()
        {
            channelPlayerController = CreateChannelPlayerController();

            channelPlayerController.ChannelSwitched += new LORRETOR.Controller.ChannelPlayer.ChannelChangedHandler(OnChannelSwitched);
            channelPlayerController.TimeshiftingStatusUpdate += new TimeshiftingStatusUpdateEventHandler(OnPaletteStatusUpdate);
            channelPlayerController.VolumeLevelChanged += new EventHandler(OnVolumeLevelChanged);
            channelPlayerController.VolumeMuteChanged += new EventHandler(OnVolumeMuteChanged);
            channelPlayerController.ActionsChanged += new EventHandler(OnActionsChanged);
            channelPlayerController.PlayFailed += new LORRETOR.Controller.ChannelPlayer.PlayFailedEventHandler(OnPlayFailed);
            channelPlayerController.ChannelPlayerAspectRatioChanged += new LORRETOR.Typedefs.DoubleHandler(OnAspectRatioChanged);
            channelPlayerController.ChannelChangedExternally += new LORRETOR.Controller.ChannelPlayer.ChannelChangedExternallyHandler(OnChannelChangedExternally);
            channelPlayerController.LayoutPlayers += new LayoutPlayersUIHandler(OnLayoutPlayers);
            channelPlayerController.ActivePlayerChanged += new LORRETOR.Controller.ChannelPlayer.ActivePlayerChangedHandler(OnActivePlayerChanged);
            channelPlayerController.RecordingStarted += new EventHandler(OnRecordingStateChanged);
            channelPlayerController.RecordingStopped += new EventHandler(OnRecordingStateChanged);
            channelPlayerController.PlayerStateChanged += new EventHandler(OnPlayerStateChanged);
            channelPlayerController.AudioModeChanged += new EventHandler(OnAudioModeChanged);
            // Keys pressed on the player control reach the form through OnPlayerKeyDown.
            channelPlayerController.KeyDown += new KeyEventHandler(OnPlayerKeyDown);
        }

        /// <summary>
        /// Called only in window-region mode; each OSD commit from this client is handed to the
        /// overlay in OnOsdCommit.
        /// </summary>
        private void InitializeOsdClientWindowRegion()
        {
            osdClientWindowRegion = new OsdClient();
            osdClientWindowRegion.OsdCommit += new OsdCommitEventHandler(OnOsdCommit);
        }

        /// <summary>
        /// Does nothing when window-region mode was off; otherwise unsubscribes, disposes and
        /// clears the client.
        /// </summary>
        private void UninitializeOsdClientWindowRegion()
        {
            if (osdClientWindowRegion == null)
                return;

            osdClientWindowRegion.OsdCommit -= new OsdCommitEventHandler(OnOsdCommit);
            osdClientWindowRegion.Dispose();
            osdClientWindowRegion = null;
        }

        /// <summary>
        /// Supplies the controller for the concrete channel type; InitializePlayerController stores
        /// the result.
        /// </summary>
        protected abstract ChannelPlayerController CreateChannelPlayerController();

        /// <summary>
        /// The media type selects the EPG guide type and is passed to the recording controller's
        /// Initialize.
        /// </summary>
        protected abstract ChannelMediaType GetChannelMediaType();

        /// <summary>
        /// Saves the mute state when playback has started, mutes the player, removes the event
        /// subscriptions and releases the controller through ControllerManager; an exception is
        /// logged rather than rethrown.
        /// </summary>
        private void UninitializePlayerController()
        {
            if (channelPlayerController == null)
                return;

            try
            {
                if (playbackStarted)
                {
                    // The saved value is the user's mute state from before the forced mute below,
                    // so InitPlayback restores that instead of leaving the player muted.
                    muteState = channelPlayerController.Mute;
                    channelPlayerController.Mute = true; //Avoids 'popping' sound when leaving fullscreen overlay mode.
                }

                channelPlayerController.ChannelSwitched -= new LORRETOR.Controller.ChannelPlayer.ChannelChangedHandler(OnChannelSwitched);
                channelPlayerController.TimeshiftingStatusUpdate -= new TimeshiftingStatusUpdateEventHandler(OnPaletteStatusUpdate);
                channelPlayerController.VolumeLevelChanged -= new EventHandler(OnVolumeLevelChanged);
                channelPlayerController.VolumeMuteChanged -= new EventHandler(OnVolumeMuteChanged);
                channelPlayerController.ActionsChanged -= new EventHandler(OnActionsChanged);
                channelPlayerController.PlayFailed -= new LORRETOR.Controller.ChannelPlayer.PlayFailedEventHandler(OnPlayFailed);
                channelPlayerController.ChannelPlayerAspectRatioChanged -= new LORRETOR.Typedefs.DoubleHandler(OnAspectRatioChanged);
                channelPlayerController.ChannelChangedExternally -= new LORRETOR.Controller.ChannelPlayer.ChannelChangedExternallyHandler(OnChannelChangedExternally);
                channelPlayerController.LayoutPlayers -= new LayoutPlayersUIHandler(OnLayoutPlayers);
                channelPlayerController.ActivePlayerChanged -= new LORRETOR.Controller.ChannelPlayer.ActivePlayerChangedHandler(OnActivePlayerChanged);
                channelPlayerController.RecordingStarted -= new EventHandler(OnRecordingStateChanged);
                channelPlayerController.RecordingStopped -= new EventHandler(OnRecordingStateChanged);
                channelPlayerController.PlayerStateChanged -= new EventHandler(OnPlayerStateChanged);
                channelPlayerController.AudioModeChanged -= new EventHandler(OnAudioModeChanged);
                channelPlayerController.KeyDown -= new KeyEventHandler(OnPlayerKeyDown);
                LORRETOR.Controller.ControllerManager.GetInstance().ReleaseController(channelPlayerController.GetType());
                channelPlayerController = null;
            }
            catch (Exception ex)
            {
                logger.Error("Couldn't uninitialize ChannelPlayerController", ex.Message);
            }
        }
        #endregion ChannelPlayerController Handling

        #region RecordingController Handling

        /// <summary>
        /// Binds the recording controller to the derived media type; start and stop events refresh
        /// the record button, and RecordingStopping asks for confirmation.
        /// </summary>
        private void InitializeRecordingController()
        {
            recordingController = LORRETOR.Controller.ControllerManager.GetInstance().CreateRecordingController();
            recordingController.Initialize(GetChannelMediaType());
            recordingController.RecordStarted += new EventHandler(OnRecordingButtonUpdate);
            // The same handler name serves both events through overloads: EventArgs for
            // RecordStarted and a bool external-stop flag for RecordStopped.
            recordingController.RecordStopped += new RecordingStoppedEventHandler(OnRecordingButtonUpdate);
            recordingController.RecordingStopping += new RecordingStoppingEventHandler(OnRecordingStopping);
        }

        private void UninitializeRecordingController()
        {
            if (recordingController == null)
                return;

            recordingController.RecordStarted -= new EventHandler(OnRecordingButtonUpdate);
            recordingController.RecordStopped -= new RecordingStoppedEventHandler(OnRecordingButtonUpdate);
            recordingController.RecordingStopping -= new RecordingStoppingEventHandler(OnRecordingStopping);
            LORRETOR.Controller.ControllerManager.GetInstance().ReleaseController(recordingController.GetType());
            recordingController = null;
        }

        #endregion RecordingController Handling

        #region NumericInput Handling

        private void InitializeNumericInput()
        {
            numericInput = new NumericInput();
            // Digits are collected from Start onward, and NumberChanged reports each change to
            // OnNumericInputChanged.
            numericInput.NumberChanged += new EventHandler(OnNumericInputChanged);
            numericInput.Start();
        }

        private void UninitializeNumericInput()
        {
            if (numericInput == null)
                return;

            // Stops collection before unsubscribing and dropping the collector.
            numericInput.Stop();
            numericInput.NumberChanged -= new EventHandler(OnNumericInputChanged);
            numericInput = null;
        }
        #endregion NumericInput Handling

        private void OnPlayerKeyDown(object sender, KeyEventArgs e)
        {
            // Forwards keys pressed on the player control to the form's external key handling.
            this.BaseForm.HandleExternalKeyDown(e);
        }

        /// <summary>
        /// enableButtons means a recording is running: the palette's record button shows checked,
        /// the menu's record item is disabled, the active-recordings item follows
        /// IsRecording(false), and the OSD indicator is only touched while the main player is
        /// active. Example: true gives RecordButtonChecked true and EnableRecord false.
        /// </summary>
        private void UpdateRecordingStatus(bool enableButtons)
        {
            if (PlayerPalette != null)
                PlayerPalette.RecordButtonChecked = enableButtons;

            if (contextMenu != null)
            {
                contextMenu.EnableRecord = !enableButtons;
                contextMenu.EnableActiveRecordings = IsRecording(false);
            }

            if (OsdContainer != null && channelPlayerController.IsMainPlayerActive)
                OsdContainer.UpdateRecording(enableButtons);
        }

        private void UpdatePlayerPaletteVolumeValue()
        {
            // The level is read once and shown on both the palette slider and the OSD.
            int volLevel = channelPlayerController.Volume.Level;

            if (PlayerPalette != null)
                PlayerPalette.VolumeValue = volLevel;

            if (OsdContainer != null)
                OsdContainer.UpdateVolume(volLevel);
        }

        /// <summary>
        /// Mirrors the player's mute state on the palette button, the OSD and the context menu.
        /// </summary>
        private void UpdatePlayerPaletteMuteState()
        {
            bool volMute = channelPlayerController.Volume.Mute;

            if (PlayerPalette != null)
                PlayerPalette.MuteButtonChecked = volMute;

            if (OsdContainer != null)
                OsdContainer.UpdateMute(volMute);

            ContextMenu.SetMuteState(volMute);
        }

        /// <summary>
        /// When the General.AudioEffect setting is on (default true), UI sound effects are muted
        /// together with the player; when it is off, WavPlayer's mute is left as it is.
        /// </summary>
        private void UpdateSoundEffectsMuteState()
        {
            if (!PmcSettingsManager.GetInstance().GetPropertyAsBool("General.AudioEffect", true))
                return;

            WavPlayer.Instance.Mute = channelPlayerController.Volume.Mute;
        }

        /// <summary>
        /// Handler for the controller's periodic timeshift status. Recording state, the timeshift
        /// bar and the play button are refreshed on every update; language, play, stop and
        /// play/pause enablement only on every fourth.
        /// </summary>
        private void OnPaletteStatusUpdate(object sender, TimeshiftingStatusUpdateEventArgs te)
        {
            bool isRecording = recordingController.IsRecordingActive();
            UpdateRecordingStatus(isRecording);

            if (PlayerPalette != null)
            {
                // If the buffer's end falls on a later date than its start, the short format shows
                // day and month with the current culture's date separator. Example: a start of
                // 23:30 with a 2-hour maximum ends at 01:30 the next day, giving dd/MM with a
                // slash separator or dd.MM with a dot.
                if ((te.StartTime + te.MaxDuration).Date > te.StartTime.Date)
                {
                    // If the timeshift buffer spans more than one date, use "dd/MM" for the short format!
                    PlayerPalette.TimeshiftShortTimeFormat = "dd" + DateTimeFormatInfo.CurrentInfo.DateSeparator + "MM";
                }
                else
                {
                    PlayerPalette.TimeshiftShortTimeFormat = "HH:mm";
                }

                PlayerPalette.UpdateTimeshiftControl(
                    te.StartTime, te.MaxDuration, te.CurrentPosition, te.SeekIntervalLength,
                    te.TimeshiftEnabled, te.TextState);

                // The play button is synced only when the event carries a playing state.
                if (te.IsPlayingState)
                    PlayerPalette.PlayButtonChecked = te.Playing;

                // Post-increment: the counter is 0 on the first update, which refreshes; values 1
                // to 3 skip, and 4, 8 and so on refresh again.
                if (updateTimerDivider++ % 4 == 0)
                {
                    OnActionsChanged(this, EventArgs.Empty);
                    PlayerPalette.EnabledPlayButton = te.CanEnterTimeshifting;
                    // Stop is enabled while either a recording or timeshifting is active, the two
                    // things Stop(true) can end.
                    PlayerPalette.EnabledStopButton = isRecording || te.TimeshiftEnabled;
                    contextMenu.EnablePlayPause = te.CanEnterTimeshifting;
                }
            }

            if (OsdContainer != null)
            {
                OsdContainer.UpdateTimeshift(te.StartTime, te.MaxDuration, te.SeekIntervalLength, te.CurrentPosition);
            }
        }

        /// <summary>
        /// Shows the timeshift OSD only when timeshifting is available; called after each seek or
        /// trick-play action.
        /// </summary>
        private void DisplayTimeshiftOSD()
        {
            if (OsdContainer != null && channelPlayerController.Timeshift.HasTimeshifting)
                OsdContainer.DisplayTimeshift();
        }

        /// <summary>
        /// Hides it only once timeshifting is no longer available; OnClickStop calls this after
        /// stopping.
        /// </summary>
        private void HideTimeshiftOSD()
        {
            if (OsdContainer != null && channelPlayerController.Timeshift.HasTimeshifting == false)
                OsdContainer.HideTimeshift();
        }

        /// <summary>
        /// Stops timeshifting, asking for confirmation first unless the TVCountry registry value
        /// converts to 1. A missing or non-numeric value leaves the flag false, so the dialog is
        /// shown, and its second button cancels.
        /// </summary>
        private void StopTimeshifting()
        {
            bool isGermanTV = false;

            string savedRootKeyName = RegistryAccess.PcleRootKeyName;
            try
            {
                // RegistryAccess keeps its root key in shared static state. The previous root is
                // saved and put back right after the read so other registry users keep their own
                // root. If GetLocalMachineKey throws, the catch puts it back.
                RegistryAccess.PcleRootKeyName = @"Software\Elreno Systems";
                string tvCountry = RegistryAccess.GetLocalMachineKey("TVCountry");
                RegistryAccess.PcleRootKeyName = savedRootKeyName; // restore galroza root key

                isGermanTV = (Convert.ToInt32(tvCountry) == 1);
            }
            catch { RegistryAccess.PcleRootKeyName = savedRootKeyName; }

            if (isGermanTV == false)
            {
                string s = LanguageManager.GetInstance().GetString("MSG_STOP_TIMESHIFTING");
                MessageBoxResult messageBoxResult = SkinedMessageBox.ShowYesNoDialog(BaseForm.GetPanel(), s, MessageBoxIconType.Warning);
                if (messageBoxResult == MessageBoxResult.SecondButton)
                    return;
            }

            // DisplayTimeshiftOSD afterwards shows the bar only if timeshifting is still reported
            // as available.
            channelPlayerController.Timeshift.Stop();
            DisplayTimeshiftOSD();
            LORRETOR.Controller.ControllerManager.GetInstance().ReleaseController(channelPlayerController.GetType());
        }

        /// <summary>
        /// One call ends at most one thing. An active recording is stopped first, and the result
        /// says whether it ended; only when no recording was active and stopTimeshiftingToo is set
        /// is timeshifting stopped. Example: with recording and timeshifting both running, the
        /// first Stop press ends the recording and the second ends timeshifting.
        /// </summary>
        private bool Stop(bool stopTimeshiftingToo)
        {
            bool stopped = true;

            stopped = !recordingController.IsRecordingActive();

            if (!stopped)
            {
                recordingController.StopRecording();
                stopped = !recordingController.IsRecordingActive();
            }
            else
            {
                if (stopTimeshiftingToo)
                {
                    // StopTimeshifting can be cancelled in its dialog, so the state is read again
                    // rather than assumed stopped.
                    if (channelPlayerController.Timeshift.IsTimeshifting(null))
                        StopTimeshifting();
                    stopped = stopped && !channelPlayerController.Timeshift.IsTimeshifting(null);
                }
            }

            return stopped;
        }

        /// <summary>
        /// Decides whether a channel change may go ahead. If the controller refuses while
        /// recording, the recording is stopped and, after a 500 ms wait, the controller's new
        /// answer is returned without the timeshift prompt. Otherwise an active timeshift asks for
        /// confirmation, where the second button cancels, and the original CanSwitchChannel answer
        /// is returned.
        /// </summary>
        private bool TryToSwitchChannel()
        {
            bool tryToSwitchChannel = channelPlayerController.CanSwitchChannel();

            if (!tryToSwitchChannel && recordingController.IsRecordingActive())
            {
                if (recordingController.StopRecording())
                {
                    // The pause gives the stop time to take effect before CanSwitchChannel is
                    // asked again.
                    Thread.Sleep(500);
                    return channelPlayerController.CanSwitchChannel();
                }
            }

            if (channelPlayerController.Timeshift.IsTimeshifting(null))
            {
                string s = LanguageManager.GetInstance().GetString("MSG_TIMESHIFTING_ACTIVE");
                MessageBoxResult messageBoxResult = SkinedMessageBox.ShowYesNoDialog(BaseForm.GetPanel(), s, MessageBoxIconType.Warning);
                if (messageBoxResult == MessageBoxResult.SecondButton)
                    return false;
            }

            return tryToSwitchChannel;
        }

        /// <summary>
        /// Derived classes show their channel browser and report the chosen item to aHandler.
        /// </summary>
        protected abstract void BrowseForChannel(IChannelItem aCurrentChannelItem, GetBrowseResultHandler aHandler);

        /// <summary>
        /// Result callback of the pending browse; cleared when it finishes.
        /// </summary>
        private GetBrowseResultHandler browseResultHandler;

        /// <summary>
        /// Folder that the 10ft active-recordings view browses.
        /// </summary>
        protected abstract PMCRecordingTaskFolder GetRecordingTasksFolder();

        /// <summary>
        /// Browser controller of the pending BrowseFolderForItem dialog; since both fields hold a
        /// single value, only one browse can be pending at a time.
        /// </summary>
        private BrowserController browserController;

        /// <summary>
        /// Points a new browser controller at folder with an optional preselected item, stores the
        /// handler, then shows aFormDialog modeless with OnBrowseFolderForItemFinished as its
        /// completion callback.
        /// </summary>
        private void BrowseFolderForItem(IFolder folder, IItem selectedItem, BaseForm aFormDialog, GetBrowseResultHandler aResultHandler)
        {
            browseResultHandler = aResultHandler;

            browserController = ControllerManager.GetInstance().CreateBrowserController();
            browserController.CurrentFolder = folder;

            if (selectedItem != null)
                browserController.SelectedItem = selectedItem;

            PmcForm.MainForm.FloatingContainerManager.ShowModelessContainer(aFormDialog, true, new EventHandler(OnBrowseFolderForItemFinished));
        }

        /// <summary>
        /// Hands the browser's final selection to the stored handler, then releases the browser
        /// controller and clears both fields.
        /// </summary>
        private void OnBrowseFolderForItemFinished(object sender, EventArgs e)
        {
            if (browseResultHandler != null)
                browseResultHandler(browserController.SelectedItem);
            LORRETOR.Controller.ControllerManager.GetInstance().ReleaseController(browserController.GetType());
            browserController = null;
            browseResultHandler = null;
        }

        private void OnVolumeLevelChanged(object sender, EventArgs e)
        {
            // Level changes from the controller update the palette slider and the OSD.
            UpdatePlayerPaletteVolumeValue();
        }

        private void OnVolumeMuteChanged(object sender, EventArgs e)
        {
            // Mute changes update palette, OSD and context menu, then the UI sound effects.
            UpdatePlayerPaletteMuteState();
            UpdateSoundEffectsMuteState();
        }
        private void OnChannelSwitched(string aNewChannelName, bool realSwitch)
        {
            ChannelSwitched(aNewChannelName, realSwitch);
        }
        /// <summary>
        /// Null or empty names skip the popup. Otherwise a popup naming the new channel stays for
        /// 500 ms, blocking the calling thread, then is hidden and disposed. True is returned in
        /// both cases.
        /// </summary>
        protected virtual bool OnChannelChangedExternally(string aNewChannelName)
        {
            if (aNewChannelName == null || String.Empty.Equals(aNewChannelName))
                return true;

            MessageBox message = SkinedMessageBox.ShowPopup(LanguageManager.GetInstance().GetString("SWITCHING_TO") + " " + aNewChannelName);
            Thread.Sleep(500);
            SkinedMessageBox.HidePopup(message);
            message.Dispose();
            return true;
        }
        private void OnLayoutPlayers(Control aParentControl, ChannelPlayerTable players)
        {
            // Player layout requested by the controller is done by the arranger.
            playerArranger.ArrangePlayers(aParentControl, players);
        }
        private void OnActivePlayerChanged(Control aPlayer)
        {
            playerArranger.SetActivePlayer(aPlayer);
        }
        private void OnRecordingStateChanged(object sender, EventArgs e)
        {
            // Recording start and stop, like player state changes below, make the arranger update
            // the players' state.
            playerArranger.UpdatePlayersState();
        }
        private void OnPlayerStateChanged(object sender, EventArgs e)
        {
            playerArranger.UpdatePlayersState();
        }
        private void OnAspectRatioChanged(double anAspectRatio, bool realChange)
        {
            ApplyAspectRatio(anAspectRatio);
        }
        private void OnAudioModeChanged(object sender, EventArgs e)
        {
            RefreshChannelInfoDialog(null);
        }
        private void OnClickPlay(object sender, EventArgs e)
        {
            TogglePlayPause();
        }
        /// <summary>
        /// Stops a recording or, when none is active, timeshifting; then hides the timeshift bar if
        /// timeshifting is no longer available.
        /// </summary>
        private void OnClickStop(object sender, EventArgs e)
        {
            Stop(true);
            HideTimeshiftOSD();
        }
        private void OnClickRecord(object sender, EventArgs e)
        {
            ToggleRecord();
        }

        private void OnClickMute(object sender, EventArgs e)
        {
            // The palette's Mute handler is removed during ToggleMute and added back in finally,
            // even when ToggleMute throws, so a Mute event the palette raises while the new state
            // reaches it does not toggle a second time.
            try
            {
                if (PlayerPalette != null)
                    PlayerPalette.Mute -= OnClickMute;

                channelPlayerController.Volume.ToggleMute();
            }
            finally
            {
                if (PlayerPalette != null)
                    PlayerPalette.Mute += OnClickMute;
            }
        }

        private void OnVolumeChanged(int oldValue, int newValue)
        {
            // The slider's new value goes straight to the controller; the old value is not needed.
            channelPlayerController.Volume.Level = newValue;
        }

        private void OnClickBegin(object sender, EventArgs e)
        {
            // Seek and trick-play actions call the timeshift controller, then show the timeshift
            // bar.
            channelPlayerController.Timeshift.SeekToBegin();
            DisplayTimeshiftOSD();
        }

        private void OnClickEnd(object sender, EventArgs e)
        {
            // Seeking to the end is attempted only while timeshifting is active.
            if (channelPlayerController.Timeshift.IsTimeshifting(null))
            {
                channelPlayerController.Timeshift.SeekToEnd();
                DisplayTimeshiftOSD();
            }
        }

        private void OnClickFastForward(object sender, EventArgs e)
        {
            channelPlayerController.Timeshift.FastForwardPlay();
            DisplayTimeshiftOSD();
        }

        private void OnClickFastBackward(object sender, EventArgs e)
        {
            channelPlayerController.Timeshift.FastBackwardPlay();
            DisplayTimeshiftOSD();
        }

        private void OnClickJumpForward(object sender, EventArgs e)
        {
            channelPlayerController.Timeshift.SkipForward();
            DisplayTimeshiftOSD();
        }

        private void OnClickJumpBackward(object sender, EventArgs e)
        {
            channelPlayerController.Timeshift.SkipBackwards();
            DisplayTimeshiftOSD();
        }

        private void OnPlayerPaletteClickNextItem(object sender, EventArgs e)
        {
            // Palette next button: with NextChannelByUpArrow set, it goes to the previous channel
            // instead.
            if (nextChannelByUpArrow)
                OnClickPreviousItem(sender, e);
            else
                OnClickNextItem(sender, e);
        }

        private void OnClickNextItem(object sender, EventArgs e)
        {
            // TryToSwitchChannel may stop a recording or ask about timeshifting before the switch
            // happens.
            if (!TryToSwitchChannel())
                return;

            channelPlayerController.SwitchToNextChannel();
        }

        private void OnPlayerPaletteClickPreviousItem(object sender, EventArgs e)
        {
            // Palette previous button, swapped the same way as the next button.
            if (nextChannelByUpArrow)
                OnClickNextItem(sender, e);
            else
                OnClickPreviousItem(sender, e);
        }

        private void OnClickPreviousItem(object sender, EventArgs e)
        {
            if (!TryToSwitchChannel())
                return;

            channelPlayerController.SwitchToPreviousChannel();
        }

        /// <summary>
        /// Opens the derived class's channel browser after the same switch checks; the selection
        /// comes back through OnBrowserDialogDone, and browser exceptions are logged.
        /// </summary>
        private void OnClickCurrentItem(object sender, EventArgs e)
        {
            if (!TryToSwitchChannel())
                return;

            try
            {
                BrowseForChannel(channelPlayerController.CurrentChannelItem, OnBrowserDialogDone);
            }
            catch (Exception ex)
            {
                logger.Error("Exception " + ex.GetType().ToString() + " trying to browse for channels", ex);
            }
        }

        protected virtual void OnBrowserDialogDone(IItem selection)
        {
            OnChannelSelected(selection);
        }

        /// <summary>
        /// Non-channel items are ignored. A channel the controller accepts is switched to; a valid
        /// channel it cannot switch to shows the MSG_NO_DEVICE error; an invalid one is ignored
        /// without a message.
        /// </summary>
        protected virtual void OnChannelSelected(IItem aChannel)
        {
            IChannelItem item = aChannel as IChannelItem;
            if (item == null)
                return;

            if (channelPlayerController.CanSwitchToChannel(aChannel as IChannelItem))
            {
                channelPlayerController.SwitchToChannel(item);
            }
            else if (item.IsValidChannel)
            {
                string s = LanguageManager.GetInstance().GetString("MSG_NO_DEVICE");
                SkinedMessageBox.ShowOkDialog(PmcForm.MainForm.GetContainer(), s, MessageBoxIconType.Error);
            }
        }

        private void OnClickLanguageMode(object sender, EventArgs e)
        {
            // Browses a language folder built for this controller with the active language
            // preselected; the chosen item arrives in OnLanguageModeChanged.
            IFolder root = new LanguageFolder(string.Empty, this.channelPlayerController);
            BrowseFolderForItem(root, this.channelPlayerController.ActiveLanguage, new AudioLanguages2ftUI(), OnLanguageModeChanged);
        }

        private void OnLanguageModeChanged(IItem aLanguageItem)
        {
            // Anything that is not a LanguageItem, null included, leaves the active language
            // unchanged.
            if (aLanguageItem is LanguageItem)
                this.channelPlayerController.ActiveLanguage = aLanguageItem as LanguageItem;
        }

        private void OnActiveRecordings2ftMode(object sender, EventArgs e)
        {
            // EpgMain2ftUI.StartPage is static, so it is set before the window is constructed; the
            // guide here always opens for video channels.
            EpgMain2ftUI.StartPage = 2;
            ShowTv2ftAndWindow(new EpgMain2ftUI(ChannelMediaType.videoChannel));
        }

        private void OnTimeshiftPositionChanged(DateTime aStartTime, TimeSpan aMaxDuration, TimeSpan aCurrentDuration)
        {
            // The palette reports the new position as an offset from the buffer start, and only
            // that offset is used for the seek.
            channelPlayerController.Timeshift.SeekTo(aCurrentDuration);
            DisplayTimeshiftOSD();
        }

        private void OnClickSetSameSize(object sender, EventArgs e)
        {
            playerArranger.MakeAllSameSize();
        }

        private void OnActiveRecordings10ftMode(object sender, EventArgs e)
        {
            // Creates a scheduled recording browser controller on the derived class's recording
            // task folder, then asks the form's transition helper to switch to the scheduled
            // recordings browse action.
            ScheduledRecordingBrowserController browserController = 
                ControllerManager.GetInstance().CreateSchdeuledRecordingBrowserController();
            browserController.CurrentFolder = GetRecordingTasksFolder();

            this.BaseForm.TransitionHelper.OnSwitchTo(MappedAction.ACTION_GOTO_BROWSE_SCHEDULED_RECORDINGS);
        }

        /// <summary>
        /// Builds a new info form for the signal type of channelInfo, or of the controller's
        /// current channel when null is passed; returns null without a controller, without channel
        /// info, or for signal types other than FM radio, analog TV, DVB-T and DVB-S.
        /// </summary>
        private BaseForm GetChannelInfoForm(IChannelInfo channelInfo)
        {
            if (channelPlayerController == null)
                return null;
            if(channelInfo == null)
                channelInfo = channelPlayerController.GetChannelInfo(null);
            if (channelInfo == null)
                return null;

            SignalType signalType = channelInfo.SignalType;
            BaseForm channelInfoForm = null;
            switch(signalType)
            {
                case SignalType.FmRadio:
                    channelInfoForm = new RadioFmChannelInfo2ftUI(channelInfo);
                    break;
                case SignalType.AnalogTv:
                    channelInfoForm = new TvAnalogChannelInfo2ftUI(channelInfo);
                    break;
                case SignalType.DVBT:
                    channelInfoForm = new TvDvbtChannelInfo2ftUI(channelInfo);
                    break;
                case SignalType.DVBS:
                    channelInfoForm = new TvDvbsChannelInfo2ftUI(channelInfo);
                    break;
            }

            return channelInfoForm;
        }

        private void OnClickChannelInfo(object sender, EventArgs e)
        {
            // Palette info button: shows the info form for the current channel in a 2ft window
            // when one exists for its signal type.
            BaseForm channelInfoForm = GetChannelInfoForm(null);
            if (channelInfoForm != null)
                Show2ftWindow(channelInfoForm);
        }

        private void OnRecordingButtonUpdate(object sender, EventArgs e)
        {
            // RecordStarted overload: refreshes the buttons from IsRecordingActive.
            UpdateRecordingStatus(recordingController.IsRecordingActive());
        }
        private void OnRecordingButtonUpdate(object sender, bool isExternalStop)
        {
            // RecordStopped overload: an external stop shows the localized warning unless another
            // message box is already visible, and the state is then refreshed from
            // RecordingInProgress.
            if (isExternalStop == true && SkinedMessageBox.IsShown == false)
            {
                string s = LanguageManager.GetInstance().GetString("MSG_STOPPED_RECORDING");
                // Literal backslash-n sequences in the resource text are turned into real line
                // breaks before display.
                s = s.Replace("\\n", "\n");
                SkinedMessageBox.ShowOkDialog(PmcForm.MainForm.GetContainer(), s, MessageBoxIconType.Warning);
            }

            UpdateRecordingStatus(recordingController.RecordingInProgress());
        }

        private void OnRecordingStopping(object sender, RecordingStoppingEventArgs e)
        {
            // An empty show name uses the generic STOP_RECORDING text with a question mark;
            // otherwise MSG_STOP_RECORDING is formatted with the name.
            string s = "" == e.ShowName ?
                LanguageManager.GetInstance().GetString("STOP_RECORDING") + " ?" :
                string.Format(LanguageManager.GetInstance().GetString("MSG_STOP_RECORDING"), e.ShowName);

            MessageBoxResult messageBoxResult = SkinedMessageBox.ShowYesNoDialog(BaseForm.GetPanel(), s, MessageBoxIconType.Warning);
            // The second button cancels the stop; the record button is then refreshed to the
            // current state.
            e.Cancel = MessageBoxResult.SecondButton == messageBoxResult;

            if (e.Cancel == true)
                OnRecordingButtonUpdate(this, false);
        }

        /// <summary>
        /// Conflict callback during StartRecording: returns true only for the first button of the
        /// ERR_REMOVE_SCHEDULE_RECORDINGS question.
        /// </summary>
        private bool ResolveInstantRecordingConflict()
        {
            string s = LanguageManager.GetInstance().GetString("ERR_REMOVE_SCHEDULE_RECORDINGS");
            MessageBoxResult result = SkinedMessageBox.ShowYesNoDialog(BaseForm.GetPanel(), s, MessageBoxIconType.None);

            return (result == MessageBoxResult.FirstButton);
        }

        private void FailedToDeleteMessage()
        {
            string s = LanguageManager.GetInstance().GetString("ERR_FAILED_TO_REMOVE_SCHEDULE_REC");
            SkinedMessageBox.ShowOkDialog(PmcForm.MainForm.GetContainer(), s, MessageBoxIconType.None);
        }

        private void FailedToScheduleMessage()
        {
            string s = LanguageManager.GetInstance().GetString("ERR_FAILED_TO_SCHEDULE_RECORDING");
            SkinedMessageBox.ShowOkDialog(PmcForm.MainForm.GetContainer(), s, MessageBoxIconType.None);
        }

        private bool AdjustInstantRecordingDuration(TimeSpan timeToFirstConflictingTask)
        {
            // The time to the first conflicting task is split into its hours, minutes and seconds
            // components for the message. Example: 1:25:30 fills the placeholders with 1, 25 and
            // 30.
            string adjustDurationMessage = string.Format(
                LanguageManager.GetInstance().GetString("ADJUST_INSTANT_RECORDING_DURATION"),
                timeToFirstConflictingTask.Hours, timeToFirstConflictingTask.Minutes, timeToFirstConflictingTask.Seconds);

            MessageBoxResult result = SkinedMessageBox.ShowYesNoDialog(PmcForm.MainForm.GetContainer(),
                adjustDurationMessage, MessageBoxIconType.None);

            // Only the first button lets the duration be adjusted.
            return (result == MessageBoxResult.FirstButton);
        }

        private bool IsActivePlayer(Control aPlayer)
        {
            // Arranger query: true when aPlayer is the controller's active player, compared by
            // reference.
            return channelPlayerController.ActivePlayer == aPlayer;
        }

        private bool IsPlayerRecording(Control aPlayer)
        {
            // Uses the static ChannelPlayerController.IsPlayerRecording rather than the instance.
            return ChannelPlayerController.IsPlayerRecording(aPlayer);
        }

        private bool IsPlayerTimeshiftPause(Control aPlayer)
        {
            // Paused means timeshifting on that player while it is not playing;
            // IsPlayerTimeshiftPlay is the same test with playing.
            return channelPlayerController.Timeshift.IsTimeshifting(aPlayer) && !channelPlayerController.IsPlaying(aPlayer);
        }

        private bool IsPlayerTimeshiftPlay(Control aPlayer)
        {
            return channelPlayerController.Timeshift.IsTimeshifting(aPlayer) && channelPlayerController.IsPlaying(aPlayer);
        }

        /// <summary>
        /// Toggles pause through the timeshift controller. Nothing happens without an active player
        /// or when IsRecording(true, player) reports an instant recording on it.
        /// </summary>
        private void TogglePlayPause()
        {
            if (channelPlayerController.ActivePlayer == null)
                return;

            if (IsRecording(true, channelPlayerController.ActivePlayer))
                return;

            if (channelPlayerController.Timeshift.IsTimeshifting(null) == false)
                CreateChannelPlayerController();

            bool update = false;
            if (!channelPlayerController.Timeshift.TogglePause(ref update))
            {
                string s;
                // The failure message depends on the state now: cannot-pause while playing,
                // cannot-play otherwise.
                if (channelPlayerController.IsPlaying(null))
                    s = LanguageManager.GetInstance().GetString("MSG_ERR_CANT_PAUSE");
                else
                    s = LanguageManager.GetInstance().GetString("MSG_ERR_CANT_PLAY");

                SkinedMessageBox.ShowOkDialog(PmcForm.MainForm.GetContainer(), s, MessageBoxIconType.Error);
            }

            // After the toggle the play button reflects IsPlaying, and the timeshift bar is shown.
            if (PlayerPalette != null)
                PlayerPalette.PlayButtonChecked = channelPlayerController.IsPlaying(null);
            DisplayTimeshiftOSD();
        }

        /// <summary>
        /// Draws each bitmap committed by the window-region OSD client on the overlay; does nothing
        /// when the overlay was not created.
        /// </summary>
        private void OnOsdCommit(Bitmap aBitmap)
        {
            if (osdOverlay == null)
                return;

            osdOverlay.DisplayOsd(aBitmap);
        }

        /// <summary>
        /// Moves the overlay onto the new video parent, sizes and docks it to fill that parent, and
        /// brings it to the front so it is drawn above the video.
        /// </summary>
        private void OnControlParentChanged(Control aPlayerParent)
        {
            if (osdOverlay == null)
                return;

            osdOverlay.Parent = aPlayerParent;
            osdOverlay.Location = new Point(0, 0);
            osdOverlay.Size = aPlayerParent.Size;
            osdOverlay.Dock = DockStyle.Fill;
            osdOverlay.BringToFront();
        }
        #endregion Private members
    }
}

/*
 * Wraps a shared player process, a video surface and a channel list into one object that switches
 * TV channels, opens and closes picture-in-picture players, drives timeshift and recording tasks,
 * and manages an on-screen-display client. The constructor subscribes to player, settings, power
 * and device events and builds the playback, properties and recording helpers; Dispose removes
 * those subscriptions. Channel switches go through SwitchToChannel, which restores mute, volume,
 * timeshift and pause state around the play call and then remembers the channel in the settings.
 * Player events update a set of shared flags (switchingInProgress, the two ignore flags,
 * audioStatePending, previouslyUsedPlayer) and post window messages to the recording helper's
 * event sink, so the order in which those events arrive matters.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using CODEC.VRBox;

using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.PMC.Base.Record;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.MediaItems;

//using BraviVia.PMC.Misc; // declared nowhere
using BraviVia.Misc.Windows;
using BraviVia.Misc.IO;

using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Plugins.PVR;
using BraviVia.PMC.Plugins.MediaPlayer;
using BraviVia.PMC.Plugins.PVR.Teletext;

using BraviVia.Translation;
using LORRETOR.Logging;
using LORRETOR.Typedefs;
using BraviVia.PMC.Plugins.PVR.Configuration.Generic;


namespace LORRETOR.PVR.Facade
{
    /// <summary>
    /// Provides access to the player hierarchy. Playback of normal
    /// TV as well as VCR recording is provided.
    /// </summary>
    public abstract class ChannelPlayerFacade : IDisposable
	{
        public EventHandler ActionsChanged;

        /// <summary>
        /// Playback surface that allocates, activates and closes players; the process-wide player
        /// process is pointed at it in the constructor.
        /// </summary>
        private VideoControl videoControl;
        private PmcChannelList pmcChannelList;
        /// <summary>
        /// Read from the main player's "VMROSDManagerID" property by AttachOsd and compared again
        /// by NeedToReattachOsd to decide whether listeners must reattach.
        /// </summary>
        private int osdManagerId;
        /// <summary>
        /// Started after each successful play; when it fires three seconds later, interlacing and
        /// zoom are applied once more. While it is running, further switches leave lastUsedChannel
        /// unchanged.
        /// </summary>
        private Timer channelSwitchingTimer;
        /// <summary>
        /// Channel that was playing before the most recent burst of switches;
        /// SwitchToLastUsedChannel returns to it.
        /// </summary>
        private Channel lastUsedChannel;
        private PlaybackFacade playbackFacade;
        private PlayerPropertiesFacade propertiesFacade;
        private RecordingFacade recordingFacade;
        /// <summary>
        /// Player the OSD client was attached to; OnGraphChanged ignores graph events from any
        /// other player while this is set.
        /// </summary>
        private IPlayer osdAttachedPlayer;
        private OsdClientClass osdClient = null;
        /// <summary>
        /// True from the start of a channel or player switch until OnChannelChangedSync clears it.
        /// While true, OnPlayerActivated does not call SetActivePlayer, and OnCurrentObjectChanged
        /// posts zero as the last message argument.
        /// </summary>
        private bool switchingInProgress = false;
        /// <summary>
        /// Set by SetActivePlayer when activation succeeds, so the next PlayerActivated
        /// notification is swallowed once instead of re-running activation.
        /// </summary>
        private bool ignoreNextPlayerActivatedEvent = false;
        /// <summary>
        /// Set when a player is closed by something other than the video control, so
        /// OnPlayerPrepared skips closing the previously used player once.
        /// </summary>
        private bool ignoreNextPreparePlayerEvent = false;
        /// <summary>
        /// When true, the next SetActivePlayer call or player deactivation calls ApplyAudioStates
        /// and clears the flag.
        /// </summary>
        private bool audioStatePending = false;
        /// <summary>
        /// Last player that was prepared or made active; OnPlayerPrepared closes it when a
        /// different player is prepared outside a PIP start, and OnPlayerClosed clears it.
        /// </summary>
        private IPlayer previouslyUsedPlayer = null;


        /// <summary>
        /// Creates the channel list used by this facade.
        /// </summary>
        /// <returns></returns>
        protected abstract PmcChannelList CreateChannelList();


        /// <summary>
        /// Settings key under which the last used channel is stored.
        /// </summary>
        protected abstract string StoredChannelSettingsID
        {
            get;
        }


        /// <summary>
        /// Called by SwitchToChannel only when no channel was given and none is stored, and only
        /// when the channel list is not empty.
        /// </summary>
        protected abstract Channel GetFirstPlayableChannel();


        /// <summary>
        /// Event subscriptions made here are removed one by one in Dispose. CreateChannelList is a
        /// virtual call made from this constructor, so a derived class's constructor body has not
        /// run yet when its override executes.
        /// </summary>
        public ChannelPlayerFacade(VideoControl aVideoControl)
        {
            videoControl = aVideoControl;
            // Makes the video control the allocator every later player request goes through.
            PlayerProcess.Instance.PlayerAllocator = videoControl;
            PlayerProcess.Instance.PlayerClosed += new EventHandler(OnPlayerClosed);
            PlayerProcess.Instance.PlayerDeactivated += new EventHandler(OnPlayerDeactivated);
            PlayerProcess.Instance.PlayerActivated += new EventHandler(OnPlayerActivated);
            PlayerProcess.Instance.PlayerPrepared += new EventHandler(OnPlayerPrepared);
            PlayerProcess.Instance.CurrentObjectChanged += new EventHandler(OnCurrentObjectChanged);
            PlayerProcess.Instance.PlayerStateChanged += new EventHandler(OnPlayerChanged);

            // The channel list must exist before PlaybackFacade is built, because its constructor
            // receives it through the ChannelList property.
            pmcChannelList = CreateChannelList();
            playbackFacade = new PlaybackFacade(videoControl, ChannelList);
            propertiesFacade = new PlayerPropertiesFacade();

            recordingFacade = new RecordingFacade();
            recordingFacade.DetachOsd += new EventHandler(OnDetachOsd);
            recordingFacade.ReattachOsd += new EventHandler(OnReattachOsd);
            recordingFacade.ChannelChangedSync += new CurrentObjectChangedHandler(OnChannelChangedSync);

            PmcSettingsManager.GetInstance().SettingChanged += new PmcSettingsManager.SettingChangedHandler(OnSettingChanged);

            // The timer must exist before any SwitchToChannel call, which reads its Enabled state.
            InitializeChannelSwitchingTimer();

            // Both process-wide flags are set for every instance, so constructing a second facade
            // overwrites them as well.
            PlayerProcess.Instance.OldPlayerSelectionMode = false;
            AudioControlProcess.Instance.SynchronizeWithPlayerFocus = false;

            Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(OnPowerModeChanged);
            DeviceManager.Instance.DeviceConnected += new EventHandler(OnDeviceChanged);
            DeviceManager.Instance.DeviceDisconnected += new EventHandler(OnDeviceChanged);

            // Lists each player name the allocator helper reports, for diagnostics only.
            logger.Info("Available players:");
            PlayerAllocatorHelper allocatorHelper = new PlayerAllocatorHelper();
            foreach (IPlayer player in allocatorHelper.Players)
                logger.Info(player.Name);
        }


        /// <summary>
        /// Separate from the constructor; the recording helper's event sink is set up only when
        /// this is called.
        /// </summary>
        public void CompleteInitialization()
        {
            recordingFacade.InitializeEventsSink();
        }


        /// <summary>
        /// Removal works because delegates built from the same instance method on the same target
        /// compare equal. The OSD client is detached and the channel-switch timer disposed after
        /// the event subscriptions are gone, so no handler can touch them afterwards.
        /// </summary>
        public virtual void Dispose()
        {
            recordingFacade.DetachOsd -= new EventHandler(OnDetachOsd);
            recordingFacade.ReattachOsd -= new EventHandler(OnReattachOsd);
            recordingFacade.ChannelChangedSync -= new CurrentObjectChangedHandler(OnChannelChangedSync);
            recordingFacade.Dispose();

            PmcSettingsManager.GetInstance().SettingChanged -= new PmcSettingsManager.SettingChangedHandler(OnSettingChanged);

            PlayerProcess.Instance.PlayerClosed -= new EventHandler(OnPlayerClosed);
            PlayerProcess.Instance.PlayerDeactivated -= new EventHandler(OnPlayerDeactivated);
            PlayerProcess.Instance.PlayerActivated -= new EventHandler(OnPlayerActivated);
            PlayerProcess.Instance.PlayerPrepared -= new EventHandler(OnPlayerPrepared);
            PlayerProcess.Instance.CurrentObjectChanged -= new EventHandler(OnCurrentObjectChanged);
            PlayerProcess.Instance.PlayerStateChanged -= new EventHandler(OnPlayerChanged);

            DetachOsdClient();
            UninitializeChannelSwitchingTimer();

            Microsoft.Win32.SystemEvents.PowerModeChanged -= new Microsoft.Win32.PowerModeChangedEventHandler(OnPowerModeChanged);
            DeviceManager.Instance.DeviceConnected -= new EventHandler(OnDeviceChanged);
            DeviceManager.Instance.DeviceDisconnected -= new EventHandler(OnDeviceChanged);
        }


        public event EventHandler ReattachOsd;
        public event EventHandler HideOsd;
        public event PlayFailedEventHandler PlayFailed;
        public event ChannelChangedExternallyHandler ChannelChangedExternally;
        public event ActivePlayerChangedHandler ActivePlayerChanged;
        public event EventHandler PlayerStateChanged;


        /// <summary>
        /// Forwards subscriptions straight to the video control; the facade keeps no copy of the
        /// handlers.
        /// </summary>
        public event KeyEventHandler KeyDown
        {
            add { videoControl.KeyDownEvent += value; }
            remove { videoControl.KeyDownEvent -= value; }
        }


        public event LayoutPlayersHandler LayoutPlayers
        {
            add { videoControl.LayoutPlayers += value; }
            remove { videoControl.LayoutPlayers -= value; }
        }


        /// <summary>
        /// Static event forwarded to the static event of RecordingFacade, so it is shared by every
        /// facade instance.
        /// </summary>
        public static event ScheduledRecordingChangedEventHandler ScheduledRecordingChanged
        {
            add { RecordingFacade.ScheduledRecordingChanged += value; }
            remove { RecordingFacade.ScheduledRecordingChanged -= value; }
        }


        /// <summary>
        /// Raised by OnChannelChangedSync with the display name of the current channel, or an empty
        /// string when there is none.
        /// </summary>
        public event ChannelChangedHandler CurrentChannelChanged;


        public event DoubleHandler AspectRatioChanged
        {
            add { playbackFacade.AspectRatioChanged += value; }
            remove { playbackFacade.AspectRatioChanged -= value; }
        }


        public event EventHandler RecordingStarted
        {
            add { recordingFacade.RecordingStarted += value; }
            remove { recordingFacade.RecordingStarted -= value; }
        }


        public event EventHandler RecordingStopped
        {
            add { recordingFacade.RecordingStopped += value; }
            remove { recordingFacade.RecordingStopped -= value; }
        }


        /// <summary>
        /// Convenience method to produce an array of strings, containing 
        /// the names of all video sources supported by the channel.
        /// </summary>
        /// <param name="aChannel"></param>
        /// <returns></returns>
        public static IDeviceId[] GetAvailableDevices(Channel aChannel)
        {
            // A null channel, a null descriptor collection or an empty one all yield an empty
            // DeviceId array, never null.
            if ((aChannel == null) ||
                (aChannel.ChannelDescriptors == null) ||
                (aChannel.ChannelDescriptors.Count <= 0))
                return new DeviceId[0];

            ArrayList devices = new ArrayList(aChannel.ChannelDescriptors.Count);

            // Only descriptors that also implement IObjectID contribute, each as a DeviceId built
            // from IDToString; other descriptors are skipped, so the result can be shorter than
            // the descriptor count.
            foreach (IChannelDescriptor descriptor in aChannel.ChannelDescriptors)
            {
                IObjectID idDescriptor = descriptor as IObjectID;
                if (idDescriptor != null)
                    devices.Add(new DeviceId(idDescriptor.IDToString()));
            }

            return (IDeviceId[])devices.ToArray(typeof(DeviceId));
        }


        /// <summary>
        /// Returns a short user-readable name for the given player.
        /// </summary>
        /// <param name="aPlayer"></param>
        /// <returns></returns>
        public static string GetPlayerName(System.Windows.Forms.Control aPlayer)
        {
            // Any control that is not an IPlayer yields an empty string rather than an exception.
            IPlayer player = aPlayer as IPlayer;
            if (player == null)
                return String.Empty;

            return DeviceNames.TranslateFull2Small(player.Name);
        }


        /// <summary>
        /// A Control representation of the playback target.
        /// </summary>
        /// <returns></returns>
        public Control GetPlayerControl()
        {
            return videoControl;
        }


        /// <summary>
        /// Performs a new size computation for the playback surface.
        /// </summary>
        public void ForceLayout()
        {
            videoControl.ForceLayout();
        }


        public System.Collections.ArrayList GetAvailableLanguageItems()
        {
            return propertiesFacade.GetAvailableLanguageItems();
        }


        public PvrLanguageItem GetActiveLanguage()
        {
            return propertiesFacade.GetActiveLanguageItem();
        }


        /// <summary>
        /// Sets the preferred stream for playback.
        /// </summary>
        /// <param name="aLanguageItem"></param>
        /// <returns></returns>
        public bool SetActiveLanguage(PvrLanguageItem aLanguageItem)
        {
            return propertiesFacade.SetActiveLanguageItem(aLanguageItem);
        }


        /// <summary>
        /// Returns null when the playback helper finds no channel descriptor for the control,
        /// including when it is not an IPlayer.
        /// </summary>
        public ChannelInfo GetChannelInfo(Control aPlayer)
        {
            PvrChannelDescriptor descriptor = this.PlaybackFacade.GetPlayerCurrentChannelDescriptor(aPlayer as IPlayer);
            if (descriptor == null)
                return null;

            return new ChannelInfo(descriptor, this);
        }


        /// <summary>
        /// Performs additional actions after a recording has stopped.
        /// </summary>
        public void OnRecordingStopped()
        {
            // Reapplies the persisted "General.Mute" setting, defaulting to unmuted, to whichever
            // player is active; nothing happens when that player has no audio control.
            Mute = PmcSettingsManager.GetInstance().GetPropertyAsBool("General.Mute", false);
        }


        /// <summary>
        /// Decides whether the user is allowed to perform a channel change manually.
        /// </summary>
        /// <returns></returns>
        public bool CanSwitchChannel()
        {
            // Never change channels while recording
            return RecordingFacade.GetActiveRecordingTask(PlayerProcess.Instance.Player) == null;
        }

        /// <summary>
        /// Decides whether at least one of the channel list's channels can be recorded.
        /// </summary>
        /// <returns></returns>
        public bool CanRecord()
        {
            // Returns true at the first channel the recording helper can record; an empty list
            // yields false.
            foreach (Channel channel in this.ChannelList)
            {
                if (RecordingFacade.CanRecordChannel(channel))
                    return true;
            }

            return false;
        }


        public bool CanSwitchToChannel(Channel aChannel)
        {
            // First accepts if the active player can take the channel directly.
            if ((PlayerProcess.Instance.Player != null) &&
                PlayerProcess.Instance.Player.CanAccept(aChannel))
                return true;

            // Ask the device manager about a free player
            ArrayList players = videoControl.GetPlayersList(aChannel, false);
            // Otherwise any player from the non-PIP list that is idle, with no current object or a
            // state other than Playing, counts as free.
            foreach (IPlayer player in players)
            {
                if ((player.CurrentObject == null) || (player.PlayerState != PlayerState.Playing))
                    return true;
            }

            return false;
        }


        /// <summary>
        /// ForceSwitch is only raised for the duration of this single SwitchToChannel call.
        /// </summary>
        public bool ForceSwitchToChannel(Channel aChannel)
        {
            videoControl.ForceSwitch = true;
            bool result = SwitchToChannel(aChannel);
            videoControl.ForceSwitch = false;

            return result;
        }


        /// <summary>
        /// Called when the plugin has been loaded. Selects the preferred channel for
        /// playback and switches to this channel.
        /// </summary>
        public bool InitPlayback()
        {
            // Channel selection takes several rules. The highest priority is given to
            // recording channels. If we don't find a channel, we'll try the 
            // remembered channel. As the third source for channel selection we'll
            // take any channel from the channel list.

            Channel channelToLaunch = null;
            // Only running instant recordings whose channel this list accepts are returned; a null
            // result means there were no recording tasks at all.
            Channel[] channels = CurrentlyRecordingChannels();
            if ((channels != null) && (channels.Length > 0))
            {
                foreach (Channel channel in channels)
                {
                    if ((channel != null) && (ChannelList.AcceptChannel(channel)))
                    {
                        // Take the first channel record we've found
                        channelToLaunch = channels[0];
                        logger.Info("Found already recording channel " + channelToLaunch.Name);
                        break;
                    }
                }
            }

            // channelToLaunch may still be null here, in which case SwitchToChannel falls back to
            // the stored channel and then to GetFirstPlayableChannel. The initialization flag is
            // cleared in finally, so it never stays set after a failed switch.
            try
            {
                videoControl.PlayerInitializationInProgress = true;
                return SwitchToChannel(channelToLaunch);
            }
            finally
            {
                videoControl.PlayerInitializationInProgress = false;
            }
        }


        /// <summary>
        /// Switches to the given channel. If the channel argument is null, a game of
        /// heavens dice is played in order to find a valid playable channel...
        /// </summary>
        /// <param name="aChannel"></param>
        /// <returns></returns>
        public bool SwitchToChannel(Channel aChannel)
        {
            // Machine is currently recording. Do not let things go wrong...
            if (RecordingFacade.IsPlayerRecording(PlayerProcess.Instance.Player))
            {
                // While the active player records, only a request for the channel it already plays
                // is let through, except during a PIP start, when PipPending lets a second player
                // be opened.
                if ((PlayerProcess.Instance.Player.CurrentObject != aChannel) || (aChannel == null))
                {
                    if (!videoControl.PipPending)
                    {
                        logger.Info("Denied request to switch channels during recording.");
                        return false;
                    }
                }
            }

            // Both states are captured before the switch so they can be restored afterwards:
            // timeshifting controls the temporary "Timeshift.Enable" value, paused triggers a new
            // Pause after playing.
            bool timeShiftCoherencyHack = IsTimeshifting(PlayerProcess.Instance.Player as Control);
            bool pausedHack = IsPaused();


            // Fallback order for a null argument: the channel stored in the settings, then the
            // derived class's first playable channel.
            if (aChannel == null)
                aChannel = StoredChannel;

            // Still nothing? Play dice game....
            if ((aChannel == null) && (pmcChannelList != null) && (pmcChannelList.Count > 0))
                aChannel = GetFirstPlayableChannel();

            // Do not continue, since we do not have a candidate
            if (aChannel == null)
                return false;

            logger.Info("Switching to channel " + aChannel.Name);

            // Switch channel and evaluate the start of the playback operation
            if (!channelSwitchingTimer.Enabled)
                lastUsedChannel = playbackFacade.CurrentChannel;

            bool orgTimeShiftingValue = false;
            try
            {
                // When the current player is timeshifting, "Timeshift.Enable" is forced to true
                // for a normal switch and to false for a PIP start, and the original value is
                // written back in the finally block below.
                if (timeShiftCoherencyHack)
                {
                    orgTimeShiftingValue = PmcSettingsManager.GetInstance().GetPropertyAsBool("Timeshift.Enable", false);
                    PmcSettingsManager.GetInstance().SetPropertyAsBool("Timeshift.Enable", !videoControl.PipPending);
                }

                try
                {
                    // Remember player's mute state and set it back after channel switch
                    switchingInProgress = true;
                    // Mute and volume are read from the player active before the switch; the
                    // default of 50 is never applied, because the restore below also requires
                    // muteStateAvailable.
                    IAudioControl player = PlayerProcess.Instance.Player as IAudioControl;
                    bool muteStateAvailable = false;
                    bool savedMuteState = false;
                    int savedVolume = 50;
                    if (player != null)
                    {
                        savedMuteState = player.Mute;
                        savedVolume = player.Volume;
                        muteStateAvailable = true;
                    }

                    // Put the new DVR object to the current playback thread and ask it to be played...                                
                    PlayerProcess.Instance.AddPlaybackObject(aChannel);
                    // On success the channel is stored only when the now-active player is the main
                    // player, so switches inside a PIP window do not change the remembered
                    // channel.
                    if (Play())
                    {
                        channelSwitchingTimer.Start();
                        if (PlayerProcess.Instance.Player as Control == MainPlayer)
                            StoreCurrentChannel();
                    }
                    else if (RecordingFacade.RecordingInProgress())
                    {
                        logger.Warn("Could not play during recording.");
                        if (videoControl.MainPlayer == null)
                            videoControl.MainPlayer = PlayerProcess.Instance.Player as Control;
                    }
                    else
                    {
                        // Routes a failed play outside of recording into the catch block below,
                        // which reports PlayFailed and removes the queued playback object.
                        throw (new Exception());
                    }

                    // The player is fetched again because the play call can have activated a
                    // different player than the one whose audio state was saved.
                    player = PlayerProcess.Instance.Player as IAudioControl;
                    if (player != null)
                    {
                        if (muteStateAvailable)
                        {
                            player.Mute = savedMuteState;
                            player.Volume = savedVolume;
                        }
                    }

                    logger.Info("Playback started on " + PlayerProcess.Instance.Player.Name);
                }
                finally
                {
                    // restore time shifting original value
                    if (timeShiftCoherencyHack)
                    {
                        PmcSettingsManager.GetInstance().SetPropertyAsBool("Timeshift.Enable", orgTimeShiftingValue);
                    }
                }

                // A player that was paused before the switch is paused again, except during a PIP
                // start.
                if (pausedHack && !videoControl.PipPending)
                    this.Pause();

                logger.Info("Channel switch succeeded.");
            }
            catch (Exception e)
            {
                if (PlayFailed != null)
                    PlayFailed(this, LanguageManager.GetInstance().GetString("ERR_PLAY_FAILED"));

                logger.Warn("Could not start playback.", e);
                PlayerProcess.Instance.RemovePlaybackObject(aChannel);

                return false;
            }

            // Language, interlacing and zoom are applied now and applied again when the
            // three-second timer fires.
            SetupAudioAndLanguage();
            ApplyInterlacing();
            ApplyZoom();

            return true;
        }


        /// <summary>
        /// Opening a PIP needs a free player; closing one needs some other channel a player is
        /// available for, as found by GetNextPipChannel.
        /// </summary>
        public bool CanStartPip(bool startPip)
        {
            if (startPip)
            {
                // Possible as soon as there is a free player
                return ChannelList.HaveAvailablePlayers();
            }
            else
            {
                // Possible as long as there is a next channel to close the pip
                return GetNextPipChannel(startPip) != null;
            }
        }


        public bool CanStartPipOnChannel(Channel aChannel)
        {
            // Video inputs never start a PIP, whatever players exist.
            if (TvFacade.IsVideoInput(aChannel))
                return false;

            ArrayList players = videoControl.GetPlayersList(aChannel, true);
            if (players.Count > 0)
                return true;

            return false;
        }


        /// <summary>
        /// PipPending and PlayerSwitchingInProgress stay raised across the whole call, so
        /// SwitchToChannel allows the switch during recording and skips re-pausing,
        /// OnPlayerPrepared does not close the previous player, and OnCurrentObjectChanged posts
        /// zero as its first message argument. Both flags are lowered in finally.
        /// </summary>
        public bool CreatePip(Channel aChannel)
        {
            bool result = false;

            videoControl.PipPending = true;
            videoControl.PlayerSwitchingInProgress = true;
            try
            {
                // Pick a channel if we don't have the one we need
                if (aChannel == null)
                    aChannel = GetNextPipChannel(true);
                if (aChannel != null)
                {
                    logger.Info("Starting PIP on channel " + aChannel.Name);
                    result = SwitchToChannel(aChannel);

                    // the player was already active by the previous call. just forcing the update of the audio
                    OnPlayerActivated(PlayerProcess.Instance.Player,
                        EventArgs.Empty);

                    if (result)
                        previouslyUsedPlayer = PlayerProcess.Instance.Player;
                }

                // Push a gright audio state
                videoControl.ApplyAudioStates();
                // Audio states are applied now and flagged as pending, so the next SetActivePlayer
                // or deactivation applies them once more.
                audioStatePending = true;
            }
            finally
            {
                videoControl.PipPending = false;
                videoControl.PlayerSwitchingInProgress = false;
            }

            return result;
        }


        /// <summary>
        /// If startPip is true, Returns first channel with available players else
        /// return next channel with free player 
        /// </summary>
        /// <param name="aChannel"></param>
        /// <returns></returns>
        private Channel GetNextPipChannel(bool startPip)
        {
            // take the current channel as a starting point
            Channel firstChannel = playbackFacade.CurrentChannel;

            // To the extreme - Use the first channel in the channel list, if this one is not
            if (firstChannel == null || ChannelList.GetIndexOf(firstChannel) == -1)
                firstChannel = ChannelList.GetFirstChannel();

            Channel channel = firstChannel;
            for (; ; )
            {
                channel = ChannelList.GetNextChannel(channel);
                if (channel == null)
                    channel = ChannelList.GetFirstChannel();

                // A null start channel ends the scan at once and yields null.
                if (object.ReferenceEquals(firstChannel, channel) || (firstChannel == null))
                    break;

                // Ignore all video inputs. Those should exist in the TV facade only...
                if (!TvFacade.IsVideoInput(channel))
                {
                    ArrayList players = videoControl.GetPlayersList(channel, startPip);
                    if (players.Count > 0)
                        return channel;
                }
            }

            return null;
        }


        /// <summary>
        /// Does nothing when the main player is not an IPlayer or a client already exists; a
        /// failure while reading the manager id or configuring the client is logged, not thrown.
        /// </summary>
        public void AttachOsd()
        {
            try
            {
                IPlayer player = MainPlayer as IPlayer;
                if ((player != null) && (osdClient == null))
                {
                    osdManagerId = (int)PropertyHelper.GetValue(player, "VMROSDManagerID");
                    logger.Info("Osd manager id found " + osdManagerId);
                    osdClient = new OsdClientClass();
                    // Mixing preference and alpha blending are set on the new client, the alpha
                    // taken from the OSD transparency setting; OnSettingChanged later updates only
                    // the alpha.
                    osdClient.set_lParam((int)PROPERTY.PROP_OSD_MIXING_PREF, DShowHelper.VMR_OSD_MIXING_PREF_MIXOSD_ALWAYS);
                    double transparency = PmcSettingsManager.GetInstance().GetOsdTransparency();
                    osdAttachedPlayer = player;
                    osdClient.set_dfParam((int)PROPERTY.PROP_OSD_ALPHABLENDING, transparency);
                }
            }
            catch (Exception e)
            {
                logger.Error("Error initializing OSD.", e);
            }
        }


        /// <summary>
        /// Switches to a channel directly.
        /// Under USA we have to look for the right channel directly because we dont have
        /// a complete list and the indexing of channel would not work
        /// </summary>
        /// <param name="aChannelNumber"></param>
        /// <returns></returns>
        public bool SwitchToChannel(int aChannelNumber)
        {
            // In the US region the number is looked up as a channel name, so 5 means the channel
            // named "5"; elsewhere it is used as an index into the channel list.
            if (RegionalData.IsUS())
                return SwitchToChannel(ChannelList.GetChannelByName(aChannelNumber.ToString()));
            else
                return SwitchToChannel(ChannelList[aChannelNumber]);
        }


        /// <summary>
        /// Proceeds to the next channel.
        /// </summary>
        /// <returns></returns>
        public bool SwitchToNextChannel()
        {
            // A null from the list, for example at its end, returns false without attempting a
            // switch.
            Channel channel = ChannelList.GetNextChannel(playbackFacade.CurrentChannel);
            return ((channel != null) && SwitchToChannel(channel));
        }


        public bool SwitchToPreviousChannel()
        {
            Channel channel = ChannelList.GetPreviousChannel(playbackFacade.CurrentChannel);
            return ((channel != null) && SwitchToChannel(channel));
        }


        public bool SwitchToStoredChannel()
        {
            return SwitchToChannel(StoredChannel);
        }


        public bool SwitchToLastUsedChannel()
        {
            // lastUsedChannel may be null, in which case SwitchToChannel falls back to the stored
            // channel.
            return this.SwitchToChannel( lastUsedChannel );
        }


        /// <summary>
        /// Pending audio states are applied before the switch. switchingInProgress is true only
        /// when a different player is requested, and a successful activation remembers that player
        /// and swallows the next PlayerActivated notification.
        /// </summary>
        public bool SetActivePlayer(Control aPlayer)
        {
            if (this.audioStatePending)
            {
                this.audioStatePending = false;
                videoControl.ApplyAudioStates();
            }
            this.switchingInProgress = (aPlayer as IPlayer) != PlayerProcess.Instance.Player;
            bool activated = videoControl.SetActivePlayer(aPlayer);
            if (activated)
            {
                previouslyUsedPlayer = aPlayer as IPlayer;
            }
            this.ignoreNextPlayerActivatedEvent = activated;
            return activated;
        }


        /// <summary>
        /// Stops execution of the current channel.
        /// </summary>
        /// <returns></returns>
        public void ShutdownAllPlayers()
        {
            logger.Info("Shutting down all players.");
            videoControl.ShutdownPip();
            videoControl.ClosePlayer(PlayerProcess.Instance.Player);
        }


        /// <summary>
        /// Empty in this class; derived classes can override it.
        /// </summary>
        public virtual void ShutdownCurrentPlayer()
        {
        }


        public bool CanShutdownPip()
        {
            return videoControl.CanShutdownPip();
        }


        public void ShutdownPip()
        {
            logger.Info("Closing PIP.");
            videoControl.ShutdownPip();
        }


        public bool CanShutdownPip(Control aPlayer)
        {
            return videoControl.CanShutdownPlayer(aPlayer);
        }


        /// <summary>
        /// Only the logging depends on the active player; the close itself is left entirely to the
        /// video control.
        /// </summary>
        public bool CloseActivePipPlayer()
        {
            if ((PlayerProcess.Instance.Player != null) && (PlayerProcess.Instance.Player.Name != null))
                logger.Info("Closing active PIP player - " + PlayerProcess.Instance.Player.Name);
            else
                logger.Error("Closing active PIP player but no player is active!");

            return videoControl.CloseActivePipPlayer();
        }


        public void ClosePlayer(Control aPlayer)
        {
            videoControl.ClosePlayer(aPlayer as IPlayer);
        }


        /// <summary>
        /// Tests whether the player is currently paused.
        /// </summary>
        /// <returns></returns>
        public bool IsPaused()
        {
            return playbackFacade.IsPaused();
        }


        /// <summary>
        /// Uses the player to start playing with the current media item.
        /// </summary>
        /// <returns></returns>
        public bool Play()
        {
            return playbackFacade.Play();
        }


        /// <summary>
        /// Pauses timeshifting if it has been enabled.
        /// </summary>
        /// <returns></returns>
        public bool Pause()
        {
            // The capability check and PlayerStateChanged event run after every pause attempt,
            // whether or not it succeeded.
            bool result = playbackFacade.Pause();

            OnPlayerChanged(this, EventArgs.Empty);

            return result;
        }


        /// <summary>
        /// Uses the player to stop playing.
        /// </summary>
        public void Stop()
        {
            // State listeners are notified only when the playback helper reports that stopping
            // succeeded.
            if (playbackFacade.Stop())
                OnPlayerChanged(this, EventArgs.Empty);
        }


        public bool IsPlaying(Control aPlayer)
        {
            // After the playback helper confirms playback, the process-wide active player's
            // current object must also be a channel this list accepts.
            bool playing = playbackFacade.IsPlaying(aPlayer);
            if (playing == false)
                return false;

            return ChannelList.AcceptChannel(PlayerProcess.Instance.Player.CurrentObject as Channel);
        }

        
        public bool IsPipActive()
        {
            // A second player on the surface means a PIP is open.
            return videoControl.PlayersCount > 1;
        }


        public void OnRecordingTasksChanged(IObjectID anID)
        {
            recordingFacade.OnRecordingTasksChanged(anID);
        }


        public static readonly string DEST_DVD_RECORDER = "DVDRecorder";
        public static readonly string DEST_FILE_WRITER = "FileWriterTranscoded";


        /// <summary>
        /// Stops all instant recordings currently in progress
        /// </summary>
        public static void StopAllInstantRecordings()
        {
            // Only running instant recordings are aborted; scheduled recordings keep running. A
            // null result means there were no tasks.
            PMCRecordingTaskItem[] recTasks = GetRunningRecordings(true);
            if (recTasks != null)
            {
                foreach (PMCRecordingTaskItem recTask in recTasks)
                {
                    recTask.Abort(true);
                }
            }
        }


        public PMCRecordingTaskItem CreateRecordingTask(
                bool captureToHdd, TimeSpan duration, bool instantRecording)
        {
            return recordingFacade.CreateRecordingTask(captureToHdd, duration, instantRecording);
        }

        public PMCRecordingTaskItem StartInstantRecordingDirectly(bool captureToHdd, TimeSpan duration)
        {
            return recordingFacade.StartInstantRecordingDirectly(captureToHdd, duration);
        }


        public bool StopRecorderProcess(bool instantRecordingOnly)
        {
            return RecordingFacade.StopRecording(PlayerProcess.Instance.Player, instantRecordingOnly);
        }


        /// <summary>
        /// Returns the first destination whose Name compares equal to aName with String.CompareTo,
        /// which is culture-sensitive. A null collection, no match or any exception yields null;
        /// exceptions are logged.
        /// </summary>
        public static IRecordingDeviceDestination GetDestinationByName(string aName, Channel aChannel)
        {
            try
            {
                ICollection destinations = RecorderHelper.GetRecordingDeviceDestinations(aChannel);
                if (destinations == null)
                    return null;

                foreach (object obj in destinations)
                {
                    if (obj is IRecordingDeviceDestination && (obj as IRecordingDeviceDestination).Name.CompareTo(aName) == 0)
                    {
                        return obj as IRecordingDeviceDestination;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.GetLogger().Error("Could not find recording destination " + aName + ".", e);
            }

            return null;
        }


        /// <summary>
        /// Same lookup as GetDestinationByName, over the formats the destination reports for the
        /// channel; a null array, no match or an exception yields null.
        /// </summary>
        public static IRecordingFormat GetFormatByName(IRecordingDeviceDestination aDestination, Channel aChannel, string aFormatName)
        {
            try
            {
                IRecordingFormat[] formats = aDestination.GetSupportedFormats(null, aChannel);
                if (formats == null)
                    return null;

                foreach (object obj in formats)
                {
                    if (obj is IRecordingFormat && (obj as IRecordingFormat).Name.CompareTo(aFormatName) == 0)
                    {
                        return obj as IRecordingFormat;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.GetLogger().Error("Could not find recording format " + aFormatName, e);
            }

            return null;
        }


        public static PMCRecordingTaskItem CurrentlyRecordingTask()
        {
            return RecordingFacade.CurrentlyRecordingTaskForPlayer(PlayerProcess.Instance.Player);
        }


        public static PMCRecordingTaskItem CurrentlyRecordingTask(IPlayer aPlayer)
        {
            return RecordingFacade.CurrentlyRecordingTaskForPlayer(aPlayer);
        }


        // Indicates that the currently used Player supports timeshifting
        private bool hasTimeshifting = false;
        /// <summary>
        /// Mirrors the cached hasTimeshifting flag, which OnPlayerChanged recomputes from the
        /// Position capability of the active player's current object.
        /// </summary>
        public virtual bool HasTimeshifting()
        {
            return this.hasTimeshifting;
        }


        /// <summary>
        /// Test if can enter timeshifting, do not allow main tv player to play and do timeshift if recording is in progress
        /// </summary>
        /// <returns></returns>
        public bool CanEnterTimeshifting()
        {
            // Allowed whenever the player can seek, and otherwise only while no recording is in
            // progress.
            return hasTimeshifting || (!RecordingFacade.RecordingInProgress());
        }


        /// <summary>
        /// A non-player or null control falls back to the active player. The player counts as
        /// timeshifting when its current object is a channel this list accepts and its Duration
        /// reports a positive millisecond value; a failure reading Duration is logged and yields
        /// false.
        /// </summary>
        public bool IsTimeshifting(Control aPlayer)
        {
            IPlayer player = aPlayer as IPlayer;
            if (player == null)
                player = PlayerProcess.Instance.Player;
            if (player == null)
                return false;

            if (!ChannelList.AcceptChannel(player.CurrentObject as Channel))
                return false;

            bool status = false;
            try
            {
                status = (int)player.Duration.MilliSeconds > 0;
            }
            catch (Exception e)
            {
                logger.Error("Could not read PlayerProcess' Duration property.", e);
            }

            return status;
        }


        /// <summary>
        /// The live edge is the player process's Duration; TimeSpan(0, 0, 0, 0, ms) turns 90000
        /// into 1 minute 30 seconds. Without timeshift a zero span is returned.
        /// </summary>
        public TimeSpan GetTimeshiftingLivePosition()
        {
            if (!HasTimeshifting())
                return new TimeSpan(0);

            return new TimeSpan(0, 0, 0, 0,
                (int)PlayerProcess.Instance.Duration.MilliSeconds);
        }


        /// <summary>
        /// Start of the timeshift buffer from the player's DurationMinimum; zero when timeshift is
        /// unavailable or no player is active.
        /// </summary>
        public TimeSpan GetTimeshiftingStartPos()
        {
            if (!HasTimeshifting())
                return new TimeSpan(0);

            IPlayer player = PlayerProcess.Instance.Player;
            if (player == null)
                return new TimeSpan(0);

            int pos = (int)player.DurationMinimum.MilliSeconds;
            return new TimeSpan(0, 0, 0, 0, pos);
        }


        /// <summary>
        /// Logs position, live edge and both buffer bounds, then returns the current position as a
        /// TimeSpan built from milliseconds.
        /// </summary>
        public TimeSpan GetCurrentTimeshiftingPosition()
        {
            if (!HasTimeshifting())
                return new TimeSpan(0);

            logger.Info("Position: " + ((int)PlayerProcess.Instance.Position.MilliSeconds).ToString() + " Live position: " + ((int)PlayerProcess.Instance.Duration.MilliSeconds).ToString() + " Buffer start: " + ((int)PlayerProcess.Instance.Player.DurationMinimum.MilliSeconds).ToString() + " Buffer end: " + ((int)PlayerProcess.Instance.Player.DurationMaximum.MilliSeconds).ToString());
            return new TimeSpan(0, 0, 0, 0, (int)PlayerProcess.Instance.Position.MilliSeconds);
        }


        /// <summary>
        /// End of the timeshift buffer from the player's DurationMaximum; zero when timeshift is
        /// unavailable or no player is active.
        /// </summary>
        public TimeSpan GetTimeshiftingEndPos()
        {
            if (!HasTimeshifting())
                return new TimeSpan(0);

            IPlayer player = PlayerProcess.Instance.Player;
            if (player == null)
                return new TimeSpan(0);

            int pos = (int)player.DurationMaximum.MilliSeconds;
            return new TimeSpan(0, 0, 0, 0, pos);
        }


        /// <summary>
        /// newPos is in milliseconds and is divided by 1000 for the TimeCode, so 2500 becomes 2.5.
        /// Negative positions and players without timeshift are refused with false.
        /// </summary>
        public bool Seek(int newPos)
        {
            if (!HasTimeshifting())
                return false;

            if (newPos < 0)
                return false;

            PlayerProcess.Instance.Position = new TimeCode((double)newPos / 1000);
            logger.Info("Seeked to " + newPos.ToString() + " landed to " + PlayerProcess.Instance.Position.ToString());
            return true;
        }


        public Control ActivePlayer
        {
            get
            {
                IPlayer player = PlayerProcess.Instance.Player;
                return player as Control;
            }
        }


        public double Zoom
        {
            get { return propertiesFacade.ZoomProperty; }
            set { propertiesFacade.ZoomProperty = value; }
        }


        public bool Interlaced
        {
            get { return propertiesFacade.Interlaced; }
            set { propertiesFacade.Interlaced = value; }
        }


        public bool LetterboxProperty
        {
            get { return propertiesFacade.LetterboxProperty; }
            set { propertiesFacade.LetterboxProperty = value; }
        }


        public int SignalStrength
        { 
            get { return propertiesFacade.SignalStrength; }
        }


        public int SignalQuality
        { 
            get { return propertiesFacade.SignalQuality; }
        }


        public object OsdManager
        {
            get { return osdClient; }
        }


        public int OsdManagerId
        {
            get { return osdManagerId; }
        }


        /// <summary>
        /// Looks the stored name up in the list first, then in the full set loaded by LoadAll,
        /// comparing Name exactly. Returns null when the name is unknown in both.
        /// </summary>
        public Channel StoredChannel
        {
            get
            {
                Channel channel = ChannelList.GetChannelByName(StoredChannelName);
                if (channel != null)
                    return channel;

                // We didn't find that channel inside the restricted list; search
                // in the unrestricted list as well..?!
                ArrayList channels = new ArrayList();
                ChannelList.LoadAll(channels);
                foreach (Channel ch in channels)
                {
                    if (ch.Name == StoredChannelName)
                        return ch;
                }

                // Nothing has been found, return null
                return null;
            }
        }


        public PmcChannelList ChannelList
        {
            get { return pmcChannelList; }
        }


        /// <summary>
        /// With no audio-capable active player, reading gives false and writing is ignored; the
        /// error is logged by GetActiveAudioControl.
        /// </summary>
        public bool Mute
        {
            get
            {
                IAudioControl audio = GetActiveAudioControl();
                if (audio == null)
                    return false;

                return audio.Mute;
            }
            set
            {
                IAudioControl audio = GetActiveAudioControl();
                if (audio == null)
                    return;

                audio.Mute = value;
            }
        }


        /// <summary>
        /// With no audio-capable active player, reading gives 0 and writing is ignored.
        /// </summary>
        public int AudioVolume
        {
            get
            {
                IAudioControl audio = GetActiveAudioControl();
                if (audio == null)
                    return 0;

                return audio.Volume;
            }
            set
            {
                IAudioControl audio = GetActiveAudioControl();
                if (audio == null)
                    return;

                audio.Volume = value;
            }
        }


        public Control MainPlayer
        {
            get
            {
            	return videoControl.MainPlayer;
            }
            // The OSD client is detached before the main player changes and reattachment is
            // checked afterwards, since the client belongs to the old player's graph. The
            // channel-changed sync is then raised as a real, non-external switch, which clears
            // switchingInProgress, and the new main player's channel is stored.
            set 
            { 
            	// detach osd since we will change its current player
            	DetachOsdClient();
            	
            	// set the new main player
            	videoControl.MainPlayer = value;
            	
            	// update the osd with the new current plauer
            	OnReattachOsd(this, EventArgs.Empty);
            	
            	switchingInProgress = true;
            	OnChannelChangedSync(true, false);
                StoreCurrentChannel();
            }
        }


        public bool IsMainPlayerActive
        {
            // True when the main player is also the process-wide active player.
            get { return MainPlayer == PlayerProcess.Instance.Player as Control; }
        }


        public bool OsdActive
        {
            get
            {
                return ((MainPlayer as IPlayer) == PlayerProcess.Instance.Player);
            }
        }


        public RecordingFacade RecordingFacade
        {
            get { return recordingFacade; }
        }


        public PlaybackFacade PlaybackFacade
        {
            get { return playbackFacade; }
        }


        protected VideoControl VideoControl
        {
            get { return videoControl; }
        }


        /// <summary>
        /// The settings key comes from the derived class, so each facade type remembers its own
        /// channel.
        /// </summary>
        private string StoredChannelName
        {
            get 
            { 
                return PmcSettingsManager.GetInstance().GetProperty(StoredChannelSettingsID); 
            }
        }


        /// <summary>
        /// Search all the timer events and returns the channels that are recording with
        /// an instant event task.
        /// </summary>
        /// <returns>Array of channels or null</returns>
        private Channel[] CurrentlyRecordingChannels()
        {
            // Every running task is fetched, but only instant recordings on channels this list
            // accepts are kept; null tasks and tasks without a channel are skipped. The result is
            // null only when there are no tasks at all, otherwise it may be empty.
            PMCRecordingTaskItem[] recTasks = GetRunningRecordings(false);
            if (recTasks == null)
                return null;

            ArrayList channels = new ArrayList(recTasks.Length);
            foreach (PMCRecordingTaskItem recTask in recTasks)
            {
                if (recTask == null)
                    continue;
                
                if ((recTask.Channel != null) && (recTask.IsInstantRecording))
                {
                    if( ChannelList.AcceptChannel( recTask.Channel ) )
                        channels.Add(recTask.Channel);
                }
            }

            return (Channel[])channels.ToArray(typeof(Channel));
        }


        /// <summary>
        /// Applies the settings for a zoomed playback.
        /// </summary>
        private void ApplyZoom()
        {
            // Cropping defaults to enabled and zoom to 0.05 when the settings are missing; with
            // cropping off the zoom is left unchanged.
            if (PmcSettingsManager.GetInstance().GetPropertyAsBool("Video.Display.Cropping", true))
                Zoom = PmcSettingsManager.GetInstance().GetPropertyAsDouble("Video.Display.Zoom", 0.05);
        }


        private void ApplyInterlacing()
        {
            // Interlaced is true only when the setting equals the properties helper's
            // INTERLACED_VALUE; any other value turns it off.
            string deinterlace = PmcSettingsManager.GetInstance().GetProperty("Video.Display.Deinterlace");
            Interlaced = (deinterlace == propertiesFacade.INTERLACED_VALUE);
        }


        private void InitializeChannelSwitchingTimer()
        {
            // Timer from System.Windows.Forms, so Tick runs on the UI thread that owns the message
            // loop.
            this.channelSwitchingTimer = new Timer();
            this.channelSwitchingTimer.Interval = 3000; // 3 sec
            this.channelSwitchingTimer.Tick += new System.EventHandler(this.OnChannelSwitchingTimeElapsed);
        }


        private void UninitializeChannelSwitchingTimer()
        {
            this.channelSwitchingTimer.Tick -= new System.EventHandler(this.OnChannelSwitchingTimeElapsed);
            this.channelSwitchingTimer.Dispose();
            this.channelSwitchingTimer = null;
        }


        /// <summary>
        /// One-shot: the timer stops itself before reapplying interlacing and zoom.
        /// </summary>
        private void OnChannelSwitchingTimeElapsed(object sender, EventArgs e)
        {
            this.channelSwitchingTimer.Stop();
            ApplyInterlacing();
            ApplyZoom();
        }


        private void StoreCurrentChannel()
        {            
            // The name is written both as a property and as a key under the same ID;
            // StoredChannelName reads it back through GetProperty.
            PmcSettingsManager.GetInstance().SetProperty(StoredChannelSettingsID, playbackFacade.CurrentChannelName);            
            PmcSettingsManager.GetInstance().SetKey(StoredChannelSettingsID, playbackFacade.CurrentChannelName);
        }


        private void SetupAudioAndLanguage()
        {
            propertiesFacade.RestoreLanguageProperty();
        }


        /// <summary>
        /// Suspend closes the PIP and the active player. Resume pumps messages in one-second steps
        /// until an application form is active, then switches to the stored channel, or the first
        /// playable one if none is stored.
        /// </summary>
        private void OnPowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            // Suspend first
            if (e.Mode == Microsoft.Win32.PowerModes.Suspend)
            {
                logger.Info("Suspend power.");
                this.ShutdownAllPlayers();
            }

            if (e.Mode == Microsoft.Win32.PowerModes.Resume)
            {
                logger.Info("Resumed power.");

                // Detect an active main window as the indicator for full skin loading
                while (Form.ActiveForm == null)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1000);
                }

                this.SwitchToChannel(null);                
            }
        }


        /// <summary>
        /// Connecting or disconnecting any device rebuilds the channel list's player list.
        /// </summary>
        private void OnDeviceChanged(object sender, EventArgs e)
        {
            ChannelList.InitializePlayersList();
        }


        private void OnSettingChanged(string aPropertyName, string aValue)
        {
            // Only the OSD transparency setting is handled, and only while an OSD client exists.
            if (("General.OSDTransparency".CompareTo(aPropertyName) == 0) && (osdClient != null))
            {
                double transparency = PmcSettingsManager.GetInstance().GetOsdTransparency();
                osdClient.set_dfParam((int)PROPERTY.PROP_OSD_ALPHABLENDING, transparency);
                logger.Info("Set OSD transparency to " + transparency.ToString());
            }
        }


        /// <summary>
        /// HideOsd is raised before detaching. osdClient is cleared even when Detach throws, while
        /// osdAttachedPlayer is cleared only when Detach returns normally.
        /// </summary>
        private void DetachOsdClient()
        {
            if (osdClient != null)
            {
                if (HideOsd != null)
                {
                    HideOsd(this, EventArgs.Empty);
                }

                try
                {
                    osdClient.Detach();	
                	osdAttachedPlayer = null;
                }
                catch (Exception e)
                {
                    logger.Error("Exception detaching osd.", e);
                }

                osdClient = null;
            }
            else
            {
                logger.Info("OSD already detached.");
            }
        }


        private IAudioControl GetActiveAudioControl()
        {
            IAudioControl audio = PlayerProcess.Instance.Player as IAudioControl;
            if (audio == null)
            {
                logger.Error("Current player does not support IAudioControl interface.");
                return null;
            }

            return audio;
        }


        /// <summary>
        /// Invoked for every closed player. A close not started by the video control marks the next
        /// prepare event to be ignored. Audio states are marked pending, and a channel-switch
        /// message with zero arguments goes to the recording helper's event sink.
        /// </summary>
        private void OnPlayerClosed(object sender, System.EventArgs e)
        {
            IPlayer player = sender as IPlayer;
            if (player == null)
            {
                logger.Error("Player closed, but it's not IPlayer!");
                return;
            }

            this.previouslyUsedPlayer = null;
            if (!videoControl.PlayerClosingInProgress)
            {
                this.ignoreNextPreparePlayerEvent = true;
                logger.Info("External close of player " + player.Name);
            }

            this.audioStatePending = true;

            Messages.PostMessage(recordingFacade.EventSinkHandle, (uint)IPCMessages.IPC_SWITCH_CHANNEL, IntPtr.Zero, IntPtr.Zero);
        }


        /// <summary>
        /// Skips exactly one notification after SetActivePlayer. Otherwise, outside a switch it
        /// activates the player through SetActivePlayer, raises ActivePlayerChanged, subscribes
        /// OnGraphChanged when the player supports the OSD graph interface, and recomputes
        /// timeshift capability.
        /// </summary>
        private void OnPlayerActivated(object sender, System.EventArgs e)
        {
            if (this.ignoreNextPlayerActivatedEvent == true)
            {
                this.ignoreNextPlayerActivatedEvent = false;
                return;
            }

            IPlayer player = sender as IPlayer;
            if (player == null)
                return;
            
            if (!switchingInProgress)
            	SetActivePlayer(sender as Control);
            
            if (ActivePlayerChanged != null)
                ActivePlayerChanged(sender as Control);

            IOSDHackInterface osdClient = player as IOSDHackInterface;
            if (osdClient != null)
                osdClient.OSDChanged += new BraviVia.PMC.Base.Player.OSDHackEventHandler(OnGraphChanged);

            OnPlayerChanged(this, EventArgs.Empty);
        }


        /// <summary>
        /// Applies pending audio states, then unsubscribes OnGraphChanged from
        /// previouslyUsedPlayer, not from the sender.
        /// </summary>
        private void OnPlayerDeactivated(object sender, System.EventArgs e)
        {
            IPlayer player = sender as IPlayer;
            if (player == null)
                return;

            if (this.audioStatePending)
            {
                this.audioStatePending = false;
                this.videoControl.ApplyAudioStates();
            }

            IOSDHackInterface osdClient = this.previouslyUsedPlayer as IOSDHackInterface;
            if (osdClient != null)
                osdClient.OSDChanged -= new BraviVia.PMC.Base.Player.OSDHackEventHandler(OnGraphChanged);
            else
                logger.Info("The old player didn't support IOSDHackInterface");
        }


        /// <summary>
        /// Receives the recording helper's ChannelChangedSync callback and is also called by the
        /// MainPlayer setter. CurrentChannelChanged is always raised; ChannelChangedExternally only
        /// for a real, external switch to a channel whose display name differs from the stored
        /// name. Every path clears switchingInProgress.
        /// </summary>
        void OnChannelChangedSync(bool realSwitch, bool externalSwitch)
        {
            string channel = playbackFacade.CurrentChannel == null ?
                    String.Empty : playbackFacade.CurrentChannel.DisplayName;

            if (this.CurrentChannelChanged != null)
                this.CurrentChannelChanged(channel, realSwitch);

            if (realSwitch == false)
            {
                this.switchingInProgress = false;
                return;
            }

            if (externalSwitch &&
                (this.ChannelChangedExternally != null) &&
                (this.StoredChannelName != channel))
                this.ChannelChangedExternally(channel);

            this.switchingInProgress = false;
        }


        /// <summary>
        /// Recomputes capabilities, then posts a channel-switch message whose two arguments are 0
        /// while the video control's player switch or this facade's switch is in progress,
        /// respectively, and 1 otherwise.
        /// </summary>
        private void OnCurrentObjectChanged(object sender, System.EventArgs e)
        {
            OnPlayerChanged(sender, e);

            Messages.PostMessage(recordingFacade.EventSinkHandle, (uint)IPCMessages.IPC_SWITCH_CHANNEL,
                videoControl.PlayerSwitchingInProgress ? IntPtr.Zero : (IntPtr)1,
                this.switchingInProgress ? IntPtr.Zero : (IntPtr)1);
        }


        /// <summary>
        /// Without an active player timeshifting is reported as off and PlayerStateChanged is not
        /// raised.
        /// </summary>
        private void OnPlayerChanged(object sender, System.EventArgs e)
        {
            IPlayer player = PlayerProcess.Instance.Player;
            if (player == null)
            {
                hasTimeshifting = false;
                return;
            }
            PlayerCapabilities caps = player.GetCapabilities(
                player.CurrentObject);

            hasTimeshifting = (caps & PlayerCapabilities.Position) != 0;

            if (this.PlayerStateChanged != null)
                this.PlayerStateChanged(sender, e);
        }


        /// <summary>
        /// Translates graph states into messages for the recording helper's event sink: a running
        /// graph posts IPC_GRAPH_ACTIVE, a built graph IPC_GRAPH_UIREADY, and other states nothing.
        /// </summary>
        private void OnGraphChanged(object sender, BraviVia.LORRETOR.Base.Player.OSDHackEventArgs e)
        {
            if (this.osdAttachedPlayer != null &&
                this.osdAttachedPlayer != (sender as IPlayer))
                return;

            if (e.State == BraviVia.PMC.Base.Player.OSDHackState.GraphRunning)
            {
                Messages.PostMessage(recordingFacade.EventSinkHandle, (uint)IPCMessages.IPC_GRAPH_ACTIVE, IntPtr.Zero, IntPtr.Zero);
            }
            else if (e.State == BraviVia.PMC.Base.Player.OSDHackState.GraphBuild)
            {
                Messages.PostMessage(recordingFacade.EventSinkHandle, (uint)IPCMessages.IPC_GRAPH_UIREADY, IntPtr.Zero, IntPtr.Zero);
            }
        }


        /// <summary>
        /// When a different player is prepared outside a PIP start, the previously used player is
        /// closed, unless the last close was external, in which case only the ignore flag is
        /// consumed. The prepared player then becomes the previous one, UI-ready is posted and the
        /// surface relaid out.
        /// </summary>
        private void OnPlayerPrepared(object sender, System.EventArgs e)
        {
            IPlayer prepared = sender as IPlayer;
            if (prepared == null)
                return;

            logger.Info("Prepared player " + prepared.Name);

            if ((this.previouslyUsedPlayer != null) &&
                (this.previouslyUsedPlayer != prepared) &&
                (!videoControl.PipPending))
            {
                if (this.ignoreNextPreparePlayerEvent)
                {
                    logger.Info("Do not close last player, since last close was external.");
                    this.ignoreNextPreparePlayerEvent = false;
                }
                else
                {
                    logger.Info("Close the previously used player: " + this.previouslyUsedPlayer.Name);
                    this.videoControl.ClosePlayer(this.previouslyUsedPlayer);
                }
            }
            this.previouslyUsedPlayer = prepared;

            Messages.PostMessage(recordingFacade.EventSinkHandle, (uint)IPCMessages.IPC_GRAPH_UIREADY, IntPtr.Zero, IntPtr.Zero);

            // ensure to recompute the player size
            ForceLayout();
        }


        /// <summary>
        /// Reports true only when the main player is an IPlayer whose current VMROSDManagerID
        /// differs from the one AttachOsd stored; read failures and a missing player give false.
        /// </summary>
        private bool NeedToReattachOsd()
        {
            int newOsdManagerId = 0;

            IPlayer player = MainPlayer as IPlayer;
            if (player != null)
            {
                // Try to retrieve the OSD manager id of the freshly assigned player
                try
                {
                    newOsdManagerId = (int)PropertyHelper.GetValue(player, "VMROSDManagerID");
                    logger.Info("Old OSD id: " + osdManagerId.ToString() + " new OSD id: " + newOsdManagerId.ToString());

                    if (osdManagerId != newOsdManagerId)
                    {
                        return true;
                    }
                }
                catch (Exception e)
                {
                    logger.Error("Failed to retrieve OSD manager ID.", e);
                    return false;
                }
            }else{
            	return false;
            }
            
            return false;            
        }


        /// <summary>
        /// ReattachOsd is raised only when the OSD manager id of the main player has changed.
        /// </summary>
        private void OnReattachOsd(object sender, EventArgs e)
        {
            if (!NeedToReattachOsd())
                return;

            if (ReattachOsd != null)
                ReattachOsd(this, EventArgs.Empty);
        }


        private void OnDetachOsd(object sender, EventArgs e)
        {
            DetachOsdClient();
        }


        /// <summary>
        /// Every stored recording task, each as a PMCRecordingTask.
        /// </summary>
        public static PMCRecordingTask[] GetScheduledRecordings()
        {
            // A null query result yields an empty array; otherwise each SchedulerRecordTask is
            // wrapped in a PMCRecordingTask in query order.
            ArrayList tasks = new ArrayList();
            IQueryResult result = new Query(typeof(SchedulerRecordTask)).Execute();
            if (result != null)
                foreach (SchedulerRecordTask task in result)
                    tasks.Add(new PMCRecordingTask(task));
            return (PMCRecordingTask[])tasks.ToArray(typeof(PMCRecordingTask));
        }


        /// <summary>
        /// Returns null when the helper has no tasks or an empty array; otherwise an array,
        /// possibly empty, of running tasks. An exception part-way through the scan is logged and
        /// the tasks collected so far are still returned.
        /// </summary>
        internal static PMCRecordingTaskItem[] GetRunningRecordings(bool onlyInstantRecordings)
        {
            PMCRecordingTaskItem[] runningRecordings = null;
            PMCRecordingTaskItem[] recTasks = RecordingFacade.RecordingTaskItems;

            if ((recTasks != null) && (recTasks.GetLength(0) > 0))
            {
                ArrayList recordings = new ArrayList();

                try
                {
                    foreach (PMCRecordingTaskItem recTask in recTasks)
                    {
                        if (recTask == null)
                            continue;

                        // When onlyInstantRecordings is false, every task counts. Otherwise only
                        // instant recordings count. In both cases the status must be running.
                        if ((recTask.IsInstantRecording == true) || (onlyInstantRecordings == false))
                        {
                            if (recTask.Status == LORRETORRecordingTaskStatus.Running)
                            {
                                recordings.Add(recTask);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    logger.Error("Exception while searching for instant recording tasks.", e);
                   }

                // Convert to array;
                runningRecordings = (PMCRecordingTaskItem[])recordings.ToArray(typeof(PMCRecordingTaskItem));
            }

            return runningRecordings;
        }


        /// <summary>
        /// Static logger shared by every instance and by the static helpers above, apart from the
        /// two name lookups, which call Logger.GetLogger() themselves.
        /// </summary>
        private static ILogger logger = Logger.GetLogger(typeof(ChannelPlayerFacade).ToString());
    }
}

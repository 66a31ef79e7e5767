using System;
using System.Windows.Forms;
using System.Collections;

using BraviVia.Translation;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using LORRETOR.Typedefs;
using LORRETOR.Controller.Base;
using DoubleHandler = LORRETOR.Typedefs.DoubleHandler;
using LORRETOR.PVR.Facade;
using LORRETOR.Logging;


namespace LORRETOR.Controller.ChannelPlayer {

	/// <summary>
	/// The abstract base-class of all ChannelPlayer-Controllers. Each concrete implementation of a
	/// ChannelPlayerController has to provide a ChannelPlayerFacade and a PlayerVolumeController
	/// as well as a flag, that shows whether the OverlayFillsWindow-Property is supported.
	/// </summary>
	public abstract class ChannelPlayerController : BaseController {

		#region Private members

		private LayoutPlayersUIHandler layoutPlayers;
		private DoubleHandler aspectRatioChanged;
		private PlayFailedEventHandler playFailedHandler;
		private ChannelChangedExternallyHandler channelChangedExternallyHandler;
		private System.EventHandler recordingStartedHandler;
		private System.EventHandler recordingStoppedHandler;
		private System.EventHandler playerStateChangedHandler;
		private System.EventHandler audioModeChangedHandler;

		private ChannelChangedHandler currentChannelHandler;
		private ActivePlayerChangedHandler activePlayerChanged;
		private TimeshiftingStatusUpdateEventHandler timeshiftingStatusUpdate;

		private AspectRatioCollection aspectRatioCollection;
		private TimeshiftingController timeshiftingController;
		private PlayerVolumeController volumeController;
		private ChannelPlayerFacade facade;
		private bool overlayFillsWindow;
		private ChannelsStack lastUsedChannels;

		#endregion

		#region abstract methods

		/// <summary>
		/// Abstract method checking the availibility of a free Player.
		/// In the MP1.3 implementations the Pip has a fixed placement in one of the available
		/// players, so searching for a free player just checks for the availibility of the Pip player.
		/// </summary>
		/// <param name="startPip">Flag, that indicates, that is check is performed for startinh a Pip.</param>
		/// <returns>A 'free player' is available.</returns>
		public abstract bool HaveFreePlayer(bool startPip);

		/// <summary>
		/// An abstract helper-method providing a concrete implementation of a ChannelPlayerFacade.
		/// </summary>
		/// <returns>A concrete ChannelPlayerFacade.</returns>
		protected abstract ChannelPlayerFacade GetFacade();

		/// <summary>
		/// An abstract helper-method providing a concrete implementation of a PlayerVolumeController.
		/// </summary>
		/// <param name="aFacade">A ChannelPlayerFacade instance, which is required by the VolumeController</param>
		/// <returns>A concrete PlayerVolumeController.</returns>
		protected abstract PlayerVolumeController GetVolumeController(ChannelPlayerFacade aFacade);

		/// <summary>
		/// An abstract helper-method reading the registry-value for the OverlayFillsWindow-Property
		/// if required.
		/// </summary>
		protected abstract bool GetRegistryOverlayFillsWindowValue();

		#endregion abstract methods

		#region Construction

		/// <summary>
		/// Creates a instance of a concrete ChannelPlayerController. All event handlers are registered
		/// and all available Aspect-Ratios are evaluated.
		/// </summary>
		public ChannelPlayerController() {

			// GetFacade is an abstract call made from the base constructor, so it runs before the
			// constructor of the derived class. It may not depend on fields that the subclass sets
			// up.
			facade = GetFacade();
			overlayFillsWindow = false;

			facade.CurrentChannelChanged += new LORRETOR.PVR.Facade.ChannelChangedHandler(OnCurrentChannelChanged);
			facade.PlayFailed += new LORRETOR.PVR.Facade.PlayFailedEventHandler(OnPlayFailed);
			facade.AspectRatioChanged += new DoubleHandler(OnAspectRatioChanged);
			facade.ChannelChangedExternally += 
				new LORRETOR.PVR.Facade.ChannelChangedExternallyHandler(OnChannelChangedExternally);

			facade.LayoutPlayers += new LORRETOR.PVR.Facade.LayoutPlayersHandler(OnPlayersLayout);
			facade.ActivePlayerChanged += new LORRETOR.PVR.Facade.ActivePlayerChangedHandler(OnActivePlayerChanged);
			facade.RecordingStarted += new System.EventHandler(OnStartRecording);
			facade.RecordingStopped += new System.EventHandler(OnStoppedRecording);
			facade.PlayerStateChanged += new System.EventHandler(OnPlayerStateChanged);
			
			aspectRatioCollection = new AspectRatioCollection();
			// Needs the facade in place, so it must come after GetFacade.
			SetAspectRatio(aspectRatioCollection.GetCurrentAspectRatio());

			timeshiftingController = new TimeshiftingController(facade);
			timeshiftingController.TimeshiftingStatusUpdate += 
				new TimeshiftingStatusUpdateEventHandler(OnTimeshiftingStatusUpdate);

			// Created from the facade, before CompleteInitialization is called.
			volumeController = GetVolumeController(facade);

			// Called only after all handlers are attached, so events raised during initialization
			// reach this class.
			facade.CompleteInitialization();

			// The history is loaded after initialization, because Load looks channels up by name
			// in the facade's channel list.
			lastUsedChannels = new ChannelsStack(facade, 
				BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.Instance.
					GetPropertyAsInt("TVChannel.HistoryLength", 5));
		}

		#endregion

		#region Events

		/// <summary>
		/// Event thrown, when the layout of the channel-players changes. As subscribers are expected
		/// the tv-page controller and the ui-renderer.
		/// </summary>
		public event LayoutPlayersUIHandler LayoutPlayers {
			add {
				layoutPlayers += value;
			}
			remove {
				layoutPlayers -= value;
			}
		}

		/// <summary>
		/// Event thrown, when the aspect-ratio of the channel-player changes.
		/// </summary>
		public event DoubleHandler ChannelPlayerAspectRatioChanged {
			add {
				aspectRatioChanged += value;
			}
			remove {
				aspectRatioChanged -= value;
			}
		}

		/// <summary>
		/// Event thrown, when the ChannelPlayer is unable to play a requested channel.
		/// </summary>
		public event PlayFailedEventHandler PlayFailed {
			add {
				playFailedHandler += value;
			}
			remove {
				playFailedHandler -= value;
			}
		}

		/// <summary>
		/// Event thrown, when the current channel of a player is changed without any activity
		/// of the player controller class. As the information is expected to
		/// be displayed by the tv renderer the event handling is left to this class.
		/// </summary>
		public event ChannelChangedExternallyHandler ChannelChangedExternally {
			add {
				channelChangedExternallyHandler += value;
			}
			remove {
				channelChangedExternallyHandler -= value;
			}
		}

		/// <summary>
		/// Event thrown, when a recording is started.
		/// As the actual record is run by the driver and not by the player controller
		/// class this is just a repeating event requested from our two level bridging
		/// from facade to this class. So the implementation is just invoking a local
		/// handler for this event with the sender and empty event arguments.
		/// </summary>
		public event System.EventHandler RecordingStarted {
			add {
				recordingStartedHandler += value;
			}
			remove {
				recordingStartedHandler -= value;
			}
		}

		/// <summary>
		/// Event thrown, when a recording is stopped.
		/// As the actual record is run by the driver and not by the player controller
		/// class this is just a repeating event requested from our two level bridging
		/// from facade to this class. So the implementation is just invoking a local
		/// handler for this event with the sender and empty event arguments.
		/// </summary>
		public event System.EventHandler RecordingStopped {
			add {
				recordingStoppedHandler += value;
			}
			remove {
				recordingStoppedHandler -= value;
			}
		}

		/// <summary>
		/// Event thrown, when the currently active main player changes state.
		/// </summary>
		public event System.EventHandler PlayerStateChanged {
			add {
				playerStateChangedHandler += value;
			}
			remove {
				playerStateChangedHandler -= value;
			}
		}

		/// <summary>
		/// Event thrown, when the audio mode of a channel player is changed.
		/// </summary>
		public event System.EventHandler AudioModeChanged {
			add {
				audioModeChangedHandler += value;
			}
			remove {
				audioModeChangedHandler -= value;
			}
		}

		/// <summary>
		/// Event thrown, when the channel player implementation calls for a reattachment
		/// of the OSD just after the low-level ressources are reinitialized (e.g. after
		/// a resuming).
		/// </summary>
		public event System.EventHandler ReattachOsd {
			// Add goes straight to the facade and needs it to be non-null. Remove is skipped after
			// Dispose has set the facade to null.
			add {
				facade.ReattachOsd += value;
			}
			remove {
				if (facade == null) {
					return;
				}
				facade.ReattachOsd -= value;
			}
		}

		/// <summary>
		/// Event thrown, when the channel player implementation calls for displaying an OSD
		/// resource, that has been hidden before.
		/// </summary>
		public event System.EventHandler HideOsd {
			add {
				facade.HideOsd += value;
			}
			remove {
				if (facade == null) {
					return;
				}
				facade.HideOsd -= value;
			}
		}

		/// <summary>
		/// Event thrown, when the ChannelPlayer is facing a channel-switch from one channel
		/// to another one, with both of these channels being not null.
		///   This event may be thrown e.g. by playing a timeshifted recording.
		/// </summary>
		public event ChannelChangedHandler ChannelSwitched {
			add {
				currentChannelHandler += value;
			}
			remove {
				currentChannelHandler -= value;
			}
		}

		/// <summary>
		/// Event thrown, when a key is pressed (forwarded KeyDown-event of the facade).
		/// </summary>
		public event System.Windows.Forms.KeyEventHandler KeyDown {
			add {
				facade.KeyDown += value;
			}
			remove {
				facade.KeyDown -= value;
			}
		}

		/// <summary>
		/// Event thrown, when actions are changed by a newly started channel player.
		/// </summary>
		public event System.EventHandler ActionsChanged {
			add {
				facade.ActionsChanged += value;
			}
			remove {
				if (facade == null) {
					return;
				}
				facade.ActionsChanged -= value;
			}
		}

		/// <summary>
		/// Event thrown, when the main player of the player and pip is changed.
		/// </summary>
		public event ActivePlayerChangedHandler ActivePlayerChanged {
			add {
				activePlayerChanged += value;
			}
			remove {
				activePlayerChanged -= value;
			}
		}

		/// <summary>
		/// Event thrown, roughly every second, when timeshifting is enabled. Packages status-informations
		/// about the state of the current timeshifted recordings.
		/// 
		/// The actual handling of the event and creating of the status data is exclusively implemented by the
		/// TimeshiftingController, which is publicly accessible via the Timeshift-Property. Usage of the event
		/// is only required for renderer classes, which will redirect their status from the controller tree
		/// to show the other parts of the timeshifting handling.
		/// </summary>
		public event TimeshiftingStatusUpdateEventHandler TimeshiftingStatusUpdate {
			add {
				timeshiftingStatusUpdate += value;
			}
			remove {
				timeshiftingStatusUpdate -= value;
			}
		} 

		
		public event System.EventHandler VolumeLevelChanged {
			add {
				// Same as above: after Dispose the volume controller is null, and removing a
				// handler then does nothing.
				volumeController.LevelChanged += value;
			}
			remove {
				if (volumeController == null) {
					return;
				}
				volumeController.LevelChanged -= value;
			}
		}

		public event System.EventHandler VolumeMuteChanged {
			add {
				volumeController.MuteChanged += value;
			}
			remove {
				if (volumeController == null) {
					return;
				}
				volumeController.MuteChanged -= value;
			}
		}

		#endregion

		#region IDisposable Implementation
		public override void Dispose() {

			// Unsubscribing with a new delegate works, because delegates to the same method on the
			// same target compare equal.
			facade.CurrentChannelChanged -= new LORRETOR.PVR.Facade.ChannelChangedHandler(OnCurrentChannelChanged);
			facade.PlayFailed -= new LORRETOR.PVR.Facade.PlayFailedEventHandler(OnPlayFailed);
			facade.AspectRatioChanged -= new DoubleHandler(OnAspectRatioChanged);
			facade.ChannelChangedExternally -= 
				new LORRETOR.PVR.Facade.ChannelChangedExternallyHandler(OnChannelChangedExternally);

			facade.LayoutPlayers -= new LORRETOR.PVR.Facade.LayoutPlayersHandler(OnPlayersLayout);
			facade.ActivePlayerChanged -= new LORRETOR.PVR.Facade.ActivePlayerChangedHandler(OnActivePlayerChanged);
			facade.RecordingStarted -= new System.EventHandler(OnStartRecording);
			facade.RecordingStopped -= new System.EventHandler(OnStoppedRecording);
			facade.PlayerStateChanged -= new System.EventHandler(OnPlayerStateChanged);

			// The facade is set to null after this call, so the members that use it throw when
			// called after Dispose, except those that check for null.
			facade.ShutdownCurrentPlayer();
			facade = null;
			
			volumeController.SaveChanges();
			volumeController.Dispose();
			volumeController = null;

			aspectRatioCollection.Dispose();
			aspectRatioCollection = null;

			timeshiftingController.TimeshiftingStatusUpdate -= 
				new TimeshiftingStatusUpdateEventHandler(OnTimeshiftingStatusUpdate);
			timeshiftingController.Dispose();

			base.Dispose();
		}

		/// <summary>
		/// Saves the channel history. It is separate from Dispose and reads nothing that Dispose
		/// clears.
		/// </summary>
		public void Uninitialize() {
			lastUsedChannels.Save();
		}

		#endregion


		#region Public Methods

		/// <summary>
		/// Called, when the renderer has attached the OSD ressources to an available and
		/// displayed player instance.
		/// </summary>
		public void AttachLowLevelOsd() {
			GetFacade().AttachOsd();
		}

		/// <summary>
		/// For the moment of link-failure between via LayoutPlayersUIHandler, the renderer
		/// classes may request a reference to the topmost control by this method. This method
		/// will be removed in further revisions.
		/// </summary>
		/// <returns>The actual main player instance.</returns>
		public Control GetPlayerControl() {
			return facade.GetPlayerControl();
		}

		/// <summary>
		/// Shutdowns the current/main player.
		/// </summary>
		public void ShutdownCurrentPlayer() {
			facade.ShutdownCurrentPlayer();
		}

		/// <summary>
		/// Shutdowns all players in the chain.
		/// </summary>
		public void ShutdownAllPlayers() {
			facade.ShutdownAllPlayers();
		}

		/// <summary>
		/// Creates the player creating the Picture in Picture (Pip) capability. The player is started at 
		/// render-level and registered in this class by LayoutPlayersUIHandler-link-back.
		/// </summary>
		/// <returns>Returns, whether the new child/pip has been instantiated successfully.</returns>
		public bool CreateChildPlayer() {
			Channel aChannel = null;

			// skip invalid channels, keep last used channel if no channel is gettable.
			do {
				aChannel = lastUsedChannels.RetrieveChannel();
			} while (aChannel != null && !facade.CanStartPipOnChannel(aChannel));


			return facade.CreatePip(aChannel);
		}

		
		/// <summary>
		/// Checks, whether the main player instance allows accessing the Pip mode. This mode limitation
		/// is determined at render level.
		/// </summary>
		/// <returns>Whether a shutdown of Pip players is possible.</returns>
		public bool CanShutdownPip() {
			return facade.CanShutdownPip();
		}

		/// <summary>
		/// Shutdowns an active Pip player, if it exists.
		/// </summary>
		public void ShutdownPip() {
			facade.ShutdownPip();
		}

		/// <summary>
		/// Checks, whether a given player may be closed, i.e. it is not the main player.
		/// </summary>
		/// <param name="aPlayer">The player to check.</param>
		/// <returns>Returns, whether the given player is closable.</returns>
		public bool CanShutdownPip(Control aPlayer) {
			return facade.CanShutdownPip(aPlayer);
		}

		public bool CloseActivePipPlayer() {
			return facade.CloseActivePipPlayer();
		}

		public void ClosePipPlayer(Control aPlayer) {
			facade.ClosePlayer(aPlayer);
		}

		public bool CanSwitchChannel() {
			return facade.CanSwitchChannel();
		}

		public bool CanRecord() {
			return facade.CanRecord();
		}

		/// <summary>
		/// Switches the main player to the subsequent channel.
		/// </summary>
		/// <returns>Returns, whether the channel switching worked.</returns>
		public bool SwitchToNextChannel() {
			Channel channel = facade.PlaybackFacade.CurrentChannel;
			Channel firstChannel = facade.PlaybackFacade.CurrentChannel;
			// Skip inactive or video-input channels. Abort, if the current one is reached again.
			do {
				channel = facade.ChannelList.GetNextChannel(channel);
				// Past the end of the list it wraps around to the first channel; the loop
				// condition then keeps it from running past the starting channel forever.
				if (channel == null) {
					// Use the first channel of the individual channel list.
					channel = facade.ChannelList.GetFirstChannel();
				}
			} while (firstChannel != channel && firstChannel != null 
				&& ( TvFacade.IsVideoInput(channel) 
					|| (!channel.Active || !facade.CanSwitchToChannel(channel))));

			return facade.SwitchToChannel(channel);
		}

		/// <summary>
		/// Switches the main player to the previous channel.
		/// </summary>
		/// <returns>Returns, whether the channel switching worked.</returns>
		public bool SwitchToPreviousChannel() {
			
			Channel channel = facade.PlaybackFacade.CurrentChannel;
			Channel firstChannel = facade.PlaybackFacade.CurrentChannel;
			// Skip inactive or video-input channels. Abort, if the current one is reached again.
			do {
				channel = facade.ChannelList.GetPreviousChannel(channel);
				if (channel == null) {
					// Use the last channel of the individual channel list.
					channel = facade.ChannelList.GetLastChannel();
				}
			} while (firstChannel != channel && firstChannel != null 
				&& ( TvFacade.IsVideoInput(channel) 
					|| (!channel.Active || !facade.CanSwitchToChannel(channel))));

			return facade.SwitchToChannel(channel);
		}

		/// <summary>
		/// Switches the main player to the channel with the given number.
		/// </summary>
		/// <param name="channelNumber">The channel number</param>
		/// <returns>Returns, whether the channel switching worked.</returns>
		public bool SwitchToChannel(int channelNumber) {
			return facade.SwitchToChannel(channelNumber);
		}

		/// <summary>
		/// Switches the main player to the channel given as parameter.
		/// </summary>
		/// <param name="aChannelItem"></param>
		/// <returns>Returns, whether the channel has been switched.</returns>
		public bool SwitchToChannel(IChannelItem aChannelItem) {

			// Any item that is not a ChannelItem becomes a null channel here.
			Channel aChannel =
				(aChannelItem != null && aChannelItem is ChannelItem) ? 
				(aChannelItem as ChannelItem).ItemChannel : null;

			// A null channel while the main player is playing does not stop the playback; the
			// request simply reports success.
			if (aChannel == null && IsPlaying(null)) {
				return true;
			}

			return facade.SwitchToChannel(aChannel);
		}

		public bool InitPlayback() {
			return facade.InitPlayback();
		}

		public bool ForceSwitchToChannel(IChannelItem aChannelItem) {

			Channel aChannel =
				(aChannelItem != null && aChannelItem is ChannelItem) ? 
				(aChannelItem as ChannelItem).ItemChannel : null;

			return facade.ForceSwitchToChannel(aChannel);
		}

		/// <summary>
		/// Switches to the channel last displayed.
		/// </summary>
		/// <returns>Returns, whether a player of the tree could be set to this channel.</returns>
		public bool SwitchToLastUsedChannel() {
			return facade.SwitchToLastUsedChannel();
		}

		/// <summary>
		/// Switches the aspect-ratio value of the channel-player to the next value cycling
		/// all given values.
		/// </summary>
		public void SwitchAspectRatio() {
			SetAspectRatio(aspectRatioCollection.GetNextAspectRatio());
		}

		/// <summary>
		/// Set the aspect-ratio modus with the values that are read from langunage configuration
		/// utility.
		/// </summary>
		public void SetCurrentAspectRatio() {
			SetAspectRatio(aspectRatioCollection.GetCurrentAspectRatio());
		}

		/// <summary>
		/// Returns a list of available languages
		/// </summary>
		/// <returns>List of available languages if any, and null if no language is available</returns>
		public ArrayList GetAvailableLanguages() {
			return facade.GetAvailableLanguageItems();
		}

		/// <summary>
		/// Does the current channel support recordings?
		/// </summary>
		/// <returns>True if the current channel supports recordings, false otherwise</returns>
		public bool CanRecordCurrentChannel() {
			// A recording already in progress counts as recordable, even before the facade is
			// checked for null.
			if (RecordingFacade.RecordingInProgress()) {
				return true;
			}

			if (facade == null) {
				return false;
			}

			return RecordingFacade.CanRecordChannel(facade.PlaybackFacade.CurrentChannel);
		}

		/// <summary>
		/// Checks whether the specified channel will allow for switching the channel
		/// or not
		/// </summary>
		/// <param name="aChannel">The channel to check</param>
		/// <returns>True if the channel can be switched to, False otherwise</returns>
		public bool CanSwitchToChannel(IChannelItem aChannel) {
			if (aChannel == null) {
				return true;
			}
			// An item that is not a ChannelItem causes a null dereference here.
			return facade.CanSwitchToChannel((aChannel as ChannelItem).ItemChannel);
		}

		/// <summary>
		/// Notifies the channel player that the recording tasks have changed.
		/// </summary>
		public void RefreshRecordingTasks() {
			facade.OnRecordingTasksChanged(null);
		}

		/// <summary>
		/// Set a specific player as the main player.
		/// </summary>
		/// <remarks>
		/// No link-back for the asynchronous player-instantination is available.
		/// </remarks>
		/// <param name="aPlayer">The player that should be set as the main one</param>
		public void SetMainPlayer(Control aPlayer) {
			facade.MainPlayer = aPlayer;
		}

		/// <summary>
		/// Set the active player to the specified player, according to the
		/// PMCControlHost.ActivePlayer property used by the lowLevel controls.
		/// </summary>
		/// <param name="aPlayer">A player that is currently in the list of children.</param>
		/// <returns>Status message from facade.</returns>
		public virtual bool SetActivePlayer(Control aPlayer) {
			return facade.SetActivePlayer(aPlayer);
		}

		/// <summary>
		/// Returns the currently active player. The active player may or may not
		/// be the same as the main player (aka "video renderer").
		/// </summary>
		public Control GetActivePlayer() {
			return facade.ActivePlayer;
		}

		/// <summary>
		/// Forces LayoutPlayers-event.
		/// </summary>
		public void ForcePlayersLayout() {
			facade.ForceLayout();
		}
		
		/// <summary>
		/// Registered to the facade for repeating and bridging its event.
		/// </summary>
		public void OnStartRecording(object sender, System.EventArgs e) {
			if (recordingStartedHandler != null) {
				recordingStartedHandler(sender, e);
			}
		}

		/// <summary>
		/// Registered to the facade for repeating and bridging its event.
		/// </summary>
		public void OnStoppedRecording(object sender, System.EventArgs e) {

			// if we are not playing shutdown all players and switch to nowhere
			// to avoid timeshifting on still recording channels
			if (!IsPlaying(null)) {
				ShutdownAllPlayers();
				SwitchToChannel(null);
			}

			if (recordingStoppedHandler != null) {
				recordingStoppedHandler(this, EventArgs.Empty);
			}

			// Subscribers are told first, and the facade is informed only after them.
			facade.OnRecordingStopped();
		}

		/// <summary>
		/// Given a Player-control, this method returns information related
		/// to the channel that is currently played through the specified player.
		/// </summary>
		/// <param name="aPlayer">Player instance the information is obtained from.</param>
		/// <returns>Channel information or null in case obtaining information was not successful.</returns>
		public IChannelInfo GetChannelInfo(Control aPlayer) {
			ChannelInfo info = facade.GetChannelInfo(aPlayer);
			// The null check and the cast are the same as a plain cast to IChannelInfo.
			return info == null ? null : info as IChannelInfo;
		}

		/// <summary>
		/// Returns, whether the player given as parameter is currently playing. If the player
		/// is null the value for the main player instance is returned.
		/// </summary>
		/// <param name="aPlayer">The player instance.</param>
		/// <returns>Return, whether the player is playing.</returns>
		public bool IsPlaying(Control aPlayer) {
			return facade.IsPlaying(aPlayer);
		}

		/// <summary>
		/// Checks, whether the given channel is active and can be switched to.
		/// </summary>
		/// <param name="aChannelItem">The channel to check.</param>
		public bool IsChannelActive(IChannelItem aChannelItem) {
			if (aChannelItem == null) {
				return false;
			}

			if (!aChannelItem.Active) {
				return false;
			}

			return CanSwitchToChannel(aChannelItem);
		}
		/// <summary>
		/// Translates a device name into a language dependent one.
		/// For example: PCTVDeviceName in German will be "DVB-T Karte"
		/// In both cases, English and German the result for "PCTV PC1100 & OEM PC1100"
		/// will be "DVB-T Karte [1]".
		/// The procedure:
		/// 1. check if 's' starts with "Elreno", "PCTV" and "Dazzle". If not return s.
		/// 2. cut until the first '.' which gets us the name of the device "PCTVDeviceName"
		///    Might work without dots if devices are renamed again.
		/// 3. Translate this device name to the corresponding part of the xrm-file
		/// 4. if there is a ':' behind the '.', then the cutted part contains the 
		///    Instance Id. In this case the device name is shown as a combination of 
		///    the pure translated device name and the translated card-name (see example)
		///    if there is no ':' only the pure translated device name is shown (common case)
		/// </summary>
		/// <param name="s">The devicename</param>
		/// <returns>The new translated name.</returns>
		public static string TranslateDeviceName(string s) {
			if (!s.StartsWith("Elreno")
				&& !s.StartsWith("PCTV")
				&& !s.StartsWith("Dazzle")) {
				return s;
			}
			// The device part ends at the first '.' or, if there is none, at the first '_'. If
			// neither is present, the whole name is translated.
			int index = s.IndexOf(".");
			if (index < 0) {
				index = s.IndexOf("_");
				if (index < 0) {
					// nothing to translate
					return (TranslateFull2Small(s));
				}
			}
			string deviceName = s.Substring(0, index);
			deviceName = TranslateFull2Small(deviceName);
			string cardName = "";
			string cardNumber = "";
			// The search for ':' starts at the separator found above, so the digits between the
			// separator and ':' give the card number. For example, "PCTVx.2:y" gives card 2, and
			// "y" is looked up as a string key.
			int pin = s.IndexOf(":", index);
			if (pin > 0) {
				string num = s.Substring(index + 1, pin - index - 1);
				int cn = 0;
				// A number that does not parse stays 0, and then no card text is added.
				try {
					cn = Convert.ToInt32(num);
				}
				catch {}
				if (cn > 0) {
					cardName = String.Format(LanguageManager.GetInstance().GetString("card"), cn);
				}
				else {
					cardName = "";
				}
				cardNumber = LanguageManager.GetInstance().GetString(s.Substring(pin + 1));
			} else {
				// Without ':' only the one character after the separator is read as the card
				// number. For example, "PCTVx.12" gives card 1. A name that ends at the separator
				// throws here.
				string num = s.Substring(index + 1, 1);
				int cn = 0;
				try {
					cn = Convert.ToInt32(num);
				}
				catch {}
				if (cn > 0) {
					cardName = String.Format(LanguageManager.GetInstance().GetString("card"), cn);
				}
				else {
					cardName = "";
				}
			}
			// The parts are joined as translated device name, translated suffix, then card text.
			return deviceName + cardNumber + cardName;
		}

		public static string TranslateFull2Small(string name) {
			return DeviceNames.TranslateFull2Small(name);
		}

		/// <summary>
		/// checks if a certain player is recording right now, 
		/// by checking the PMCRecordingTasks for a match.
		/// </summary>
		public static bool IsPlayerRecording(Control aPlayer) {
			return RecordingFacade.CurrentlyRecordingTask(aPlayer) != null;
		}

		public static void StopAllInstantRecordings() {
			ChannelPlayerFacade.StopAllInstantRecordings();
		}

		public static IChannelItem GetChannelFromPlayer(Control aPlayer) {
			return PlaybackFacade.GetChannelFromPlayer(aPlayer);
		}

		public static string GetPlayerDeviceName(Control aPlayer) {
			return ChannelPlayerFacade.GetPlayerName(aPlayer);
		}

		public static void StartChannelsInitialization() {
			PlaybackFacade.StartChannelsInitialization();
		}

		public static bool ChannelsInitializationDone() {
			return PlaybackFacade.ChannelsInitializationDone();
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// The active player is the player currently showing audio and possibly also video.
		///
		/// Note: In a "normal" MediaPortal setting there is always only one player, and this
		///       player is a video player, and this player has video *and* audio.
		///
		/// Return null if there's no active player.
		/// </summary>
		/// <value>Return the currently active player.</value>
		public Control ActivePlayer {
			get {
				return facade.ActivePlayer;
			}
		}

		/// <summary>
		/// The ChannelPlayer's OSD Manager is needed to communicate with the OSD API
		/// </summary>
		public object OsdManager {
			get {
				return GetFacade().OsdManager;
			}
		}

		/// <summary>
		/// The ChannelPlayer's OSD Manager Id is needed to communicate with the OSD API
		/// </summary>
		public int OsdManagerId {
			get {
				return GetFacade().OsdManagerId;
			}
		}

		public bool OsdActive {
			get {
				return GetFacade().OsdActive;
			}
		}

		public bool OverlayFillsWindow {
			get {
				// The registry value is read again on every get. If the value last set was true,
				// this read returns false once, whatever the registry now says, and the next read
				// returns the fresh registry value.
				bool oldValue = overlayFillsWindow;

				overlayFillsWindow = false;
				bool registryValue = GetRegistryOverlayFillsWindowValue();

				if (oldValue) {
					return false;
				}

				return registryValue;
			}
			set {
				overlayFillsWindow = value;
			}
		}

		/// <summary>
		/// The current channel number, i.e. playing the 'first chanel' (Group 'MyTVChannelName') at Position
		/// '1' will result in 'CurrentChannelNumber' being '1' as well. In case of an invalid
		/// group an exception will be thrown.
		/// </summary>
		public int CurrentChannelNumber {
			get {
				return facade.PlaybackFacade.CurrentChannelNumber;
			}
		}

		public string CurrentChannelName {
			get {
				return facade.PlaybackFacade.CurrentChannelDisplayName;
			}
		}

		/// <summary>
		/// The current channel item, i.e. the playing 'first chanel' (Group 'MyTVChannelName') at Position
		/// '1'. In case of an invalid group an exception will be thrown.
		/// </summary>
		public IChannelItem CurrentChannelItem {
			get {
				// Wraps the current channel every time, even when it is null, so this never
				// returns null.
				return new ChannelItem(facade.PlaybackFacade.CurrentChannel);
			}
		}

		/// <summary>
		/// The TimeshiftingController linked to this ChannelPlayerController. This class handles
		/// all Timeshifting-related tasks an provides a TimeshiftingProperties object for
		/// access to shifting control information.
		/// </summary>
		public TimeshiftingController Timeshift {
			get {
				return timeshiftingController;
			}
		}

		/// <summary>
		/// Gets the volume controller.
		/// </summary>
		/// <value>The volume controller.</value>
		public PlayerVolumeController Volume {
			get {
				return volumeController;
			}
		}

		/// <summary>
		/// The current channel list, i.e. 'MyTVChannelName' is the 'list name' for the main group.
		/// </summary>
		public string ActiveChannelList {
			get {
				return facade.ChannelList.ActiveListName;
			}
			set {
				facade.ChannelList.ActiveListName = value;
			}
		}

		public bool HasLanguages {
			get {
				ArrayList languages = facade.GetAvailableLanguageItems();
				// A single language counts as having none to choose from.
				return (languages != null) && (languages.Count > 1);
			}
		}

		public LanguageItem ActiveLanguage {
			get {
				return new LanguageItem(facade.GetActiveLanguage());
			}
			set {
				// Compared before the new language is set, so the event fires only on a real
				// change. A null value throws at the next line.
				bool modified = !ActiveLanguage.Equals(value);
				facade.SetActiveLanguage(value.PvrLanguageItem);
				if (modified && audioModeChangedHandler != null) {
					audioModeChangedHandler(this, EventArgs.Empty);
				}
			}
		}

		public int SignalStrength {
			get {
				return facade.SignalStrength;
			}
		}

		public int SignalQuality {
			get {
				return facade.SignalQuality;
			}
		}

		public bool Mute {
			get {
				if (facade == null) {
					return false;
				}
				return facade.Mute;
			}
			set {
				if (facade == null) {
					return;
				}
				facade.Mute = value;
			}
		}

		public bool IsPipActive {
			get {
				return facade.IsPipActive();
			}
		}

		public bool IsMainPlayerActive {
			get {
				return facade.IsMainPlayerActive;
			}
		}

		#endregion

		#region Event Handling

		/// <summary>
		/// Handles TimeshiftingStatusUpdate-Event. This handler does not reside in the timeshifting
		/// controller as the check for recording and the access to the recording information
		/// is performed in this class. So this handling is just a merge of the information
		/// gained in this class and the status data of the timeshifting controller.
		/// </summary>
		private void OnTimeshiftingStatusUpdate(object sender, 
			TimeshiftingStatusUpdateEventArgs e) {

			// With no subscriber the recording lookup is skipped.
			if (timeshiftingStatusUpdate == null) {
				return;
			}

			// During a recording the timeshift status is replaced by that task's timing. For
			// example, a task started at 20:00 with a duration of 90 minutes, read at 20:30, gives
			// a CurrentPosition of 30 minutes and a MaxDuration of 90 minutes.
			PMCRecordingTaskItem aTaskItem = ChannelPlayerFacade.CurrentlyRecordingTask();

			if (aTaskItem == null) {
				timeshiftingStatusUpdate(sender, e);
			}
			else {
				e.StartTime = aTaskItem.StartTime;
				e.CurrentPosition = DateTime.Now - aTaskItem.StartTime;
				e.MaxDuration = aTaskItem.Duration;

				// While a task is recording, the length of the seek interval is the full length of
				// the task.
				e.SeekIntervalLength = e.MaxDuration;

				timeshiftingStatusUpdate(sender, e);
			}
		}

		/// <summary>
		/// Callback to the actual main player, which will be the actual player in a multiplayer-
		/// environment.
		/// </summary>
		protected virtual void OnChannelChanged() {
		}

		/// <summary>
		/// Registered to the facade for repeating and bridging its event.
		/// </summary>
		private void OnCurrentChannelChanged(string aNewChannelName, bool realSwitch) {

			if (currentChannelHandler != null) {
				currentChannelHandler(aNewChannelName, realSwitch);
			}

			// Only real switches go into the history and run OnChannelChanged. A switch that is
			// not real is passed on to subscribers only.
			if (realSwitch) {
				lastUsedChannels.StoreChannel(facade.PlaybackFacade.CurrentChannel);
				OnChannelChanged();
			}
		}

		/// <summary>
		/// Registered to the facade to translate the event into
		/// a channel-changed-externally-event.
		/// </summary>
		private bool OnChannelChangedExternally(string newChannelName) {
			// With no subscriber the external change is accepted; otherwise the subscriber's
			// answer decides.
			return (channelChangedExternallyHandler == null || channelChangedExternallyHandler(newChannelName));
		}

		/// <summary>
		/// Registered to the facade for repeating its play-failed event.
		/// </summary>
		/// <param name="aSender">The sender of the facade event.</param>
		/// <param name="aMessage">The failure message.</param>
		private void OnPlayFailed(object aSender, string aMessage) {
			if (playFailedHandler != null) {
				playFailedHandler(aSender, aMessage);
			}
		}

		/// <summary>
		/// Registered to the LayoutPlayerUI event to send it further to the more UI-part controllin
		/// classes, as implemented in TVPage.
		/// </summary>
		private void OnPlayersLayout(Control aParentControl, ArrayList players) {

			if (layoutPlayers != null) {

				ChannelPlayerTable players4UI = new ChannelPlayerTable();

				// Each player except the main one goes into the child list. The main player and
				// the active player are set apart from that list, so the table does not depend on
				// the order in which the players arrived.
				foreach (Control aPlayer in players) {
					if (aPlayer != facade.MainPlayer) {
						players4UI.ChildPlayers.Add(aPlayer);
					}
				}

				players4UI.MainPlayer = facade.MainPlayer;
				players4UI.ActivePlayer = facade.ActivePlayer;

				layoutPlayers(aParentControl, players4UI);
			}
		}

		/// <summary>
		/// Registered to the facade for repeating and bridging its event.
		/// </summary>
		protected virtual void OnActivePlayerChanged(Control aPlayer) {

			if (activePlayerChanged != null) {
				activePlayerChanged(aPlayer);
			}
		}

		/// <summary>
		/// Registered to the facade for repeating and bridging its event.
		/// </summary>
		private void OnPlayerStateChanged(object sender, EventArgs e) {
			if (playerStateChangedHandler != null) {
				playerStateChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Sets the 'letterbox' property.
		/// </summary>
		/// <param name="theAspectRatio"></param>
		private void SetAspectRatio(AspectRatio theAspectRatio) {

			// A null ratio leaves the letterbox setting unchanged.
			if (theAspectRatio == null) {
				return;
			}

			// Only an aspect ratio value of exactly 0.0 turns on letterbox; any other value turns
			// it off.
			if (theAspectRatio.Value.Equals(0.0)) {
				facade.LetterboxProperty = true;
			}
			else {
				facade.LetterboxProperty = false;
			}
		}

		/// <summary>
		/// Registered to the facade for repeating and bridging its event.
		/// </summary>
		private void OnAspectRatioChanged(double aValue, bool realChange) {
			if (aspectRatioChanged != null) {
				aspectRatioChanged(aValue, realChange);
			}
		}

		#endregion Event Handling
	}


	/// <summary>
	/// We need this class for adding elements to an ArrayList AND having a strongly typed interface as well as
	/// not being dependent on the order we add the players.
	/// The child players are stored in an array list, because not the players themselves but their parent controls
	/// are added to the main player.
	/// This class also stores references to the main player & the active player which needs to be set too.
	/// </summary>
	public class ChannelPlayerTable {
		private Control mainPlayer;
		private Control activePlayer;
		private ArrayList players;

		public ChannelPlayerTable() {
			players = new ArrayList();
			mainPlayer = null;
		}

		public ArrayList ChildPlayers {
			get { return players; }
		}

		public Control MainPlayer {
			get { return mainPlayer; }
			set { mainPlayer = value; }
		}

		public Control ActivePlayer {
			get { return activePlayer; }
			set { activePlayer = value; }
		}
	}

	public class ChannelsStack {
		
		private Array channels;
		
		public ChannelsStack(ChannelPlayerFacade facade, int capacity) {
			// Capacity comes from the "TVChannel.HistoryLength" setting, 5 by default. A capacity
			// of 0 would make StoreChannel fail when it reads slot 0.
			channels = new Channel[capacity];
			Load(facade);
		}

		public void StoreChannel(Channel aChannel) {

			// Pushing the channel already on top is ignored, so switching back and forth to one
			// channel does not fill the history with copies of it.
			if (aChannel == channels.GetValue(0) as Channel) {
				return;
			}

			// Shift every entry one slot down, oldest first, before writing slot 0; the entry in
			// the last slot drops out. With capacity 5 and history A,B,C,D,E, storing F gives
			// F,A,B,C,D.
			for (int i = channels.Length - 2; i >= 0 ; i--) {
				channels.SetValue(channels.GetValue(i), i + 1);
			}

			channels.SetValue(aChannel, 0);
		}

		public Channel RetrieveChannel() {

			// Starts at index 1 on purpose: slot 0 holds the channel just stored as current, so
			// the one returned is the most recent channel before it.
			for (int i = 1; i < channels.Length; i++) {
				if (channels.GetValue(i) != null) {
					Channel aChannel = channels.GetValue(i) as Channel;

					// Closes the gap left by the removed entry and clears the last slot, so later
					// calls return the next older channel. With A,B,C,null,null the call returns B
					// and leaves A,C,null,null,null.
					for (int n = i; n < channels.Length - 1; n++) {
						channels.SetValue(channels.GetValue(n + 1), n);
					}
					channels.SetValue(null, channels.Length - 1);
					return aChannel;
				}
			}

			// Null when nothing but slot 0 is filled; a stack of capacity 1 never returns a
			// channel.
			return null;
		}

		public void Save() {
			try {
				System.Collections.ArrayList cache4Config = new System.Collections.ArrayList(channels.Length);

				for (int i = 0; i < channels.Length; i++) {
					Channel aChannel = channels.GetValue(i) as Channel;

					if (aChannel != null) {
						cache4Config.Add(aChannel.Name);
					}
					else {
						// Empty slots are saved as empty strings so each position keeps its index
						// when the list is read back in Load.
						cache4Config.Add(string.Empty);
					}
				}
				
				BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.Instance.SetCsvListProperty(
					"TVChannel.History", cache4Config);

				// Writes the settings out at once, so the history is kept even if the settings are
				// not saved again later.
				BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.Instance.SetPMCSettings();
			}
			catch (Exception e) {
				Logger.GetLogger().Error("Could not save channels history.", e);
			}
		}

		private void Load(ChannelPlayerFacade facade) {
			try {
				ArrayList cache4Config = BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.Instance.
					GetCsvListProperty("TVChannel.History");

				// Entries are placed at the slot they were saved in, so empty slots written by
				// Save stay where they were. A stored list longer than the capacity throws on
				// SetValue; that error is logged and leaves the slots read so far filled.
				for (int i = 0; i < cache4Config.Count; i++) {
					string aChannelName = cache4Config[i] as string;

					// A name with no matching channel in the current list leaves that slot with
					// whatever the lookup returned for it.
					Channel aChannel = facade.ChannelList.GetChannelByName(aChannelName);

					channels.SetValue(aChannel, i);
				}
			}
			catch (Exception e) {
				Logger.GetLogger().Error("Could not load channels history.", e);
			}
		} 
	}
}

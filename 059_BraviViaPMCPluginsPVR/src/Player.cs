using System;
using System.Collections;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;

using BraviVia.OOF;

using BraviVia.QUASL;
using BraviVia.PMC;
using BraviVia.PMC.Base;
using BraviVia.PMC.Licensing;
using BraviVia.PMC.Base.MediaItems;
//using BraviVia.PMC.Base.Scheduler; // declared nowhere: BraviVia.PMC.Base.Schedule, used here too

using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.PMC.Base.Schedule;
//using BraviVia.PMC.Plugins.PVR.Pvrs; // declared nowhere, and nothing in this file uses it
//using BraviVia.PMC.Plugins.PVR.Helpers; // declared nowhere, and nothing in this file uses it
using BraviVia.PMC.Plugins.PVR.RecordingFormats;
using BraviVia.PMC.Plugins.PVR.ComponentMessages;

//using PvrState = BraviVia.PMC.Plugins.PVR.PvrStateManager.PvrState; // PvrState is no member of PvrStateManager, and nothing in this file uses the alias
using CODEC.PVRBox.VMRControl;
using CODEC.VRBox;

/// <summary>
/// The namespace comprises all PVR components.
/// </summary>
namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// The Player component provides all functionality to playback PVR prepared data.
	/// </summary>
	public class Player : Control, BraviVia.PMC.Base.IObjectConsumer, IPlayer, IAudioControl, BraviVia.PMC.Base.IComponentMessageReceiver, ISnapshotController, IOSDInfo, IOSDHackInterface, ISchedulerTaskFactory, IComponentInformationProvider
	{
		/// <summary>
		/// Contains maximum allowed volume value.
		/// </summary>
		private const int MaxVolume = 100;
		
		/// <summary>
		/// Name property required by IPlayer.
		/// </summary>
        string BraviVia.PMC.Base.Player.IPlayer.Name
        {
            get { return this.Name; }
        }
		
		/// <summary>
		/// List of connect/disconnect flags.
		/// </summary>
		[Flags]
		private enum SettingsConnectType : int
		{
			Player  = 0x01,
			Scan    = 0x02,
			Default = Player  | Scan,
		};
		
		private object _currentObject;
		private Channel _currentChannel;
		private IPvrChannelDescriptor _currentChannelDescriptor;
		private PvrComponentPriority _currentPriority = PvrComponentPriority.Lowest;
		
		private PvrComponent _pvrComponent;
		private PvrHook _pvrHook;
		private bool _tuningInProgress = false;
		private Hashtable _playbackInformation;
		
		private static bool _timeshifting = false;
		private static bool _timeshiftingDisable = false;
		
		public bool TimeShifting
		{
			get { 
				// DisableTimeShifting is static and permanent for all players. Otherwise the
				// Timeshift.Enable setting decides, and the static flag is used only when the
				// setting is missing or unparsable.
				if (_timeshiftingDisable) return(false);
				try
				{
					return bool.Parse(PMCSettingsManager.PmcSettingsManager.GetInstance().GetProperty("Timeshift.Enable"));
				}
				catch { }
				return(_timeshifting); 
			}
		}

		/// <summary>
		/// Use this function to force the player to disable timeshifting
		/// </summary>
		public void DisableTimeShifting()
		{
			_timeshiftingDisable = true;
		}

		public System.ComponentModel.IContainer LinkedComponents
		{
			get { return(this.PvrComponent); }
		}

		private System.Windows.Forms.Timer _propertyUpdateTimer;

		[	Browsable(false), 
			Category("Player")
		]
		public object Settings
		{
			get
			{
				if (_pvrComponent == null) return null;

				if (this.PvrComponent.Configuration == null)
				{
					PTrace.DERR(PTraceConfig.DefaultTraceModule, _pvrComponent.FullName + ": No configuration for object");
					return null;
				}
				return this.PvrComponent.Configuration.PlayerSettings;
			}
		}
		
		/// <summary>
		/// Provides an interface to control the PVR.
		/// </summary>
		private PclePvrControl.CPclePvrControl _window = null;
		private bool processControlChangedEvent = false;
		
		/// <summary>
		/// Access to underlaying PVrComponent object.
		/// </summary>
		public PvrComponent PvrComponent
		{
			get { return(_pvrComponent); }
		}
		
		/// <summary>
		/// Returns whether the user has the rights to configure the PVR.
		/// </summary>
		public bool AllowUserConfiguration
		{
			get { return (true); }
		}
		
		
		/// <summary>
		/// Returns the current instance of the player.
		/// </summary>
		public PvrHook PvrHook
		{
			get { return (_pvrHook); }
		}

		/// <summary>
		/// Queries and returns the currently selected channel, or null if no channel is selected.
		/// 
		/// Note: The provided channel may be deleted. Use this value only temporarily and get a current
		/// version of the channel preferrably via FindObject() or via the pvr channel descriptor.
		/// </summary>
		private Channel CurrentChannel
		{
			get { return (_currentChannel); }
		}
		
		/// <summary>
		/// Queries and returns the currently selected pvr channel descriptor, or null if no channel is selected.
		/// </summary>
		private IPvrChannelDescriptor CurrentChannelDescriptor
		{
			get { return(_currentChannelDescriptor); }
		}

		/// <summary>
		/// Returns whether the low signal splash is enabled.
		/// </summary>
		public bool EnableLowSignalSplash
		{
			get { return (_enableLowSignalSplash); }
		}
		
		
		/// <summary>
		/// Creates a new PVR player component.
		/// 
		/// The composite is owner of the pvr component, so the composite must be destroyed to remove the pvr component.
		/// </summary>
		/// <param name="pvrComponent">The underlaying PVR component instance.</param>
		public Player(PvrComponent pvrComponent)
			: base()
		{
			if (pvrComponent == null) {
				throw new Exception("invalid argument");
			}
			
			_pvrComponent = pvrComponent;
			
			this.Name = _pvrComponent.FullName;
			InitializeComponent();
			// This overrides the black set in InitializeComponent, so the control shows gray until
			// video or a splash covers it.
			this.BackColor = Color.Gray;

			try
			{
				// A missing or unparsable setting leaves the low signal splash disabled.
				_enableLowSignalSplash = Boolean.Parse(SettingsHelper.GetValue("Debug.EnableLowSignalSplash", _pvrComponent.FullName).ToString());
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// Initializes player specific parts of the PVR component.
		/// </summary>
		private void InitializeComponent()
		{
			this.SetStyle(ControlStyles.Selectable, false);
			this.Dock = DockStyle.Fill;
			this.BackColor = Color.Black;
			this.Layout += new LayoutEventHandler(Player_Layout);
		}
		
		/// <summary>
		/// Releases used resources.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			
			// The component reference is cleared before the hook is disconnected. Members that
			// check _pvrComponent treat the player as unusable from here on.
			_pvrComponent = null;
			if (_pvrHook != null) {
				_pvrHook.Disconnect();
			}
			_pvrHook = null;
		}

		/// <summary>
		/// Creates a task that tells the scheduler to record the current channel if
		/// the current object contains a channel. If the current channel can not be
		/// determined null is returned.
		/// </summary>
		/// <param name="taskType">shall be subtype of SchedulerRecordTask</param>
		/// <returns></returns>
		public AbstractSchedulerTask CreateTask(Type taskType)
		{
			// The type names must match exactly, so subclasses of SchedulerRecordTask get null.
			if (taskType.FullName != typeof(SchedulerRecordTask).FullName) return (null);
			if (CurrentChannel == null) return (null);

			PTrace.D2(PTraceConfig.RecorderTraceModule, "record task for component " + _pvrComponent.FullName);

			SchedulerRecordTask task = new SchedulerRecordTask();
			task.Channel = CurrentChannel;
			if ((CurrentChannelDescriptor != null) && (CurrentChannelDescriptor is IObjectID)) {
				task.ChannelDescriptorID = ((IObjectID)CurrentChannelDescriptor).IDToString();
			}
			String preferredLanguage = GetPreferredLanguage();
			// The language value "default" is treated like having no preferred language.
			if ((preferredLanguage != null) && (preferredLanguage != "default")) {
				task.Language = preferredLanguage;
			}
			PTrace.D2(PTraceConfig.RecorderTraceModule, "channeldescriptorid=" + task.ChannelDescriptorID);
			PTrace.D2(PTraceConfig.RecorderTraceModule, "language=" + task.Language + "(" + preferredLanguage + ")");

			return (task);
		}
		AbstractSchedulerTask ISchedulerTaskFactory.CreateTask()
		{
			return (CreateTask(typeof(SchedulerRecordTask)));
		}

		private String GetPreferredLanguage()
		{
			if (_pvrComponent.Configuration == null) return (null);
			
			ArrayList playerSettings = _pvrComponent.Configuration.PlayerSettings as ArrayList;
			if (playerSettings == null) return (null);
			
			foreach(object element in playerSettings) {
				Properties.LanguageProperty settingsProperty = element as Properties.LanguageProperty;
				if (settingsProperty == null) continue;
				
				try {
					PTrace.D2(PTraceConfig.RecorderTraceModule, "language settings (before): " + settingsProperty.Value);
					// The first language property that yields a value wins. Properties that throw
					// are skipped.
					return (settingsProperty.GetCurrentValue());
				}
				catch {
				}
			}
			return(null);
		}
		


		/// <summary>
		/// Defines the event handler that is triggered when the player state has changed.
		/// </summary>
		public event EventHandler PlayerStateChanged;
		/// <summary>
		/// Raise the event to indicate that the player state has changed and should be updated by the player manager.
		/// </summary>
		private void RaiseStateChangedEvent()
		{
			if (PlayerStateChanged != null) {
				// Exceptions in handlers are swallowed, so one failing listener does not stop the
				// player state change or the second event.
				try {
					PlayerStateChanged(this, EventArgs.Empty);
				}
				catch {}
			}
			if (StateChanged != null) {
				try {
					StateChanged(this, EventArgs.Empty);
				}
				catch {}
			}
		}

		/// <summary>
		/// Defines the event handler that is triggered when the current object is changed by an external source.
		/// 
		/// The playermanager will update the object.
		/// </summary>
		public event EventHandler CurrentObjectChanged;
		/// <summary>
		/// Raise the event to indicate that the current object changed and should be updated by the player manager.
		/// </summary>
		private void RaiseCurrentObjectChangedEvent()
		{
			if (CurrentObjectChanged != null) {
				try {
					CurrentObjectChanged(this, EventArgs.Empty);
				}
				catch {}
			}
		}

		/// <summary>
		/// Event is triggered when the player is no more in use by the manger.
		/// It may be stopped now.
		/// </summary>
		public event EventHandler PlayerClosed;
		/// <summary>
		/// Defines the event handler that is triggered when the preview was skipped.
		/// 
		/// Usually this will happen when the player wasn't able to display the object. The playermanager
		/// can optionally replace the recent object with the SkippedObject returned in the signature.
		/// </summary>
		public event PlayerEventHandler PlayerEnding;
		/// <summary>
		/// Defines the event handler that is triggered if the player was interrupted by a higher priorized player.
		/// </summary>
		public event EventHandler PlayerInterrupted;

		/// <summary>
		/// Occurs when the player is ready to be shown and all graph attachment is done.
		/// </summary>
		public event EventHandler PlayerPrepared;
		/// <summary>
		/// Raise event to notify that the player is ready to be shown and all graph attachment is done.
		/// </summary>
		private void RaisePlayerPreparedEvent()
		{
			if (PlayerPrepared != null) {
				try {
					PlayerPrepared(this, EventArgs.Empty);
				}
				catch {}
			}
		}
		
		/// <summary>
		/// Occurs when the preview was skipped.
		/// </summary>
		public event PlayerEventHandler PlaybackSkipped;
		/// <summary>
		/// Raise event to notify that the preview was skipped.
		/// </summary>
		private void RaisePlaybackSkipped(object data)
		{
			if (PlaybackSkipped != null) {
				// PlaybackSkipped is never raised with null data, so listeners always get an
				// object to replace.
				if (data == null) return;
				try {
					PlayerEventArgs e = new PlayerEventArgs(data);
					PlaybackSkipped(this, e);
				}
				catch {}
			}
		}
		/// <summary>
		/// Returns the players capabilities to play a specific object.
		/// </summary>
		/// <param name="objectToBePlayed"></param>
		/// <returns></returns>
		public PlayerCapabilities GetCapabilities(object objectToBePlayed)
		{
			if (_pvrComponent == null) {
				return (PlayerCapabilities.Empty);
			}
			if (_usedForRecording) {
				return (PlayerCapabilities.Empty);
			}			
			if (objectToBePlayed is BraviVia.PMC.Base.MediaItems.IChannelFinder) {
				return (PlayerCapabilities.Empty);
			}
			if (objectToBePlayed is ChannelFinderCalibration) {
				return (PlayerCapabilities.Empty);
			}
			if (objectToBePlayed is PvrChannelDescriptorEditor) {
				return (PlayerCapabilities.Empty);
			}
			if (objectToBePlayed is IPvrChannelDescriptor && (objectToBePlayed as IPvrChannelDescriptor).IsCalibrationChannel) {
				return (PlayerCapabilities.Empty);
			}
			// An LE license disables this player entirely.
			if (BraviVia.PMC.Licensing.License.GetLicense().IsLE)
			{
				return (PlayerCapabilities.Empty);
			}
			if (_pvrHook != null) {
				// A device locked by another hook makes the player unavailable.
				if (_pvrHook.LockedBySomeoneElse) {
					return (PlayerCapabilities.Empty);
				}
				if (_pvrHook.TimeshiftController != null) {
					// With a timeshift controller, Stop and Play are mutually exclusive depending
					// on whether it is playing. A hook without a controller allows only Stop.
					// The timeshift buffer gives a position to pause at and to seek in (Position hands it to the
					// controller; snapshots are offered through SnapshotEnabled).
					PlayerCapabilities capabilities = PlayerCapabilities.Position | PlayerCapabilities.Pause | PlayerCapabilities.Seekable;
					if (this.PlayerState == PlayerState.Playing) {
						capabilities |= PlayerCapabilities.Stop;
					}
					else {
						capabilities |= PlayerCapabilities.Start;
					}
					return (capabilities);
				}
				else {
					return (PlayerCapabilities.Stop);
				}
			}
			return (PlayerCapabilities.Empty);
		}
		
		/// <summary>
		/// Returns or sets the current object.
		/// 
		/// Setting or getting the current object could throw an exception.
		/// </summary>
		/// <value>The current object.</value>
		public object CurrentObject
		{
			get { return (_currentObject); }
			set { 
				// Reference comparison is used, so an equal but different instance counts as a
				// change and raises CurrentObjectChanged.
				if (value != _currentObject) {
					_currentObject = value;
					_playbackInformation = null;
					RaiseCurrentObjectChangedEvent();
				}
			}
		}

		/// <summary>
		/// Returns true if the player can accept the object.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public bool CanAccept(object obj)
		{
			if (_pvrComponent == null) {
				return (false);
			}
			if (! _pvrComponent.Active) {
				return (false);
			}
			if (_pvrComponent.CanAccept(obj as Channel)) {
				return (true);
			}
			if ((obj is IPvrChannelDescriptor) && _pvrComponent.ChannelDescriptors.Contains(obj)) {
				return (true);
			}
			if (obj is ChannelReference) {
				ChannelReference channelReference = obj as ChannelReference;
				if (_pvrComponent.CanAccept(channelReference.Channel)) {
					//
					// Any channel descriptor is accepted
					// 
					if ((channelReference.ChannelDescriptorId == null) || (channelReference.ChannelDescriptorId == "")) {
						return (true);
					}
					//
					// Check if channel descriptor is accepted as well
					// 
					foreach(IPvrChannelDescriptor descriptor in _pvrComponent.ChannelDescriptors) {
						if ((descriptor is IObjectID) && ((descriptor as IObjectID).IDToString() == channelReference.ChannelDescriptorId)) {
							return (true);
						}
					}
				}
			}
			if ((obj is ChannelFinder) && (((ChannelFinder) obj).PvrComponent == _pvrComponent)) {
				return (_pvrComponent.IsAuxilary != true);
			}
			if ((obj is ChannelFinderCalibration) && (((ChannelFinderCalibration) obj).PvrComponent == _pvrComponent)) {
				return (_pvrComponent.IsAuxilary != true);
			}
			if ((obj is PvrChannelDescriptorEditor) && (_pvrComponent.ChannelDescriptorEditor == obj)) {
				return (true);
			}
			if ((obj is IPvrChannelDescriptor) && (obj as IPvrChannelDescriptor).IsCalibrationChannel) {
				return (true);
			}
			return (false);
		}
		/// <summary>
		/// Prepares/spools the player so that a quick display is guaranteed.
		/// 
		/// Preparing a player doesn't mean that the player displays the object.
		/// </summary>
		/// <param name="objectToBePlayed">The object that shall be played.</param>
		public void PreparePlayer(object objectToBePlayed)
		{
			if (_pvrComponent == null) throw new Exception("preparing player failed cause pvr not available");

			PTrace.D2(PTraceConfig.PlayerTraceModule, "PreparePlayer (" + _pvrComponent.FullName + ")");
			//
			// Convert channel references into channel or channeldescriptors
			// 
			Channel channel = null;
			IPvrChannelDescriptor channelDescriptor = null;
			
			if (objectToBePlayed is ChannelReference) {
				ChannelReference channelReference = objectToBePlayed as ChannelReference;
				objectToBePlayed = channelReference.Channel;
				//
				// If channelDescriptorId is set, try to find the channelDescriptor object
				// 
				if ((channelReference.ChannelDescriptorId != null) && (channelReference.ChannelDescriptorId != "")) {
					foreach(object key in _pvrComponent.ChannelDescriptors) {
						if ((key is IObjectID) && ((key as IObjectID).IDToString() == channelReference.ChannelDescriptorId)) {
							objectToBePlayed = key;
							break;
						}
					}
				}
			}
			//
			// We play channels or channeldescriptors
			// In some cases we need to get channel from descriptor and vice versa
			// 
			if (objectToBePlayed is Channel || objectToBePlayed is IPvrChannelDescriptor) {
				if (objectToBePlayed is IPvrChannelDescriptor) {
					channelDescriptor = objectToBePlayed as IPvrChannelDescriptor;
					channel = _pvrComponent.GetChannel(channelDescriptor);
				}
				else {
					channel = objectToBePlayed as Channel;
					channelDescriptor = _pvrComponent.GetChannelDescriptor(channel);
				}
			}

			// The request is sent only when the object changes. Re-preparing the same object does
			// not contend for the device again.
			if (objectToBePlayed != _currentObject) {
				PTrace.D2(PTraceConfig.PlayerTraceModule, "Send ChannelChangeRequest");
				// The group may refuse the change by throwing. ProcessChannelChangeRequest does
				// this when the request has lower priority than the current playback. The
				// exception is rethrown so the caller sees the refusal.
				try {
					this.PvrComponent.Group.Send(new ChannelChangeRequest(this.PvrComponent, channel, channelDescriptor, PvrComponentPriority.Normal));
				}
				catch (Exception ex) {
					PTrace.D2(PTraceConfig.PlayerTraceModule, "ChannelChange denied (" + ex.Message + ")");
					throw (ex);
				}
			}		
			
			//
			// By activation the component in the group, the current activation hook will be disconnected, 
			// to allow the hook object to be used for this player.
			// 
			_pvrComponent.ActivateInGroup();
			
			//
			// Create a new hook of we do not have one
			// 
			if (_pvrHook == null) {
				//
				// Create new hook and attach to control
				// 
				_pvrHook = _pvrComponent.CreateHook();
				this.AttachControl();
				// The hook must exist before AttachControl, because AttachControl reads
				// _pvrHook.Pvr. CtrlClass is assigned only after Window has created the control.
				_pvrHook.CtrlClass = Window.GetPvrCtl();
			}

			//
			// We still don't have an interface
			// 
			if (_pvrHook == null) throw new Exception("preparing player failed cause pvr not available");
			

			//
			// Pre-tune to selected channel
			// 
			try {
				//
				// Now it is safe to unlock, if anything goes wrong afterwards this will
				// lead to a locked pvr because we created a new hook
				// which is not released
				// 	
				_pvrHook.Lock();
				// Lock immediately followed by Unlock checks that the new hook can take the
				// device. An exception here propagates and leaves the hook created but unreleased,
				// as the comment above states.
				_pvrHook.Unlock();
			}
			catch (Exception ex) {
				throw (ex);
			}
			PTrace.D2(PTraceConfig.PlayerTraceModule, "Player prepared");
		}
		
		/// <summary>
		/// Plays the specified object.
		/// </summary>
		/// <param name="objectToBePlayed">The object that shall be played.</param>
		public void Play(object objectToBePlayed) {
			if (_pvrComponent == null) throw new Exception("preparing player failed cause pvr not available");

			PTrace.D2(PTraceConfig.PlayerTraceModule, "Play (" + _pvrComponent.FullName + ")");
			//
			// We play channels or channeldescriptors
			// In some cases we need to get channel from descriptor and vice versa
			// NOTE: channel-descriptor editing should not take a channel from the pvr component!
			// 
			Channel channel = null;
			IPvrChannelDescriptor channelDescriptor = null;
			if (objectToBePlayed is Channel || objectToBePlayed is IPvrChannelDescriptor) {
				if (objectToBePlayed is IPvrChannelDescriptor) {
					channelDescriptor = objectToBePlayed as IPvrChannelDescriptor;
					channel = _pvrComponent.GetChannel(channelDescriptor);
				}
				else {
					channel = objectToBePlayed as Channel;
					if (channel != null) {
						channelDescriptor = this.PvrComponent.GetChannelDescriptor(channel);
					}
				}
			}
			else if (objectToBePlayed is PvrChannelDescriptorEditor) {
				channelDescriptor = (objectToBePlayed as PvrChannelDescriptorEditor).TemporaryChannelDescriptor;
			}
			
			if (_pvrHook == null) {
				RaisePlaybackSkipped(channel);
				return;
			}

			
			// Scan settings are connected before any early return, so scan properties follow the
			// hook even when playback does not change.
			ConnectSettings(SettingsConnectType.Scan);
			bool object_changed = (objectToBePlayed != _currentObject);

			//
			// If we currently run with timeshifting and we would like to see preview, switch but don't restart!
			// If we run channel editor then don't test channels!
			// 
			
			//
			// There is an exception when we have a preview while we "play" are channel descriptor
			// with a new descriptor. Then we need to restart the player as well so send channel change request
			// shall be executed.
			// 
			if (!object_changed) {
				//
				// Force a re-send of channel change request if editing channel descriptor / channels
				//
				if ( (objectToBePlayed is PvrChannelDescriptorEditor) || ( (channelDescriptor != null) && (channel == null) ) ) {
					object_changed = true;
				}
			}
			
			
			//
			// Prevent messing around:
			// 
			if (object_changed) {
				_tuningInProgress = true;
				
				PvrTuner 		tuner		  = _pvrHook.Tuner;
				PvrStateManager stateManager  = _pvrHook.StateManager;
				
				this.PlayerState = PlayerState.Preparing;

				
				bool playerChanged = false;
				// Leaving timeshift mode means dropping the controller, restoring the previous
				// graph state and clearing the tuned channel. Only then can a fresh preview or
				// timeshift state be set.
				if (_pvrHook.TimeshiftController != null) {
					_tuningInProgress = true;
					_pvrHook.Lock();
					try {
						_pvrHook.TimeshiftController = null;
						stateManager.Restore();
						tuner.CurrentChannel = null;
					}
					catch {}
					// The unlock sits outside the try, so failures while leaving timeshift never
					// keep the hook locked.
					_pvrHook.Unlock();
					_tuningInProgress = false;
					playerChanged = true;
				}
				// A full graph rebuild happens only on first play or right after leaving
				// timeshift. Otherwise the running preview stays and only the tuner is switched,
				// in the else branch.
				if ((_currentObject == null) || playerChanged) {
					PTrace.D2(PTraceConfig.PlayerTraceModule, "start new preview (TimeShifting=" + this.TimeShifting + ")");
					_pvrHook.Lock();
					try {
						RaiseOSDChangedEvent(OSDHackState.NoGraph);
						
						//
						// We want to play record/timeshift, we don't have a channelDescriptor
						// Maybe we are in editor mode!
						//
						if (channel != null && (channelDescriptor != null) && this.TimeShifting) {
							//
							// Use this state if timeshifting
							//
							stateManager.Set(new PvrStateTimeShifting(channelDescriptor), _pvrHook.Pvr);
						}
						else {
							//
							// Use this state if monitoring
							//

							// Do not apply channel skip factor in finder scan!
							bool finder = (objectToBePlayed is ChannelFinder) || (objectToBePlayed is ChannelFinderCalibration);

							stateManager.Set(new PvrStatePreview(channelDescriptor, finder), _pvrHook.Pvr);
						}

						RaiseOSDChangedEvent(OSDHackState.GraphBuild);

						ConnectSettings(SettingsConnectType.Player);

						if (tuner != null) {
							PTrace.D2(PTraceConfig.PlayerTraceModule, "Tune Channel");
							if ((channel == null) && (channelDescriptor != null)) {
								tuner.CurrentChannelDescriptor = channelDescriptor;
								ConnectSettings(SettingsConnectType.Player);
								RefreshWindow();
							}
							else {
								tuner.CurrentChannel = channel;
								RefreshWindow();
								// A tuner that ends up on a different channel than requested
								// counts as a refused tune. The graph is still run and the lock
								// released, the skip is reported, and the method returns before
								// _currentObject, _currentChannel and the priority are updated.
								if (tuner.CurrentChannel != channel) {
									// Running before unlocking keeps the device producing output
									// for the channel it did tune to.
									_pvrHook.Run();
									ConnectSettings(SettingsConnectType.Player);
									_pvrHook.Unlock();
									// With a null sender this rechecks signal quality right away,
									// so the splash matches the failed tune.
									_signalQualityProperty_ValueChanged(null, null);
									RaisePlaybackSkipped(channel);
									_tuningInProgress = false;
									return;
								}
							}
						}
						//
						// We have to attach the Pvr control again here. Otherwise we get no picture.
						//
						_window.GetPvrCtl().SetPvr(null, 0);
						// Setting the renderer to null and then to the hook's PVR with the current
						// process id forces the control to reattach. Without it the graph runs but
						// no picture appears, as the comment above says.
						_window.GetPvrCtl().SetPvr(_pvrHook.Pvr as Interop.TaldeVel.Pvr, System.Diagnostics.Process.GetCurrentProcess().Id);

						PTrace.D2(PTraceConfig.PlayerTraceModule, "Run PVR");
						// A failed Run is turned into an exception. The catch below disconnects
						// settings, unlocks once and throws a generic configuration error, so the
						// original message reaches only the trace.
						if (_pvrHook.Run() == false) {
							PTrace.D2(PTraceConfig.PlayerTraceModule, _pvrComponent.FullName + ": Pvr.Run() failed");
							throw new Exception("Graph not running");
						}
							
						RaisePlayerPreparedEvent();
						RaiseOSDChangedEvent(OSDHackState.GraphRunning);
					}
					catch (Exception ex) {
						PTrace.DERR(PTraceConfig.DefaultTraceModule, _pvrComponent.FullName + ": " + ex.Message);
						PTrace.D2(PTraceConfig.DefaultTraceModule, ex.StackTrace);
						try {
							DisconnectSettings();
						} catch {}
						_pvrHook.Unlock();
						PTrace.D2(PTraceConfig.PlayerTraceModule, _pvrComponent.FullName + ": " + ex.Message);
						throw new Exception("PVR is not configured and Graph not running");
					}
					// The unlock after a successful start pairs with the Lock before the try. The
					// catch path unlocks separately and rethrows, so each path unlocks once.
					_pvrHook.Unlock();
				}
				//
				// If we are in timeshifting mode we can also just change the tuned channel
				// 
				else {
					// The previous object is kept so that, after a successful retune, it can be
					// reported through PlaybackSkipped and the player manager refreshes its
					// caption.
					object objectCache = _currentObject;
					
					//
					// In this mode, _pvrHook.TimeshiftController is not defined
					//

					//
					// Channel changing using IPvrTuner interface
					// 
					if (tuner != null) {
						//
						// Prevent all unrelated channel notifications (triggered by system channels like TV (Radio) Message Broadcast
						// etc. and all possible other sources.
						//

						if ((channel == null) && (channelDescriptor != null)) {
							tuner.CurrentChannelDescriptor = channelDescriptor;
							RefreshWindow();
						}
						else {
							// _tuningInProgress is set around the tuner call so that
							// ProcessChannelChangeNotification ignores the notification this
							// change triggers itself.
							_tuningInProgress = true;
							try {
								tuner.CurrentChannel = channel;
							}
							catch (Exception ex) {
								PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
							}
							_tuningInProgress = false;
							RefreshWindow();
							if (tuner.CurrentChannel == channel) {
								//
								// Now change current object again. This will trigger playermanager to change 
								// window caption etc.
								// 
								RaisePlaybackSkipped(objectCache);
							}
							else {
								// The channel was not taken, so the requested object is reported
								// as skipped. Nothing below runs, and the current channel and
								// object stay as they were.
								_tuningInProgress = false;
								RaisePlaybackSkipped(objectToBePlayed);
								return;
							}
						}
					}
				}
				// Accept assignment only when everything's fine. Firstly we did this 
				// when scan property assigned! Now give the user a chance to refuse this assignment!
				_currentPriority = PvrComponentPriority.Normal;
				// The current channel, descriptor and object are committed only after tuning
				// succeeded. A refused tune returns earlier and leaves the previous values in
				// place.
				_currentChannelDescriptor = channelDescriptor;
				_currentChannel = channel;
				_currentObject = objectToBePlayed;
				_playbackInformation = null;

				if (!(_currentObject is PvrChannelDescriptorEditor)) {
					// The editor gets no delayed scramble and property refresh, because its
					// channel is temporary.
					StartPropertyUpdateTimer();
				}
				this.PlayerState = PlayerState.Playing;
				_tuningInProgress = false;
				if (!(_currentObject is PvrChannelDescriptorEditor)) {
					// The splash is shown only when the configuration does not treat the object as
					// displayable. This covers radio and scan objects, which have no picture.
					ShowSplash(_pvrComponent.Configuration.IsDisplayObject(_currentObject) == false);
				}
				_signalQualityProperty_ValueChanged(null, null);
			}
			//
			// It is possible that the user toggles between preview and recording
			// In this case update the encoding settings again!
			// 
			else if ((_currentObject != null) && (_pvrHook.TimeshiftController != null)) {
				// Play on the same object while a timeshift controller exists resumes it, for
				// example after Pause, without retuning.
				_pvrHook.TimeshiftController.Start();
				this.PlayerState = PlayerState.Playing;
			}
			PTrace.D2(PTraceConfig.PlayerTraceModule, "Play done");
		}
		
		/// <summary>
		/// Pause playback if playing.
		/// </summary>
		public void Pause()
		{
			if (_pvrComponent == null) {
				throw new Exception("player not connected to PVR");
			}
			PTrace.D2(PTraceConfig.PlayerTraceModule, "Pause (" + _pvrComponent.FullName + ")");
			
			if (_currentObject != null) {
				if (_pvrComponent == null) throw new Exception("preparing player failed cause pvr not available");
			
				if (_pvrHook.TimeshiftController == null) {
					//
					// Not timeshifting without file output
					// Stop now and switch into timeshifting mode
					// 
					this.PlayerState = PlayerState.Preparing;

					PvrStateManager stateManager = _pvrHook.StateManager;
					_pvrHook.Lock();
					try {
						RaiseOSDChangedEvent(OSDHackState.NoGraph);

						// Volume and mute are saved before the graph is rebuilt for timeshifting
						// and written back after Run. A rebuilt graph would otherwise come up with
						// the audio controller's defaults.
						bool mute = Mute;
						int  volume = Volume;
						DisconnectSettings();

						// The descriptor is read from the tuner, not from
						// _currentChannelDescriptor, because the tuner reflects what is actually
						// tuned; it is read before the channel is cleared, which clears it too.
						IPvrChannelDescriptor tunedDescriptor = _pvrHook.Tuner.CurrentChannelDescriptor;
						stateManager.Restore();
						_pvrHook.Tuner.CurrentChannel = null;
						stateManager.Set(new PvrStateTimeShifting(tunedDescriptor), _pvrHook.Pvr);
						try {
							_pvrHook.Tuner.CurrentChannel = CurrentChannel;
						}
						catch (Exception ex) {
							PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
						}
						
						ConnectSettings();
						RaiseOSDChangedEvent(OSDHackState.GraphBuild);
	
						_pvrHook.Run();
						
						Volume = volume;
						Mute = mute;
					}
					catch {}
					// The catch above swallows every failure in the switch, so Pause goes on and
					// pauses only if a controller now exists.
					_pvrHook.Unlock();

					// This blocks the calling thread for 2.5 seconds, giving the new graph time to
					// start before the OSD is released and Pause is issued.
					Thread.Sleep(2500);
					RaiseOSDChangedEvent(OSDHackState.GraphRunning);
				}
				// This is checked again because the block above may just have created the
				// controller. If the switch failed, the state stays Preparing.
				if (_pvrHook.TimeshiftController != null) {
					//
					// Switch to paused state
					// 
					_pvrHook.TimeshiftController.Pause();
					this.PlayerState = PlayerState.Paused;
				}
			}
		}
		
		/// <summary>
		/// Stops playback.
		/// 
		/// If it was running it is released.
		/// </summary>
		public void Stop()
		{
			if (_pvrComponent == null) {
				throw new Exception("player not connected to PVR");
			}
			PTrace.D2(PTraceConfig.PlayerTraceModule, "Stop (" + _pvrComponent.FullName + ")");
			
			if (_currentObject != null) {
				if (_pvrComponent == null) throw new Exception("preparing player failed cause pvr not available");
			
				if (_pvrHook.TimeshiftController != null) {
					//
					// Timeshifting active on file - so stop recording and switch to preview mode
					// 
					this.PlayerState = PlayerState.Preparing;
					PvrStateManager stateManager = _pvrHook.StateManager;
					_pvrHook.Lock();
					try {
						RaiseOSDChangedEvent(OSDHackState.NoGraph);

						bool mute = Mute;
						int  volume = Volume;
						DisconnectSettings();

						//
						// Switch back to preview and re-run
						// 
						stateManager.Restore();
						_pvrHook.Tuner.CurrentChannel = null;
						// Stop switches back to plain preview of the same descriptor. The player
						// then stays in the Playing state; the device is not released.
						stateManager.Set(new PvrStatePreview(_currentChannelDescriptor), _pvrHook.Pvr);
						try {
							_pvrHook.Tuner.CurrentChannel = CurrentChannel;
						}
						catch (Exception ex) {
							PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
						}
						
						ConnectSettings();
						RaiseOSDChangedEvent(OSDHackState.GraphBuild);

						_pvrHook.Run();
		
						Volume = volume;
						Mute = mute;
					}
					catch {}
					_pvrHook.Unlock();
					
					RaiseOSDChangedEvent(OSDHackState.GraphRunning);
					PlayerState = PlayerState.Playing;
				}
			}
		}
		
		/// <summary>
		/// Skip currently played content until the end. The player should display the end of the content.
		/// 
		/// If timeshifting the controller stops tuning.
		/// </summary>
		public void SkipForward()
		{
			if (_currentObject != null) {
				if (_pvrComponent == null) throw new Exception("preparing player failed cause pvr not available");
			
				if (_pvrHook.TimeshiftController != null) {
					//
					// Remark: when we reach the end of the stream we will get a notification!
					// 
					_pvrHook.TimeshiftController.Stop();
					this.PlayerState = PlayerState.Stopped;
				}
			}
		}
		
		/// <summary>
		/// Skip currently played content back to the beginning. The player should display the beginning of the content.
		/// </summary>
		public void SkipBackward()
		{
		}
		
		/// <summary>
		/// Deactivates the player. Display output needs to be disabled.
		/// </summary>
		public void DeactivatePlayer()
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Deactivate PVR Player (" + _pvrComponent.FullName + ")");
		}
		
		/// <summary>
		/// Activates the player. The display output needs to become visible.
		/// </summary>
		public void ActivatePlayer()
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Activate PVR Player (" + _pvrComponent.FullName + ")");
		}
		
		/// <summary>
		/// Shutdown the player, returning the player to the prepared state.
		/// </summary>
		public void ShutdownPlayer()
		{
			if (_pvrComponent == null) return;
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Shutdown PVR Player (" + _pvrComponent.FullName + ")");

			DisconnectSettings();

			// Resetting the priority to Lowest lets any later channel change request pass the
			// priority check.
			_currentPriority = PvrComponentPriority.Lowest;
			
			if (PlayerClosed != null) {
				// PlayerClosed is raised before the window and hook are released, so listeners can
				// still query the player.
				try {
					PlayerClosed(this, EventArgs.Empty);
				}
				catch {}
			}
			if (_pvrHook != null) {
				//
				// If OSD exists
				// 
				RaiseOSDChangedEvent(OSDHackState.NoGraph);
				try {
					_pvrHook.StateManager.Restore();
				}
				catch (Exception ex) {
					PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
				}
			}
			if (_window != null) {
				this.Controls.Remove(_window);
				// The window is removed and shrunk before its control is released and disposed.
				_window.Size = new Size(0, 0);

				// Remove connection events
				_pvrComponent.ControlAttached -= new EventHandler(_pvrComponent_ControlChanged);
				_pvrComponent.ControlReleased -= new EventHandler(_pvrComponent_ControlChanged);

				try {
					_pvrComponent.ReleaseControl(_window.GetPvrCtl());
				}
				catch (Exception ex) {
					PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
				}
				try {
					_window.Dispose();
				}
				catch (Exception ex) {
					PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
				}
				_window = null;
			}
			_currentChannel = null;
			_currentChannelDescriptor = null;
			_currentObject = null;
			_playbackInformation = null;

			if (_pvrHook != null) {
				try {
					// Reset comes before Disconnect, and each is caught on its own, so a failing
					// Reset does not keep the hook connected.
					_pvrHook.Reset();
				}
				catch (Exception ex) {
					PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
				}
				try {
					_pvrHook.Disconnect();
				}
				catch (Exception ex) {
					PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
				}
				_pvrHook = null;
			}
			// Setting Idle last means StateChanged listeners see the fully released player, free
			// for another channel or a picture-in-picture.
			this.PlayerState = PlayerState.Idle;
		}
		
		/// <summary>
		/// Returns or sets the current play position.
		/// </summary>
		public TimeCode Position {
			get { 
				if ((_pvrHook != null) && (_pvrHook.TimeshiftController != null)) {
					return(_pvrHook.TimeshiftController.Position);
				}
				return(new TimeCode());
				}
			set {
				if ((_pvrHook != null) && (_pvrHook.TimeshiftController != null)) {
					_pvrHook.TimeshiftController.Position = value;
				}
				}
		}
		/// <summary>
		/// Returns the maximum valid play position for the currently played object.
		/// </summary>
		public TimeCode PositionMaximum
		{
			get { 
				if ((_pvrHook != null) && (_pvrHook.TimeshiftController != null)) {
					return(_pvrHook.TimeshiftController.Duration);
				}
				return(new TimeCode());
				}
		}
		/// <summary>
		/// Returns the minimum valid play position for the currently played object.
		/// </summary>
		public TimeCode PositionMinimum
		{
			get {
				if ((_pvrHook != null) && (_pvrHook.TimeshiftController != null)) {
					return(_pvrHook.TimeshiftController.DurationMinimum);
				}
				return(new TimeCode());
				}
		}
		
		/// <summary>
		/// Returns the current length.
		/// </summary>
		public TimeCode Duration
		{
			get {
				if ((_pvrHook != null) && (_pvrHook.TimeshiftController != null)) {
					return(_pvrHook.TimeshiftController.Duration);
				}
				return(new TimeCode());
				}
		}
		/// <summary>
		/// Returns the maximum valid length of the currently played object.
		/// </summary>
		public TimeCode DurationMaximum
		{
			get {
				if ((_pvrHook != null) && (_pvrHook.TimeshiftController != null)) {
					return(_pvrHook.TimeshiftController.DurationMaximum);
				}
				return(new TimeCode());
				}
		}
		/// <summary>
		/// Returns the minimum valid length of the currently played object.
		/// </summary>
		public TimeCode DurationMinimum
		{
			get {
				if ((_pvrHook != null) && (_pvrHook.TimeshiftController != null)) {
					return(_pvrHook.TimeshiftController.DurationMinimum);
				}
				return(new TimeCode());
				}
		}
		
		private PlayerState _playerState = PlayerState.Idle;
		/// <summary>
		/// Returns the current player state.
		/// </summary>
		public PlayerState PlayerState
		{
			get { return(_playerState); }
			set {
				if (_playerState != value) {
					_playerState = value;
					RaiseStateChangedEvent();
				}
			}
		}
		
		/// <summary>
		/// Returns additional playback information for the currently played object.
		/// </summary>
		public Hashtable ComponentInformation
		{
			get {
				// The information table is built once per current object and cleared whenever that
				// object changes. The tuner adds its entries again on every read.
				if (_playbackInformation == null) {
					// With nothing playing, the result is null and not an empty table.
					if (_currentObject == null) return (null);
					
					_playbackInformation = new Hashtable();
					_playbackInformation.Add("Channel", _currentChannel);
					_playbackInformation.Add("ChannelDescriptor", _currentChannelDescriptor);
					
					_playbackInformation.Add("Device.FullName", _pvrComponent.FullName);
					_playbackInformation.Add("Device.Name", _pvrComponent.SourceName);
					_playbackInformation.Add("Device.Input", _pvrComponent.TunerName);

					if (_currentChannelDescriptor != null) {
						_currentChannelDescriptor.UpdatePlaybackInformation(_playbackInformation);
					}
				}
				if (_pvrHook != null) {
					_pvrHook.Tuner.UpdatePlaybackInformation(_playbackInformation);
				}
				return (_playbackInformation);

			}
		}
		
		
		/// <summary>
		/// Returns whether the volume control is available.
		/// </summary>
		public bool IsAudioAvailable
		{
			get { return (true); }
		}
		
		/// <summary>
		/// Returns or sets the device volume.
		/// </summary>
		public int Volume
		{
			get { 
				if ((_pvrHook != null) && (_pvrHook.AudioController != null)) {
					int volume = _pvrHook.AudioController.Volume;
					// The value is clamped to 0 to 100 in both directions. For example, a device
					// reporting 130 is shown as 100, and a request of -5 is sent as 0.
					if (volume < 0) volume = 0;
					if (volume > MaxVolume) volume = MaxVolume;
					return (volume);
				}
				return (0);
			}
			set {
				if ((_pvrHook != null) && (_pvrHook.AudioController != null)) {
					if (value < 0) value = 0;
					if (value > MaxVolume) value = MaxVolume;
					_pvrHook.AudioController.Volume = value;
				}
			}
		}
		
		/// <summary>
		/// Returns or sets mute state of the device.
		/// </summary>
		public bool Mute
		{
			get { 
				if ((_pvrHook != null) && (_pvrHook.AudioController != null)) {
					return (_pvrHook.AudioController.Mute);
				}
				return (false);
			}
			set {
				if ((_pvrHook != null) && (_pvrHook.AudioController != null)) {
					_pvrHook.AudioController.Mute = value;
				}
			}
		}
		
		private void StartPropertyUpdateTimer()
		{
			if (_propertyUpdateTimer == null) {
				_propertyUpdateTimer = new System.Windows.Forms.Timer();
				// This is a 5 second timer. Every call stops and restarts it, so quick channel
				// zapping delays the update until the user stops for 5 seconds.
				_propertyUpdateTimer.Interval = 5000;
				_propertyUpdateTimer.Tick += new EventHandler(_propertyUpdateTimer_Tick);
			}
			else {
				_propertyUpdateTimer.Stop();
			}
			_propertyUpdateTimer.Start();
		}

		private void _propertyUpdateTimer_Tick(object sender, EventArgs e)
		{
			// The tick disposes of nothing. It stops the timer and drops the reference, so the
			// timer fires once and the next channel change creates a new one.
			_propertyUpdateTimer.Stop();
			_propertyUpdateTimer = null;
			
			//
			// 5" after user has stopped changing channels we start to update signal quality and
			// scrambling status:
			// 
			if (_currentChannel != null) {
				// The scramble state and property refresh both wait until zapping has settled,
				// because each update queries the device.
				_currentChannel.UpdateScrambleState(true);
			}
			if (this.Settings is PvrPropertyList) {
				(this.Settings as PvrPropertyList).ChannelChanged();
			}
		}
		
		/// <summary>
		/// Notifies listeners if a snapshot was taken.
		/// </summary>
		public event SnapshotEventHandler SnapshotTaken;
		/// <summary>
		/// Notifies listeners if a snapshot could not be taken.
		/// </summary>
		public event EventHandler SnapshotFailed;
		
		public event EventHandler StateChanged;
		
		/// <summary>
		/// Returns true if snapshot is enabled, false if not.
		/// </summary>
		public bool SnapshotEnabled {
			get { 
				if (CurrentObject is Channel) {
					// Snapshots are offered only for television. Radio, finder and editor objects
					// return false.
					return ((CurrentObject as Channel).MediaType == MediaItemType.Video);
				}
				return ((CurrentObject is IPvrChannelDescriptor) && ((CurrentObject as IPvrChannelDescriptor).MediaType == MediaItemType.Video));
			}
		}
		
		/// <summary>
		/// Takes a snapshot from the current content.
		/// 
		/// If the snapshot succedes the snapshot taken event is raised.
		/// If the snapshot fails the snapshot failed event is raised.
		/// </summary>
		public void Snapshot()
		{
			Snapshot(SnapshotType.Normal);
		}
		
		/// <summary>
		/// Takes a snapshot from viewed content.
		/// 
		/// If the snapshot succedes the snapshot taken event is raised.
		/// If the snapshot fails the snapshot failed event is raised.
		/// </summary>
		public void Snapshot(SnapshotType type)
		{
			// Find format specific video standard
			Interop.TaldeVel.tagAnalogVideoStandard vs =FormatHelper.GetVideoStandard(_currentChannelDescriptor);
			// The capture is 720 pixels wide, with its height taken from the video standard of the
			// current descriptor.
			Snapshot(type, new Point(0, 0), new Size(720, FormatHelper.GetFrameHeight(vs)));
		}
		
		/// <summary>
		/// Takes a snapshot from the current content.
		/// 
		/// If the snapshot succedes the snapshot taken event is raised.
		/// If the snapshot fails the snapshot failed event is raised.
		/// </summary>
		public void Snapshot(Point position, Size size)
		{
			Snapshot(SnapshotType.Normal, position, size);
		}
		
		/// <summary>
		/// Takes a snapshot from viewed content.
		/// 
		/// If the snapshot succedes the snapshot taken event is raised.
		/// If the snapshot fails the snapshot failed event is raised.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("gdi32.dll")]
		private static extern bool DeleteObject(IntPtr hObject);

		public void Snapshot(SnapshotType type, Point position, Size size)
		{
			IVMRControlMain snapshotSource = SnapShot;
			// Make sure we know something about the source
			if (snapshotSource == null) return;
			try {
				
				// Take snapshot
				Bitmap image = new Bitmap(size.Width, size.Height);
				// The GDI bitmap handle is filled by the snapshot client through its numeric value
				// and then wrapped again with FromHbitmap. The bitmap's size sets the capture
				// size.
				IntPtr handle = image.GetHbitmap();
				image.Dispose();
				try {
					SnapshotClientClass snapshotClient = new SnapshotClientClass();
					snapshotClient.Take( snapshotSource.ManagerID, (long)handle, 0);
					image = Image.FromHbitmap(handle);
				}
				finally {
					DeleteObject(handle);
				}
				// Save as selected channel's snapshot when it's the default version
				if (type == SnapshotType.Normal) {
					if (CurrentObject is Channel) {
						BraviVia.PMC.Base.Player.SnapshotHelper.Save(image, CurrentObject as Channel);
					}
					else if (CurrentObject is IPvrChannelDescriptor) {
						BraviVia.PMC.Base.Player.SnapshotHelper.Save(image, this.PvrComponent.GetChannel(CurrentObject as IPvrChannelDescriptor));
					}
				}
				// Notify listeners
				if (SnapshotTaken != null) {
					try {
						SnapshotTaken(this, new SnapshotEventArgs(image));
					}
					catch {}
				}
				
			}
			catch (Exception ex) {
				PTrace.DERR(PTraceConfig.DefaultTraceModule, _pvrComponent.FullName + ": " +ex.Message);
				PTrace.D2(PTraceConfig.DefaultTraceModule, ex.StackTrace);
				// Notify listeners that snapshot hasn't been taken
				if (SnapshotFailed != null) {
					try {
						SnapshotFailed(this, EventArgs.Empty);
					}
					catch {}
				}
			}
		}
		
		/// <summary>
		/// Returns a VMR instance we can capture from, null if unavailable.
		/// </summary>
		private IVMRControlMain SnapShot
		{
			get {
				if (_pvrHook != null) {
					Interop.TaldeVel.IDestination renderer = _pvrHook.GetRenderer();
					return(renderer as IVMRControlMain);
				}
				return null;
			}
		}
		
		/// <summary>
		/// Receives component messages and processes them if necessary.
		/// </summary>
		/// <param name="message">The message that was sent to this component.</param>
		public void Receive(BraviVia.PMC.Base.IComponentMessage message)
		{
			PTrace.D2(PTraceConfig.PlayerTraceModule, _pvrComponent.FullName + " has received " + message.GetType().FullName);

			if (message is ActivationNotification) {
				ProcessActivationNotification(message as ActivationNotification);
			}
			else if (message is ChannelChangeRequest) {
				ProcessChannelChangeRequest(message as ChannelChangeRequest);
			}
			else if (message is ChannelChangeNotification) {
				ProcessChannelChangeNotification(message as ChannelChangeNotification);
			}
			else if (message is StateChangeNotification) {
				ProcessStateChangeNotification(message as StateChangeNotification);
			}
			else if (message is RecordingNotification) {
				ProcessRecordingNotification(message as RecordingNotification);
			}
			else if (message is OSDHackTriggerNotification) {
				ProcessOSDHackTriggerNotification(message as OSDHackTriggerNotification);
			}
		}
		
		private void ProcessChannelChangeRequest(ChannelChangeRequest channelChangeRequest)
		{
			PTrace.D2(PTraceConfig.PlayerTraceModule, "CP:" + _currentPriority.ToString() + ", RP:" + channelChangeRequest.Priority.ToString());

			//
			// During channel scan ClosedCaptions (system channels) might produce channel change notifications.
			// These shall be accepted.
			//

			//
			// Prevent changing to channel descriptor usage for the current channel object:
			// i.e. roundtrip changes triggered by channel/descriptor usage at the same time.
			// 
			
			if (channelChangeRequest.Channel == CurrentObject) {
				// A request for the channel already playing returns without any priority check,
				// provided its descriptor is null or belongs to this component. This stops
				// channel/descriptor round trips from being refused.
				if (channelChangeRequest.ChannelDescriptor == null || (_pvrComponent.ChannelDescriptors.Contains(channelChangeRequest.ChannelDescriptor))) {
					PTrace.D2(PTraceConfig.PlayerTraceModule, "CurrentObject is Channel - allow");
					return;
				}
				else {
					PTrace.D2(PTraceConfig.PlayerTraceModule, "CurrentObject is Channel - but ..." + channelChangeRequest.ChannelDescriptor.ToString());
				}
			}
			//
			// Prevent changing from channel to descriptor during channel descriptor editing:
			//

			if (this.CurrentObject is IChannelDescriptor && channelChangeRequest.Channel != null && channelChangeRequest.Channel.ChannelDescriptors.Contains(this.CurrentObject)) {
				// A request for the channel that owns the descriptor being played is allowed in
				// the same way, so switching between channel and descriptor form does not count as
				// a conflict.
				if (channelChangeRequest.ChannelDescriptor == null || (_pvrComponent.ChannelDescriptors.Contains(channelChangeRequest.ChannelDescriptor))) {
					PTrace.D2(PTraceConfig.PlayerTraceModule, "Channel Descriptor value");
					return;
				}
				else {
					PTrace.D2(PTraceConfig.PlayerTraceModule, "ChannelDescriptor value - but ..." + channelChangeRequest.ChannelDescriptor.ToString());
				}
			}
			
			//
			// We allow any higher priorized channel change request or if it's the same priority as our currently played object.
			// So:
			// Preview will change when we get a recording request.
			// 
			if (channelChangeRequest.Priority < _currentPriority) {
				// Requests are refused only when their priority is lower than the current one.
				// Equal priority replaces the current playback, and Lowest, after shutdown,
				// accepts anything.
				PTrace.D2(PTraceConfig.PlayerTraceModule, "denied " + _currentPriority.ToString() + " greater than " + channelChangeRequest.Priority.ToString());
				throw new Exception("PvrComponent busy");
			}
		}
		
		private void ProcessChannelChangeNotification(ChannelChangeNotification channelChangeNotification)
		{
			// Notifications are ignored while this player is tuning itself, or when it has no
			// hook, so only channel changes from outside update the current object.
			if (!_tuningInProgress && _pvrHook != null) {
				Channel current = CurrentObject as Channel;
				//
				// Create temporary channel
				// 
				if ((current == null) && (CurrentObject is IPvrChannelDescriptor)) {
					//
					// Create copy channel from descriptor
					//
					current = _pvrComponent.GetChannel(CurrentObject as IPvrChannelDescriptor);
				}
				if ((channelChangeNotification.Channel != current) && CanAccept(channelChangeNotification.Channel)) {
					PTrace.D2(PTraceConfig.PlayerTraceModule, "SetChannel:" + channelChangeNotification.Channel.Name + " at " + _pvrComponent.FullName);
					// The field is set directly instead of through CurrentObject, but the effect
					// is the same: the cache is cleared and CurrentObjectChanged is raised.
					_currentObject = channelChangeNotification.Channel;
					_playbackInformation = null;
					RaiseCurrentObjectChangedEvent();
				}
			}
		}

		private void ProcessActivationNotification(ActivationNotification ActivationNotification)
		{
			// Activating another component in the group shuts this player down. A notification for
			// its own component is ignored.
			if (ActivationNotification.PvrComponent != this.PvrComponent) {
				this.ShutdownPlayer();
			}
		}

		private void ProcessOSDHackTriggerNotification(OSDHackTriggerNotification stateChangeNotification)
		{
			RaiseOSDChangedEvent(stateChangeNotification.State);
		}

		private bool _usedForRecording = false;
		private void ProcessRecordingNotification(RecordingNotification stateChangeNotification)
		{
			// While the device records, GetCapabilities reports None, so listeners are told to
			// query the state again.
			_usedForRecording = stateChangeNotification.Recording;
			RaiseStateChangedEvent();
		}
		
		private void ProcessStateChangeNotification(StateChangeNotification stateChangeNotification)
		{
			RaiseStateChangedEvent();
		}

		/// <summary>
		/// Notifies listeners about changes of the OSD display state.
		/// <see cref="BraviVia.PMC.Base.Player.IOSDHackInterface" />
		/// </summary>
		public event OSDHackEventHandler OSDChanged;
		private void RaiseOSDChangedEvent(OSDHackState state)
		{
			if (OSDChanged != null) {
				try {
					OSDChanged(this, new OSDHackEventArgs(state));
				}
				catch {}
			}
		}
		
		/// <summary>
		/// Returns the instance handle for the used VMR OSD interface.
		/// <see cref="BraviVia.PMC.Base.Player.IOSDHackInterface" />
		/// </summary>
		[Browsable(false)]
		public int VMROSDManagerID
		{
			get {
				if (_pvrHook != null) {
					Interop.TaldeVel.IDestination renderer = _pvrHook.GetRenderer();
					// This throws an InvalidCastException-style failure or a
					// NullReferenceException if the renderer is not a VMR control; only a missing
					// hook gives the explicit exception below.
					return ((renderer as IVMRControlMain).ManagerID);
				}
				throw new Exception("no OSD available");
			}
		}
		
		/// <summary>
		/// Returns the VMR OSD key color.
		/// 
		/// I.e. the VMR Control overlays uses this color on VMR redner clear.
		/// <see cref="BraviVia.PMC.Base.Player.IOSDHackInterface" />
		/// </summary>
		[Browsable(false)]
		public Color VMROSDKeyColor
		{
			get { return (Color.Transparent); }
		}
		
		/// <summary>
		/// Returns pvr control associated with the player.
		/// </summary>
		private PclePvrControl.CPclePvrControl Window
		{
			get {
				// The PVR control is created on first access and wired to forward its input
				// events. Shutdown disposes it, and the next access creates a new one.
				if (_pvrComponent != null && _window == null)
				{
					_window = new PclePvrControl.CPclePvrControl();

					// needed for cursor under control
					_window.Click += new EventHandler(_window_Click);
					_window.DoubleClick += new EventHandler(_window_DoubleClick);
					_window.MouseMove += new MouseEventHandler(_window_MouseMove);
					_window.MouseDown += new MouseEventHandler(_window_MouseDown);
					_window.MouseUp += new MouseEventHandler(_window_MouseUp);
					_window.MouseLeave += new EventHandler(_window_MouseLeave);
					_window.MouseEnter += new EventHandler(_window_MouseEnter);
					
					// needed for CodeView
					_window.KeyDown += new KeyEventHandler(_window_KeyDown);
					_window.KeyUp += new KeyEventHandler(_window_KeyUp);
					_window.KeyPress += new KeyPressEventHandler(_window_KeyPress);

					_pvrComponent.ControlAttached += new EventHandler(_pvrComponent_ControlChanged);
					_pvrComponent.ControlReleased += new EventHandler(_pvrComponent_ControlChanged);

					this.Controls.Add(_window);
					// Reading Handle forces the native window to be created now, before the
					// control is attached.
					PTrace.D2(PTraceConfig.DefaultTraceModule, "WindowHandler: " + _window.Handle.ToString());
				}
				return (_window);
			}
		}

		#region Capturing Process Sink
		private void _pvrComponent_ControlChanged(object sender, EventArgs e)
		{
			// We initialized in this state
			if (processControlChangedEvent == false) {
				processControlChangedEvent = true;
				return;
			}
		}
		#endregion

		// Dedicated thread gui/app routine to attach control
		private delegate void AttachControlMethod();
		
		private void AttachControl()
		{
			if (_pvrComponent == null) return;

			PTrace.D2(PTraceConfig.DefaultTraceModule, "Attach PVR to " + _pvrComponent.FullName);
			
			try 
			{
				_pvrComponent.AttachControl(Window.GetPvrCtl(), _pvrHook.Pvr);
		
				// Get rid of all events client might receive:
				processControlChangedEvent = false;
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Done");
			}
			catch (Exception ex) {				
				PTrace.DERR(PTraceConfig.DefaultTraceModule, _pvrComponent.FullName + ": "+ex.Message);
				PTrace.D2(PTraceConfig.DefaultTraceModule, ex.StackTrace);
			}
		}


		private void Player_Layout(object sender, LayoutEventArgs e)
		{
			// A zero client width means the control has not been laid out yet, so a fallback size
			// of 100 by 100 is used.
			Size size = ((this.ClientSize.Width == 0) ? new Size(100, 100) : this.ClientSize);

			Control splash = this.Splash;
			if (splash != null) {
				//
				// PVR Control must be <= 1, otherwise Control handling caption gets wrong e.g. when i.e. open explanation dialog.
				//
				if ((_window != null) && (this.Controls.Contains(_window))) {
					// While a splash is shown, the PVR control stays in the Controls collection so
					// it keeps its window handle. It is shrunk to 1 by 1 rather than removed or
					// set to zero, as the comment above requires.
					_window.Size = new Size(1, 1);
					_window.Location = new Point(0, 0);
				}
				
				splash.Size = size;
				splash.Location = new Point(0, 0);
				splash.BringToFront();
			}
			else {
				//
				// Must be >= 1, otherwise PVR Control handling caption gets wrong e.g. when i.e. open explanation dialog.
				// 
				if ((_window != null) && (this.Controls.Contains(_window))) {
					// Without a splash, the PVR control takes the full client size and is brought
					// to the front so video is visible.
					_window.Location = new Point(0, 0);
					_window.Size = size;
					_window.BringToFront();
				}
			}
		}

		private void RefreshWindow()
		{
			// Hide black background:
			Window.Size = new Size(Window.Width +  1, Window.Height);
			// The window is first widened by one pixel so its size really changes, and this layout
			// pass then sets it back to the client size. The size change is what hides the black
			// background.
			this.Player_Layout(null, null);
		}
		
		#region Handle Window Events and forward to this
		private void _window_Click(object sender, System.EventArgs e)
		{
			this.OnClick(e);
		}

		private void _window_DoubleClick(object sender, System.EventArgs e)
		{
			this.OnDoubleClick(e);
		}

		private void _window_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseMove(e);
		}

		private void _window_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseDown(e);
		}

		private void _window_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseUp(e);
		}

		private void _window_MouseLeave(object sender, System.EventArgs e)
		{
			this.OnMouseLeave(e);
		}

		private void _window_MouseEnter(object sender, System.EventArgs e)
		{
			this.OnMouseEnter(e);
		}

		private void _window_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.OnKeyDown(e);
		}

		private void _window_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.OnKeyUp(e);
		}

		private void _window_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			this.OnKeyPress(e);
		}
		#endregion

		private void ConnectSettings()
		{
			this.ConnectSettings(SettingsConnectType.Default);
		}

		private void ConnectSettings(SettingsConnectType connectType)
		{
			// These are flag tests. Default includes both Player and Scan, so the parameterless
			// overload connects both lists.
			if ((connectType & SettingsConnectType.Player) == SettingsConnectType.Player) {
				PvrPropertyList list = this.Settings as PvrPropertyList;
				if (list != null) {
					list.Connect(_pvrHook);
					if (EnableLowSignalSplash) {
						PropertyList properties = list.CreateList("Tuner.SignalQuality");
						// Only the first property matching Tuner.SignalQuality is watched.
						if (properties != null && properties.Count > 0) {
							_signalQualityProperty = properties[0] as IProperty;
						}
						if (_signalQualityProperty != null) {
							// Each connect adds a handler. DisconnectSettings removes one, and
							// Play can connect the player settings more than once per start.
							_signalQualityProperty.ValueChanged += new EventHandler(_signalQualityProperty_ValueChanged);	// also used for splash icon
						}
					}
				}
			}
			if ((connectType & SettingsConnectType.Scan) == SettingsConnectType.Scan) {
				PvrPropertyList list = _pvrComponent.Configuration.ScanSettings as PvrPropertyList;
				if (list != null) {
					list.Connect(_pvrHook);
				}
			}
		}

		private void DisconnectSettings()
		{
			if (_signalQualityProperty != null) {
				_signalQualityProperty.ValueChanged -= new EventHandler(_signalQualityProperty_ValueChanged);
			}
			// The scan list is disconnected whether or not it was connected, and the player list
			// only when the settings are a PvrPropertyList.
			PvrPropertyList scanList = _pvrComponent.Configuration.ScanSettings as PvrPropertyList;
			if (scanList != null) {
				scanList.Disconnect();
			}
			if (this.Settings is PvrPropertyList) {
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Disconnect Settings");
				(this.Settings as PvrPropertyList).Disconnect();
			}
		}

		private IProperty _signalQualityProperty = null;
		private Control _splash = null;
		private bool _enableLowSignalSplash = false;
		private void _signalQualityProperty_ValueChanged(object sender, EventArgs e)
		{
			//
			// _signalQualityProperty.Value null (not set) on recalibration!
			// 
			if (_signalQualityProperty == null || _signalQualityProperty.Value == null) return;

			// Scrambled channels and channel finder scans keep their own splash, so signal quality
			// does not replace it.
			if (_currentChannel != null && _currentChannel.ScrambleState == ScrambleInformation.Scrambled) {
				return;
			}
			if (_currentObject is IChannelFinder) {
				return;
			}
			
			ShowSplashMethod method = new ShowSplashMethod(ShowSplash);
			// The value changed event can fire on another thread, so ShowSplash is marshalled to
			// the UI thread with Invoke. The splash shows when quality is below
			// PvrHelper.SignalQualityAcceptableMinimum.
			this.Invoke(method, new object[] { ((int)_signalQualityProperty.Value < PvrHelper.SignalQualityAcceptableMinimum) });
		}

		private delegate void ShowSplashMethod(bool enable);
		
		private void ShowSplash(bool enable)
		{
			if (enable) {
				if (this.Splash == null) {
					this.Splash = new SplashControl();
				}
				try {
					if (_currentChannel != null && _currentChannel.ScrambleState == ScrambleInformation.Scrambled) {
						Splash.BackgroundImage = ImageScrambled;
					}
					else if (_currentChannel != null && _currentChannel.MediaType == MediaItemType.Audio) {
						Splash.BackgroundImage = ImageRadio;
					}
					else if (_currentObject is IChannelFinder) {
						Splash.BackgroundImage = ImageScan;
					}
					else {
						Splash.BackgroundImage = ImageConnectError;
					}
				}
				catch (Exception ex)
				{
					PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
				}
				this.PerformLayout();
				this.Splash.BringToFront();
			}
			else {
				this.Splash = null;
			}
		}


		private Control Splash
		{
			get
			{
				// The splash is found by its control name, so only controls named PvrPlayerSplash
				// count.
				foreach(Control control in this.Controls)
					if (control.Name == "PvrPlayerSplash") return (control);
				return (null);
			}
			set
			{
				// Setting the same splash again does nothing. Setting null unhooks, removes and
				// disposes the current splash.
				if (_splash != value)
				{
					if (value != null)
					{
						_splash = value;
						_splash.Name = "PvrPlayerSplash";
						this.Controls.Add(_splash);

						// needed for cursor under splash
						_splash.Click += new EventHandler(_window_Click);
						_splash.DoubleClick += new EventHandler(_window_DoubleClick);
						_splash.MouseMove += new MouseEventHandler(_window_MouseMove);
						_splash.MouseDown += new MouseEventHandler(_window_MouseDown);
						_splash.MouseUp += new MouseEventHandler(_window_MouseUp);
						_splash.MouseLeave += new EventHandler(_window_MouseLeave);
						_splash.MouseEnter += new EventHandler(_window_MouseEnter);

						// needed for CodeView
						_splash.KeyDown += new KeyEventHandler(_window_KeyDown);
						_splash.KeyUp += new KeyEventHandler(_window_KeyUp);
						_splash.KeyPress += new KeyPressEventHandler(_window_KeyPress);
					}
					else
					{
						_splash.Click -= new EventHandler(_window_Click);
						_splash.DoubleClick -= new EventHandler(_window_DoubleClick);
						_splash.MouseMove -= new MouseEventHandler(_window_MouseMove);
						_splash.MouseDown -= new MouseEventHandler(_window_MouseDown);
						_splash.MouseUp -= new MouseEventHandler(_window_MouseUp);
						_splash.MouseLeave -= new EventHandler(_window_MouseLeave);
						_splash.MouseEnter -= new EventHandler(_window_MouseEnter);
						
						// needed for CodeView
						_splash.KeyDown -= new KeyEventHandler(_window_KeyDown);
						_splash.KeyUp -= new KeyEventHandler(_window_KeyUp);
						_splash.KeyPress -= new KeyPressEventHandler(_window_KeyPress);

						this.Controls.Remove(_splash);
						_splash.Dispose();
						_splash = null;
					}
				}
			}
		}

		private class SplashControl : UserControl
		{
			public SplashControl()
				: base()
			{
				this.SetStyle(ControlStyles.UserPaint, true);
				this.SetStyle(ControlStyles.Selectable, false);
				this.BackColor = Color.Black;
			}
			
			protected override void OnSizeChanged(EventArgs e)
			{
				// The splash is redrawn on every resize because its image is stretched to the
				// client area.
				this.Invalidate();
			}
			
			protected override void OnPaint(PaintEventArgs e)
			{
				if (this.BackgroundImage != null)
				{
					e.Graphics.DrawImage
						(this.BackgroundImage, this.ClientRectangle,
						 0, 0, this.BackgroundImage.Width, this.BackgroundImage.Height, GraphicsUnit.Pixel);
				}
			}

			/// <summary>
			/// Background painting is skipped, because OnPaint draws the whole area when an image
			/// is set.
			/// </summary>
			protected override void OnPaintBackground(PaintEventArgs pevent)
			{
			}
		}

		private string ImagePath
		{
			get
			{
				return PMCSettingsManager.PmcSettingsManager.GetInstance().GetProperty("General.SkinPath");
			}
		}

		private Image ImageScan
		{
			get
			{
				try
				{
					// The image is loaded from the skin path on each access and is null when the
					// file is missing or unreadable. The splash then stays at its black back
					// color.
					return Image.FromFile(ImagePath + "\\Scan.bmp");
				}
				catch {}
				return null;
			}
		}

		private Image ImageRadio
		{
			get
			{
				try
				{
					return Image.FromFile(ImagePath + "\\Radio.bmp");
				}
				catch {}
				return null;
			}
		}
		
		private Image ImageScrambled
		{
			get
			{
				try
				{
					return Image.FromFile(ImagePath + "\\Scrambled.bmp");
				}
				catch {}
				return null;
			}
		}

		private Image ImageConnectError
		{
			get
			{
				try
				{
					string connectErrorFile = ImagePath + "\\ConnectError.bmp";
					// This image is the fallback splash for any case that is not scrambled, radio
					// or scan.
					return Image.FromFile(connectErrorFile);
				}
				catch {}
				return null;
			}
		}

	}
}

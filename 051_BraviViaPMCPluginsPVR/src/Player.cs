using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Runtime.InteropServices;

using BraviVia.QUASL;
using BraviVia.PMC;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.Scheduler;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Plugins.PVR.ComponentMessages;

using PclePvrControl;

namespace BraviVia.PMC.Plugins.PVR
{
	public class Player : Control, IObjectConsumer, IPlayer, IAudioControl, IComponentMessageReceiver, ISnapshotController, IOSDHackInterface
	{
		//---------------------------------------------------------------------------------------
		//- constants ---------------------------------------------------------------------------
		private const int MaxVolume = 100;
		/// <summary>
		/// This value is used only when the "Timeshift.Enable" setting is missing or cannot be
		/// parsed.
		/// </summary>
		private static bool _timeshifting = false;

		//---------------------------------------------------------------------------------------
		//- attributes --------------------------------------------------------------------------

		private object _currentObject = null;
		private PvrChannelDescriptor _currentChannelDescriptor = null;
		private Channel _currentChannel = null;

		private PvrComponent _pvrComponent = null;
		private PvrHook _pvrHook = null;
		private PvrComponentPriority _currentPriority = PvrComponentPriority.Lowest;
		private bool _tuningInProgress = false;

		private System.Windows.Forms.Timer _propertyUpdateTimer = null;

		private IProperty _signalQualityProperty = null;
		private Control _splash = null;
		private CPclePvrControl _window = null;
		private bool processControlChangedEvent = false;

		//--- IPlayer attributes

		private PlayerState _playerState = PlayerState.Closed;

		//---------------------------------------------------------------------------------------
		//- events -------------------------------------------------------------------------------

		//--- IPlayer events
		public event EventHandler PlayerStateChanged;
		public event EventHandler CurrentObjectChanged;
		public event EventHandler PlayerClosed;
		public event PlayerEventHandler PlayerEnding;
		public event EventHandler PlayerInterrupted;
		public event EventHandler PlayerPrepared;
		public event PlayerEventHandler PlaybackSkipped;

		//--- IPvrPlayer events
		public event SnapshotEventHandler SnapshotTaken;
		public event EventHandler SnapshotFailed;
		public event EventHandler StateChanged;

	
		#region IPVRPlayer Members

		#region Initialization
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="pvrComponent"></param>
		public Player(PvrComponent pvrComponent) : base()
		{
			// A component is required; every member below dereferences it without checking.
			if (pvrComponent == null) throw new Exception("invalid argument");

			_pvrComponent = pvrComponent;
			base.Name = _pvrComponent.FullName;

			InitializeComponent();
		}

		/// <summary>
		/// Initialize UI
		/// </summary>
		private void InitializeComponent()
		{
			SetStyle(ControlStyles.Selectable, false);

			this.Dock = DockStyle.Fill;
			this.BackColor = Color.Black;

			this.Layout += new LayoutEventHandler(Player_Layout);
		}
        #endregion
		//--- Attribute accessors
		public PvrComponent PvrComponent
		{
			get { return _pvrComponent; }
		}

		public PvrHook PvrHook
		{
			get { return _pvrHook; }
		}
		
		public bool TimeShifting
		{
			get
			{
				try
				{
					// bool.Parse throws on null or on text other than true/false,
					// case-insensitive. That exception is swallowed and the static default is used
					// instead.
					return bool.Parse(PmcSettingsManager.GetInstance().GetProperty("Timeshift.Enable"));
				}
				catch
				{
				}

				return _timeshifting;
			}
		}

			
		public IContainer LinkedComponents
		{
			get { return PvrComponent; }
		}

		[Browsable(false)]
		[Category("Player")]
		public object Settings
		{
			get 
			{
				if (PvrComponent.Configuration == null)
				{
					PTrace.DERR(_pvrComponent.FullName + ": No configuration for object");
					return null;
				}
				else
					return PvrComponent.Configuration.PlayerSettings; 
			}
		}

		public bool AllowUserConfiguration
		{
			get { return true; }
		}

		[Browsable(false)]
		public int VMROSDManagerID
		{
			get
			{
                // Throws when there is no hook, so callers must ask only while a player is
                // prepared.
                if (_pvrHook != null)
                    return (_pvrHook.Pvr.Destinations["AudioVideoRenderer"] as CODEC.PVRBox.VMRControl.IVMRControlMain).ManagerID;
                else
                    throw new Exception("no OSD available");
			}
		}

		private Channel CurrentChannel
		{
			get { return _currentChannel; }
		}

		private PvrChannelDescriptor CurrentChannelDescriptor
		{
			get { return _currentChannelDescriptor; }
		}


		#region IDispose
		protected override void Dispose(bool disposing)
		{
			/// Drop the chain
			base.Dispose(disposing);

			// The hook is disconnected after the base dispose; the component reference is dropped
			// first.
			_pvrComponent = null;

			if(_pvrHook != null)
			{
				_pvrHook.Disconnect();
			}
			_pvrHook = null;
		}
		#endregion

		

		#region IPlayer Methods

		#region Raise Events
		/// <summary>
		/// The event is raised whenever the player state has changed.
		/// </summary>
		/// <remarks>
		/// Use the PlayerState parameter to retrieve the current state of the player.
		/// </remarks>
		private void RaiseStateChangedEvent()
		{
			// Listener exceptions are swallowed so a failing handler never breaks a state change
			// in the player.
			if (PlayerStateChanged != null)
				try { PlayerStateChanged(this, EventArgs.Empty); }
				catch { }

			if (StateChanged != null)
				try { StateChanged(this, EventArgs.Empty); }
				catch { }
		}

		/// <summary>
		/// The event is raised when the player has acquired a new CurrentObject
		/// </summary>
		/// <remarks>
		/// Use the CurrentObject property to determine which media item the player now handles.
		/// </remarks>
		private void RaiseCurrentObjectChangedEvent()
		{
			if(CurrentObjectChanged != null) try {CurrentObjectChanged(this, EventArgs.Empty); } catch {}
		}
	
		private void RaisePlayerPreparedEvent()
		{
			if (PlayerPrepared != null)
				try { PlayerPrepared(this, EventArgs.Empty); }
				catch { }
		}

		private void RaisePlaybackSkipped(object data)
		{
			if (PlaybackSkipped != null && data != null)
				try
				{
					PlayerEventArgs p = new PlayerEventArgs(data);
					PlaybackSkipped(this, p);
				}
				catch { }
		}

		#endregion

		/// <summary>
		/// Finders, calibration items and editors never get transport controls, and neither does a
		/// hook locked by another user. With a timeshift controller, Pause or Play is offered
		/// depending on the current state. Otherwise only PauseControl is offered, and Pause uses
		/// it to switch into timeshift.
		/// </summary>
		public PlayerCapabilities GetCapabilities(object objectToBePlayed)
		{
			if (objectToBePlayed is IChannelFinder)
				return PlayerCapabilities.None;

			if (objectToBePlayed is ChannelFinderCalibration)
				return PlayerCapabilities.None;

			if (objectToBePlayed is PvrChannelDescriptorEditor)
				return PlayerCapabilities.None;

			if (objectToBePlayed is PvrChannelDescriptor)
			{
				PvrChannelDescriptor d = objectToBePlayed as PvrChannelDescriptor;

				if (d.IsCalibrationChannel)
					return PlayerCapabilities.None;
			}

			if (_pvrHook != null)
			{
				if (_pvrHook.LockedBySomeoneElse)
					return PlayerCapabilities.None;

				if (_pvrHook.TimeshiftController != null)
				{
					PlayerCapabilities result = 
						PlayerCapabilities.StopControl |
						PlayerCapabilities.PositionControl |
						PlayerCapabilities.ForwardControl |
						PlayerCapabilities.BackwardControl |
						PlayerCapabilities.SkipControl;

					if (PlayerState == PlayerState.Playing)
						result |= PlayerCapabilities.PauseControl;
					else
						result |= PlayerCapabilities.PlayControl;

					return result;
				}
			}

			return PlayerCapabilities.PauseControl; 
		}

		public object CurrentObject
		{
			get { return _currentObject; }
			set
			{
				// Objects are compared by reference, so an equal but distinct object still raises
				// the event.
				if (value != _currentObject)
				{
					_currentObject = value;
					RaiseCurrentObjectChangedEvent();
				}
			}
		}
		
		/// <summary>
		/// Check wether the given media item can be handled by the component.
		/// Note: The method should not play the media, as playback should start only on explicit user requests.
		/// </summary>
		/// <param name="objectToBePlayed"></param>
		/// <returns>True, if the Media can be played. False otherwise.</returns>
		public bool CanAccept(object obj)
		{
			//--- check wether we are active at all
			if (!_pvrComponent.Active) return false;

			//--- check wether the channel is provided by our PVR component
			if (_pvrComponent.CanAccept(obj as Channel))	return true;

			//--- check wether the ChannelDescriptor is provided by our PVR component
			if ((obj is PvrChannelDescriptor) && _pvrComponent.ChannelDescriptors.Contains(obj))
				return true;

			//--- check wether the ChannelReference is provided by our PVR component
			if (obj is ChannelReference)
			{
				ChannelReference cr = obj as ChannelReference;

				if (_pvrComponent.CanAccept(cr.Channel))
				{
					//--- check the ChannelDescriptor
					if (cr.ChannelDescriptorId == null || cr.ChannelDescriptorId == "")
						return true;
					else
						foreach (PvrChannelDescriptor i in _pvrComponent.ChannelDescriptors)
							if (i.IDToString() == cr.ChannelDescriptorId)
								return true;
				}
			}

			//--- check wether the object is the ChannelFinder assigned to the underlying PVR component
			if ((obj is ChannelFinder) && (obj as ChannelFinder).PvrComponent == _pvrComponent)
				return !_pvrComponent.IsAuxilary;

			if ((obj is ChannelFinderCalibration) && (obj as ChannelFinderCalibration).PvrComponent == _pvrComponent)
				return !_pvrComponent.IsAuxilary;

			if ((obj is PvrChannelDescriptorEditor) && _pvrComponent.ChannelDescriptorEditor == obj)
				return true;

			if ((obj is PvrChannelDescriptor) && (obj as PvrChannelDescriptor).IsCalibrationChannel)
				return true;

			return false;
		}

		/// <summary>
		/// Prepares the Player for playback.
		/// Note: This method may attempt to access the media item referenced by sourceURI in order to initialize its internal state.
		/// </summary>
		/// <param name="sourceUri">The URI of the media to be initialized.</param>
		/// <remarks>
		/// The PreparPlayer method provides the base implementation which prepares a pvr for subsequent playback.
		/// </remarks>
		/// <remarks> 
		/// Since: PMC 2.0.
		/// </remarks>
		public void PreparePlayer(object objectToBePlayed)
		{
			PTrace.D2("PreparePlayer (" + _pvrComponent.FullName + ")");

			Channel new_channel = null;
			PvrChannelDescriptor new_channelDescriptor = null;

			//--- break up ChannelReference into Channel + PvrChannelDescriptor
			if (objectToBePlayed is ChannelReference)
			{
				ChannelReference r = objectToBePlayed as ChannelReference;
				// If no descriptor matches the id, the bare channel is played.
				objectToBePlayed = r.Channel;

				//--- is ChannelDescriptor set in ChannelReference
				if (r.ChannelDescriptorId != null && r.ChannelDescriptorId != "")
				{
					//--- scan all ChannelDescriptors for the one referenced by the ChannelReference
					foreach (PvrChannelDescriptor i in _pvrComponent.ChannelDescriptors)
						if (i.IDToString() == r.ChannelDescriptorId)
						{
							objectToBePlayed = i;
							break;
						}
				}
			}

			//--- update CurrentChannel, CurrentChannelDescriptor from objectToBePlayed
			if ((objectToBePlayed is Channel) || (objectToBePlayed is PvrChannelDescriptor))
			{
				if (objectToBePlayed is PvrChannelDescriptor)
				{
					new_channelDescriptor = objectToBePlayed as PvrChannelDescriptor;
					new_channel = _pvrComponent.GetChannel(new_channelDescriptor);
				}
				else
				{
					new_channel = objectToBePlayed as Channel;
					new_channelDescriptor = _pvrComponent.GetChannelDescriptor(new_channel);
				}
			}

			//--- we must change channel slides if the new channel differs from the cur. channel
			if (objectToBePlayed != _currentObject)
			{
                PTrace.D2("Send ChannelChangeRequest");
                try
                {
                    PvrComponent.Group.Send(new ChannelChangeRequest(PvrComponent, new_channel, new_channelDescriptor, PvrComponentPriority.High));               
                }
                catch (Exception e)
                {
                    PTrace.D2("ChannelChange denied (" + e.Message + ")");
                    throw e;
                }
			}

			//--- attach player to component
			_pvrComponent.ActivateInGroup();
			
			//--- create pvr hook
			if(_pvrHook == null)
			{
				// The hook is created only once. AttachControl needs _pvrHook.Pvr, so it must come
				// after CreateHook. Reading Window creates the video control on first use.
				_pvrHook = _pvrComponent.CreateHook();

				AttachControl();

				_pvrHook.Window = Window;
			}

			// CreateHook can return null; preparation then fails with an exception.
			if(_pvrHook == null)
				throw new Exception("preparing player failed cause pvr not available");
		
			PTrace.D2("Player prepared");
		}

		/// <summary>
		/// Starts or resumes playback on the media returned by the CurrentObject property.
		/// Note: This method can be called any time to start or resume playback on a media item.
		/// </summary>
		/// <param name="sourceUri">The URI of the media to be played.</param>
		/// <remarks>
		/// For prepairing a player please use PreparePlayer()
		/// </remarks>
		/// <remarks> 
		/// Since: PMC 2.0.
		/// </remarks>
		public void Play(object objectToBePlayed)
		{
			Channel new_channel = null;
			PvrChannelDescriptor new_channelDescriptor = null;

			//--- update CurrentChannel, CurrentChannelDescriptor from objectToBePlayed
			if ((objectToBePlayed is Channel) || (objectToBePlayed is PvrChannelDescriptor))
			{
				if (objectToBePlayed is PvrChannelDescriptor)
				{
					new_channelDescriptor = objectToBePlayed as PvrChannelDescriptor;
					new_channel = _pvrComponent.GetChannel(new_channelDescriptor);
				}
				else
				{
					new_channel = objectToBePlayed as Channel;
					if(new_channel != null)
						new_channelDescriptor = _pvrComponent.GetChannelDescriptor(new_channel);
				}
			}
			else if(objectToBePlayed is PvrChannelDescriptorEditor)
			{
				new_channelDescriptor = (objectToBePlayed as PvrChannelDescriptorEditor).TemporaryChannelDescriptor;
			}

			//--- handle PvrHook = null as channel changes can occur while not supporting the player
			if (_pvrHook == null)
			{
				// Channel changes can arrive while no hook exists. They are reported as skipped
				// instead of failing.
				RaisePlaybackSkipped(new_channel);
				return;
			}
				
			// Scan settings are connected before any tuning, so tuner properties are reachable in
			// every branch below.
			ConnectSettings(SettingsConnectType.Scan);


			//--- perform channel change if necessary
			bool channelChanged = objectToBePlayed != _currentObject;

			//--- if play is pressed again while channel editor or finder else, its the same usecase (tune again)
			if (!channelChanged)
				if ((objectToBePlayed is PvrChannelDescriptorEditor) || ((new_channelDescriptor != null) && (new_channel == null)))
					channelChanged = true;

			PTrace.D2("setup player");

			// channelChanged is also true when Play is repeated for an editor, or for a descriptor
			// without a channel, so those are tuned again.
			if (channelChanged) 
			{
				//--- begin channel change
				_tuningInProgress = true;

				PvrTuner tuner = _pvrHook.Tuner;
				PvrStateManager stateManager = _pvrHook.StateManager;

				//--- set player state to tuning in order to disable timecode update in the skin
				PlayerState = PlayerState.Tuning;

                //--- switch to preview if we were in timeshift mode
                bool wasTimeShift = false;
                // Leaving timeshift: the controller is dropped, the initial state is restored and
                // the tuner channel is cleared to force a fresh tune. Errors are swallowed so
                // Unlock always runs. The clean-start branch below then rebuilds the graph.
                if (_pvrHook.TimeshiftController != null)
                {
                    _tuningInProgress = true;
                    _pvrHook.Lock();

                    try
                    {
                        //--- deactivate timeshift controller
                        _pvrHook.TimeshiftController = null;

                        //--- restore state
                        stateManager.Restore();

                        //--- force tuner to restart
                        tuner.CurrentChannel = null;
                    }
                    catch
                    { }

                    _pvrHook.Unlock();
                    _tuningInProgress = false;

                    wasTimeShift = true;
                }

				//--- first tune or prev. tune has failed - clean start
				if ((_currentObject == null) || wasTimeShift)
				{
					// A clean start is taken on the first tune or right after leaving timeshift.
					// The graph state is set from scratch under the hook lock.
					PTrace.D2("start new preview (TimeShifting=" + TimeShifting + ")");
					_pvrHook.Lock();
					
					try
					{
						//--- apply settings
						RaiseOSDChangedEvent(OSDHackState.Prepare);

						if (new_channel != null && new_channelDescriptor != null && TimeShifting)
							stateManager.Set(new PvrStateTimeShifting(new_channelDescriptor), _pvrHook.Pvr);
						else
							stateManager.Set(new PvrStatePreview(new_channelDescriptor), _pvrHook.Pvr);

						//--- show OSD shield
						RaiseOSDChangedEvent(OSDHackState.FinishedPrepare);
	
						//--- update properties after state is initially applied
						ConnectSettings(SettingsConnectType.Player);

						//--- tune tuner if any valid tuner hardware (tune to CurrentChannelDescriptor was set by state manager)
						if(tuner != null)
						{
							// The state manager has already set the descriptor; the tuner is tuned
							// only when tuner hardware exists.
							PTrace.D2("Tune Channel");

							// A descriptor with no channel (editor or calibration) is tuned
							// directly. SetCountryCode exists only on analog tuners; for other
							// tuners the cast yields null and the exception is swallowed.
							if(new_channel == null && new_channelDescriptor != null)
							{
								try
								{
									(tuner.Tuner as Interop.TaldeVel.IAnalogTvTuner).SetCountryCode(new_channelDescriptor.CountryCode.Code);
								}
								catch 
								{
									// se we don't need to support each sort of tuner
								}
								tuner.CurrentChannelDescriptor = new_channelDescriptor;

								//--- update properties after tuner change for special properties as interconnected settings
								ConnectSettings(SettingsConnectType.Player);

								//--- refresh window
								RefreshWindow();
							}
							else
							{
								//--- perform channel change
								tuner.CurrentChannel = new_channel;
								
								//--- refresh window
								RefreshWindow();

								//--- on channel change failure, return immediately.
								if (tuner.CurrentChannel != new_channel)
								{
									// On a failed channel change the graph still runs and settings
									// are reconnected. This path returns before the shared Unlock
									// further down, so it unlocks here itself. PlayerState stays
									// Tuning and the current object and channel fields keep their
									// old values.
									_pvrHook.Pvr.Run();
									
									//--- update properties after tuner change for special properties as interconnected settings
									ConnectSettings(SettingsConnectType.Player);
								
									_pvrHook.Unlock();
								
									_signalQualityProperty_ValueChanged(null, null);

									RaisePlaybackSkipped(new_channel);
									_tuningInProgress = false;

									return;
								}
							}
						}
					
						//--- run graph
						PTrace.D2("Run PVR");

						// A false return becomes an exception. The catch logs it and disconnects
						// settings, and execution then continues below, still recording the new
						// object and setting Playing.
						if (!_pvrHook.Pvr.Run())
						{
							PTrace.DERR(_pvrComponent.FullName + ": Pvr.Run() failed");
							throw new Exception("Graph not running");							
						}

						RaisePlayerPreparedEvent();

						//--- hide OSD shield
						RaiseOSDChangedEvent(OSDHackState.FinishedRun);
					}
					catch (Exception e)
					{
						PTrace.DERR(_pvrComponent.FullName + ": " + e.Message);
						PTrace.D2(e.StackTrace);

						DisconnectSettings();
					}

					_pvrHook.Unlock();
				}
				else
				{
					//--- object changed but not ready to play yet; so save this object for later and don't prepare player yet (to prevent field mismatches on tuner)
					object old_object = _currentObject; 

					//--- channel change executed during preview
					if (tuner != null)
					{
						//--- if this is a calibration or a ChannelDescriptorEdit, we do not have a valid tunable channel
						//    object, so we run the tuning process different.
						if ((new_channel == null) && (new_channelDescriptor != null))
						{
							try
							{
								(tuner.Tuner as Interop.TaldeVel.IAnalogTvTuner).SetCountryCode(new_channelDescriptor.CountryCode.Code);
							}
							catch 
							{
								// se we don't need to support each sort of tuner
							}
							tuner.CurrentChannelDescriptor = new_channelDescriptor;

							RefreshWindow();
						}
						else
						{
							try
							{
								// Retuning during an existing preview changes only the tuner
								// channel, without rebuilding the graph or taking the hook lock.
								_tuningInProgress = true;
								tuner.CurrentChannel = new_channel;
							}
							catch (Exception e)
							{
								PTrace.DERR(e.Message);
								PTrace.D2(e.StackTrace);
							}
							_tuningInProgress = false;

							RefreshWindow();

							if (tuner.CurrentChannel != new_channel)
							{
								//--- on channel change failure, return immediately.
								_tuningInProgress = false;
								// On failure the requested object is reported as skipped. On
								// success the previous object is reported, and the current fields
								// are then updated below.
								RaisePlaybackSkipped(objectToBePlayed);
								return;
							}
							else
								RaisePlaybackSkipped(old_object);
						}
					}
				}
						
				//--- end of channel change
				
				_currentChannelDescriptor = new_channelDescriptor;
				// The new channel becomes current only after tuning. Every early return above
				// leaves the previous values in place.
				_currentChannel = new_channel;
				_currentObject = objectToBePlayed;

				// About 5 s after the change, the timer refreshes the scramble state and the
				// channel-dependent settings.
				StartPropertyUpdateTimer();

				PlayerState = PlayerState.Playing;
				_tuningInProgress = false;

				// The splash is shown for objects the configuration does not treat as displayable.
				ShowSplash(!_pvrComponent.Configuration.IsDisplayObject(_currentObject));

				// A direct call with null arguments evaluates signal quality at once, instead of
				// waiting for the property to change.
				_signalQualityProperty_ValueChanged(null, null);

			}
			else if (_currentObject != null && _pvrHook.TimeshiftController != null)
			{
				// The same object played again while timeshifting resumes the timeshift
				// controller; the channel is not retuned.
				_pvrHook.TimeshiftController.Start();
				
				PlayerState = PlayerState.Playing;
			} 

			PTrace.D2("Play done");
		}

		/// <summary>
		/// Pauses playback on the media returned by the CurrentObject property.
		/// Note: This method suspends playback on the current media item. To stop playback entirely and have the player release its source and prepare for an entirely new stream, call the Stop method.
		/// </summary>
		/// <remarks>
		/// After execution, the player will implement the Paused interface 
		/// to retrieve the current paused state.
		/// </remarks>
		/// <remarks> 
		/// Since: PMC 2.0.
		/// </remarks>
		public void Pause()
		{
			if (_currentObject != null)
			{
				// With no timeshift controller, the graph is rebuilt into the timeshifting state.
				// Only after that can the controller below pause it.
				if (_pvrHook.TimeshiftController == null)
				{
					PlayerState = PlayerState.Tuning;

					//--- stop and recreate graph

					PvrStateManager stateManager = _pvrHook.StateManager;
					
					_pvrHook.Lock();
					try
					{
						//--- show OSD shield
						RaiseOSDChangedEvent(OSDHackState.Prepare);

						//--- store actual volume settings (Restore() overwrites setting with init run file)
						bool mute = Mute;
						int volume = Volume;

						//--- properties need disconnect (restore will destroy the pvrhook tuner)
						DisconnectSettings();

						// The descriptor is read from the tuner before its channel is cleared,
						// which clears it too.
						IPvrChannelDescriptor tunedDescriptor = _pvrHook.Tuner.CurrentChannelDescriptor;

						//--- restore initial state
						stateManager.Restore();

						//--- send a channel change to the manager
						_pvrHook.Tuner.CurrentChannel = null;
						stateManager.Set(new PvrStateTimeShifting(tunedDescriptor), _pvrHook.Pvr);

						//--- switch to current channel
						try
						{
							// A tuning failure is only logged, so the graph is still reconnected
							// and run.
							_pvrHook.Tuner.CurrentChannel = CurrentChannel;
						}
						catch (Exception e)
						{
							PTrace.DERR(e.Message);
							PTrace.D2(e.StackTrace);
						}

						//--- reconnect properties
						ConnectSettings();

						//--- hide OSD shield
						RaiseOSDChangedEvent(OSDHackState.FinishedPrepare);

						//--- graph run
						_pvrHook.Pvr.Run();

						//--- restore volume settings
						Volume = volume;
						Mute = mute;
					} 
					catch
					{}

					_pvrHook.Unlock();

					// This blocks the calling thread for 2.5 s before the OSD is told the run has
					// finished.
					Thread.Sleep(2500);
						//--- hide OSD shield
					RaiseOSDChangedEvent(OSDHackState.FinishedRun);

				}


				// Checked again because the rebuild above may have created the controller; if it
				// did not, the state stays Tuning.
				if (_pvrHook.TimeshiftController != null)
				{
					_pvrHook.TimeshiftController.Pause();

					PlayerState = PlayerState.Paused;
				}
			}
		}

		/// <summary>
		/// Stops playback entirely.
		/// </summary>
		/// <remarks>
		///	The player will enter the Closed state
		/// after this method is executed.
		/// </remarks>
		public void Stop()
		{
			if (_currentObject != null)
			{
				// Stop applies only to timeshift. It rebuilds the graph as a plain preview of the
				// current descriptor and ends in Playing, not Closed.
				if (_pvrHook.TimeshiftController != null)
				{
					PlayerState = PlayerState.Tuning;

					//--- stop and recreate graph

					PvrStateManager stateManager = _pvrHook.StateManager;

					_pvrHook.Lock();
					try
					{
						//--- show OSD shield
						RaiseOSDChangedEvent(OSDHackState.Prepare);

						//--- store actual volume settings (Restore() overwrites setting with init run file)
						bool mute = Mute;
						int volume = Volume;

						//--- properties need disconnect (restore will destroy the pvrhook tuner)
						DisconnectSettings();

						//--- restore initial state
						stateManager.Restore();

						//--- send a channel change to the manager
						_pvrHook.Tuner.CurrentChannel = null;
						stateManager.Set(new PvrStatePreview(_currentChannelDescriptor), _pvrHook.Pvr);

						//--- switch to current channel
						try
						{
							_pvrHook.Tuner.CurrentChannel = CurrentChannel;
						}
						catch (Exception e)
						{
							PTrace.DERR(e.Message);
							PTrace.D2(e.StackTrace);
						}

						//--- reconnect properties
						ConnectSettings();

						//--- hide OSD shield
						RaiseOSDChangedEvent(OSDHackState.FinishedPrepare);

						//--- graph run
						_pvrHook.Pvr.Run();

						//--- restore volume settings
						Volume = volume;
						Mute = mute;
					} 
					catch
					{}

					_pvrHook.Unlock();

					//--- hide OSD shield
					RaiseOSDChangedEvent(OSDHackState.FinishedRun);

					PlayerState = PlayerState.Playing;
				}
			}
		}

		/// <summary>
		/// Moves forward within the media by a discrete interval.
		/// </summary>
		/// <remarks>
		/// Playback continues from the new position.
		/// An implementation may also choose to ignore the request.
		/// </remarks>
		public void SkipForward()
		{
			if (_currentObject != null)
			{
				if (_pvrHook.TimeshiftController != null)
				{
					// This stops the timeshift controller and reports Stopped.
					_pvrHook.TimeshiftController.Stop();
					PlayerState = PlayerState.Stopped;
				}
			}
		}

		/// <summary>
		/// Moves backward within the media by a discrete interval.
		/// </summary>
		/// <remarks>
		///	Playback continues from the new position.
		/// An implementation may also choose to ignore the request.
		/// </remarks>
		public void SkipBackward()
		{
		}

		/// <summary>
		/// The method is called when the player is deactivated and another one is brought to foreground.
		/// </summary>
		/// <remarks>
		/// The player should perform implementation-specific actions like pausing playback or releasing resources.
		/// The player is not destroyed after this method has been called and can be reactivated by calling ActivatePlayer.
		/// </remarks>
		public void DeactivatePlayer()
		{
			PTrace.D2("Deactivate PVR Player (" + _pvrComponent.FullName + ")");

			// Lowering the priority lets sibling components change this tuner's channel with
			// Low-priority requests.
			_currentPriority = PvrComponentPriority.Low;
		}

		/// <summary>
		/// The method is called when the player is reactivated.
		/// </summary>
		/// <remarks>
		/// The player should perform implementation-specific actions like resuming playback or reserving resources previously released.
		/// </remarks>
		public void ActivatePlayer()
		{
			PTrace.D2("Activate PVR Player (" + _pvrComponent.FullName + ")");
			
			// At High priority, only requests of High or above are accepted.
			_currentPriority = PvrComponentPriority.High;
		}

		/// <summary>
		/// Is called when the media item shown by the player is about to be released. The player should release all resources associated with the media item. The player will remain active afterwards. 
		/// <seealso cref="BraviVia.PMC.Base.Player.IPlayer.ShutdownPlayer()"/>
		/// </summary>
		public void ShutdownPlayer()
		{
			PTrace.D2("Shutdown PVR Player (" + _pvrComponent.FullName + ")");

			// Settings are disconnected before Restore, because restoring destroys the hook's
			// tuner that the properties are bound to.
			DisconnectSettings();

			//--- reset current priority
			_currentPriority = PvrComponentPriority.Lowest;

			//--- raise closed event
			if(PlayerClosed != null) try {PlayerClosed(this, EventArgs.Empty); } catch {}
	
			//--- reset all state information (goto preview channel)
			if(_pvrHook != null)
			{
				//--- show OSD shield
				RaiseOSDChangedEvent(OSDHackState.Prepare);

				try
				{
					_pvrHook.StateManager.Restore();
				}
				catch(Exception e) 
				{
					PTrace.DERR(e.Message);
					PTrace.D2(e.StackTrace);
				}
			}
			
			//--- deallocate window
			if(_window != null)
			{
				//--- remove window from the control collection
				Controls.Remove(_window);
				// The window is shrunk after leaving Controls, before its control is released and
				// it is disposed.
				_window.Size = new Size(0, 0);

				//--- release window control
				_pvrComponent.ControlAttached -= new EventHandler(_pvrComponent_ControlChanged);
				// Removing a newly created delegate works because delegates compare equal by
				// target and method.
				_pvrComponent.ControlReleased -= new EventHandler(_pvrComponent_ControlChanged);
				try
				{
					_pvrComponent.ReleaseControl(_window.GetPvrCtl());
				}
				catch(Exception e) 
				{
					PTrace.DERR(e.Message);
					PTrace.D2(e.StackTrace);
				}
				
				//--- destroy playback control
				try
				{
					_window.Dispose();
				}
				catch(Exception e) 
				{
					PTrace.DERR(e.Message);
					PTrace.D2(e.StackTrace);
				}

				_window = null;
			}

			//--- reset non-constant data
			_currentChannel = null;
			_currentChannelDescriptor = null;
			_currentObject = null;
					
			//--- release and reset PVR hook
			if(_pvrHook != null)
			{
				try
				{
					// Reset and Disconnect are tried separately, so a failure in one still lets
					// the other run and the hook reference is cleared.
					_pvrHook.Reset();
				}
				catch(Exception e) 
				{
					PTrace.DERR(e.Message);
					PTrace.D2(e.StackTrace);
				}

				try
				{
					_pvrHook.Disconnect();
				}
				catch(Exception e) 
				{
					PTrace.DERR(e.Message);
					PTrace.D2(e.StackTrace);
				}

				_pvrHook = null;
			}

			//--- reset state
			PlayerState = PlayerState.Closed;
		}

		/// <summary>
		/// The timecode of the media stream.
		/// </summary>
		public TimeCode Position
		{
			get
			{
				// These members require an existing hook; after ShutdownPlayer, _pvrHook is null.
				if(_pvrHook.TimeshiftController != null)
					return _pvrHook.TimeshiftController.Position;
				else
					return new TimeCode();
			}
			set 
			{
				if(_pvrHook.TimeshiftController != null)
					_pvrHook.TimeshiftController.Position = value;
			}
		}

		/// <summary>
		/// Length of the media
		/// </summary>
		public TimeCode Duration
		{
			get
			{
				if(_pvrHook.TimeshiftController != null)
					return _pvrHook.TimeshiftController.Duration;
				else
					return new TimeCode();
			}
		}

		public TimeCode DurationMaximum
		{
			get
			{
				if(_pvrHook.TimeshiftController != null)
					return _pvrHook.TimeshiftController.DurationMaximum;
				else
					return new TimeCode();
			}
		}

		public TimeCode DurationMinimum
		{
			get
			{
				if(_pvrHook.TimeshiftController != null)
					return _pvrHook.TimeshiftController.DurationMinimum;
				else
					return new TimeCode();
			}
		}

		/// <summary>
		/// Gets the current state of the player according to the IPlayer interface
		/// </summary>
		/// <remarks>
		/// If the player is not able to automatically detect a state change, 
		/// it should notice the host application about the modification using the PlayerStateChanged event.
		/// </remarks>
		public PlayerState PlayerState
		{
			get { return _playerState; }
			set
			{
				if (_playerState != value)
				{
					_playerState = value;
					RaiseStateChangedEvent();
				}
			}
		}
		#endregion

		#region IAudioControl
		public bool IsAudioAvailable
		{
			get 
			{
				return true;
			}
		}

		public int Volume
		{
			get 
			{
				//--- range check
				if(_pvrHook != null && _pvrHook.AudioController != null)
				{
					// The value is clamped to 0..MaxVolume, e.g. 130 reads as 100 and -5 as 0.
					// Without an audio controller, 0 is reported.
					int r = _pvrHook.AudioController.Volume;

					if (r < 0) 
						r = 0;

					if (r > MaxVolume)
						r = MaxVolume;

					return r;
				}

				return 0;
			}
			set 
			{
				//--- range check
				if(_pvrHook != null && _pvrHook.AudioController != null)
				{
					//--- range check
					if (value < 0) 
						value = 0;

					// Out-of-range values are clamped the same way before they are applied.
					// Without a controller, the set is ignored.
					if (value > MaxVolume)
						value = MaxVolume;

					//--- apply volume
					_pvrHook.AudioController.Volume = value;
				}
			}
		}

		public bool Mute
		{
			get 
			{
				// Reads false whenever no hook or audio controller exists.
				return _pvrHook != null && _pvrHook.AudioController != null && _pvrHook.AudioController.Mute;
			}
			set
			{
				if(_pvrHook != null && _pvrHook.AudioController != null)
				{
					//--- apply volume
					_pvrHook.AudioController.Mute = value;
				}
			}
		}
		#endregion

		#region PropertyUpdateTimer code
		private void StartPropertyUpdateTimer()
		{
			if (_propertyUpdateTimer == null)
			{
				_propertyUpdateTimer = new System.Windows.Forms.Timer();
				// The timer is one-shot: Tick stops and discards it, and the next Start creates a
				// new one. Starting again while it is pending restarts the 5 s wait.
				_propertyUpdateTimer.Interval = 5000;
				_propertyUpdateTimer.Tick += new EventHandler(_propertyUpdateTimer_Tick);
			} else
				_propertyUpdateTimer.Stop();

			_propertyUpdateTimer.Start();
		}

		private void _propertyUpdateTimer_Tick(object sender, EventArgs e)
		{
			_propertyUpdateTimer.Stop();
			_propertyUpdateTimer = null;

			if (_currentChannel != null)
				_currentChannel.UpdateScrambleState(true);

			// Settings is null when the component has no configuration; the type test then fails
			// and nothing is updated.
			if (Settings is PvrPropertyList)
				(Settings as PvrPropertyList).ChannelChanged();
		}

		#endregion

		#endregion

		#region ISnapshotController Methods

		/// <summary>
		/// Returns true, if the current object is a video channel.
		/// </summary>
		/// <remarks>
		/// Since: PMC 2.0.
		/// </remarks>
		public bool SnapshotEnabled
		{
			get 
			{
				// Radio channels return false, so snapshots are offered only for video.
				if (CurrentObject is Channel)
					return (CurrentObject as Channel).MediaType == MediaItemType.Video;
				else
					return 
						(CurrentObject is PvrChannelDescriptor) && 
						(CurrentObject as PvrChannelDescriptor).MediaType == MediaItemType.Video;
			}
		}
			
		/// <summary>
		/// Grabs the current frame using the native resolution of the source.
		/// </summary>
		/// <remarks>
		/// The frame is provided in the SnapshotEventArgs object passed to all registered 
		/// SnapshotTaken event listeners on call-back.
		/// </remarks>
		/// <remarks>
		/// Since: PMC 2.0.
		/// </remarks>
		public void Snapshot()
		{
			Snapshot(SnapshotType.SaveIfPossible);
		}
		
		/// <summary>
		/// Grabs the current frame using the native resolution of the source.
		/// </summary>
		/// <remarks>
		/// The frame is provided in the SnapshotEventArgs object passed to all registered 
		/// SnapshotTaken event listeners on call-back.
		/// </remarks>
		/// <remarks>
		/// Since: PMC 2.0.
		/// </remarks>
		public void Snapshot(SnapshotType type)
		{
			// An NTSC descriptor gives 720 x 480; everything else, including no descriptor, gives
			// 720 x 576.
			if (_currentChannelDescriptor != null && _currentChannelDescriptor.IsNTSC)
				Snapshot(type, new Point(0, 0), new Size(720, 480));
			else
				Snapshot(type, new Point(0, 0), new Size(720, 576));
		}

		/// <summary>
		/// Grabs the a video lattice of the current frame using the specified position and size.
		/// </summary>
		/// <param name="position">Lattice start position</param>
		/// <param name="size">Lattice size</param>
		/// <remarks>
		/// The frame is provided in the SnapshotEventArgs object passed to all registered 
		/// SnapshotTaken event listeners on call-back.
		/// </remarks>
		/// <remarks>
		/// Since: PMC 2.0.
		/// </remarks>
		public void Snapshot(Point position, Size size)
		{
			Snapshot(SnapshotType.SaveIfPossible, position, size);
		}

		[DllImport("gdi32.dll")]
		private static extern bool DeleteObject(IntPtr hObject);

		public void Snapshot(SnapshotType type, Point position, Size size)
		{
			// Null when there is no hook or the renderer does not expose IVMRControlMain; the call
			// then does nothing.
			CODEC.PVRBox.VMRControl.IVMRControlMain snapshot = SnapShot;

			if (snapshot == null)
				return;

			try
			{
				Bitmap b = new Bitmap(size.Width, size.Height);
				// The snapshot client writes the frame into this GDI bitmap handle. A new Bitmap
				// is then created from the handle to read the result.
				System.IntPtr bitmapHandle = b.GetHbitmap();
				b.Dispose();

				try
				{
					CODEC.VRBox.SnapshotClientClass snapShot = new CODEC.VRBox.SnapshotClientClass();
					snapShot.Take(snapshot.ManagerID, (long)bitmapHandle, 0);

					b = Bitmap.FromHbitmap(bitmapHandle);
				}
				finally
				{
					DeleteObject(bitmapHandle);
				}

				//--- save taken snapshot
				if(type == SnapshotType.SaveIfPossible)
				{
					// Saving needs a channel, so a descriptor is first mapped to its channel.
					if (CurrentObject is Channel)
						SnapshotHelper.Save(b, CurrentObject as Channel);
					else if (CurrentObject is PvrChannelDescriptor)
						SnapshotHelper.Save(b, PvrComponent.GetChannel(CurrentObject as PvrChannelDescriptor));				
				}

				if (SnapshotTaken != null)
					try { SnapshotTaken(this, new SnapshotEventArgs(b));}
					catch {}
			}
			catch(Exception e) 
			{
				PTrace.DERR(_pvrComponent.FullName + ": " + e.Message);
				PTrace.D2(e.StackTrace);

				if (SnapshotFailed != null)
					try { SnapshotFailed(this, EventArgs.Empty);}
					catch {}
			}
		}

		private CODEC.PVRBox.VMRControl.IVMRControlMain SnapShot
		{
			get
			{
				// The renderer destination is looked up by name on every access.
				if (_pvrHook != null)
				{
					//--- get VMRControlMain capabilities of PciGraph for taking snapshot
					Interop.TaldeVel.IDestination d = _pvrHook.Pvr.Destinations["AudioVideoRenderer"];
					return d as CODEC.PVRBox.VMRControl.IVMRControlMain;
				}

				return null;				
			}
		}
		#endregion

		#region IComponentMessageReceiver Members

		public void Receive(IComponentMessage message)
		{
			PTrace.D2(_pvrComponent.FullName + " has received " + message.GetType().FullName);

			if (message is ActivationNotification)
				this.ProcessActivationNotification(message as ActivationNotification);			
			else if (message is ChannelChangeRequest)
				this.ProcessChannelChangeRequest(message as ChannelChangeRequest);			
			else if (message is ChannelChangeNotification)
				this.ProcessChannelChangeNotification(message as ChannelChangeNotification);
			else if (message is StateChangeNotification)
				this.ProcessStateChangeNotification(message as StateChangeNotification);
			else if (message is RecordingNotification)
				this.ProcessRecordingNotification(message as RecordingNotification);
			else if (message is OSDHackTriggerNotification)
				this.ProcessOSDHackTriggerNotification(message as OSDHackTriggerNotification);
		}

		private void ProcessChannelChangeRequest(ChannelChangeRequest channelChangeRequest)
		{
			PTrace.D2("CP:" + _currentPriority.ToString() + ", RP:" + channelChangeRequest.Priority.ToString());

			//--- allow requested channel change if toplayer was asked for this channel
			if (channelChangeRequest.Channel == CurrentObject)
				if ((channelChangeRequest.ChannelDescriptor == null) || _pvrComponent.ChannelDescriptors.Contains(channelChangeRequest.ChannelDescriptor))
				{
					PTrace.D2("CurrentObject is Channel - allow");
					return;
				}

			//--- allow request if this was set in topplayer
			if ((CurrentObject is IChannelDescriptor) && channelChangeRequest.Channel != null && channelChangeRequest.Channel.ChannelDescriptors.Contains(CurrentObject))
				if ((channelChangeRequest.ChannelDescriptor == null) || _pvrComponent.ChannelDescriptors.Contains(channelChangeRequest.ChannelDescriptor))
				{
					PTrace.D2("Channel Descriptor value");
					return;
				}

			//--- deny channel change if this player is preferred (and user did not change channel directly)
			if ((int)channelChangeRequest.Priority < (int)_currentPriority)
			{
				PTrace.D2("denied " + _currentPriority.ToString() + " greater than " + channelChangeRequest.Priority.ToString());
				throw new Exception("PvrComponent busy");
			}
		}

		private void ProcessChannelChangeNotification(ChannelChangeNotification channelChangeNotification)
		{
			// _tuningInProgress is true while Play drives the tuner itself, so the notifications
			// caused by its own tuning are ignored here.
			if (!_tuningInProgress && _pvrHook != null)
			{
				Channel curchan = CurrentObject as Channel;

				if (curchan == null && CurrentObject is PvrChannelDescriptor)
					curchan = _pvrComponent.GetChannel(CurrentObject as PvrChannelDescriptor);

				//--- only allow channel changes if no special settings used
				if ((channelChangeNotification.Channel != curchan) && (CanAccept(channelChangeNotification.Channel)))
				{
					PTrace.D2("SetChannel:" + channelChangeNotification.Channel.Name + " at " + _pvrComponent.FullName);
					// Only the current object is recorded and the change event is raised. Nothing
					// is tuned. A later Play with the same object counts as unchanged.
					_currentObject = channelChangeNotification.Channel;
					RaiseCurrentObjectChangedEvent();
				}
			}
		}

		private void ProcessActivationNotification(ActivationNotification ActivationNotification)
		{
			// Activating any other component in the group shuts this player down completely.
			if (ActivationNotification.PvrComponent != PvrComponent)
				ShutdownPlayer();
		}

		private void ProcessOSDHackTriggerNotification(OSDHackTriggerNotification stateChangeNotification)
		{
			RaiseOSDChangedEvent(stateChangeNotification.State);
		}

		private void ProcessRecordingNotification(RecordingNotification stateChangeNotification)
		{
			RaiseStateChangedEvent();
		}

		private void ProcessStateChangeNotification(StateChangeNotification stateChangeNotification)
		{
			RaiseStateChangedEvent();
		}
		#endregion

		#region IOSDHackInterface Members

		public event OSDHackEventHandler OSDChanged;
		private void RaiseOSDChangedEvent(OSDHackState state)
		{
			if(OSDChanged != null) 
				try 
				{
					OSDChanged(this, new OSDHackEventArgs(state)); 
				} 
				catch {}
		}
		#endregion

		#region AttachControl
		private CPclePvrControl Window
		{
			get
			{
				if (_window == null)
				{
					//--- create control
					_window = new CPclePvrControl();

					//--- redirect events to outside application
					_window.Click += new EventHandler(_window_Click);
					_window.DoubleClick += new EventHandler(_window_DoubleClick);
					_window.MouseMove += new MouseEventHandler(_window_MouseMove);
					_window.MouseDown += new MouseEventHandler(_window_MouseDown);
					_window.MouseUp += new MouseEventHandler(_window_MouseUp);
					_window.MouseLeave += new EventHandler(_window_MouseLeave);
					_window.MouseEnter += new EventHandler(_window_MouseEnter);
					_window.KeyDown += new KeyEventHandler(_window_KeyDown);
					_window.KeyUp += new KeyEventHandler(_window_KeyUp);
					_window.KeyPress += new KeyPressEventHandler(_window_KeyPress);

					//--- register control changed events
					_pvrComponent.ControlAttached += new EventHandler(_pvrComponent_ControlChanged);
					_pvrComponent.ControlReleased += new EventHandler(_pvrComponent_ControlChanged);

					Controls.Add(_window);
				}

				return _window;
			}
		}

		private void _pvrComponent_ControlChanged(object sender, EventArgs e)
		{
			// This only marks that the component's control changed; AttachControl clears the flag
			// after a successful attach.
			if (!processControlChangedEvent)
				processControlChangedEvent = true;
		}

		private void AttachControl()
		{
			PTrace.D2("Attach PVR to " + _pvrComponent.FullName);

			try
			{
				// An attach failure is logged only; the window then exists without a bound
				// control.
				_pvrComponent.AttachControl(Window.GetPvrCtl(), _pvrHook.Pvr);
				processControlChangedEvent = false;
				PTrace.D2("Done");
			}
			catch(Exception e)
			{
				PTrace.DERR(_pvrComponent.FullName + ": " + e.Message);
				PTrace.D2(e.StackTrace);
			}
		}

		//--- adjust window size when player is resized
		private void Player_Layout(object sender, LayoutEventArgs e)
		{
			Point p = new Point(0, 0);
			// When the client area has no width yet, MaxVolume (100) is reused as a fallback edge
			// length, so the splash and the video window are laid out at 100 x 100 instead of at
			// zero size.
			Size s = (ClientSize.Width == 0) ? new Size(MaxVolume, MaxVolume) : ClientSize;
			Control splash = this.Splash;

			//--- update splash control
			if (splash != null)
			{
				//--- hides control window below splash
				if (_window != null && Controls.Contains(_window))
				{
					// The video window is shrunk to 1 x 1 rather than removed, so it stays in
					// Controls and stays attached to the component while the splash covers the
					// area.
					_window.Size = new Size(1, 1);
					_window.Location = p;
				}

				splash.Size = s;
				splash.Location = p;
				splash.BringToFront();
			}
			else
			{
				//--- show control window
				if (_window != null && Controls.Contains(_window))
				{
					_window.Location = p;
					_window.Size = s;
					_window.BringToFront();
				}
			}				
		}

		private void RefreshWindow()
		{
			//--- refresh video renderer
			Window.Size = new Size(Window.Width + 1, Window.Height);
            
			//--- perform a relayout as everythin was resettet
			Player_Layout(null, null);
		}

		//--- event handlers
		private void _window_Click(object sender, EventArgs e)
		{
			OnClick(e);
		}

		private void _window_DoubleClick(object sender, EventArgs e)
		{
			OnDoubleClick(e);
		}

		private void _window_MouseMove(object sender, MouseEventArgs e)
		{
			OnMouseMove(e);
		}

		private void _window_MouseDown(object sender, MouseEventArgs e)
		{
			OnMouseDown(e);
		}

		private void _window_MouseUp(object sender, MouseEventArgs e)
		{
			OnMouseUp(e);
		}

		private void _window_MouseLeave(object sender, EventArgs e)
		{
			OnMouseLeave(e);
		}

		private void _window_MouseEnter(object sender, EventArgs e)
		{
			OnMouseEnter(e);
		}

		private void _window_KeyDown(object sender, KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		private void _window_KeyUp(object sender, KeyEventArgs e)
		{
			OnKeyUp(e);
		}

		private void _window_KeyPress(object sender, KeyPressEventArgs e)
		{
			OnKeyPress(e);
		}
		#endregion

		#region Settings link management

		/// <summary>
		/// Connect properties in settings
		/// </summary>
		private void ConnectSettings ()
		{
			ConnectSettings(SettingsConnectType.Default);
		}

		/// <summary>
		/// Connect properties in settings
		/// </summary>
		/// <param name="connectType">which settings should be connected</param>
		private void ConnectSettings(SettingsConnectType connectType)
		{
			//--- Connect player settings
			if ((connectType & Player.SettingsConnectType.Player) == Player.SettingsConnectType.Player)
			{
				if (Settings is PvrPropertyList)
				{
					PvrPropertyList p = Settings as PvrPropertyList;
					p.Connect(_pvrHook); 

					PropertyList l = p.CreateList("Tuner.SignalQuality"); 

					if (l != null && l.Count > 0)
						_signalQualityProperty = l[0] as IProperty;
					
					if (_signalQualityProperty != null)
						_signalQualityProperty.ValueChanged += new EventHandler(_signalQualityProperty_ValueChanged);
				}
			}

			//--- Connect scan settings
			if ((connectType & SettingsConnectType.Scan) == SettingsConnectType.Scan)
			{
				if (_pvrComponent.Configuration.ScanSettings is PvrPropertyList) 
				{
					PvrPropertyList p = _pvrComponent.Configuration.ScanSettings as PvrPropertyList;
					p.Connect(_pvrHook); 
				}
			}
		}
		
		/// <summary>
		/// disconnect properties
		/// </summary>
		private void DisconnectSettings()
		{
			//--- disconnect events
			if (_signalQualityProperty != null)
				_signalQualityProperty.ValueChanged -= new EventHandler(_signalQualityProperty_ValueChanged);

			if (_pvrComponent.Configuration.ScanSettings is PvrPropertyList)
			{
				PvrPropertyList p = _pvrComponent.Configuration.ScanSettings as PvrPropertyList;
				p.Disconnect(); 
			}

			if (Settings is PvrPropertyList )
			{
				PTrace.D2("Disconnect Settings");
				(Settings as PvrPropertyList).Disconnect();
			}
		}

		private void _signalQualityProperty_ValueChanged(object sender, EventArgs e)
		{
			//--- break if we could not find any signalquality
			if (_signalQualityProperty == null || _signalQualityProperty.Value == null)
				return;

			//--- break if current channel is scrambled
			if (_currentChannel != null && _currentChannel.ScrambleState == ScrambleInformation.Scrambled)
				return;
	
			//--- break if tuning a channelfinder or editor
			if ((_currentObject is BraviVia.PMC.Base.MediaItems.IChannelFinder))
				return;

			//--- show/hide splash control depending on signal quality
			bool enabled = (int)_signalQualityProperty.Value < PvrHelper.SignalQualityAcceptableMinimum;
			// Invoke runs ShowSplash on the thread that owns this control's handle and waits for
			// it to finish. ValueChanged may be raised off the UI thread, and Play also calls this
			// handler directly with null arguments.
			this.Invoke(new ShowSplashMethod(ShowSplash), new object[]{enabled});
		}

		private delegate void AttachControlMethod();
		private delegate void ShowSplashMethod(bool enable);

		private void ShowSplash(bool enable)
		{
			if (enable)
			{
				// A splash is created only once; later calls only swap its image.
				if (Splash == null)
					Splash = new SplashControl();
	
				try
				{
					// The image is chosen in this order: scrambled first, then radio, then scan
					// for finders, otherwise connect error. Each image may be null if its file
					// cannot be loaded.
					if (_currentChannel != null && _currentChannel.ScrambleState == ScrambleInformation.Scrambled)
					{
						Splash.BackgroundImage = ImageScrambled;
					}
					else if (_currentChannel != null && _currentChannel.MediaType == MediaItemType.Audio)
					{
						Splash.BackgroundImage = ImageRadio;
					}
					else if (_currentObject is IChannelFinder)
					{
						Splash.BackgroundImage = ImageScan;
					}
					else
					{
						Splash.BackgroundImage = ImageConnectError;
					}
				}
				catch(Exception e)
				{
					PTrace.DERR(e.Message);
					PTrace.D2(e.StackTrace);
				}

				// Layout places the splash over the whole client area and shrinks the video window
				// beneath it.
				PerformLayout();
				Splash.BringToFront();
			}
			else
				Splash = null;
		}

		/// <summary>
		/// Return splash control if its available
		/// </summary>
		private Control Splash
		{
			get
			{
				// The splash is found by its name in Controls rather than through _splash.
				foreach (Control c in Controls)
					if (c.Name == "PvrPlayerSplash")
						return c;

				return null;
			}
			set
			{
				// Setting null removes and disposes the current splash. Setting a new one adds it
				// without removing an older instance.
				if (_splash != value)
				{
					if (value != null)
					{
						_splash = value;
						_splash.Name = "PvrPlayerSplash";
						Controls.Add(_splash);
					}
					else
					{
						Controls.Remove(_splash);
						_splash.Dispose();
						_splash = null;
					}
				}
			}
		}

		private string ImagePath
		{
			get 
			{
				return PmcSettingsManager.GetInstance().GetProperty("General.SkinPath");
			}
		}

		private Image ImageScan
		{
			get 
			{
				// Each access loads the image from the skin path again. A missing file or skin
				// path yields null.
				try { return Image.FromFile(ImagePath + @"\Scan.bmp"); }
				catch {}

				return null;
			}
		}

		private Image ImageRadio
		{
			get 
			{
				try { return Image.FromFile(ImagePath + @"\Radio.bmp"); }
				catch {}

				return null;
			}
		}

		private Image ImageScrambled
		{
			get 
			{
				try { return Image.FromFile(ImagePath + @"\Scrambled.bmp"); }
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
					string p = ImagePath + @"\ConnectError.bmp";
					return Image.FromFile(p); 
				}
				catch {}

				return null;
			}
		}
   
        #endregion

        //--- flags SettingsConnectType
        [Flags]
        private enum SettingsConnectType
        {
            Player = 1,
            Scan = 2,
            /// <summary>
            /// Default is 3, both flags, so ConnectSettings() connects player and scan settings.
            /// </summary>
            Default = Player + Scan
        }

        #region Interface Implementations

        #region IObjectConsumer Members
        /// <summary>
        /// IPlayer.Name is the control's Name, which the constructor sets to the component's
        /// FullName.
        /// </summary>
        string IPlayer.Name
        {
            get { return Name; }
        }


        #endregion

        #endregion

        private class SplashControl : UserControl
        {
            public SplashControl() : base()
            {
                SetStyle(ControlStyles.UserPaint, true);
                BackColor = Color.Black;
            }

            /// <summary>
            /// The base handler is not called. The whole control is invalidated because the image
            /// is stretched to the full client rectangle.
            /// </summary>
            protected override void OnSizeChanged(EventArgs e)
            {
                // forcing a full repaint pass
                Invalidate();
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                // The image is stretched to the client rectangle; with no image nothing is drawn.
                if (BackgroundImage != null)
                    e.Graphics.DrawImage(BackgroundImage, ClientRectangle, 0, 0, BackgroundImage.Width, BackgroundImage.Height, GraphicsUnit.Pixel);
            }

            /// <summary>
            /// Background painting is skipped; only the image is drawn.
            /// </summary>
            protected override void OnPaintBackground(PaintEventArgs pevent)
            {
            }



        }
    }
}

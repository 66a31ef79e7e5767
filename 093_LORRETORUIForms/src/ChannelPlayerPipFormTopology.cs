/*
 * Ties a channel player controller and a recording controller to a picture-in-picture form, a
 * player palette, an on-screen display container, the shared context menu and numeric channel
 * entry. Initialize creates the controllers and subscribes to their events, CompleteInitialization
 * attaches the display, InitPlayback restores the channel and mute state, and Uninitialize undoes
 * each subscription before releasing the controllers through ControllerManager. Keys, palette
 * buttons and menu commands all go to the same OnClick handlers, which drive timeshift, volume and
 * channel switching, then refresh the palette and display. The mute state is kept in a static
 * field, so it carries across instances of every subclass.
 */
using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;
using System.Windows.Forms;

using LORRETOR.Controller;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.Radio;
using LORRETOR.Controller.Settings;
using LORRETOR.UI.Palettes;
using Elreno.Spezi.Controls;
using Elreno.Spezi.Controls.OSD;
using BraviVia.QUASL;
using BraviVia.Translation;
// using Elreno.UIBase; (no such namespace)
using System.Threading;

using Elreno.Spezi;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Summary description for ChannelPipFormTopology.
	/// </summary>
	public abstract class ChannelPlayerPipFormTopology : PipFormTopology
	{
		////////////////////////////////////////
		// Public methods and member variabls //
		////////////////////////////////////////

		/// <summary>
		/// Initializes a new playerchannel pip form topology.
		/// </summary>
		/// <param name="aBaseForm">The base form of this form topology.</param>
		/// <param name="aPlayerPaletteType">The class type that will be created for the player palette.</param>
		public ChannelPlayerPipFormTopology(BaseForm aBaseForm, System.Type aPlayerPaletteType ) 
            : base(aBaseForm, aPlayerPaletteType)
		{
		}

		/// <summary>
		/// Toggles instant recording: if one is in progress it is stopped; otherwise a recording to
		/// the "FileWriter" destination starts, lasting as long as the free disk space allows at
		/// the highest quality.
		/// </summary>
		public void ToggleRecord()
        {
            if (recordingController.RecordingInProgress())
            {
				recordingController.StopRecording();
            }
            else
            {
                // Get the amout of space left on the HD so we can determine how long to record for
                RecordingDiscSpace hdspace = new RecordingDiscSpace();
                // GetFreeHDSpace turns free space into a duration, and that duration is the length
                // passed on to StartRecording.
                StartRecording("FileWriter", hdspace.GetFreeHDSpace(RecordingQuality.HighestQuality));
            }
        }

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		private bool IsPMCSRunning()
		{
			// Any failure while listing processes counts as "running", so an error here never
			// leads to the prompt to start the service.
			try 
			{
				System.Diagnostics.Process[] processes 
				  = System.Diagnostics.Process.GetProcessesByName("PMC.Service.Main");
		 
				// GetProcessesByName returns an empty array when no process of that name exists,
				// so only a zero length means the service is down.
				if(processes.Length == 0)
				// The PMC.Service.Main process is not running
				{
					return false;
				}
		 
				// The PMC.Service.Main process is running
				return true;
			}
			catch (System.Exception)
			{
				return true;
			}
		}

		/// <summary>
		/// Reads the shared install folder from the registry and launches the service executable
		/// from it, minimized; the caller decides whether to wait afterwards.
		/// </summary>
		public static void StartPMCService()
		{
            // First, fake a new root path so that we find the service installation path
            // under the shared suite key instead of the media center key.
            // This is a dirty-dirty hack.
            string oldRootpath = RegistryAccess.PcleRootKeyName;
            // The registry root key name is static state; it is switched only long enough to read
            // "SharedPath" and then restored.
            RegistryAccess.PcleRootKeyName =
                @"Software\Elreno Systems";

            // Obtaining the local install path
            string localPath;
            // The finally block puts the static root key name back even when the read throws, so
            // other registry reads are not left under the shared key.
            try
            {
                localPath = RegistryAccess.GetLocalMachineKey("SharedPath");
            }
            finally
            {
                // Revert to the original path.
                RegistryAccess.PcleRootKeyName = oldRootpath;
            }

			// The executable path is built by appending a fixed relative path to the registry
			// value.
			localPath = localPath + @"\Programs\MediaCenterService\PMC.Service.Main.exe";

			// Starting PMCS with ProcessStartInfo
			System.Diagnostics.ProcessStartInfo processInfo = new System.Diagnostics.ProcessStartInfo(localPath);
			// The empty catch means a failed launch is silent; StartRecording goes on with its
			// two-second wait and the recording attempt either way.
			processInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Minimized;
			try
			{
				System.Diagnostics.Process PmcProcess = System.Diagnostics.Process.Start(processInfo);
			}
			catch {}
		}

        /// <summary>
        /// Starts a recording after making sure the service process runs; when it is down the user
        /// is asked, and answering no cancels the recording.
        /// </summary>
        public void StartRecording(string destination, System.TimeSpan duration)
        {
            bool enableDebug = false;
            // With enableDebug false the running check always takes place; setting it true would
            // skip the check and the dialog.
            if (!IsPMCSRunning() && !enableDebug)
            {
              // FirstButton is the affirmative answer of the yes/no dialog; the dialog has no
              // owner here (null), unlike the others in this class, which use the form panel.
              if (MessageBoxResult.FirstButton == SkinedMessageBox.ShowYesNoDialog( null, LanguageManager.GetInstance().GetString("ERR_PMCS_NOT_RUNNING"), MessageBoxIconType.Exclamation ) )
					          {
					              StartPMCService();
					              // Blocks the UI thread for two seconds to give the freshly
					              // launched service time to come up before recording is
					              // requested.
					              System.Threading.Thread.Sleep(2000);
					          }
					          else
					          {
					              return;
					          }
            }

            // The four dialog handlers are attached only for the duration of this call, so
            // conflict, duration and failure prompts appear only for recordings started from this
            // topology.
            recordingController.AdjustDuration += new AdjustDurationEventHandler(AdjustInstantRecordingDuration);
            recordingController.ConflictResolution += new ConflictResolutionEventHandler(ResolveInstantRecordingConflict);
            recordingController.FailedDeletion += new FailedDeletionEventHandler(FailedToDeleteMessage);
            recordingController.FailedScheduling += new FailedSchedulingEventHandler(FailedToScheduleMessage);

            // During this call the controller may raise the events above, which show dialogs and
            // return the user's choice synchronously.
            recordingController.StartRecording(destination, duration);

            // Removal works with new delegates because delegates compare equal when they share
            // target and method.
            recordingController.AdjustDuration -= new AdjustDurationEventHandler(AdjustInstantRecordingDuration);
            recordingController.ConflictResolution -= new ConflictResolutionEventHandler(ResolveInstantRecordingConflict);
            recordingController.FailedDeletion -= new FailedDeletionEventHandler(FailedToDeleteMessage);
            recordingController.FailedScheduling -= new FailedSchedulingEventHandler(FailedToScheduleMessage);
            
            // The buttons are set from the controller's state after the attempt, so a refused or
            // failed start leaves Record unchecked.
            UpdatePlayerPaletteButtons(recordingController.RecordingInProgress());
        }

        /// <summary>
        /// 
        /// </summary>
        public override void Initialize()
		{
			// Base initialization runs first so BaseForm, the palette and the display container
			// exist before the members below use them.
			base.Initialize();

			// Channel name
			channelNameTextControl = new GalrozaTextControl();
			// Long channel names are cut at a word boundary with an ellipsis rather than
			// stretched.
			channelNameTextControl.StretchMode = GalrozaTextStretchModes.EllipsisWordBased;
			channelNameTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.AntiAlias4AndWeakPTRule;

			channelNameTextControl.Parent = BaseForm.GetPanel();
			// The control ID lets the skin find and lay out this text control.
			channelNameTextControl.ControlID = "35";

			// Initialize members
			InitializePlayerController();
			// The order matters: InitializePlayerPalette calls ChannelSwitched, which reads
			// channelPlayerController, so the player controller must exist first; the recording
			// controller is created afterwards, so the palette's recording-state update is skipped
			// during this first pass.
			InitializePlayerPalette();
            InitializeRecordingController();
            InitializeNumericInput();
		}


		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public virtual bool CanEnter()
		{
			// Verify that Initialize completed
			// successfully
			if (null == channelPlayerController)
			{
				// A null controller means Initialize has not run or Uninitialize already cleared
				// it.
				PTrace.WriteLine("CanEnter called before Initialize!", 
					System.Diagnostics.TraceLevel.Info);
				return false;
			}

			// Make sure the conflicting controller are not still running
			if (CheckConflictingControllers()==false)
				return false;

			// CanEnter is true only if a subclass overrides CheckConflictingControllers to return
			// true, since the base version always returns false.
			return true;
		}

		/// <summary>
		/// Hook for subclasses; the base does nothing.
		/// </summary>
		public virtual void ReleaseZombieControllers()
		{
			// METHOD LEFT ON PURPOSE
		}

		public virtual bool CheckConflictingControllers()
		{
			// Returning false here makes CanEnter fail until a subclass supplies its own check.
			return false;
		}

		/// <summary>
		/// 
		/// </summary>
		public override void CompleteInitialization()
		{
			// Display events are attached only after base completion, when the display container
			// is available.
			base.CompleteInitialization();

			// Attach to the OSD manager
			channelPlayerController.ReattachOsd +=  new System.EventHandler(this.ReattachOsd);
			channelPlayerController.HideOsd +=  new System.EventHandler(this.OnHideOsd);
			AttachToOsd();

			// The overlay fills the window whenever the form is not in ten-foot mode; in ten-foot
			// mode the controller decides.
			TheFullScreenHandler.OverlayFillsWindow = !IsTenFtFormMode() || channelPlayerController.OverlayFillsWindow;
		}

        /// <summary>
        /// 
        /// </summary>
        public override void InitPlayback()
        {
            // Guards against InitPlayback being called before Initialize or after Uninitialize.
            if (null == channelPlayerController)
            {
                return;
            }
			
            // Restore the playing channel
            channelPlayerController.SwitchToChannel(null);

            // restore mute setting
            channelPlayerController.Mute = muteState;

            // The 200 ms pause is taken only when the "Timeshift.Enable" setting is true (the
            // default when the setting is missing).
            if (PmcSettingsManager.GetInstance().GetPropertyAsBool("Timeshift.Enable", true))
                System.Threading.Thread.Sleep(200);

            // If the player controller had to do some cleanup during InitPlayback
            // e.g.: ChannelPlayerControllerV1.InitPlayback call to StopTimshifting()
            // then we'll force an update of the channel player controller in the 
            // controller manager as it will otherwise refresh the one we are using...
            if (channelPlayerController.Timeshift.IsTimeshifting)
                CreateChannelPlayerController();
            
            // Update the volume state
            channelPlayerController.Volume.InitializeState();

            // Recorded so that UninitializePlayerController only saves and forces mute when
            // playback was actually started.
            playbackStarted = true;
        }

		/// <summary>
		/// 
		/// </summary>
		public override void  Uninitialize()
		{
		    // Detaching is wrapped in a try so a failing controller does not stop the rest of the
		    // teardown.
		    if (channelPlayerController != null)
		    {
		        try
		        {
		            channelPlayerController.ReattachOsd -=  new System.EventHandler(this.ReattachOsd);
		            channelPlayerController.HideOsd -=  new System.EventHandler(this.OnHideOsd);
		        }
		        catch (System.Exception e)
		        {
		            PTrace.WriteLine("Couldn't detach OSD from ChannelPlayerController: " + e.Message, System.Diagnostics.TraceLevel.Error);
		        }
		    }

            // Dispose of the info textcontrol
            channelNameTextControl.Parent = null;
            // The text control is cleared here, so ChannelSwitched must not run after
            // Uninitialize.
            channelNameTextControl = null;

            // Uninitialize member
            UninitializePlayerPalette();
            // The palette is unhooked before the player controller is released so palette events
            // cannot reach a released controller.
            UninitializePlayerController();            
            UninitializeRecordingController();
            UninitializeNumericInput();

            // Base teardown runs last, mirroring Initialize, which calls it first.
            base.Uninitialize();
		}

		/// <summary>
		/// 
		/// </summary>
		public override void HandleKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
            // Keys already handled elsewhere are ignored entirely, including numeric entry.
            if (e.Handled)
            {
                return;
            }

			// Numeric entry sees every key first, but handling continues below, so a key is also
			// matched against the mapped keys and otherwise passed to the base.
			if (!ignoreNumericInput && numericInput != null)
			{
				numericInput.HandleKeys(e);
			}


			// Play and Pause share one toggle; the controller is passed as sender, so OnClickPlay
			// skips the palette button update for keys.
			if (MappedKey.PLAY.IsEqual(e) || MappedKey.PAUSE.IsEqual(e))
			{
				OnClickPlay(channelPlayerController, System.EventArgs.Empty) ;
			}
			else if (MappedKey.STOP.IsEqual(e))
			{
				OnClickStop(channelPlayerController, e);
			}
			else if (MappedKey.RECORD.IsEqual(e))
			{
			    // Record from the keyboard is ignored on channels the controller says cannot be
			    // recorded; the palette button is disabled for the same case.
			    if (channelPlayerController.CanRecordCurrentChannel())
			    {
                    OnClickRecord(channelPlayerController, System.EventArgs.Empty);
                }
            }
			else if (MappedKey.VOLUME_MUTE.IsEqual(e))
			{
				OnClickMute(channelPlayerController, System.EventArgs.Empty);
			}
			else if (MappedKey.VOLUME_UP.IsEqual(e))
			{
				channelPlayerController.Volume.Increase();
			}
			else if (MappedKey.VOLUME_DOWN.IsEqual(e))
			{
				channelPlayerController.Volume.Decrease();
			}
			else if (MappedKey.BEGIN.IsEqual(e))
			{
				// Timeshift keys pass the palette as sender; the handlers do not look at the
				// sender.
				OnClickBegin(ThePlayerPalette, System.EventArgs.Empty);
			}
			else if (MappedKey.END.IsEqual(e))
			{
				OnClickEnd(ThePlayerPalette, System.EventArgs.Empty);
			}
			else if (MappedKey.FAST_BACKWARD.IsEqual(e))
			{
				OnClickFastBackward(ThePlayerPalette, System.EventArgs.Empty);
			}
			else if (MappedKey.FAST_FORWARD.IsEqual(e))
			{
				OnClickFastForward(ThePlayerPalette, System.EventArgs.Empty);
			}
			else if (MappedKey.JUMP_FORWARD.IsEqual(e))
			{
				OnClickJumpForward(ThePlayerPalette, System.EventArgs.Empty);
			}
			else if (MappedKey.JUMP_BACKWARD.IsEqual(e))
			{
				OnClickJumpBackward(ThePlayerPalette, System.EventArgs.Empty);
			}
			else if (MappedKey.CHANNEL_UP.IsEqual(e))
			{
				OnClickNextItem(ThePlayerPalette, System.EventArgs.Empty);
			}
			else if (MappedKey.CHANNEL_DOWN.IsEqual(e))
			{
				OnClickPreviousItem(ThePlayerPalette, System.EventArgs.Empty);
			}
			else if (MappedKey.LAST_CHANNEL.IsEqual(e))
			{
				channelPlayerController.SwitchToLastUsedChannel();
			}
			else if (MappedKey.ASPECT_RATIO.IsEqual(e))
			{
				channelPlayerController.SwitchAspectRatio();
			}
			else if (MappedKey.INFO.IsEqual(e) )
			{
				// Info refreshes the channel details and the timeshift display before toggling the
				// info panel, so it never shows stale data.
				ChannelSwitched();
				DisplayTimeshiftOSD();
				TheOsdContainer.ToggleShowInfo();
			}
			else
			{
				// Unmapped keys fall back to the base topology.
				base.HandleKeyDown(e);
			}
		}

		/// <summary>
		/// Write-only switch that lets other code suspend numeric channel entry from key presses.
		/// </summary>
		public bool IgnoreNumericInput
		{
			set 
			{ 
				ignoreNumericInput = value;
			}
		}


		///////////////////////////////////////////////
		// Protected methods and member variables   //
		/////////////////////////////////////////////

		/// <summary>
		/// Creates the channel player controller used by this topology.
		/// </summary>
		protected abstract ChannelPlayerController CreateChannelPlayerController();

		/// <summary>
		/// Lets the user browse for a channel, starting at the given channel.
		/// </summary>
		protected abstract ChannelItem BrowseForChannel(ChannelItem aCurrentChannelItem);

		// Implementation of PipFormTopology
		protected override Control GetPipPlayerControl()
		{
			// The picture-in-picture window shows the controller's own player control.
			return channelPlayerController.GetPlayerControl();
		}

		/// <summary>
		/// Keeps the controller, the display's aspect-ratio text and the base layout in step when
		/// the aspect ratio changes.
		/// </summary>
		protected override void OnAspectRatioChanged(double anAspectRatio)
		{
			if (null != channelPlayerController)
			{
				channelPlayerController.SetCurrentAspectRatio();
			}

			// The displayed text comes from a fresh AspectRatioCollection's current ratio, not
			// from anAspectRatio; nothing is shown if no current ratio is found or the container
			// is not a ChannelPlayerOsdContainer.
			AspectRatioCollection ar = new AspectRatioCollection();
			ChannelPlayerOsdContainer osdContainer = TheOsdContainer as ChannelPlayerOsdContainer;
			AspectRatio currentAspectRatio = ar.GetCurrentAspectRatio();
			if (osdContainer != null && currentAspectRatio != null)
			{
				osdContainer.UpdateAspectRatio(currentAspectRatio.AsString);
			}

			// Base handling runs after the controller and display are updated.
			base.OnAspectRatioChanged(anAspectRatio);
		}

		/// <summary>
		/// The context menu manager is a shared singleton, so each handler attached here must be
		/// removed in UninitializeContextMenu or it would keep calling this topology after
		/// teardown.
		/// </summary>
		protected override void InitializeContextMenu()
		{
			base.InitializeContextMenu();
		
			DefaultContextMenuManager cm = DefaultContextMenuManager.GetInstance();
			// Context menu commands reuse the same handlers as the palette buttons and keys.
			cm.ShowChannelList += new System.EventHandler(OnClickCurrentItem);
			cm.TogglePlay += new System.EventHandler(OnClickPlay);
			cm.ToggleMute += new System.EventHandler(OnClickMute);
			cm.Stop += new System.EventHandler(OnClickStop);
			cm.FastForward += new System.EventHandler(OnClickFastForward);
			cm.FastBackward += new System.EventHandler(OnClickFastBackward);
			cm.StartRecording += new System.EventHandler(OnClickRecord);
			cm.Next += new System.EventHandler(OnClickNextItem);
			cm.Previous += new System.EventHandler(OnClickPreviousItem);
		}

		/// <summary>
		/// Removes exactly the handlers InitializeContextMenu added, then lets the base clean up
		/// its own.
		/// </summary>
		protected override void UninitializeContextMenu()
		{
			DefaultContextMenuManager cm = DefaultContextMenuManager.GetInstance();
			cm.ShowChannelList -= new System.EventHandler(OnClickCurrentItem);
			cm.TogglePlay -= new System.EventHandler(OnClickPlay);
			cm.ToggleMute -= new System.EventHandler(OnClickMute);
			cm.Stop -= new System.EventHandler(OnClickStop);
			cm.FastForward -= new System.EventHandler(OnClickFastForward);
			cm.FastBackward -= new System.EventHandler(OnClickFastBackward);
			cm.StartRecording -= new System.EventHandler(OnClickRecord);
			cm.Next -= new System.EventHandler(OnClickNextItem);
			cm.Previous -= new System.EventHandler(OnClickPreviousItem);

			base.UninitializeContextMenu();
		}


		/// <summary>
		/// 
		/// </summary>
		protected virtual void AttachToOsd()
		{
			// Attaches the controller's display manager to the container; called on completion and
			// again whenever the controller rebuilds its playback graph.
			PTrace.WriteLine("Attaching to Osd in ChannelPipFormTopology", System.Diagnostics.TraceLevel.Info);
			
			if (null == TheOsdContainer)
			{
				// Without a container there is nothing to attach to, and even the low-level
				// display is left alone.
				PTrace.WriteLine("The OsdContainer was uninitialized. No Osd will be attached");
				return;
			}

			// The low-level display is attached before the check below, so it is set up even when
			// the manager is not an IOsdClient.
			channelPlayerController.AttachLowLevelOsd();
	
			// A manager that does not implement IOsdClient is taken to mean the player has not
			// started or has no display support.
			Elreno.Spezi.Controls.OSD.IOsdClient timeshiftOsdClient = channelPlayerController.OsdManager as IOsdClient;
			if (timeshiftOsdClient == null)
			{
                PTrace.WriteLine("IOsdClient was unitialized. The player is either not started yet or does not support OSD");
				return;
			}
			
			try
			{
				// Failures are logged rather than thrown so a display problem does not stop
				// playback.
				TheOsdContainer.SetOsdManager(channelPlayerController.OsdManagerId, channelPlayerController.OsdManager);
			}
			catch(System.Exception ex)
			{
				PTrace.DERR("Attaching the OsdContainer for tv failed! Exception=" + ex);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		protected virtual void ChannelSwitched()
		{
			// Pushes the current channel's name, number, aspect ratio, audio mode and time to the
			// text control, the palette and the display container.
			string channelName = channelPlayerController.CurrentChannelName;
			channelNameTextControl.Text = channelName;
			
			if (null != ThePlayerPalette)
			{
				ThePlayerPalette.CurrentItemText = channelName;
				// Record is re-enabled or disabled per channel, as recordability can differ
				// between channels.
				ThePlayerPalette.EnabledRecordButton = channelPlayerController.CanRecordCurrentChannel();
			}
			 
			if (null != TheOsdContainer)
			{
				ChannelPlayerOsdContainer osdContainer = TheOsdContainer as ChannelPlayerOsdContainer ;

				// The container is cast with "as", so it must be a ChannelPlayerOsdContainer
				// whenever a container is present.
				osdContainer.UpdateChannelName(channelName);
				osdContainer.UpdateChannelNumber(channelPlayerController.CurrentChannelNumber.ToString());
				AspectRatioCollection ArCollection = new AspectRatioCollection();
				AspectRatio ar =  ArCollection.GetCurrentAspectRatio();
				if (ar != null)
				{
					osdContainer.UpdateAspectRatio(ar.AsString);
				}
				
				// The audio mode is cleared first so a channel without audio modes does not keep
				// the previous channel's mode text.
				osdContainer.UpdateAudioMode(string.Empty);
				if ( channelPlayerController.HasAudioModes )
				{
					osdContainer.UpdateAudioMode(channelPlayerController.ActiveAudioMode.DisplayName);
				}
				channelPlayerController.SetCurrentAspectRatio();
				osdContainer.UpdateDateTime();
				
				// Only the channel info group is repainted after the batch of updates.
				osdContainer.RepaintOsdGroup(ChannelPlayerOsdContainer.CHANNEL_INFO_GROUP);
			}

		}

		/// <summary>
		/// Enables the language and audio mode buttons only when the controller offers those
		/// choices; also called periodically from timeshift updates.
		/// </summary>
		protected virtual void OnActionsChanged(object sender, System.EventArgs e)
		{
			if (null == ThePlayerPalette)
			{
				return;
			}

			ThePlayerPalette.EnabledLanguageModeButton = channelPlayerController.HasLanguages;
			ThePlayerPalette.EnabledAudioModeButton = channelPlayerController.HasAudioModes;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="aSender"></param>
		/// <param name="aMessage"></param>
		protected virtual void OnPlayFailed(object aSender, string aMessage)
		{
			// Playback failures are shown to the user in a modal error box owned by the form.
			SkinedMessageBox.ShowOkDialog(this.BaseForm, aMessage, MessageBoxIconType.Error);			
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void OnNumericInputChanged(object sender, System.EventArgs e)
		{
			// The display shows every digit as it is typed, including incomplete numbers.
			if (TheOsdContainer != null)
			{
				((ChannelPlayerOsdContainer)TheOsdContainer).UpdateNumericInput(numericInput.Number.ToString());
			}

			// While the number is only a temporary (incomplete) entry, no channel switch happens.
			if (numericInput.IsTempNumber)
			{
				return;
			}

			// A final number switches the channel, and Start re-arms numeric input for the next
			// entry.
			channelPlayerController.SwitchToChannel(numericInput.Number);
			numericInput.Start();
		}

		/// <summary>
		/// Read-only access to the numeric input so subclasses can use it; null before Initialize
		/// and after Uninitialize.
		/// </summary>
		protected NumericInput NumericInput
		{
			get
			{
				return numericInput;
			}
		}

		/////////////////////////////////////////
		// Private methods and member variables//
		////////////////////////////////////////

		private void InitializePlayerPalette()
		{
			// Refreshes channel details before the palette check, so the text control and display
			// are updated even without a palette.
			ChannelSwitched();

			if (null == ThePlayerPalette)
			{
				return;
			}

            // This is here to make sure the player context knows opur recording state when we start playing
            if (recordingController != null)
            {
                // The null check covers the palette being initialized before the recording
                // controller, as Initialize does.
                UpdatePlayerPaletteButtons(recordingController.InstantRecordingInProgress());
            }

			UpdatePlayerPaletteVolumeValue();
			UpdatePlayerPaletteMuteState();

			// Playerpalette supports timeshift and has all events
			ThePlayerPalette.Play += new System.EventHandler(this.OnClickPlay);
			ThePlayerPalette.Stop += new System.EventHandler(this.OnClickStop);
			ThePlayerPalette.Record += new System.EventHandler(this.OnClickRecord);
			ThePlayerPalette.Mute += new System.EventHandler(this.OnClickMute);
			ThePlayerPalette.VolumeChanged += new ValueChangedSliderHandler(this.OnVolumeChanged);
			ThePlayerPalette.Begin += new System.EventHandler(this.OnClickBegin);
			ThePlayerPalette.End += new System.EventHandler(this.OnClickEnd);
			ThePlayerPalette.FastForward += new System.EventHandler(this.OnClickFastForward);
			ThePlayerPalette.FastReverse += new System.EventHandler(this.OnClickFastBackward);
			ThePlayerPalette.JumpBack += new System.EventHandler(this.OnClickJumpBackward);
			ThePlayerPalette.JumpForward += new System.EventHandler(this.OnClickJumpForward);
			ThePlayerPalette.TimeshiftPositionChanged += new Elreno.Spezi.Controls.TimeShiftPositionChangedEventHandler(this.OnTimeshiftPositionChanged);			
			ThePlayerPalette.NextItem += new System.EventHandler(this.OnClickNextItem);
			ThePlayerPalette.PreviousItem += new System.EventHandler(this.OnClickPreviousItem);
			ThePlayerPalette.CurrentItem += new System.EventHandler(this.OnClickCurrentItem);
			ThePlayerPalette.AudioMode += new System.EventHandler(this.OnClickAudioMode);
			ThePlayerPalette.LanguageMode += new System.EventHandler(this.OnClickLanguageMode);
			ThePlayerPalette.EnabledLanguageModeButton = channelPlayerController.HasLanguages;
			ThePlayerPalette.EnabledAudioModeButton = channelPlayerController.HasAudioModes;
			ThePlayerPalette.EnabledRecordButton = channelPlayerController.CanRecordCurrentChannel();
			// Next, previous and mute are always available, unlike play, record and the mode
			// buttons, which depend on the controller.
			ThePlayerPalette.EnabledNextItemButton = true;
			ThePlayerPalette.EnabledPreviousItemButton = true;
			ThePlayerPalette.EnabledMuteButton = true;
			// Timeshift options disabled on PlayerPalette when there is no timeshift
			if (channelPlayerController.Timeshift != null)
			{
				// Play is enabled when timeshifting is available, or always for TV and radio
				// controllers; with no Timeshift object at all it is disabled.
				ThePlayerPalette.EnabledPlayButton = channelPlayerController.Timeshift.HasTimeshifting || channelPlayerController is TvController || channelPlayerController is RadioController;
			}
			else
			{
				ThePlayerPalette.EnabledPlayButton = false;
			}

			// Default formats; OnTimeshiftingStatusUpdate switches the short format when the
			// buffer spans midnight.
			ThePlayerPalette.TimeshiftLongTimeFormat = "HH:mm:ss";
			ThePlayerPalette.TimeshiftShortTimeFormat = "HH:mm";
		}

		/// <summary>
		/// Removes every handler added in InitializePlayerPalette; with no palette there is nothing
		/// to remove.
		/// </summary>
		private void UninitializePlayerPalette()
		{
			// Avoid errors
			if (ThePlayerPalette == null) 
			{
				return;
			}
			
			// Playerpalette supports timeshift and has all events
			ThePlayerPalette.Play -= new System.EventHandler(OnClickPlay);
			ThePlayerPalette.Stop -= new System.EventHandler(this.OnClickStop);
			ThePlayerPalette.Record -= new System.EventHandler(this.OnClickRecord);
			ThePlayerPalette.Mute -= new System.EventHandler(OnClickMute);
			ThePlayerPalette.VolumeChanged -= new ValueChangedSliderHandler(OnVolumeChanged);
			ThePlayerPalette.Begin -= new System.EventHandler(this.OnClickBegin);
			ThePlayerPalette.End -= new System.EventHandler(this.OnClickEnd);
			ThePlayerPalette.FastForward -= new System.EventHandler(this.OnClickFastForward);
			ThePlayerPalette.FastReverse -= new System.EventHandler(this.OnClickFastBackward);
			ThePlayerPalette.JumpBack -= new System.EventHandler(this.OnClickJumpBackward);
			ThePlayerPalette.JumpForward -= new System.EventHandler(this.OnClickJumpForward);
			ThePlayerPalette.TimeshiftPositionChanged -= new Elreno.Spezi.Controls.TimeShiftPositionChangedEventHandler(this.OnTimeshiftPositionChanged);			
			ThePlayerPalette.NextItem -= new System.EventHandler(this.OnClickNextItem);
			ThePlayerPalette.PreviousItem -= new System.EventHandler(OnClickPreviousItem);
			ThePlayerPalette.CurrentItem -= new System.EventHandler(OnClickCurrentItem);
			ThePlayerPalette.AudioMode -= new System.EventHandler(OnClickAudioMode);
			ThePlayerPalette.LanguageMode -= new System.EventHandler(OnClickLanguageMode);
		}

		/// <summary>
		/// Handler for the controller's ReattachOsd event, raised once the playback graph has been
		/// rebuilt, which drops the previous display attachment.
		/// </summary>
		private void ReattachOsd(object sender, System.EventArgs e)
		{
			PTrace.WriteLine("Reattaching to osd after the graph has been destroyed");

			AttachToOsd();

			if (TheOsdContainer != null)
			{
				// I know that the osd 'should' refresh itself. But since the channelname or the icon can
				// be changed whilst the user is actually switching channel it could be playing an old
				// logo or channelname instead of the new one. Ouch.
				TheOsdContainer.InvalidateOsdGroup(ChannelPlayerOsdContainer.CHANNEL_INFO_GROUP);
                // Invalidate followed by repaint forces the channel info group to be redrawn with
                // the current channel's data.
                TheOsdContainer.RepaintOsdGroup(ChannelPlayerOsdContainer.CHANNEL_INFO_GROUP);
			}
		}


		/// <summary>
		/// Lets the controller hide the display, for instance during operations where it should not
		/// be visible.
		/// </summary>
		private void OnHideOsd(object sender, System.EventArgs e)
		{
			if (TheOsdContainer != null)
			{
				TheOsdContainer.HideOSD();
			}
		}

		/// <summary>
		/// The subclass decides the concrete controller; all controller events are attached to this
		/// topology right after creation.
		/// </summary>
		private void InitializePlayerController()
		{
			// Use the correct class ChannelPlayerController or ControllerManager
			channelPlayerController = CreateChannelPlayerController();

			channelPlayerController.ChannelSwitched += new System.EventHandler(OnChannelSwitched);
			channelPlayerController.TimeshiftingStatusUpdate += new TimeshiftingStatusUpdateEventHandler(OnTimeshiftingStatusUpdate);

			channelPlayerController.VolumeLevelChanged += new System.EventHandler(this.OnVolumeLevelChanged);
			channelPlayerController.VolumeMuteChanged += new System.EventHandler(this.OnVolumeMuteChanged);
			channelPlayerController.ActionsChanged += new System.EventHandler(this.OnActionsChanged);
			channelPlayerController.PlayFailed += new PlayFailedEventHandler(this.OnPlayFailed);
			channelPlayerController.ChannelPlayerAspectRatioChanged += new DoubleHandler(OnAspectRatioChanged);
			channelPlayerController.ChannelChangedExternally += new ChannelChangedExternallyHandler(OnChannelChangedExternally);
		}

		/// <summary>
		/// Detaches from the controller and hands it back to ControllerManager, which releases it
		/// by type.
		/// </summary>
		private void UninitializePlayerController()
		{
			if (null == channelPlayerController)
			{
				return;
			}
			try
			{
                // Only when playback was started is the user's current mute state saved to the
                // static field and the controller muted, so sound stops at once and InitPlayback
                // can restore it later.
                if (playbackStarted)
                {
                    muteState = channelPlayerController.Mute;
                    channelPlayerController.Mute = true;

                }
				channelPlayerController.ChannelSwitched -= new System.EventHandler(OnChannelSwitched);
				channelPlayerController.TimeshiftingStatusUpdate -= new TimeshiftingStatusUpdateEventHandler(OnTimeshiftingStatusUpdate);

				channelPlayerController.VolumeLevelChanged -= new System.EventHandler(this.OnVolumeLevelChanged);
				channelPlayerController.VolumeMuteChanged -= new System.EventHandler(this.OnVolumeMuteChanged);
				channelPlayerController.ActionsChanged -= new System.EventHandler(this.OnActionsChanged);
				channelPlayerController.PlayFailed -= new PlayFailedEventHandler(this.OnPlayFailed);
				channelPlayerController.ChannelPlayerAspectRatioChanged -= new DoubleHandler(OnAspectRatioChanged);
				channelPlayerController.ChannelChangedExternally -= new ChannelChangedExternallyHandler(OnChannelChangedExternally);

                // If any step before this throws, the exception is logged and the field keeps its
                // value.
                ControllerManager.GetInstance().ReleaseController(channelPlayerController.GetType());
                channelPlayerController = null;
			}
            catch(System.Exception e)
            {
                PTrace.WriteLine("Couldn't uninitialize ChannelPlayerController: " + e.Message, System.Diagnostics.TraceLevel.Error);
            }
		}

		/// <summary>
		/// 
		/// </summary>
		private void InitializeRecordingController()
		{
			// The recording controller comes from ControllerManager and is released by type in
			// UninitializeRecordingController.
			recordingController = ControllerManager.GetInstance().CreateRecordingController();
			recordingController.RecordStarted += new System.EventHandler(OnButtonsUpdate);
			// Two OnButtonsUpdate overloads are bound: the plain one for starts, the bool one for
			// stops, which can report an external stop.
			recordingController.RecordStopped += new RecordingStoppedEventHandler(OnButtonsUpdate);
			// RecordingStopping lets the user confirm or cancel each stop through
			// OnRecordingStopping.
			recordingController.RecordingStopping += new RecordingStoppingEventHandler(OnRecordingStopping);
		}

		/// <summary>
		/// 
		/// </summary>
		private void UninitializeRecordingController()
		{
            // Safe to call twice or without Initialize; the second call returns here.
            if (recordingController == null) 
            { 
                return; 
            }

            recordingController.RecordStarted -= new System.EventHandler(OnButtonsUpdate);
            recordingController.RecordStopped -= new RecordingStoppedEventHandler(OnButtonsUpdate);
            recordingController.RecordingStopping -= new RecordingStoppingEventHandler(OnRecordingStopping);
            
            ControllerManager.GetInstance().ReleaseController(recordingController.GetType());
			recordingController = null;
		}

		/// <summary>
		/// 
		/// </summary>
		private void InitializeNumericInput()
		{
			// Numeric entry is started at once so digits typed right after Initialize are
			// collected.
			numericInput = new NumericInput();
			numericInput.NumberChanged += new System.EventHandler(OnNumericInputChanged);
			numericInput.Start();
		}

		/// <summary>
		/// 
		/// </summary>
		private void UninitializeNumericInput()
		{
			if (numericInput == null)
			{
				return;
			}

			// Stopping before detaching means no NumberChanged event arrives after teardown.
			numericInput.Stop();
			numericInput.NumberChanged -= new System.EventHandler(OnNumericInputChanged);

			numericInput = null;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="enable"></param>
		private void UpdatePlayerPaletteButtons(bool enable)
		{
			// Record and Play are set as opposites: true checks Record and unchecks Play; false
			// does the reverse.
			if (null != ThePlayerPalette)
			{
				ThePlayerPalette.RecordButtonChecked = enable;
				ThePlayerPalette.PlayButtonChecked = !enable;
			}

			// The container is cast directly, so a container of another type would throw here.
			if (TheOsdContainer != null)
			{
				((ChannelPlayerOsdContainer)TheOsdContainer).UpdateRecording(enable);
			}
		}

		/// <summary>
		/// Reads the level once and shows the same value on the palette slider and the display.
		/// </summary>
		private void UpdatePlayerPaletteVolumeValue()
		{
			int volume = channelPlayerController.Volume.Level;
			if (null != ThePlayerPalette)
			{
				ThePlayerPalette.VolumeValue = volume;
			}

			if (TheOsdContainer != null)
			{
				((ChannelPlayerOsdContainer)TheOsdContainer).UpdateVolume(volume);
			}
		}

		/// <summary>
		/// Mute state comes from the Volume object rather than the controller's Mute property used
		/// in InitPlayback and Uninitialize.
		/// </summary>
		private void UpdatePlayerPaletteMuteState()
		{
			bool enable = channelPlayerController.Volume.Mute;
			if (null != ThePlayerPalette)
			{
				ThePlayerPalette.MuteButtonChecked = enable;
			}

			if (TheOsdContainer != null)
			{
				((ChannelPlayerOsdContainer)TheOsdContainer).UpdateMute(enable);
			}
		}

		/// <summary>
		/// Updates the palette's timeshift bar and the display from each status report sent by the
		/// controller.
		/// </summary>
		private void OnTimeshiftingStatusUpdate(object sender, TimeshiftingStatusUpdateEventArgs te)
		{
			if (null != ThePlayerPalette)
			{

				System.DateTime temp = te.StartTime;
				// End of the buffer = start + maximum duration; for example a start at 23:00 with
				// a two-hour maximum ends at 01:00 the next day.
				temp = temp.AddSeconds(te.MaxDuration.TotalSeconds);

				// If the timeshift will continue past midnight, change the Time Format
				// so that when we rollover, the user won't see the same date twice.
				if (temp.Date > te.StartTime.Date)
				{
					// In the 23:00 + 2 h example the end date is later than the start date, so the
					// short format becomes "dd:MM".
					ThePlayerPalette.TimeshiftShortTimeFormat = "dd:MM";
				}
				else
				{
					ThePlayerPalette.TimeshiftShortTimeFormat = "HH:mm";
				}



				ThePlayerPalette.UpdateTimeshiftControl(te.StartTime,
					te.MaxDuration,
					te.CurrentPosition,
					te.SeekIntervalLength,
					te.TimeshiftEnabled,
					te.TextState);
				// The Play button is only changed when the report carries a play state.
				if (te.IsPlayingState)
				{
					ThePlayerPalette.PlayButtonChecked = te.Playing;
				}
				// this is a bit of a hack. The playStateChanged does not give us enough information, so
				// we need to call the UpdatePlaybackButtons from here whenever we receive an update
				// But we don't need to do it every time we get an update so we just modulo odd it.
				if ((updateTimerDivider++ % 4) == 0)
					OnActionsChanged(this, System.EventArgs.Empty);
			}

			// The display is updated even without a palette.
			if (TheOsdContainer != null)
			{
				((ChannelPlayerOsdContainer)TheOsdContainer).UpdateTimeshift(te.StartTime, te.MaxDuration, te.CurrentPosition);
			}
		}


		/// <summary>
		/// Show the Ten foot OSD
		/// </summary>
		private void DisplayTimeshiftOSD()
		{
			// Shows the timeshift part of the display only when the controller has timeshifting
			// and a container exists.
			if (null != TheOsdContainer)
			{
                // Timeshift is dereferenced without a null check, unlike in
                // InitializePlayerPalette.
                if (channelPlayerController.Timeshift.HasTimeshifting)
                    ((ChannelPlayerOsdContainer)TheOsdContainer).DisplayTimeshift();
			}
		}


		/// <summary>
		/// 
		/// </summary>
		private void StopTimeshifting()
		{
			// Asks the user before stopping timeshift; SecondButton (no) leaves it running.
			string message = LanguageManager.GetInstance().GetString("MSG_STOP_TIMESHIFTING");
			MessageBoxResult result = SkinedMessageBox.ShowYesNoDialog(BaseForm.GetPanel(), message, MessageBoxIconType.Warning);

			if (result == MessageBoxResult.SecondButton)
			{
				return;
			}


            channelPlayerController.Timeshift.Stop();

			DisplayTimeshiftOSD();

			// After stopping, the controller is handed back to ControllerManager by type while the
			// field still refers to it.
			ControllerManager.GetInstance().ReleaseController(channelPlayerController.GetType());
		}

		/// <summary>
		/// Convenience function to stop, without updating buttons.
		/// If nothing is active yet stop anyway.
		/// </summary>
		/// <param name="stopTimeshiftingToo"></param>
		/// <returns>True if successful</returns>
		private bool Stop(bool stopTimeshiftingToo)
		{
			// Give this one a chance
			bool result = true;

            // Starts as "no recording active"; false means there is a recording to stop first.
            result = (!recordingController.IsRecordingActive());
                
                if(!result)
				{
					// If StopRecording returns false, the method falls through with result false
					// and the timeshift step is skipped.
					if (recordingController.StopRecording())
					{ 
                        result = (!recordingController.IsRecordingActive());
						return result;
					}
				}
                else if (stopTimeshiftingToo)
                {     
					// Then this one.
                    if (channelPlayerController.Timeshift.IsTimeshifting)
                    {
                        StopTimeshifting();
                    }
                    // With a recording already idle, the result is true only if timeshift ended,
                    // so declining the StopTimeshifting prompt yields false.
                    result = (result && !channelPlayerController.Timeshift.IsTimeshifting);
				}

			return result;
		}

		/// <summary>
		/// Convenience function for switching channels. Stops any recordings going on.
		/// </summary>
		/// <returns>True if successful</returns>
		private bool TryToSwitchChannel()
		{
			// Check if switching channel is possible
			bool result = channelPlayerController.CanSwitchChannel();

			// When switching is blocked, an active recording is the only cause this method tries
			// to clear.
			if (!result)
			{
				// If not, check if stopping the recording makes it possible
				if (recordingController.IsRecordingActive())
				{
					if (recordingController.StopRecording())
					{
						// Sometimes, the leader just doesn't release, even though the recordings were stopped. Better wait. Ouch.
						Thread.Sleep(500);;
						result = channelPlayerController.CanSwitchChannel(); 
					}
				}
			}

			// False stops next, previous and browse from switching channels.
			return result;
		}

        /// <summary>
        /// Show the media browser root items in a popup
        /// </summary>
        /// <returns>media item</returns>
        private IItem BrowseFolderForItem(IFolder folder, IItem selectedItem, System.Type aDialogType )
        {
            // Shows a popup browser over the given folder with an item preselected, then returns
            // whatever the browser controller has selected.
            BrowserController browserController = ControllerManager.GetInstance().CreateBrowserController();
            
            browserController.CurrentFolder = folder;

			// A null selection leaves the browser's default selection unchanged.
			if(null != selectedItem)
			  browserController.SelectedItem = selectedItem;

            // create the dialog to browse the items
            Browser2ftUI mediaBrowserForm = System.Activator.CreateInstance(aDialogType) as Browser2ftUI;

            // aDialogType must derive from Browser2ftUI; any other type yields null and no popup.
            if (null == mediaBrowserForm)
            {
                return null;
            }

            PmcForm.MainForm.FloatingContainerManager.ShowAsPopup(mediaBrowserForm);
 
            // The selection is read after the popup call returns; the caller treats null as "no
            // choice".
            IItem resultItem = browserController.SelectedItem;

            ControllerManager.GetInstance().ReleaseController(browserController.GetType());

             return resultItem;
        }


        ////////////////////
        // Event handling //
        ////////////////////

        private void OnVolumeLevelChanged(object sender, System.EventArgs e)
        {
            UpdatePlayerPaletteVolumeValue();
        }

        private void OnVolumeMuteChanged(object sender, System.EventArgs e)
        {
            UpdatePlayerPaletteMuteState();
        }

        private void OnChannelSwitched(object sender, System.EventArgs e)
        {
            ChannelSwitched();
        }


		/// <summary>
		/// Holds the last popup shown by OnChannelChangedExternally so it can be hidden.
		/// </summary>
		MessageBox notificationBox;

		/// <summary>
		/// Announces a channel change made outside this form with a popup shown for half a second;
		/// null or empty names show nothing. It returns true in every case.
		/// </summary>
		private bool OnChannelChangedExternally(string aNewChannelName)
		{
			// info control repeatedly updates, because of some localized String problems
			if (aNewChannelName == null || (string.Empty.Equals(aNewChannelName)))
				return true;

			notificationBox = SkinedMessageBox.ShowPopup(LanguageManager.GetInstance().GetString( "SWITCHING_TO" ) + aNewChannelName);
			// The half-second wait blocks the calling thread while the popup is visible.
			System.Threading.Thread.Sleep(500);
			SkinedMessageBox.HidePopup(notificationBox);

			return true;
		}

		/// <summary>
		/// Toggles pause on the timeshift object and keeps a palette check box in the opposite
		/// state of the returned playing flag.
		/// </summary>
		private void OnClickPlay(object sender, System.EventArgs e)
		{
            if (!channelPlayerController.Timeshift.IsTimeshifting)
            {
                CreateChannelPlayerController();
            }

			// TogglePause returns true when playback is now running.
			bool isPlaying = channelPlayerController.Timeshift.TogglePause();

			PaletteCheckBox playButton = sender as PaletteCheckBox;
			// Keys and context menu commands send a non-checkbox sender and return here, skipping
			// the display refresh below.
			if (playButton == null)
			{
				return;
			}

			// Example: playing becomes true while the box is checked, so it is set to unchecked;
			// when they already differ nothing changes.
			if (playButton.Checked == isPlaying)
			{
				playButton.SetCheckedState(!isPlaying, false);
			}

			DisplayTimeshiftOSD();
		}

		/// <summary>
		/// Stops recording first or, if none is active, timeshift (after confirmation); the result
		/// of Stop is not used here.
		/// </summary>
		private void OnClickStop(object sender, System.EventArgs e)
		{
			// This 'normally' does not stop recording, but there is a special case: whne stopping
			// immediately after scheduled start of a recording (at these points in time the HW buffer
			// usually is no accessed anymore, so graph stop takes NO access (HWs need to be accessed for
			// stopping recordings) ExternalStop is the only way to stop such recordings

			Stop(true);

			DisplayTimeshiftOSD();
		}

		private void OnClickRecord(object sender, System.EventArgs e)
		{
			ToggleRecord();
		}

		/// <summary>
		/// The palette's Mute handler is detached during the toggle so any Mute event the palette
		/// raises meanwhile is not handled again; finally reattaches it even if ToggleMute throws.
		/// </summary>
		private void OnClickMute(object sender, System.EventArgs e)
		{
			try
			{
				if (null != ThePlayerPalette)
				{
					ThePlayerPalette.Mute -= new System.EventHandler(OnClickMute);
				}

				channelPlayerController.Volume.ToggleMute();
			}
			finally
			{
				if (null != ThePlayerPalette)
				{
					ThePlayerPalette.Mute += new System.EventHandler(OnClickMute);
				}
			}
		}

		/// <summary>
		/// The slider's new value becomes the volume level; the old value is not used.
		/// </summary>
		private void OnVolumeChanged(int oldValue, int newValue)
		{
			channelPlayerController.Volume.Level = newValue;
		}

		private void OnClickBegin(object sender, System.EventArgs e)
		{
            channelPlayerController.Timeshift.SeekToBegin();
			DisplayTimeshiftOSD();
		}

		/// <summary>
		/// Seeking to the end only happens while timeshifting, unlike Begin, which always seeks.
		/// </summary>
		private void OnClickEnd(object sender, System.EventArgs e)
		{
            if (channelPlayerController.Timeshift.IsTimeshifting)
            {
                channelPlayerController.Timeshift.SeekToEnd();
			    DisplayTimeshiftOSD();
            }
		}

		private void OnClickFastForward(object sender, System.EventArgs e)
		{
			channelPlayerController.Timeshift.FastForwardPlay();
			DisplayTimeshiftOSD();
		}

		private void OnClickFastBackward(object sender, System.EventArgs e)
		{
			channelPlayerController.Timeshift.FastBackwardPlay();
			DisplayTimeshiftOSD();
		}

		private void OnClickJumpForward(object sender, System.EventArgs e)
		{
			channelPlayerController.Timeshift.SkipForward();
			DisplayTimeshiftOSD();
		}

		private void OnClickJumpBackward(object sender, System.EventArgs e)
		{
			channelPlayerController.Timeshift.SkipBackwards();
			DisplayTimeshiftOSD();
		}

		/// <summary>
		/// Next, previous and browse switch only after TryToSwitchChannel has confirmed or freed
		/// the tuner.
		/// </summary>
		private void OnClickNextItem(object sender, System.EventArgs e)
		{
			if (!TryToSwitchChannel())
				return;

			channelPlayerController.SwitchToNextChannel();
		}

		private void OnClickPreviousItem(object sender, System.EventArgs e)
		{
			if (!TryToSwitchChannel())
				return;

			channelPlayerController.SwitchToPreviousChannel();
		}

		/// <summary>
		/// Lets the user pick a channel in the subclass's browser, starting from the current one;
		/// exceptions from browsing or switching are logged, not shown.
		/// </summary>
		private void OnClickCurrentItem(object sender, System.EventArgs e)
		{
			if (!TryToSwitchChannel())
				return;

			// Show the browser
			try
			{
				ChannelItem channelItem = BrowseForChannel(channelPlayerController.CurrentChannelItem);
				channelPlayerController.SwitchToChannel(channelItem);
			}
			catch (System.Exception exc)
			{
				PTrace.WriteLine("Exception " + exc.GetType().ToString() + 
					" trying to browse for channels: " +
					exc.Message + exc.StackTrace,
					System.Diagnostics.TraceLevel.Error);
			}
		}

		/// <summary>
		/// Offers the controller's audio modes in a popup with the active one preselected and
		/// applies the choice only if it is an AudioModeItem.
		/// </summary>
		private void OnClickAudioMode(object sender, System.EventArgs e)
        {
            IFolder f = new AudioModesFolder(string.Empty, channelPlayerController);
		    IItem selecedItem = channelPlayerController.ActiveAudioMode;
            IItem item = BrowseFolderForItem(f, selecedItem, typeof(AudioModes2ftUI));
			
            if (null == item)
				return;

            if (item is AudioModeItem)
            {
                channelPlayerController.ActiveAudioMode = item as AudioModeItem;
            }
		}

		/// <summary>
		/// Same flow as OnClickAudioMode but for languages; only a LanguageItem result is applied.
		/// </summary>
		private void OnClickLanguageMode(object sender, System.EventArgs e)
        {
            IFolder f = new LanguageFolder(string.Empty, channelPlayerController);
            IItem item = BrowseFolderForItem(f, channelPlayerController.ActiveLanguage, typeof(AudioLanguages2ftUI));

            if (null == item)
				return;

            if (item is LanguageItem)
            {
                channelPlayerController.ActiveLanguage = item as LanguageItem;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="aStartTime"></param>
		/// <param name="aMaxDuration"></param>
		/// <param name="aCurrentDuration"></param>
		private void OnTimeshiftPositionChanged(System.DateTime aStartTime, System.TimeSpan aMaxDuration, System.TimeSpan aCurrentDuration)
		{
            channelPlayerController.Timeshift.SeekTo(aCurrentDuration);
			DisplayTimeshiftOSD();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnButtonsUpdate(object sender, System.EventArgs e)
		{

			// After a recording starts, buttons reflect any active recording, not just instant
			// ones.
			UpdatePlayerPaletteButtons(recordingController.IsRecordingActive());
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="isExternalStop"></param>
		private void OnButtonsUpdate(object sender, bool isExternalStop)
        {
            if (isExternalStop && !SkinedMessageBox.IsShown)
            {
                string recordStoppedMessage = LanguageManager.GetInstance().GetString("MSG_STOPPED_RECORDING");
                // The localized text holds a literal backslash-n sequence, turned into a real line
                // break here.
                recordStoppedMessage = recordStoppedMessage.Replace("\\n", "\n");
                SkinedMessageBox.ShowOkDialog(this.BaseForm, recordStoppedMessage, MessageBoxIconType.Warning);
            }
            UpdatePlayerPaletteButtons(recordingController.InstantRecordingInProgress());
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnRecordingStopping(object sender, RecordingStoppingEventArgs e)
		{
			// The show name is placed into the localized confirmation text through string.Format.
			string message = string.Format(LanguageManager.GetInstance().GetString("MSG_STOP_RECORDING"), e.ShowName);
			MessageBoxResult result = SkinedMessageBox.ShowYesNoDialog(BaseForm.GetPanel(), message, MessageBoxIconType.Warning);

			// SecondButton (no) sets Cancel, which keeps the recording running.
			e.Cancel = (result == MessageBoxResult.SecondButton);
			// After a cancel, buttons are refreshed with isExternalStop false, so no stop message
			// is shown.
			if (e.Cancel)
			{
				//update icons
				OnButtonsUpdate(this, false);
			}
		}

        /// <summary>
        /// Returns true when the user agrees to remove the conflicting scheduled recordings.
        /// </summary>
        private bool ResolveInstantRecordingConflict()
        {
			string message = LanguageManager.GetInstance().GetString("ERR_REMOVE_SCHEDULE_RECORDINGS");
			MessageBoxResult result = SkinedMessageBox.ShowYesNoDialog(BaseForm.GetPanel(), message, MessageBoxIconType.None);

			return (result == MessageBoxResult.FirstButton);
        }

        /// <summary>
        /// Shown when conflicting scheduled recordings could not be removed.
        /// </summary>
        private void FailedToDeleteMessage()
        {
			string message = LanguageManager.GetInstance().GetString("ERR_FAILED_TO_REMOVE_SCHEDULE_REC");
			SkinedMessageBox.ShowOkDialog(BaseForm.GetPanel(), message, MessageBoxIconType.None);
        }   

        /// <summary>
        /// Shown when the instant recording could not be scheduled.
        /// </summary>
        private void FailedToScheduleMessage()
        {
			string message = LanguageManager.GetInstance().GetString("ERR_FAILED_TO_SCHEDULE_RECORDING");
			SkinedMessageBox.ShowOkDialog(BaseForm.GetPanel(), message, MessageBoxIconType.None);
        }

        /// <summary>
        /// Asks whether to shorten the instant recording so it ends before the first conflicting
        /// task; true means yes.
        /// </summary>
        private bool AdjustInstantRecordingDuration(System.TimeSpan timeToFirstConflictingTask)
        {
			// Only the Hours, Minutes and Seconds components are passed; for 1:30:15 the text
			// receives 1, 30 and 15, and a span over a day leaves out the days.
			string message = string.Format(LanguageManager.GetInstance().GetString("ADJUST_INSTANT_RECORDING_DURATION"), timeToFirstConflictingTask.Hours, timeToFirstConflictingTask.Minutes, timeToFirstConflictingTask.Seconds);
			MessageBoxResult result = SkinedMessageBox.ShowYesNoDialog(BaseForm.GetPanel(), message, MessageBoxIconType.None);

			return (result == MessageBoxResult.FirstButton);
        }       

		/// <summary>
        /// Gets or sets if the playback was started before uninitializing the controller.
		/// </summary>
		private bool playbackStarted = false;
        
		/// <summary>
        /// Get state of mute
		/// </summary>
		private static bool muteState = PmcSettingsManager.GetInstance().GetPropertyAsBool("General.Mute", false);

		/// <summary>
		/// Controller of the playback
		/// </summary>
		protected ChannelPlayerController channelPlayerController;

		/// <summary>
		/// Controller that implements recording functionality
		/// </summary>
		private RecordingController recordingController;

		/// <summary>
		/// Textcontrol that displays the channel name
		/// </summary>
		private GalrozaTextControl channelNameTextControl;

		/// <summary>
		/// Numeric memory to quickly zap to channels
		/// </summary>
		private NumericInput numericInput;

		/// <summary>
		/// indicate that KeyDown events don't need to be handled by the numeric input object
		/// </summary>
		private bool ignoreNumericInput = false;

		/// <summary>
		/// Counter used by OnTimeshiftingStatusUpdate to refresh the action buttons on every fourth
		/// status update.
		/// </summary>
		int updateTimerDivider = 0;
	}
}

/*
 * Specializes the channel-player PiP for TV, supplying the TV controller, a TV OSD container and
 * the TV channel browser. On each channel switch it fills the OSD with the audio language, the
 * current and next EPG show, and the signal figures. Initialize obtains an EPG controller, hooks
 * the palette snapshot button and starts a 750 ms timer that refreshes signal strength and quality
 * on the OSD; Uninitialize stops that timer and releases what Initialize obtained.
 * CheckConflictingControllers asks the user about radio timeshifting or radio recording. A
 * completed numeric entry of 0 switches to the video input, and any other number switches to that
 * channel.
 */
using LORRETOR.PVR.Facade;
using System;
using System.Threading;
using System.Windows.Forms;
using BraviVia.QUASL;
using BraviVia.Translation;
using BraviVia.PMC.Base.IPC;
using LORRETOR.Controller;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.Settings;
using LORRETOR.UI.FX;
using LORRETOR.UI.Palettes;
using Elreno.Spezi.Controls;



namespace LORRETOR.UI.Forms
{
	public class TvPipFormTopology : ChannelPlayerPipFormTopology
	{
    /// <summary>
    /// Null when Initialize has not run or after Uninitialize; ChannelSwitched skips all EPG and
    /// signal updates while it is null.
    /// </summary>
    private EpgController epgController;
    private System.Windows.Forms.Timer signalParamsUpdateTimer; 

		public TvPipFormTopology( BaseForm aBaseForm, Type aPlayerPaletteType )
			: base( aBaseForm, aPlayerPaletteType )
		{
		}

		public TvPipFormTopology( BaseForm aBaseForm )
			: this( aBaseForm, null )
		{
		}

		public override void Initialize()
		{
			base.Initialize();

			this.epgController = ControllerManager.GetInstance().CreateEPGController();

      this.InitializePlayerPalette();

      // A Windows Forms timer raises Tick on the UI thread, so the handler can update OSD controls
      // directly.
      this.signalParamsUpdateTimer             = new System.Windows.Forms.Timer();
      this.signalParamsUpdateTimer.Interval    = 750;
      this.signalParamsUpdateTimer.Tick       += this.OnSignalParamsUpdate;
      this.signalParamsUpdateTimer.Start      ();
		}

		public override void Uninitialize()
		{
      if (this.signalParamsUpdateTimer != null)
      {
        this.signalParamsUpdateTimer.Stop ();
        this.signalParamsUpdateTimer.Dispose ();
      }

			if (this.epgController != null)
			{
				// Released by the controller's runtime type, then cleared so a second Uninitialize
				// skips this step.
				ControllerManager.GetInstance().ReleaseController( this.epgController.GetType() );
				this.epgController = null;
			}

      this.UninitializePlayerPalette();

			base.Uninitialize();
		}

		public override void ReleaseZombieControllers()
		{
			// Releases one radio controller reference by type.
			ControllerManager.GetInstance().ReleaseController( typeof( Controller.Radio.RadioController ) );
		}


		public override bool CheckConflictingControllers()
		{
			// check if the radio controller is active
			if (ControllerManager.GetInstance().GetReferences( typeof( Controller.Radio.RadioController ) ) > 0)
			{
				// The created controller adds a reference, which the finally block releases on
				// every path.
				Controller.Radio.RadioController aRadioController = ControllerManager.GetInstance().CreateRadioController();
				try
				{
					if (aRadioController.Timeshift.IsTimeshifting)
					{
						MessageBoxResult aResult = SkinedMessageBox.ShowYesNoDialog( this.BaseForm, 
																																				 LanguageManager.GetInstance().GetString("MSG_STOP_TIMESHIFTING"),
																																				 MessageBoxIconType.Warning );
						// On the first button all players shut down and ReleaseZombieControllers
						// drops a further radio controller reference.
						if (aResult == MessageBoxResult.FirstButton)
						{
							this.channelPlayerController.ShutdownAllPlayers();
							this.ReleaseZombieControllers();
							return true;
						}
						else
						{
							return false;
						}
					}
				}
				finally
				{
					ControllerManager.GetInstance().ReleaseController( typeof( Controller.Radio.RadioController ) );
				}
			}

      
			// check if the radio controller is recording
			if (RecordingController.IsRadioRecording())
			{
				MessageBoxResult aResult = SkinedMessageBox.ShowYesNoDialog( this.BaseForm, 
																																		 LanguageManager.GetInstance().GetString("MSG_STOP_RECORDING_RADIO"),
																																		 MessageBoxIconType.Warning );
				if (aResult == MessageBoxResult.FirstButton)
				{
					RecordingController.ForceStopRadioRecording();

					// The post-increment bounds the wait to 15 one-second sleeps. If recording is
					// still on at the 16th check, the counter becomes 16 and the error is traced.
					// If recording stops earlier, the short-circuit skips the increment, the
					// counter stays at 15 or below, and nothing is logged. Either way the method
					// returns true.
					int aRetryCounter = 0;
					// wait 15 seconds until recording is really stopped
					while (RecordingController.IsRadioRecording() && aRetryCounter++ < 15) 
					{
						channelPlayerController.RefreshRecordingTasks();
						Thread.Sleep( 1000 );
					}

					if (aRetryCounter > 15 )
					{
						PTrace.WriteLine( "Radio recording failed to stop within 15 seconds.", System.Diagnostics.TraceLevel.Error );
					}

					return true;
				}
				else
				{
					return false;
				}
			}

			return true;
		}

    protected override bool IsTvPlaying
    { 
			get
			{
        // Always reports true for this topology, whatever the controller's state.
        return true;
      } 
    }

		protected override void OnNumericInputChanged( object sender, EventArgs e )
		{
			// A temporary number is only echoed on the OSD; once the entry is final it selects a
			// source.
			if (this.NumericInput.IsTempNumber)
			{

        if (this.TheOsdContainer != null)
        {
          ((ChannelPlayerOsdContainer)this.TheOsdContainer).UpdateNumericInput(NumericInput.Number.ToString());
        }
			}
      else
      {

        // 0 is reserved for the A/V video input and shows "A/V" in place of a channel number.
        if (NumericInput.Number == 0)
        {
          if (this.TheOsdContainer != null)
          {
            ((ChannelPlayerOsdContainer)this.TheOsdContainer).UpdateNumericInput("A/V");
          }

          TvController.SwitchToVideoInput();
        }
        else
        {
          if (this.TheOsdContainer != null)
          {
            ((ChannelPlayerOsdContainer)this.TheOsdContainer).UpdateNumericInput(NumericInput.Number.ToString());
          }
          channelPlayerController.SwitchToChannel(NumericInput.Number);
        }

        NumericInput.Start();
			}
		}

    protected override void TvUpperPaletteButtonClicked()
    {
      if (this.IsTenFtFormMode())
			{
				base.TvUpperPaletteButtonClicked();
			}
    }

    protected override ChannelPlayerController CreateChannelPlayerController()
    {
      return ControllerManager.GetInstance().CreateTvController();
    }

    protected override OsdContainer CreatePipOsdContainer()
    {
      return new TvOsdContainer();
    }

    protected override ChannelItem BrowseForChannel(ChannelItem aCurrentChannelItem)
    {
      // The wait cursor is set before the browser opens; it is not restored in this method.
      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
      return TvChannelBrowser2ftUI.PickItem(aCurrentChannelItem) as ChannelItem;
    }


    protected override void ChannelSwitched()
    {
			TvOsdContainer anOsdContainer = this.TheOsdContainer as TvOsdContainer;

			TvController aTvController = this.channelPlayerController as TvController;
			string aLanguage = string.Empty;
			// Without languages the OSD language field is cleared with an empty string.
			if (aTvController.HasLanguages)
			{
				aLanguage = aTvController.ActiveLanguage.DisplayName;
			}
      anOsdContainer.UpdateLanguage(aLanguage);

			if (this.epgController != null)
			{
        // All EPG fields start empty, with progress 0, so the OSD is cleared when there is no EPG
        // data or no current or next show.
        string aStartTime       = string.Empty;
        string aCurrentShowDesc = string.Empty;
        string aCurrentShowName = string.Empty;

        string aNextStartTime      = string.Empty;
        string aNextShowDesc       = string.Empty;
        string aNextShowName       = string.Empty;

        int    showProgress        = 0;

        if (EpgController.HasEpg())
        {
          // Current and next shows are looked up separately, so either one may be filled while the
          // other stays empty.
          TvShow aTvShow = epgController.GetCurrentTvShow(aTvController.CurrentChannelItem);
          if (aTvShow != null)
          {
						aStartTime          = DateTimeFormatter.FormatTime(aTvShow.StartTime);
						aCurrentShowName    = aTvShow.Title;
						aCurrentShowDesc    = aTvShow.ShortDescription;
            showProgress       = aTvShow.GetShowProgress();
          }

          aTvShow = epgController.GetNextTvShow(aTvController.CurrentChannelItem);
          if (aTvShow != null)
          {
            aNextStartTime          = DateTimeFormatter.FormatTime(aTvShow.StartTime);
            aNextShowName           = aTvShow.Title;
            aNextShowDesc           = aTvShow.ShortDescription;
          }
        }			

				anOsdContainer.UpdateCurrentShowHour(aStartTime);
				anOsdContainer.UpdateCurrentShowTitle(aCurrentShowName);
				anOsdContainer.UpdateCurrentShowDescription(aCurrentShowDesc);
        anOsdContainer.UpdateCurrentShowProgress(showProgress);

        anOsdContainer.UpdateNextShowHour(aNextStartTime);
        anOsdContainer.UpdateNextShowTitle(aNextShowName);
        anOsdContainer.UpdateNextShowDescription(aNextShowDesc);

        // Negative values are skipped, leaving the OSD's previous signal figure in place; the same
        // rule applies on each timer tick.
        if (this.channelPlayerController.SignalStrength >= 0)
        {
          anOsdContainer.UpdateSignalStrength(this.channelPlayerController.SignalStrength, true);
        }

        if (this.channelPlayerController.SignalQuality >= 0)
        {
          anOsdContainer.UpdateSignalQuality(this.channelPlayerController.SignalQuality, true);
        }
         
			}

			// The base switching logic runs after the OSD has been filled.
			base.ChannelSwitched();
    }

    protected override void InitializeContextMenu()
    {
      base.InitializeContextMenu();
      DefaultContextMenuManager.GetInstance().Snapshot += this.OnClickSnapshot;
    }

    protected override void UninitializeContextMenu()
    {
      DefaultContextMenuManager.GetInstance().Snapshot -= this.OnClickSnapshot;
      base.UninitializeContextMenu();
    }
    /// <summary>
    /// Runs every 750 ms; it returns early while the OSD or controller is missing, and traces
    /// exceptions instead of letting them leave the Tick handler.
    /// </summary>
    private void OnSignalParamsUpdate( object sender, EventArgs e )
    {
      try
      {
        TvOsdContainer anOsdContainer = this.TheOsdContainer as TvOsdContainer;

        if ( anOsdContainer == null || this.channelPlayerController == null )
        {
          return;
        }

        if ( this.channelPlayerController.SignalStrength >= 0 )
        {
          anOsdContainer.UpdateSignalStrength( this.channelPlayerController.SignalStrength, false );
        }

        if ( this.channelPlayerController.SignalQuality >= 0 )
        {
          anOsdContainer.UpdateSignalQuality( this.channelPlayerController.SignalQuality, false );
        }        

        // The channel info group is invalidated and then repainted, so the new signal figures are
        // drawn on this tick.
        anOsdContainer.InvalidateOsdGroup ( ChannelPlayerOsdContainer.CHANNEL_INFO_GROUP );
        anOsdContainer.RepaintOsdGroup    ( ChannelPlayerOsdContainer.CHANNEL_INFO_GROUP );
      }
      catch ( Exception ex )
      {
        PTrace.WriteLine( "Failed to update signal OSD: " + ex.Message, System.Diagnostics.TraceLevel.Error );
      }
    }
    private void OnClickSnapshot(object sender, EventArgs e)
    {
      // Snapshots here go through the TV controller only; any other channel player type is traced
      // as an error.
      TvController aTvCtrl = this.channelPlayerController as TvController;
      if (aTvCtrl == null)
      {
        PTrace.WriteLine("Null TvController in OnClickSnapshot call.", System.Diagnostics.TraceLevel.Error);
        return;
      }
      if (aTvCtrl.TakeSnapshot())
      {
        PTrace.WriteLine("Snapshot has been taken.", System.Diagnostics.TraceLevel.Info);
      }
      else
      {
        PTrace.WriteLine("Failed to take snapshot.", System.Diagnostics.TraceLevel.Error);
      }
    }
    /// <summary>
    /// Whenever actions change, the palette's snapshot button follows the TV controller's
    /// HasSnapshot; it is left unchanged when there is no palette or no TV controller.
    /// </summary>
    protected override void OnActionsChanged(object sender, EventArgs e)
    {
      base.OnActionsChanged(sender, e);

      if (this.ThePlayerPalette == null)
      {
        return;
      }

      if (this.TvController != null)
      {
        this.ThePlayerPalette.EnabledSnapshotButton = this.TvController.HasSnapshot;
      }
    }
    private void InitializePlayerPalette()
    {
      if (this.ThePlayerPalette != null)
      {
        this.ThePlayerPalette.Snapshot += this.OnClickSnapshot;
      }
    }

    private void UninitializePlayerPalette()
    {
      if (this.ThePlayerPalette != null)
      {
        this.ThePlayerPalette.Snapshot -= this.OnClickSnapshot;      
      }
    }
    /// <summary>
    /// Null when the channel player controller is not a TvController.
    /// </summary>
    private TvController TvController
    { get { return this.channelPlayerController as TvController; } }

	}
}

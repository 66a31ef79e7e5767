/*
 * Specializes the channel-player PiP for radio, supplying the radio controller, a radio OSD
 * container and the radio channel browser. CheckConflictingControllers looks for TV timeshifting
 * and then TV recording, and asks the user about each. It returns false when the user picks the
 * second button, and true when there is no conflict or after the conflict is cleared.
 * ReleaseZombieControllers drops a TV controller reference. The upper palette radio button acts
 * only in 10-foot mode.
 */
using LORRETOR.PVR.Facade;
using System;
using System.Threading;
using System.Windows.Forms;
using BraviVia.QUASL;
using BraviVia.Translation;
using LORRETOR.Controller;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Photo;
using LORRETOR.Controller.Radio;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.Settings;
using LORRETOR.UI.FX;

namespace LORRETOR.UI.Forms
{
	public class RadioPipFormTopology : ChannelPlayerPipFormTopology
	{
    public RadioPipFormTopology(BaseForm aBaseForm, Type aPlayerPaletteType)
      : base(aBaseForm, aPlayerPaletteType)
		{
		}

    public RadioPipFormTopology(BaseForm aBaseForm)
      : this(aBaseForm, null)
		{
		}

    public override void ReleaseZombieControllers()
		{
      // Releases one TV controller reference by type.
      ControllerManager.GetInstance().ReleaseController( typeof( TvController ) );
    }
    
		public override bool CheckConflictingControllers()
		{
			// check if the tv controller is active
			if (ControllerManager.GetInstance().GetReferences( typeof( TvController ) ) > 0)
			{
				// CreateTvController takes a reference that the finally block releases on every
				// path, including the early returns.
				TvController aTvController = ControllerManager.GetInstance().CreateTvController();
				try
				{
					if (aTvController.Timeshift.IsTimeshifting)
					{
            MessageBoxResult aResult = SkinedMessageBox.ShowYesNoDialog( this.BaseForm,
                                                           LanguageManager.GetInstance().GetString("MSG_STOP_TIMESHIFTING_TV"),
                                                           MessageBoxIconType.Warning );
						// On the first button all players shut down and ReleaseZombieControllers
						// drops a further TV controller reference.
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
					ControllerManager.GetInstance().ReleaseController( typeof( TvController ) );
				}
      }
      
			// check if the tv controller is recording
			if (RecordingController.IsTvRecording())
			{
				MessageBoxResult aResult = SkinedMessageBox.ShowYesNoDialog( this.BaseForm, 
                                                       LanguageManager.GetInstance().GetString("MSG_STOP_RECORDING_TV"),
                                                       MessageBoxIconType.Warning );
				if (aResult == MessageBoxResult.FirstButton)
				{
					RecordingController.ForceStopTvRecording();
					// Polls once per second, refreshing recording tasks, until IsTvRecording
					// reports false; the calling thread is blocked meanwhile.
					while( RecordingController.IsTvRecording())
					{
						channelPlayerController.RefreshRecordingTasks();
						Thread.Sleep( 1000 );
					}

					return true;
				}
				else
				{
					return false;
				}
			}

			// Reached when no TV controller is referenced, or when one is but is not timeshifting
			// and no TV recording is running.
			return true;
		}

    protected override void RadioUpperPaletteButtonClicked()
    {
      // Outside 10-foot mode the click is ignored.
      if( this.IsTenFtFormMode() )
      {
        base.RadioUpperPaletteButtonClicked();
      }
    }
    
    protected override ChannelPlayerController CreateChannelPlayerController()
    {
      return ControllerManager.GetInstance().CreateRadioController();
    }
    
    protected override OsdContainer CreatePipOsdContainer()
    {
      return new RadioOsdContainer();
    }

    protected override ChannelItem BrowseForChannel( ChannelItem aCurrentChannelItem )
    {
      return RadioChannelBrowser2ftUI.PickItem( aCurrentChannelItem ) as ChannelItem;
    }
  
    protected override void ChannelSwitched()
    {
      RadioOsdContainer anOsdContainer = this.TheOsdContainer as RadioOsdContainer;

      // The source label is set to the fixed text "Internet" before the base switching logic runs.
      anOsdContainer.UpdateRadioSource( "Internet" );
        
      base.ChannelSwitched();
    }

	}
}

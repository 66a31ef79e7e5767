using System.Windows.Forms;
using System.Timers;

using LORRETOR.Controller.ChannelPlayer;
using BraviVia.PMC.Base.MediaItems;
using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;

using Timer=System.Timers.Timer;

namespace LORRETOR.Controller.Radio
{
	/// <summary>
	/// Channel player controller for radio.
	/// </summary>
	public class RadioController : ChannelPlayerController
	{
		#region PUBLIC METHODS

		/// <summary>
		/// check if system is ready for radio.
		/// </summary>
		/// <returns>false if there are no radio channels</returns>
		public static bool HaveChannels()
		{
			return RadioFacade.HaveChannels();
		}

		/// <summary>
		/// Check if any kind of radio recording is active.
		/// </summary>
		/// <param name="instant">true if the recording is an instant recording</param>
		/// <returns>true if recording</returns>
		public static bool IsRecording(bool instant)
		{
			return RadioFacade.IsRecording(instant);
		}

		/// <summary>
		/// Returns true if the passed channel is radio.
		/// </summary>
		/// <param name="aChannelItem"></param>
		/// <returns>true if the passed channel is radio</returns>
		public static bool IsRadioChannel(IChannelItem aChannelItem)
		{
			// A channel item that is not a ChannelItem makes the cast yield null and the property
			// access throw.
			return RadioFacade.IsRadioChannel((aChannelItem as ChannelItem).ItemChannel);
		}

		public override bool HaveFreePlayer(bool startPip)
		{
			//check if we can start the player
			if (GetFacade().CanStartPip(startPip)) 
				return true;

			// A picture-in-picture start fails here when the facade refused it; recordings are not
			// considered for it.
			if (startPip)
				return false;
				
			//check if there is a recording going on, if so we should change the radio channel
			if (!startPip && IsRecording(false))
				return true;

			return false;
		}

		#endregion

        #region IMPLEMENTATION OF ChannelPlayerController

        protected override ChannelPlayerFacade GetFacade()
		{
            return PlayerManager.Instance.RadioFacade;
		}

        protected override PlayerVolumeController GetVolumeController(ChannelPlayerFacade aFacade)
        {
            return new RadioVolumeController(aFacade);
        }

        protected override bool GetRegistryOverlayFillsWindowValue()
        {
            return false;
        }

		public bool IsTimeshiftCapable()
		{
			// A station that is not playing is never timeshift capable.
			if (!GetFacade().IsPlaying(null))
			{
				return false;
			}

			// Internet stations cannot be timeshifted.
			if (RadioFacade.IsInternetRadioChannel(GetFacade().PlaybackFacade.CurrentChannel))
			{
				return false;
			}

			return true;
		}

        #endregion
	}
}

/*
 * Forwards mute and volume from the shared volume logic to a ChannelPlayerFacade, leaving the rest
 * to subclasses.
 */
using LORRETOR.Controller.Base;
using LORRETOR.PVR.Facade;

namespace LORRETOR.Controller.ChannelPlayer
{
    public abstract class PlayerVolumeController : VolumeController
    {
        protected ChannelPlayerFacade facade;

        public PlayerVolumeController(ChannelPlayerFacade aFacade)
            : base()
        {
            facade = aFacade;
        }

        #region VolumeController Overrides

        public override bool DeviceMute
        {
            get
            {
                return facade.Mute;
            }
            set
            {
                // Skips the write when the facade already has the requested state.
                if (facade.Mute == value)
                {
                    return;
                }

                facade.Mute = value;
            }
        }

        protected override void SetDeviceVolumeLevel(int volume)
        {
            // The level is passed straight to the facade with no scaling.
            facade.AudioVolume = volume;
        }

        public override void InitializeState()
        {
            Mute = Mute;    // We call Mute property get function,
        // because it may not correspond to the facade's mute.
            Level = Level;
        }
        #endregion
    }
}

using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.PVR.Facade;

namespace LORRETOR.Controller.Tv
{
    /// <summary>
    /// The volume controller for TV.
    /// </summary>
    public class TvVolumeController : PlayerVolumeController
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="aFacade">The TV facade.</param>
        internal TvVolumeController(ChannelPlayerFacade aFacade)
            : base(aFacade)
        {
        }

        /// <summary>
        /// Converts the device level to PMC volume.
        /// </summary>
        /// <param name="value">The device level.</param>
        /// <returns>The PMC volume.</returns>
        protected override int Device2Volume(int value)
        {
            // The TV device level is used as the volume unchanged, so the two scales are the same;
            // for example, 40 stays 40.
            return value;
        }

        /// <summary>
        /// Converts the PMC volume to device level.
        /// </summary>
        /// <param name="volume">The PMC volume.</param>
        /// <returns>The device level.</returns>
        protected override int Volume2Device(int volume)
        {
            // This must stay the exact inverse of Device2Volume, so that converting a volume to a
            // device level and back gives the same number.
            return volume;
        }
    }
}

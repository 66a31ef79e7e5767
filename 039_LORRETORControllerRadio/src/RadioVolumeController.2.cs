/*
 * Radio volume control where device level and volume share one scale, so both conversions return
 * their input unchanged, e.g. 40 stays 40 either way.
 */
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.PVR.Facade;

namespace LORRETOR.Controller.Radio
{
  public class RadioVolumeController : PlayerVolumeController
  {
    internal RadioVolumeController(ChannelPlayerFacade aFacade)
      : base(aFacade)
    {
    }

    #region Member Functions

    protected override int Device2Volume(int value)
    {
      return value;
    }


    protected override int Volume2Device(int volume)
    {
      return volume;
    }

    #endregion

  }
}

/*
 * Adapts the channel player controller to radio by supplying the player manager's radio facade, a
 * radio volume controller built on that facade, and a false overlay-fills-window value.
 */
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.PVR.Facade;

namespace LORRETOR.Controller.Radio
{
  public class RadioController : ChannelPlayerController
  {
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

  }
}

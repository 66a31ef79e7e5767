/*
 * Channel browser controller for the guide, adding nothing beyond the base constructor.
 */
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;

using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Tv
{
  public class GuideChannelBrowserController : ChannelBrowserController
  {
    public GuideChannelBrowserController() : base() { }
  }
}

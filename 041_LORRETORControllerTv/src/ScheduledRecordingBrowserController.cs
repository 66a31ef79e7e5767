/*
 * Browser controller for scheduled recordings that adds no behavior to its base controller.
 */
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;

using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Tv
{
  public class ScheduledRecordingBrowserController : BrowserController
  {
    public ScheduledRecordingBrowserController() : base() { }
  }
}

using BraviVia.PMC.Tools.PMCSIcon;
using BraviVia.PMC.Tools.SamplePlayer.EPGBrowser;

namespace BraviVia.LORRETOR.Service.Plugin.SamplePlayer
{
    /// <summary>
    /// Tray-menu plug-in: the tray UI finds it as an IPMCSIconPlugin component.
    /// </summary>
    public partial class EPGBrowserPlugin : IPMCSIconPlugin
    {
        private EPGBrowserWindow _window;
    }
}

using BraviVia.PMC.Service.Base;
using BraviVia.PMC.Base.IPC;

namespace BraviVia.PMC.Service.Plugin.IPCRelay
{
    /// <summary>
    /// The other half of IPCRelayPlugin: the service plugin interface the service's plugin
    /// manager looks it up by, and the relay of the active IPC module once Start found one.
    /// </summary>
    public partial class IPCRelayPlugin : IServicePlugin
    {
        private IIPCMessageRelay _relay;
    }
}

/*
 * Starts and stops the relay of the shared IPC message manager's module, fetching it on the first
 * Start call that finds a module.
 */
using System.ComponentModel;

using BraviVia.PMC.Service.Base;
using BraviVia.PMC.Base.IPC;

namespace BraviVia.PMC.Service.Plugin.IPCRelay
{
    public partial class IPCRelayPlugin : Component
    {
        public IPCRelayPlugin()
        {
        }

        public void Init(string[] args)
        {
        }

        public void Start()
        {
            // The relay is cached once found; while no module exists, each Start call does nothing
            // and a later one can try again.
            if (_relay == null && IPCMessageManager.Instance.Module != null)
            {
                _relay = IPCMessageManager.Instance.Module.Relay;
            }

            if (_relay != null)
            {
                _relay.Start();
            }
        }

        public void Stop()
        {
            // Does nothing unless an earlier Start call found a relay.
            if (_relay != null)
            {
                _relay.Stop();
            }
        }
    }
}

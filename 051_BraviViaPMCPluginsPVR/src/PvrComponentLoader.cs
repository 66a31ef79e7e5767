/*
 * Loads the PVR plugin. The constructor publishes the instance through Instance, and
 * InitializePMCComponent installs an IPC filter for component messages and then registers every
 * PvrComponent found by a forced scan. The scan and registration run between
 * PvrHelper.RegisterProcess and UnregisterProcess. An incoming PVR component message registers its
 * target component on demand, and a message naming an unknown component triggers a full rescan.
 * Shutdown only dumps debug information about the channel managers and hooks.
 */
using System;

using System.ComponentModel;

using System.Collections;

using QUASL=BraviVia.QUASL;
using PMCPlayer=BraviVia.PMC.Base.Player;
using PMCEPG=BraviVia.PMC.Base.EPG;
using PMCMediaItems=BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// Summary description for Component.
	/// </summary>
	public class PvrComponentLoader : System.ComponentModel.Component
	{
		private static PvrComponentLoader _instance;

        private BraviVia.PMC.Base.IPC.IPCMessageEventHandler _ipcMessageHandler;
        private BraviVia.PMC.Base.IPC.IPCMessageFilter _ipcMessageFilter;


		public static PvrComponentLoader Instance
		{
			get
			{
				return _instance;
			}
		}

		public PvrComponentLoader()
		{
			// Each construction replaces the static instance, so Instance reports the most
			// recently created loader.
			_instance=this;
		}

		#region init/shutdown

		/// <summary>
		/// InitializePMCComponent
		/// </summary>
		public void InitializePMCComponent()
		{
            this._ipcMessageHandler = new PMC.Base.IPC.IPCMessageEventHandler(ReceiveIPCMessage);
            // The filter is built with the "ComponentMessage." pattern and routes matching
            // messages to ReceiveIPCMessage; it is installed before registration starts.
            this._ipcMessageFilter = new PMC.Base.IPC.IPCMessageFilter("ComponentMessage.", this._ipcMessageHandler);

            PMC.Base.EventManager.Instance.AddFilter(this._ipcMessageFilter);
			RegisterAllPvrComponents();
		}

		/// <summary>
		/// ShutdownPMCComponent
		/// </summary>
		public void ShutdownPMCComponent()
		{
			PvrChannelManager.DumpDebug();
			PvrChannelManagerList.DumpDebug();
            PvrHook.DumpDebug();
		}

        /// <summary>
        /// RegisterAllPvrComponent
        /// </summary>
        private void RegisterAllPvrComponents()
        {
            QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule,"Register all PVR Components");
            try
            {
                PvrHelper.RegisterProcess();
                ArrayList pvrComponents = PvrComponent.GetAllPvrComponents(true);
                // With no components the process is unregistered and the method returns early,
                // skipping the channel-manager deactivation at the end.
                if (pvrComponents == null || pvrComponents.Count == 0)
				{

					QUASL.PTrace.DW(PTraceConfig.DefaultTraceModule,"No PvrComponents available !");
                    PvrHelper.UnregisterProcess();
					return;
				}
                foreach (PvrComponent pvrComponent in pvrComponents)
                {
                    QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "try to register " + pvrComponent.FullName);
                    // A failed registration returns false and is not retried here; a later PVR
                    // message for that component can trigger another attempt.
                    pvrComponent.Register();
                }
            }
            catch (Exception e)
            {
                QUASL.PTrace.DERR(e);
			}
			// Runs after success or a caught exception.
			PvrChannelManager.DeactivateInstance();
            PvrHelper.UnregisterProcess();
        }

		#endregion

        /// <summary>
        /// receive message event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="message"></param>
        private void ReceiveIPCMessage(object sender, PMC.Base.IPC.IPCMessage message)
        {
            try
            {
                PMC.Base.IComponentMessage pmcMessage = PMC.Base.ComponentGroupConnector.Convert(message);
                ComponentMessages.PvrComponentMessage pvrMessage = pmcMessage as ComponentMessages.PvrComponentMessage;
                if (pvrMessage != null)
                {
                    // A message for a component that is not registered yet registers it on the
                    // spot; other message types are ignored.
                    if (!pvrMessage.PvrComponent.Registered)
                    {
                        pvrMessage.PvrComponent.Register();
                    }
                }
            }
            catch (BraviVia.PMC.Plugins.PVR.ComponentMessages.PvrComponentMessageUnknownComponentException e)
            {
                QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
                // A message naming a component missing from the cache causes a forced rescan,
                // which appends newly appeared inputs, and then registration of every component.
                // Any other exception is swallowed.
                this.RegisterAllPvrComponents();
            }
            catch
            {
            }
        }
    }

}

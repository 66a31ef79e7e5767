using BraviVia.PMC.Base.IPC;

namespace BraviVia.PMC.Base
{
	/// <summary>
	/// The program's event (IPC message) manager: the one IPCMessageManager of the process.
	/// </summary>
	public class EventManager
	{
		public static IPCMessageManager Instance
		{
			get { return IPCMessageManager.Instance; }
		}

		public static IPCMessageManager CreateEventManager()
		{
			return IPCMessageManager.CreateIPCMessageManager();
		}
	}
}

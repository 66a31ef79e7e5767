/*
 * Keeps a reference to a PvrHook between Connect and Disconnect; both calls always return true.
 */
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.EPG;
using BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.PVR
{
	public class PvrEventConnection
	{
		public PvrEventConnection(){}
	
		private PvrHook _pvrHook;
	
		public bool Connect(PvrHook pvrHook)
		{
			_pvrHook = pvrHook;
	
			return true;
		}
	
		public bool Disconnect()
		{
			_pvrHook = null;
			
			return true;
		}
	}
}

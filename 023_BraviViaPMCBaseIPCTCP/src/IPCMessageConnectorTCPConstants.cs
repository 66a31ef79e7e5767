/*
 * Holds the TCP port that both connector and relay use.
 */
namespace BraviVia.PMC.Base.IPC.TCP
{
	public class IPCMessageConnectorTCPConstants
	{
		public static int Port = 13017;
	}
}

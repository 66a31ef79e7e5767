/*
 * Application-level message kinds: none, startup, progress abort and power.
 */
namespace BraviVia.PMC.Base
{
	public enum ApplicationMessage
	{
		None,
		ApplicationStartup,
		AbortProgress,
		Power
	}

}

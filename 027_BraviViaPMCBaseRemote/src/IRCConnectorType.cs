/*
 * Distinguishes system-wide connectors from those of the active process.
 */
namespace BraviVia.PMC.Base.Remote
{

	public enum IRCConnectorType {
		System,
		Process
	}
}

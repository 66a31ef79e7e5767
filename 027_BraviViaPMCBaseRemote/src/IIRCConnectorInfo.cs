using System.Windows.Forms;

namespace BraviVia.PMC.Base.Remote
{
	/// <summary>
	/// interface which is returned from ircareas which contains the contents of IRCConnectorAttributes.
	/// </summary>
	public interface IIRCConnectorInfo {
		/// <summary>
		/// These properties describe one binding: the message, the handler, the scope it applies
		/// to, and whether UI controls are hidden.
		/// </summary>
		IRCMessage						Message { get; }
		IRCConnectorDelegate			Method { get; }
		IRCConnectorType				ConnectorType { get; }
		bool							HideUIControls { get; }
	}
}

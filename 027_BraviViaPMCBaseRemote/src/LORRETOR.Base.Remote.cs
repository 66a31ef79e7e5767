/*
 * Signature for handlers that IRCConnector invokes when their message's key arrives.
 */
using System.Windows.Forms;
using BraviVia.QUASL;

namespace BraviVia.PMC.Base.Remote
{
	public delegate void IRCConnectorDelegate( object sender, IRCEventArgs args );
}

/*
 * Signature for IRCInput's ValueChanged, ValueEntered and NextChar events.
 */
namespace BraviVia.PMC.Base.Remote
{
	public delegate void IRCInputEventHandler( object sender, IRCInputEventArgs args );
}

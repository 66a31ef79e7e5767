/*
 * Declares the handler delegate for reports that a channel was found.
 */
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Base.Player
{
	public delegate void ChannelFoundEventHandler(object sender, ChannelFoundEventArgs args);
}

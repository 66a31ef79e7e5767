/*
 * Declares the delegates for player events and for requests to change the process's current
 * object.
 */
using BraviVia.LORRETOR.Base.Player;

namespace BraviVia.PMC.Base.Player
{
	public delegate void				PlayerEventHandler(object sender, PlayerEventArgs args);	

	public delegate void				PlayerProcessObjectChangeRequestEventHandler(object sender, PlayerProcessObjectChangeRequestEventArgs args);
}

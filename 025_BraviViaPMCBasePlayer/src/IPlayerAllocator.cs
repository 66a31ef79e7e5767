/*
 * Declares a factory that returns the players for a given playback object.
 */
namespace BraviVia.PMC.Base.Player
{
	//
	//	IPlayerAllocator
	//
	
	public interface IPlayerAllocator
	{
		IPlayer[] AllocatePlayer(object o);
	}
}

/*
 * Persists FavouritesManager objects through a WinReg wrapper keyed by FavouritesManagerObjectID
 * under a fixed key path. Also declares the delegates for channel finder results and progress
 * ticks.
 */
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class FavouritesManagerPersistenceManager : BasePersistenceManager
	{
		public FavouritesManagerPersistenceManager() : base( typeof( FavouritesManager ) )
		{
			AddWrapper( new BaseWrapperWinReg( typeof( FavouritesManager ), 
				  typeof( FavouritesManagerObjectID ), 
                  "Software\\Elreno Systems\\PMC2") );
		}
	}

	public delegate void ChannelFinderEventHandler(object sender, ChannelFinderEventArgs args );
	public delegate void ChannelFindingTickEventHandler(object sender, float position );
}

/*
 * Persistence manager for Playlist objects, with its object store disabled.
 */
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class PlaylistPersistenceManager : BasePersistenceManager
	{
		public PlaylistPersistenceManager() : base( typeof( Playlist ) )
		{
			ObjectStore.Enable = false;
		}
	}
}

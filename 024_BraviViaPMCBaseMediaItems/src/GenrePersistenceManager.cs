/*
 * Persistence manager for Genre objects, with its object store disabled.
 */
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class GenrePersistenceManager : BasePersistenceManager
	{
		public GenrePersistenceManager() : base( typeof( Genre ) )
		{
			ObjectStore.Enable = false;
		}
	}
}

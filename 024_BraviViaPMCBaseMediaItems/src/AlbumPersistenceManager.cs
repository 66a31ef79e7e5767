/*
 * Persistence manager registered for Album, with its object store turned off.
 */
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
    public class AlbumPersistenceManager : BasePersistenceManager
    {
        public AlbumPersistenceManager() : base(typeof(Album))
        {
            ObjectStore.Enable = false;
        }
    }
}

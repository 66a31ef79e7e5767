/*
 * Persistence manager registered for Artist, with its object store turned off.
 */
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
    public class ArtistPersistenceManager : BasePersistenceManager
    {
        public ArtistPersistenceManager() : base(typeof(Artist))
        {
            ObjectStore.Enable = false;
        }
    }
}

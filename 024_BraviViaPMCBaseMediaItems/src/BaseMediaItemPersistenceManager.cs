/*
 * Persistence manager registered for BaseMediaItem, with its object store turned off.
 */
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
    public class BaseMediaItemPersistenceManager : BasePersistenceManager
    {
        public BaseMediaItemPersistenceManager() : base(typeof(BaseMediaItem))
        {
            ObjectStore.Enable = false;
        }
    }
}

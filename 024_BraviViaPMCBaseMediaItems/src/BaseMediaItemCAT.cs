/*
 * Links an object to a BaseMediaItem through a complex attribute. All instances share one
 * persistence manager for BaseMediaItem, fetched on first construction.
 */
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
    public class BaseMediaItemCAT : BraviVia.OOF.BaseComplexAttribute
    {
        private static IPersistenceManager _pm = null;
        public BaseMediaItemCAT()
        {
            if(_pm == null)
                 _pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(BaseMediaItem));
            PersistenceManager = _pm;
        }

        public BaseMediaItem GetMediaItem()
        {
            return ChildObject as BaseMediaItem;
        }
    }
}

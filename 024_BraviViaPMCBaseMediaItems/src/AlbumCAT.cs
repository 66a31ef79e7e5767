/*
 * Links a media item to an Album through a complex attribute. Every instance shares one
 * persistence manager for Album, which the first constructor call looks up.
 */
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
    public class AlbumCAT : BraviVia.OOF.BaseComplexAttribute
    {
        private static IPersistenceManager _pm = null;
        public AlbumCAT()
        {
            if(_pm == null)
                 _pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(Album));
            PersistenceManager = _pm;
        }

        public Album GetAlbum()
        {
            return ChildObject as Album;
        }
    }
}

/*
 * Links a media item to an Artist through a complex attribute. Every instance shares one
 * persistence manager for Artist, fetched by the first constructor call.
 */
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
    public class ArtistCAT : BraviVia.OOF.BaseComplexAttribute
    {
        private static IPersistenceManager _pm = null;
        public ArtistCAT()
        {
            if(_pm == null)
                 _pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(Artist));
            PersistenceManager = _pm;
        }

        public Artist GetArtist()
        {
            return ChildObject as Artist;
        }
    }
}

/*
 * Query over albums of one media type. Given an album, it builds a media item query that filters
 * on that album's name, and also on an artist name and a genre name when those are set.
 */
using BraviVia.OOF;


namespace BraviVia.PMC.Base.MediaItems
{
    public class AlbumQuery : BaseMediaItemPropertyQuery
    {
        private Genre _genre = null;
        private Artist _artist = null;
        public AlbumQuery(string name, MediaItemType type) : base(name, typeof(Album), type)
        {
        }

        public Genre Genre {get {return _genre;} set {_genre = value;}}
        public Artist Artist {get {return _artist;} set {_artist = value;}}
        

        /// <summary>
        /// Input that is not an Album gives null. Example: album "Blue" with Artist named "X" and
        /// no Genre yields a query named "Blue" that requires Album == "Blue" and Artist == "X".
        /// </summary>
        public override IQuery CreateQueryFromPropertyValue(object propertyValue)
        {
           
            Album album = propertyValue as Album;
            if(album == null)
                return null;

            BaseMediaItemQuery qry = new BaseMediaItemQuery(album.Name, MediaItemType);
            qry.And(new QueryExpressionEqual("Album", album.Name));

            if(Artist != null)
            {
                qry.And(new QueryExpressionEqual("Artist", Artist.Name));
            }

            if(Genre != null)
            {
                qry.And(new QueryExpressionEqual("Genre", Genre.Name));
            }

            return qry;
        }
   }
}

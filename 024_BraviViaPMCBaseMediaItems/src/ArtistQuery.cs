/*
 * Query over artists of one media type. Given an artist, it builds a media item query that filters
 * on the artist name, and also on a genre name and an album name when those are set.
 */
using BraviVia.OOF;


namespace BraviVia.PMC.Base.MediaItems
{
    public class ArtistQuery : BaseMediaItemPropertyQuery
    {
        private Album _album = null;
        private Genre _genre = null;
        public ArtistQuery(string name, MediaItemType type) : base(name, typeof(Artist), type)
        {
        }

        public Album Album {get {return _album;} set {_album = value;}}
        public Genre Genre {get {return _genre;} set {_genre = value;}}

        /// <summary>
        /// Input that is not an Artist gives null. The conditions are ANDed onto a query named
        /// after the artist: artist "X" with Genre "Jazz" gives Artist == "X" and Genre == "Jazz".
        /// </summary>
        public override IQuery CreateQueryFromPropertyValue(object propertyValue)
        {
           
            Artist artist = propertyValue as Artist;
            if(artist == null)
                return null;

            BaseMediaItemQuery qry = new BaseMediaItemQuery(artist.Name, MediaItemType);
            qry.And(new QueryExpressionEqual("Artist", artist.Name));

            if(Genre != null)
            {
                qry.And(new QueryExpressionEqual("Genre", Genre.Name));
            }

            if(Album != null)
            {
                qry.And(new QueryExpressionEqual("Album", Album.Name));
            }

            return qry;
        }

    }
}

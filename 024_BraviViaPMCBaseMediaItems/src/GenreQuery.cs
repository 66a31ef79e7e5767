/*
 * Turns a chosen Genre into a media item query; the optional Album and Artist set on this query
 * narrow the result further.
 */
using BraviVia.QUASL;
using BraviVia.PMC.Base;
//using BraviVia.PMC.Base.Database; // declared nowhere, and nothing in this file uses it
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class GenreQuery : BaseMediaItemPropertyQuery
	{
		private Album _album = null;
		private Artist _artist = null;

		#region constructors
		public GenreQuery(string name, MediaItemType type) : base( name, typeof(Genre), type)
		{
		}
		#endregion

		public Album Album
		{
			get
			{
				return _album;
			}
			set
			{
				_album = value;

			}
		}

		public Artist Artist
		{
			get
			{
				return _artist;
			}
			set
			{
				_artist = value;
			}
		}

		public override IQuery CreateQueryFromPropertyValue( object propertyValue )
		{
			Genre genre = propertyValue as Genre;

			// Values that are not a Genre give no query.
			if( genre == null )
			{
				return null;
			}

			// For genre Jazz with Artist set, the query matches Genre equal to Jazz and Artist
			// equal to that artist's name.
			BaseMediaItemQuery q = new BaseMediaItemQuery( genre.Name, MediaItemType );

			q.And( new QueryExpressionEqual( "Genre", genre.Name ) );

			if( Artist != null )
			{
				q.And( new QueryExpressionEqual( "Artist", Artist.Name ) );
			}

			if( Album != null )
			{
				q.And( new QueryExpressionEqual( "Album", Album.Name ) );
			}

			return q;
		}
	}
}

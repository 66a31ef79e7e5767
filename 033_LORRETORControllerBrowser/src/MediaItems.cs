/*
 * Folder classes for browsing the media library. Each one builds an ascending query in
 * CreateQuery, filtered by media type plus optional equality clauses. Those that override
 * ProcessItem turn each query result into a child folder. For audio the drill-down runs genre,
 * then artists by genre, then albums by artist, then items by album. For other media types a genre
 * leads straight to its items. A null filter value adds no clause, which is how the "all" entries
 * added by ProcessItemPrepare widen their results.
 */
using LORRETOR.Typedefs;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.Translation;
using System.Collections;
using System.Text;

namespace LORRETOR.Controller.Browser
{
	public class MediaItems : DbFolder
	{
		private MediaItemType _mediaItemType;

		public MediaItems(IFolder parent, string name, MediaItemType mediaType)
			: base(parent, name)
		{
			_mediaItemType = mediaType;
		}

		protected override IQuery CreateQuery()
		{
			// The query is named after DisplayName and filtered only by media type.
			IQuery result = new BaseMediaItemQuery(DisplayName, _mediaItemType);

			result.Sorting = QuerySortType.ascending;
			return result;
		}
	}

	public class LastImportedMediaItems : DbFolder
	{
		private MediaItemType _mediaItemType;

		public LastImportedMediaItems(IFolder parent, string name, MediaItemType mediaType)
			: base(parent, name)
		{
			_mediaItemType = mediaType;
		}

		protected override IQuery CreateQuery()
		{
			IQuery result = new BaseMediaItemQuery(DisplayName, _mediaItemType);

			// The LastImported tag clause narrows the media-type query to tagged items.
			QueryExpressionTag query = new QueryExpressionTag("LastImported");
			result.And(query);

			result.Sorting = QuerySortType.ascending;
			return result;
		}
	}

	public class MediaPlaylists : DbFolder
	{
		protected MediaItemType _mediaItemType;

		public MediaPlaylists(IFolder parent, string name, MediaItemType mediaType)
			: base(parent, name)
		{
			_mediaItemType = mediaType;
		}

		protected override IQuery CreateQuery()
		{
			IQuery result = new BaseMediaItemQuery(DisplayName, _mediaItemType);
			result.Sorting = QuerySortType.ascending;

			return result;
		}

		/// <summary>
		/// Results that are not Playlist objects are skipped. Each playlist becomes a child folder
		/// listing its own members.
		/// </summary>
		protected override void ProcessItem(AbstractPersistentObject item, ArrayList list)
		{
			Playlist playlist = item as Playlist;
			if (playlist == null)
				return;

			list.Add(new MediaByPlaylist(this, playlist.Name, playlist));
		}

		internal class MediaByPlaylist : DbFolder
		{
			Playlist playlist;

			public MediaByPlaylist(IFolder parent, string name, Playlist aPlaylist)
				: base(parent, name)
			{
				playlist = aPlaylist;
			}

			/// <summary>
			/// No query is built here; the children come from the playlist itself in FillSubitems.
			/// </summary>
			protected override IQuery CreateQuery()
			{
				return null;
			}

			protected override void FillSubitems()
			{
				DbItem item;
				// Each member becomes a DbItem titled with its Title. The typed foreach casts
				// every element to BaseMediaItem.
				foreach (BaseMediaItem dbItem in playlist)
				{
					item = new DbItem(this, dbItem.Title, dbItem);
					InnerList.Add(item);
				}
			}
		}
	}

	public class MediaGenres : DbFolder
	{
		protected MediaItemType _mediaItemType;

		public MediaGenres(IFolder parent, string name, MediaItemType mediaType)
			: base(parent, name)
		{
			_mediaItemType = mediaType;
		}

		protected override IQuery CreateQuery()
		{
			IQuery result = new GenreQuery(DisplayName, _mediaItemType);
			result.Sorting = QuerySortType.ascending;

			return result;
		}

		protected override void ProcessItem(AbstractPersistentObject item, ArrayList list)
		{
			Genre genre = item as Genre;
			if (genre == null)
				return;
			// The localized placeholder is used only as the display name. The raw genre.Name is
			// still passed down as the filter, so a null name adds no Genre clause and lists every
			// item of the type. An empty name filters on Genre equal to "".
			string genreName = genre.Name;
			if (genreName == null || genreName.Length == 0)
				genreName = LanguageManager.GetInstance().GetString("UNNAMED_GENRE");

			// Audio genres open a list of artists; other media types open the matching items
			// directly.
			if (_mediaItemType == MediaItemType.Audio)
				list.Add(new MediaArtistsByGenre(this, genreName, genre.Name, _mediaItemType));
			else
				list.Add(new MediaByGenre(this, genreName, genre.Name, _mediaItemType));
		}

		public class MediaByGenre : DbFolder
		{
			private MediaItemType _mediaItemType;
			private string _genre;

			public MediaByGenre(IFolder parent, string name, string aGenre, MediaItemType mediaType)
				: base(parent, name)
			{
				_mediaItemType = mediaType;
				_genre = aGenre;
			}

			protected override IQuery CreateQuery()
			{
				IQuery result = new BaseMediaItemQuery(DisplayName, _mediaItemType);

				// A null genre gives an unfiltered list of this media type.
				if (_genre != null)
				{
					QueryExpressionEqual query = new QueryExpressionEqual("Genre", _genre);
					result.And(query);
				}

				result.Sorting = QuerySortType.ascending;
				return result;
			}
		}
	}

	public class MediaAlbums : DbFolder
	{
		protected MediaItemType _mediaItemType;

		public MediaAlbums(IFolder parent, string name, MediaItemType mediaType)
			: base(parent, name)
		{
			_mediaItemType = mediaType;
		}

		protected override IQuery CreateQuery()
		{
			IQuery result = new AlbumQuery(DisplayName, _mediaItemType);
			result.Sorting = QuerySortType.ascending;

			return result;
		}

		protected override void ProcessItem(AbstractPersistentObject item, ArrayList list)
		{
			Album album = item as Album;
			if (album == null)
				return;
			string albumName = album.Name;
			if (albumName == null || albumName.Length == 0)
				albumName = LanguageManager.GetInstance().GetString("UNNAMED_ALBUM");

			// Albums reached from here carry no artist or genre, so their items are filtered by
			// album name only.
			list.Add(new MediaByAlbum(this, albumName, album.Name, null, null, _mediaItemType));
		}
	}

	public class AlbumByArtist : DbFolder
	{
		protected MediaItemType _mediaItemType;
		private string _artist = null;
		private string _genre = null;

		public AlbumByArtist(IFolder parent, string name, string aArtist, string aGenre, MediaItemType mediaType)
			: base(parent, name)
		{
			_artist = aArtist;
			_mediaItemType = mediaType;
			_genre = aGenre;
		}

		/// <summary>
		/// Each clause is optional. The "all artists" entry has a null artist, so it lists albums
		/// across every artist, limited only by genre when one is set.
		/// </summary>
		protected override IQuery CreateQuery()
		{
			IQuery result = new AlbumQuery(DisplayName, _mediaItemType);

			if (_artist != null)
			{
				QueryExpressionEqual query = new QueryExpressionEqual("Artist", _artist);
				result.And(query);
			}

			if (_genre != null)
			{
				QueryExpressionEqual query2 = new QueryExpressionEqual("Genre", _genre);
				result.And(query2);
			}

			result.Sorting = QuerySortType.ascending;
			return result;
		}

		protected override void ProcessItem(AbstractPersistentObject item, ArrayList list)
		{
			Album album = item as Album;
			if (album == null)
				return;

			string albumName = album.Name;
			if (albumName == null || albumName.Length == 0)
				albumName = LanguageManager.GetInstance().GetString("UNNAMED_ALBUM");

			// Artist and genre are inherited, so the item list keeps every filter chosen on the
			// way down.
			list.Add(new MediaByAlbum(this, albumName, album.Name, _artist, _genre, _mediaItemType));
		}

		protected override void ProcessItemPrepare(ArrayList list)
		{
			if (_mediaItemType == MediaItemType.Audio)
			{
				// The "all albums" entry has a null album name, so it lists every item for this
				// artist and genre.
				list.Add(new MediaByAlbum(this, LanguageManager.GetInstance().GetString("QUERY_ALL_ALBUMS"), null, _artist, _genre, _mediaItemType));
			}
		}
	}

	internal class MediaByAlbum : DbFolder
	{
		private MediaItemType _mediaItemType;
		private string _album;
		private string _artist;
		private string _genre;

		public MediaByAlbum(IFolder parent, string name, string anAlbum, string anArtist, string aGenre, MediaItemType mediaType)
			: base(parent, name)
		{
			_mediaItemType = mediaType;
			_album = anAlbum;
			_artist = anArtist;
			_genre = aGenre;
		}

		/// <summary>
		/// Up to three equality clauses are combined with And. For example, album "X", a null
		/// artist and genre "Rock" select items of this type where Album = X and Genre = Rock.
		/// </summary>
		protected override IQuery CreateQuery()
		{
			IQuery result = new BaseMediaItemQuery(DisplayName, _mediaItemType);

			if (_album != null)
			{
				QueryExpressionEqual queryAlbum = new QueryExpressionEqual("Album", _album);
				result.And(queryAlbum);
			}

			if (_artist != null)
			{
				QueryExpressionEqual queryArtist = new QueryExpressionEqual("Artist", _artist);
				result.And(queryArtist);
			}

			if (_genre != null)
			{
				QueryExpressionEqual queryGenre = new QueryExpressionEqual("Genre", _genre);
				result.And(queryGenre);
			}

			result.Sorting = QuerySortType.ascending;

			return result;
		}
	}

	internal class MediaArtistsByGenre : DbFolder
	{
		private string _genre;
		protected MediaItemType _mediaItemType;

		public MediaArtistsByGenre(IFolder parent, string name, string aGenre, MediaItemType mediaType)
			: base(parent, name)
		{
			_genre = aGenre;
			_mediaItemType = mediaType;
		}

		protected override IQuery CreateQuery()
		{
			IQuery result = new ArtistQuery(DisplayName, _mediaItemType);

			if (_genre != null)
			{
				QueryExpressionEqual query = new QueryExpressionEqual("Genre", _genre);
				result.And(query);
			}

			result.Sorting = QuerySortType.ascending;
			return result;
		}

		protected override void ProcessItem(AbstractPersistentObject item, ArrayList list)
		{
			Artist artist = item as Artist;
			if (artist == null)
				return;

			string artistName = artist.Name;
			if (artistName == null || artistName.Length == 0)
				artistName = LanguageManager.GetInstance().GetString("UNNAMED_ARTIST");

			// The raw artist name is passed, so an unnamed (null) artist behaves like the "all
			// artists" entry.
			list.Add(new AlbumByArtist(this, artistName, artist.Name, _genre, _mediaItemType));
		}

		protected override void ProcessItemPrepare(ArrayList list)
		{
			// A null artist means the albums are filtered only by the inherited genre.
			if (_mediaItemType == MediaItemType.Audio)
				list.Add(new AlbumByArtist(this, LanguageManager.GetInstance().GetString("QUERY_ALL_ARTISTS"), null, _genre, MediaItemType.Audio));
		}
	}	
}

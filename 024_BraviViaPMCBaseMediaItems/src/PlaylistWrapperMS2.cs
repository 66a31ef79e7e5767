/*
 * Serves Playlist objects to the persistence layer by reading them from the media server, using
 * BaseMediaItemObjectIDMS2 ids that carry a media item type and a numeric id. Reads go through one
 * of two paths: lookup by id through GetMediaPlaylist, or a media server query built by
 * CreateQuery and run in QueryExecute. CreateObjectFromMediaPlaylist then turns each MediaPlaylist
 * into a Playlist, resolving each track item through the BaseMediaItem persistence manager. A
 * generic Query becomes a media server condition by walking its expression tree: tags set
 * predefined conditions on the query as a side effect, and equality tests become LIKE clauses
 * joined with AND or OR. Update and Delete look up the matching MediaPlaylist first and throw if
 * the media server has none.
 */
using System;
using System.Collections;

using BraviVia.OOF;
using BraviVia.MediaServer;
//using BraviVia.PMC.Base.Devices; // declared nowhere, and nothing in this file uses it
//using BraviVia.PMC.Base.Environment; // Environment is a class of pmc.base (019), not a namespace, and nothing in this file uses it
using BraviVia.QUASL;

namespace BraviVia.PMC.Base.MediaItems
{
	public class PlaylistWrapperMS2 : BaseWrapper, System.ComponentModel.IComponent, System.IDisposable
	{
		private IPersistenceManager _baseMediaItemPM = null;

		/// <summary>
		/// Passes Playlist as the object type and BaseMediaItemObjectIDMS2 as the id type to the
		/// base wrapper.
		/// </summary>
		public PlaylistWrapperMS2() : base(typeof(Playlist), typeof(BaseMediaItemObjectIDMS2))
		{
		}

		public override void PrepareStorage()
		{
			// Obtains the media server connector before the base class prepares its storage; the
			// returned connector is not kept.
			MediaServerConnector.CreateMediaServerConnector();
			
			base.PrepareStorage();
		}

		public override IPersistentAttribute[] GetAttributes()
		{
			return GetAttributes(typeof(IPersistentAttribute));
		}

		public override IObjectID GetNewObjectID()
		{
			return new BaseMediaItemObjectIDMS2();
		}

		public override IPersistentObject SelectWithObjectID(IObjectID id)
		{
			// Ids of any other class are rejected with an exception, not with null.
			BaseMediaItemObjectIDMS2 mediaItemID = id as BaseMediaItemObjectIDMS2;
			if (mediaItemID == null)
			{
				throw new Exception("Invalid object id class used");
			}

			// The id's type must contain every bit of MediaItemType.Playlist; for any other media
			// type this wrapper returns null.
			if ((mediaItemID.MediaItemType & MediaItemType.Playlist) != MediaItemType.Playlist)
			{
				return null;
			}

			try
			{
				IPersistentObject obj = CreateObjectFromMediaPlaylist(GetMediaPlaylist(id));
				if (obj != null)
				{
					obj.State = ObjectState.StatePersistent;
				}

				return obj;
			}
			catch (System.Exception e)
			{
				PTrace.DERR("Error when accessing MediaServer: " + e.Message);
				PTrace.D2(e.StackTrace);
				
				return null;
			}
		}

		public override ArrayList SelectAll()
		{
			ArrayList list = new ArrayList();

			// Each playlist kind is queried separately; QueryAll logs and swallows its own
			// failure, so one failing kind still leaves the other kinds' results in the list.
			QueryAll(list, MediaItemType.VideoPlaylist);
			QueryAll(list, MediaItemType.AudioPlaylist);
			QueryAll(list, MediaItemType.ImagePlaylist);
			
			return list;
		}

		public override ArrayList SelectWithQuery(IQuery query)
		{
			Query _query = query as Query;

			// Also throws if the query is null or not a Query, because GetMediaItemType rejects a
			// null argument.
			MediaItemType type = GetMediaItemType(_query);
			if ((type & MediaItemType.Playlist) != MediaItemType.Playlist)
			{
				return null;
			}

			try
			{
				IPMediaQuery msquery = MediaServerConnector.CreateMediaServerConnector().CreateQuery(type);

				if (_query.Expression != null)
				{
					try
					{
						// The valid-only condition is set before parsing, because tag expressions
						// add further defined conditions to the same query while it is parsed.
						msquery.SetDefinedCondition(BraviVia.MediaServer.DefinedQueryCondition.MediaItem_ValidOnly, null);
						msquery.ExtendedCondition = ParseExpression(msquery, _query.Expression);
					}
					catch(Exception e)
					{
						PTrace.DERR("Error: " + e.Message);
						throw e;
					}
				}

				// A Count of zero or less sets no limit.
				if (_query.Count > 0)
				{
					msquery.Limit = _query.Count;
				}

				// Any sorting other than none becomes an ascending sort on DisplayName.
				if (_query.Sorting != QuerySortType.none)
				{
					msquery.Sorting = "DisplayName ASC";
				}

				ArrayList list = new ArrayList();
				QueryExecute(list, msquery);

				return list;
			}
			catch(System.Exception e)
			{
				PTrace.DERR("Error when accessing MediaServer: " + e.Message);
				PTrace.D2(e.StackTrace);
				throw e;
			}
		}

		/// <summary>
		/// Takes the type from a BaseMediaItemQuery if it is one; otherwise it must be the
		/// expression itself or the first operand of a top-level AND, as a MediaType equality. For
		/// example MediaType = "AudioPlaylist" parses to MediaItemType.AudioPlaylist through
		/// Enum.Parse.
		/// </summary>
		private MediaItemType GetMediaItemType(Query query)
		{
			if (query == null)
			{
				throw new Exception("unsupported query class");
			}

			BaseMediaItemQuery medquery = query as BaseMediaItemQuery;
			if (medquery != null)
			{
				return medquery.MediaItemType;
			}

			IQueryExpression expr = query.Expression;
			if (expr is QueryExpressionAnd)
			{
				expr = (expr as QueryExpressionAnd).Expression1;
			}

			if (expr is QueryExpressionEqual && (expr as QueryExpressionEqual).Property == "MediaType")
			{
				return (MediaItemType)Enum.Parse(typeof(MediaItemType), (expr as QueryExpressionEqual).CompareString);
			}

			throw new Exception("invalid media type");
		}

		/// <summary>
		/// Returns the condition text for the expression; tags give null and MediaType equality
		/// gives an empty string, and both add nothing to the combined clause.
		/// </summary>
		private string ParseExpression(IPMediaQuery msquery, IQueryExpression expression)
		{
			if (expression is QueryExpressionTag)
			{
				return ParseExpressionTag(msquery, expression);
			}
			else if (expression is QueryExpressionAnd)
			{
				return ParseExpressionAnd(msquery, expression);
			}
			else if (expression is QueryExpressionOr)
			{
				return ParseExpressionOr(msquery, expression);
			}
			else if (expression is QueryExpressionEqual)
			{
				return ParseExpressionEqual(msquery, expression);
			}
			else
			{
				throw new Exception("invalid query expression");
			}
		}

		private string ParseExpressionTag(IPMediaQuery msquery, IQueryExpression expression)
		{
			QueryExpressionTag exprtag = expression as QueryExpressionTag;

			// Each known tag sets a predefined condition on msquery and contributes no text; an
			// unknown tag throws.
			if (exprtag.Tag == "LastImported")
			{
				msquery.SetDefinedCondition(BraviVia.MediaServer.DefinedQueryCondition.MediaItem_LastImported, null);
				return null;
			}
			else if (exprtag.Tag == "Favourites")
			{
				msquery.SetDefinedCondition(BraviVia.MediaServer.DefinedQueryCondition.MediaItem_Favourite, null);
				return null;
			}
			else if (exprtag.Tag == "TopRated")
			{
				msquery.SetDefinedCondition(BraviVia.MediaServer.DefinedQueryCondition.MediaItem_Favourite, null);
				return null;
			}
			else if (exprtag.Tag == "Newest")
			{
				msquery.SetDefinedCondition(BraviVia.MediaServer.DefinedQueryCondition.MediaItem_NewlyAdded, null);
				return null;
			}
			else if (exprtag.Tag == "LastRecent")
			{
				msquery.SetDefinedCondition(BraviVia.MediaServer.DefinedQueryCondition.MediaItem_NewlyAdded, null);
				return null;
			}
			else
			{
				throw new Exception("invalid query expression");
			}
		}

		private string ParseExpressionAnd(IPMediaQuery msquery, IQueryExpression expression)
		{
			QueryExpressionAnd exprand = expression as QueryExpressionAnd;
			IQueryExpression expr1 = exprand.Expression1;
			IQueryExpression expr2 = exprand.Expression2;
			
			// A tag operand is applied for its side effect only, and the other operand's text is
			// returned as the result.
			if (expr1 is QueryExpressionTag)
			{
				ParseExpression(msquery, expr1);
				return ParseExpression(msquery, expr2);
			}
			if (expr2 is QueryExpressionTag)
			{
				ParseExpression(msquery, expr2);
				return ParseExpression(msquery, expr1);
			}

			string clause1 = ParseExpression(msquery, expr1);
			string clause2 = ParseExpression(msquery, expr2);

			// When one side is empty, for example And(MediaType = AudioPlaylist, Genre = Rock),
			// the empty MediaType clause drops out and only the Genre LIKE clause remains, with no
			// dangling AND.
			if (clause1 != "" && clause2 != "")
			{
				return clause1 + " AND " + clause2;
			}

			return clause1 + clause2;
		}

		private string ParseExpressionOr(IPMediaQuery msquery, IQueryExpression expression)
		{
			QueryExpressionOr expror = expression as QueryExpressionOr;
			IQueryExpression expr1 = expror.Expression1;
			IQueryExpression expr2 = expror.Expression2;

			if (expr1 is QueryExpressionTag)
			{
				ParseExpression(msquery, expr1);
				return ParseExpression(msquery, expr2);
			}
			if (expr2 is QueryExpressionTag)
			{
				ParseExpression(msquery, expr2);
				return ParseExpression(msquery, expr1);
			}

			string clause1 = ParseExpression(msquery, expr1);
			string clause2 = ParseExpression(msquery, expr2);

			// Like ParseExpressionAnd, but wraps a two-sided result in parentheses so it keeps its
			// grouping inside an enclosing AND.
			if (clause1 != "" && clause2 != "")
			{
				return "(" + clause1 + " OR " + clause2 + ")";
			}

			return clause1 + clause2;
		}

		private string ParseExpressionEqual(IPMediaQuery msquery, IQueryExpression expression)
		{
			string property = (expression as QueryExpressionEqual).Property;
			// MediaType already chose which query to create, so it yields no clause here.
			if (property == "MediaType")
			{
				return "";
			}
			else if (property == "Genre")
			{
				// The compare value goes through EscapeQueryStringForLike before it is placed
				// between the quotes of the LIKE pattern.
				return "($IPPropertiesTags.Genre LIKE '" + MediaDbAdapter.EscapeQueryStringForLike((expression as QueryExpressionEqual).CompareString) + "')";
			}
			else if (property == "Album")
			{
				return "($IPPropertiesTags.Album LIKE '" + MediaDbAdapter.EscapeQueryStringForLike((expression as QueryExpressionEqual).CompareString) + "')";
			}
			else if (property == "Artist")
			{
				return "($IPPropertiesTags.Artist LIKE '" + MediaDbAdapter.EscapeQueryStringForLike((expression as QueryExpressionEqual).CompareString) + "')";
			}
			else
			{
				throw new Exception("invalid query expression");
			}
		}

		public override void Update(IPersistentObject obj)
		{
			// Objects that are not a Playlist are ignored without error.
			if (!(obj is Playlist))
			{
				return;
			}

			MediaPlaylist item = GetMediaPlaylist(obj);
			if (item == null)
			{
				throw new Exception("media item not available on the database");
			}

			// Copies the playlist onto the fetched media item through ObjectToMediaPlaylist, then
			// writes that item back through the connector.
			ObjectToMediaPlaylist(obj as Playlist, item);
			MediaServerConnector.CreateMediaServerConnector().Update(item);
		}

		public override void Create(IPersistentObject obj)
		{
			// SelectWithObjectID throws for ids of another class and returns null on media server
			// errors, so this check passes when the lookup fails.
			IPersistentObject test = SelectWithObjectID(obj.ObjectID);
			if (test != null)
			{
				throw new Exception("invalid persistence state");
			}

			Playlist playlist = obj as Playlist;
			if (playlist == null)
			{
				return;
			}

			throw new Exception("Method not implemented");
		}

		public override void Delete(IPersistentObject obj)
		{
			if (!(obj is Playlist))
			{
				return;
			}

			MediaPlaylist item = GetMediaPlaylist(obj);
			if (item == null)
			{
				throw new Exception("media item not available on the database");
			}

			// Deletes the MediaPlaylist fetched from the server, not the Playlist object passed
			// in.
			MediaServerConnector.CreateMediaServerConnector().Delete(item);
		}

		private void QueryAll(ArrayList list, MediaItemType type)
		{
			try
			{
				QueryExecute(list, MediaServerConnector.CreateMediaServerConnector().CreateQuery(type));
			}
			catch (Exception e)
			{
				PTrace.DERR("Query failed: " + e.Message);
				PTrace.D2(e.StackTrace);
			}
		}

		private void QueryExecute(ArrayList list, IPMediaQuery query)
		{
			// DateTime ticks are 100-nanosecond units; only the Execute call is timed and recorded
			// under LowLevelQuery.
			long start = DateTime.Now.Ticks;
			query.Execute();
			start = DateTime.Now.Ticks - start;
			PerformanceCounter.CreatePerformanceCounter().Add(PerformanceCounterName.LowLevelQuery, start);

			for (int index = 0; index < query.Count; index++)
			{
				// Results that are not MediaPlaylist instances become null from the as-cast and
				// are skipped.
				IPersistentObject po = CreateObjectFromMediaPlaylist(query[index] as MediaPlaylist);
				if (po != null)
				{
					list.Add(po);
					// Objects are marked persistent because they were just read from the media
					// server.
					po.State = ObjectState.StatePersistent;
				}
			}
		}

		private MediaPlaylist GetMediaPlaylist(IPersistentObject obj)
		{
			if (obj == null)
			{
				return null;
			}

			return GetMediaPlaylist(obj.ObjectID);
		}

		private MediaPlaylist GetMediaPlaylist(IObjectID oid)
		{
			if (oid == null)
			{
				return null;
			}

			BaseMediaItemObjectIDMS2 id = oid as BaseMediaItemObjectIDMS2;
			if (id == null)
			{
				return null;
			}

			// The numeric id is cast to int for the connector; a result that is not a
			// MediaPlaylist comes back as null.
			return MediaServerConnector.CreateMediaServerConnector().GetMediaItem(id.MediaItemType, (int)(id.MediaItemID)) as MediaPlaylist;
		}

		/// <summary>
		/// Looked up lazily and cached; a null lookup result is not cached, so the lookup runs
		/// again on the next call.
		/// </summary>
		private IPersistenceManager BaseMediaItemPM
		{
			get
			{
				if (_baseMediaItemPM == null)
				{
					_baseMediaItemPM = BasePersistenceManager.GetPersistenceManagerForObject(typeof(BaseMediaItem));
				}

				return _baseMediaItemPM;
			}
		}

		private IPersistentObject CreateObjectFromMediaPlaylist(MediaPlaylist item)
		{
			if(null == item)
			{
				return null;
			}

			Playlist playlist = new Playlist();
			MediaPlaylistToObject(playlist, item);

			return playlist;
		}

		private void MediaPlaylistToObject(Playlist playlist, MediaPlaylist item)
		{
			// Timing starts before the null check, so an early return records no counter entry.
			long start = System.DateTime.Now.Ticks;
			MediaPlaylist mediaItem = item;
			if(null == mediaItem)
			{
				return;
			}

			// Verification is switched off while the fields are filled in and switched back on
			// after DisplayName is set.
			playlist.EnablePropertyChangeVerification = false;

			playlist.ObjectID = new BaseMediaItemObjectIDMS2(MediaServerConnector.GetMediaItemType(mediaItem), mediaItem.ID);

			// The genre, album artist and album links are cleared on every conversion.
			playlist.GenreID = null;
			playlist.AlbumArtistID = null;
			playlist.AlbumID = null;


			//
			// sets objects for each obj id
			//
			IPersistenceManager pmBaseItem = BaseMediaItemPM;
			if(pmBaseItem != null)
			{
				foreach(MediaTrack track in mediaItem)
				{
					foreach(MediaTrackItem trackItem in track)
					{
						IObjectID oid = new BaseMediaItemObjectIDMS2();
						// Builds an id string as type, colon, id; for example a track item of type
						// AudioTrack with id 42 gives "AudioTrack:42". Items the base manager
						// cannot find are left out of the playlist.
						oid.IDFromString(trackItem.MediaItemType + ":" + trackItem.MediaItemID);
						
						IPersistentObject obj = pmBaseItem.SelectWithObjectID(oid);
						if(obj != null)
						{
							playlist.Add(obj);
						}
					}
				}
			}
			playlist.DisplayName = mediaItem.DisplayName;

			playlist.EnablePropertyChangeVerification = true;
			
			start = DateTime.Now.Ticks - start;
			// Recorded under ObjectConverter, separately from the query time in QueryExecute.
			PerformanceCounter.CreatePerformanceCounter().Add(PerformanceCounterName.ObjectConverter, start);
		}

		private void ObjectToMediaPlaylist(Playlist obj, MediaPlaylist item)
		{
		}

		#region System.ComponentModel.IComponent
		public event EventHandler Disposed;
		public System.ComponentModel.ISite Site { get { return null; } set { } }
		public void Dispose() { }
		#endregion
	}
}

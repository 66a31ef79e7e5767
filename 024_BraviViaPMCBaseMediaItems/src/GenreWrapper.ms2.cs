/*
 * Exposes the genres stored on the media server to the persistence layer as a read-only view of
 * Genre objects. Every select path asks the connector singleton for a Genre property query per
 * media type. Each returned string becomes a Genre whose object ID pairs that type with the name,
 * and the Genre is marked persistent. PrepareStorage brings the connector up before the base
 * preparation runs, and no new IDs are ever issued.
 */
using System;
using System.Collections;
using BraviVia.MediaServer;
using BraviVia.OOF;
using BraviVia.QUASL;

namespace BraviVia.PMC.Base.MediaItems
{
	public class GenreWrapperMS2 : BaseWrapper, System.ComponentModel.IComponent, System.IDisposable
  {
		public GenreWrapperMS2() : base(typeof(Genre)) { }

		public override void PrepareStorage()
		{
			// force startup of Mediaserver
			MediaServerConnector.CreateMediaServerConnector();

			base.PrepareStorage();
		}

		public override IObjectID GetNewObjectID()
		{
			// this is a view, new genres cannot be created
			return null;
		}

		public override IPersistentObject SelectWithObjectID(IObjectID id)
		{
			BaseMediaItemPropertyObjectIDMS2 dbId = id as BaseMediaItemPropertyObjectIDMS2;
			if (dbId == null)
				throw new Exception("Invalid object id class used");

			// The object is rebuilt from the type and name carried by the ID rather than read from
			// storage; a null name gives null.
			IPersistentObject o = CreateObjectFromString(dbId.MediaItemType, dbId.Name);
			if (o != null)
				o.State = ObjectState.StatePersistent;
			return o;
		}

		public override ArrayList SelectAll()
		{
			// Results are appended in Video, Audio, Image order, and a name found under two types
			// yields two Genre objects with different IDs.
			ArrayList l = new ArrayList();

			// select all genres from all types
			QueryAll(l, MediaItemType.Video);
			QueryAll(l, MediaItemType.Audio);
			QueryAll(l, MediaItemType.Image);

			return l;
		}

		public override ArrayList SelectWithQuery(IQuery query)
		{
			GenreQuery q = query as GenreQuery;
			// Any other query kind returns null rather than an empty list.
			if (q == null)
				return null;

			ArrayList l = new ArrayList();

			IPMediaPropertyQuery queryMS2 = MediaServerConnector.CreateMediaServerConnector().CreatePropertyQuery(q.MediaItemType, "Genre");
  
			if (q.Expression != null)
				queryMS2.ExtendedCondition = ParseQueryExpression(q.Expression);
			// Any sort type other than none becomes ascending order.
			if (q.Sorting != QuerySortType.none)
				queryMS2.SortAscending = true;
			QueryExecute(l, queryMS2);

			return l;
		}

		/// <summary>
		/// Builds the condition text recursively: AND joins its halves bare, OR is parenthesised,
		/// and each equality becomes a LIKE with quotes doubled, so Name=Rock OR Name=Pop gives
		/// (($IPPropertiesTags.Name LIKE 'Rock') OR ($IPPropertiesTags.Name LIKE 'Pop')).
		/// </summary>
		private string ParseQueryExpression(IQueryExpression e)
		{
			if (e is QueryExpressionAnd)
			{
				QueryExpressionAnd and = e as QueryExpressionAnd;
				return ParseQueryExpression(and.Expression1) + " AND " + ParseQueryExpression(and.Expression2);
			}
			else if (e is QueryExpressionOr)
			{
				QueryExpressionOr or = e as QueryExpressionOr;
				return "(" + ParseQueryExpression(or.Expression1) + " OR " + ParseQueryExpression(or.Expression2) + ")";
			}
			else if (e is QueryExpressionEqual)
			{
				QueryExpressionEqual eq = e as QueryExpressionEqual;
				return "($IPPropertiesTags." + eq.Property + " LIKE '" + MediaServerConnector.EscapeQueryLiteral(eq.CompareString) + "')";
			}

			throw new Exception("unknown query expression");
		}

		public override IPersistentAttribute[] GetAttributes()
		{
			return GetAttributes(typeof(IPersistentAttribute));
		}

		private void QueryAll(ArrayList list, MediaItemType type)
		{
			QueryExecute(list, MediaServerConnector.CreateMediaServerConnector().CreatePropertyQuery(type, "Genre"));
		}

		private void QueryExecute(ArrayList list, IPMediaPropertyQuery query)
		{
			query.Execute();

			for (int i = 0; i < query.Count; i++)
			{
				// The media type is mapped back from the query's own item type, so each ID carries
				// the type the query was built for.
				IPersistentObject o = CreateObjectFromString(MediaServerConnector.GetMediaItemType(query.QueryItemType), query[i] as string);
				if (o != null)
				{
					list.Add(o);
					o.State = ObjectState.StatePersistent;
				}
			}
		}

		private IPersistentObject CreateObjectFromString(MediaItemType type, string str)
		{
			if (str == null)
				return null;

			Genre c = new Genre();

			// Verification is off only while the ID and Name are filled in, and it is back on
			// before the object is returned.
			c.EnablePropertyChangeVerification = false;
			c.ObjectID = new GenreObjectIDMS2(type, str);
			c.Name = str;
			c.EnablePropertyChangeVerification = true;

			return c;
		}

		#region System.ComponentModel.IComponent
		public event EventHandler Disposed;
		public System.ComponentModel.ISite Site { get { return null; } set { } }
		public void Dispose() { }
		#endregion
  }
}

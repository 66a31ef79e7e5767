/*
 * Serves Album objects from media server property queries, not from stored records. Each Album
 * value that a query returns becomes a new Album whose object ID pairs the media item type with
 * that value. SelectAll runs one query per media type, and SelectWithQuery turns an AlbumQuery
 * into an extended condition. SelectWithObjectID rebuilds the object from the ID alone. Every path
 * ends in CreateObjectFromString, and the objects handed back are marked persistent.
 */
using System;
using System.Collections;

using BraviVia.QUASL;
using BraviVia.OOF;
using BraviVia.MediaServer;

namespace BraviVia.PMC.Base.MediaItems
{
	public class AlbumWrapperMS2:BaseWrapper, System.ComponentModel.IComponent, System.IDisposable
	{
		public AlbumWrapperMS2():base(typeof(Album))
		{
		}

		public override void PrepareStorage()
		{
			// The connector is requested before base preparation, and the returned instance is
			// discarded.
			MediaServerConnector.CreateMediaServerConnector();

			base.PrepareStorage();
		}

		/// <summary>
		/// Returns null, since Album IDs are built from query results and there is nothing to
		/// allocate.
		/// </summary>
		public override IObjectID GetNewObjectID()
		{
			return null;
		}	
		
		public override IPersistentObject SelectWithObjectID(IObjectID id)
		{
			BaseMediaItemPropertyObjectIDMS2 oid = id as BaseMediaItemPropertyObjectIDMS2;

			if (oid == null)
			{
				throw new Exception("Invalid object id class used");
			}

			// The media server is not queried here: the Album is rebuilt from the type and name
			// stored in the ID, so any name yields an object.
			IPersistentObject obj = CreateObjectFromString(oid.MediaItemType, oid.Name);

			if (obj != null)
			{
				obj.State = ObjectState.StatePersistent;
			}

			return obj;
		}

		public override ArrayList SelectAll()
		{
			ArrayList list = new ArrayList();

			// Results are appended in Video, Audio, Image order. An exception from any one query
			// propagates and drops the partial list.
			QueryAll(list, MediaItemType.Video);
			QueryAll(list, MediaItemType.Audio);
			QueryAll(list, MediaItemType.Image);

			return list;
		}
		
		public override ArrayList SelectWithQuery(IQuery query)
		{
			// A query of any other type gives null, not an empty list.
			if (!(query is AlbumQuery))
			{
				return null;
			}
	
			// Process query first

			AlbumQuery		rq		= query as AlbumQuery;
			ArrayList		list	= new ArrayList();
			IPMediaPropertyQuery	mpq		= MediaServerConnector.CreateMediaServerConnector().CreatePropertyQuery(rq.MediaItemType, "Album");

			if (rq.Expression != null)
			{
				mpq.ExtendedCondition = ParseQueryExpression(rq.Expression);
			}
	
			// Any sorting other than none asks for ascending order; no setting here requests
			// descending.
			if (rq.Sorting != QuerySortType.none)
			{
				mpq.SortAscending = true;
			}

			// Perform query
			QueryExecute(list, mpq);

			return list;
		}

		/// <summary>
		/// Builds the condition recursively. AND and OR results and the Equal leaves are each
		/// wrapped in parentheses. For example, Equal(Title, "O'Neil")
		/// gives "($IPPropertiesTags.Title LIKE 'O''Neil')".
		/// </summary>
		private string ParseQueryExpression(IQueryExpression expression)
		{
			if (expression is QueryExpressionAnd)
			{
				QueryExpressionAnd exp = expression as QueryExpressionAnd;

				return "(" + ParseQueryExpression(exp.Expression1) + " AND " + ParseQueryExpression(exp.Expression2) + ")";
			}
			
			if (expression is QueryExpressionOr)
			{
				QueryExpressionOr exp = expression as QueryExpressionOr;

				return "(" + ParseQueryExpression(exp.Expression1) + " OR " + ParseQueryExpression(exp.Expression2) + ")";
			}

			if (expression is QueryExpressionEqual)
			{
				QueryExpressionEqual exp = expression as QueryExpressionEqual;

				return "($IPPropertiesTags." + exp.Property + " LIKE '" + EscapeLiteral(exp.CompareString) + "')";
			}

			throw new Exception("unknown query expression");
		}

		/// <summary>
		/// Doubles single quotes so a compare string cannot close the quoted literal early. Null
		/// passes through, and concatenation then inserts nothing.
		/// </summary>
		private static string EscapeLiteral(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		public override IPersistentAttribute[] GetAttributes()
		{
			return GetAttributes(typeof(IPersistentAttribute));
		}

		private void QueryAll(ArrayList list, MediaItemType type)
		{
			QueryExecute(list, MediaServerConnector.CreateMediaServerConnector().CreatePropertyQuery(type, "Album"));
		}

		private void QueryExecute(ArrayList list, IPMediaPropertyQuery query)
		{
			query.Execute();

			for (int count = 0; count < query.Count; count++)
			{
				// A result that is not a string becomes null and is skipped by
				// CreateObjectFromString; the media type is taken from the query itself.
				IPersistentObject obj = CreateObjectFromString(MediaServerConnector.GetMediaItemType(query.QueryItemType), query[count] as string);

				if (obj != null)
				{
					list.Add(obj);

					obj.State = ObjectState.StatePersistent;
				}
			}
		}

		private IPersistentObject CreateObjectFromString(MediaItemType type, string str)
		{
			if (str == null)
			{
				return null;
			}

			Album obj = new Album();

			// Verification is off only while ObjectID and Name are assigned, and it is restored
			// before the object is returned.
			obj.EnablePropertyChangeVerification = false;

			obj.ObjectID = new AlbumObjectIDMS2(type, str);
			obj.Name = str;
			
			obj.EnablePropertyChangeVerification = true;

			return obj;
		}

		#region System.ComponentModel.IComponent
		public event EventHandler Disposed;
		public System.ComponentModel.ISite Site { get { return null; } set { } }
		public void Dispose() { }
		#endregion
	}
}

/*
 * Persists BaseMediaItem objects in a SQL database through one table wrapper per media type.
 * BaseMediaItemWrapperADO maps Video, Audio and Image to PMSDBItemWrapper subclasses. It picks one
 * by the object's media type, or by the ID's type, for create, update, delete and lookup, and it
 * joins all tables' rows for SelectAll. PrepareStorage obtains a connection, and the Connection
 * setter hands it to every table wrapper, so queries depend on PrepareStorage having run.
 * PMSDBItemWrapper builds SQL text from its subclass's table name and statement fragments, runs it
 * on that shared connection and maps rows to objects.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

using BraviVia.QUASL;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class BaseMediaItemWrapperADO : BaseWrapper
	{
		/// <summary>
		/// Keyed by MediaItemType. Each value is that type's table wrapper, created once in the
		/// constructor.
		/// </summary>
		private Hashtable		_itemwrapper;
		private IDbConnection	_connection;

		public BaseMediaItemWrapperADO() : base(	typeof(BaseMediaItem),
																typeof(BaseMediaItemObjectIDMS2))
		{
			_itemwrapper = new Hashtable();

			_itemwrapper.Add(MediaItemType.Video, new PMSDBVideoItemWrapper());
			_itemwrapper.Add(MediaItemType.Audio, new PMSDBAudioItemWrapper());
			_itemwrapper.Add(MediaItemType.Image, new PMSDBImageItemWrapper());
		}

		public override void PrepareStorage()
		{
			// Base preparation runs first. A connection failure is only traced and leaves
			// Connection as it was.
			base.PrepareStorage();

			try
			{
				String myinstancename	= System.Environment.MachineName + "\\BRAVIVIA";

				String connectionString  =	"database=BraviVia_GlobalContext;"	+
											"server=" + myinstancename + ";"		+
											"Integrated Security=SSPI;password=<password>";

				IDbConnection con = DbConnection.CreateConnection("BraviVia_GlobalContext").Connection; // through OOF's DbConnection of that name: its settings name the database and the connection class

				//con.Open(); // DbConnection.Connection is open already

				Connection = con;
			}
			catch
			{
				PTrace.DERR("Connecting to database failed");
			}
		}

		public override IObjectID GetNewObjectID()
		{
			// The fresh ID has type Unknown and ID 0; Create replaces it with a table ID after the
			// insert.
			return new BaseMediaItemObjectIDMS2();
		}

		public override IPersistentAttribute[] GetAttributes()
		{
			return GetAttributes(typeof(PersistentAttribute));
		}

		public override void Update(IPersistentObject obj)
		{
			BaseMediaItem mobj = obj as BaseMediaItem;

			if (obj == null)
			{
				return;
			}

			// GetItemWrapper throws for a media type with no table wrapper, so an Unknown-typed
			// item raises an exception instead of being ignored.
			PMSDBItemWrapper pmswrapper = GetItemWrapper(mobj);

			if (pmswrapper != null)
			{
				pmswrapper.Update(mobj);
			}
		}

		public override void Create(IPersistentObject obj)
		{
			BaseMediaItem mobj = obj as BaseMediaItem;

			if (obj == null)
			{
				return;
			}

			PMSDBItemWrapper pmswrapper = GetItemWrapper(mobj);

			if (pmswrapper != null)
			{
				pmswrapper.Create(mobj);
			}
		}

		public override void Delete(IPersistentObject obj)
		{
			BaseMediaItem mobj = obj as BaseMediaItem;

			if (obj == null)
			{
				return;
			}

			PMSDBItemWrapper pmswrapper = GetItemWrapper(mobj);

			if (pmswrapper != null)
			{
				pmswrapper.Delete(mobj);
			}
		}

		public override ArrayList SelectAll()
		{
			ArrayList list = new ArrayList();

			// Hashtable order is unspecified, so the media types come out in no fixed order. A
			// table whose SelectAll returned null adds nothing.
			foreach (PMSDBItemWrapper pmswrapper in _itemwrapper.Values)
			{
				ArrayList items = pmswrapper.SelectAll();

				if (items != null)
				{
					list.AddRange(items);
				}
			}

			return list;
		}

		public override IPersistentObject SelectWithObjectID(IObjectID id)
		{
			BaseMediaItemObjectIDMS2 oid = id as BaseMediaItemObjectIDMS2;

			// An ID of another class gives null, while a known class with an unmapped media type
			// throws from GetItemWrapper.
			if (oid == null)
			{
				return null;
			}

			PMSDBItemWrapper pmswrapper = GetItemWrapper(oid);

			if (pmswrapper != null)
			{
				return pmswrapper.SelectWithObjectID(oid);
			}

			return null;
		}

		private PMSDBItemWrapper GetItemWrapper(BaseMediaItem obj)
		{
			return GetItemWrapper(obj.MediaType);
		}

		private PMSDBItemWrapper GetItemWrapper(BaseMediaItemObjectIDMS2 oid)
		{
			return GetItemWrapper(oid.MediaItemType);
		}

		private PMSDBItemWrapper GetItemWrapper(MediaItemType mediaType)
		{
			if (_itemwrapper.ContainsKey(mediaType))
			{
				return _itemwrapper[mediaType] as PMSDBItemWrapper;
			}

			throw new Exception("No item wrapper found");
		}

		private IDbConnection Connection
		{
			get {return _connection;}
			set 
			{
				// The new connection is pushed to the table wrappers only when it differs from the
				// current one.
				if (_connection != value)
				{
					_connection = value;

					foreach (PMSDBItemWrapper wrapper in _itemwrapper.Values)
					{
						wrapper.Connection = _connection;
					}
				}
			}
		}
	}

	/// <summary>
	/// Base for one media type's table: subclasses supply the table name, column and value
	/// fragments and the row mapping, and this class composes and runs the SQL. Every statement
	/// goes through Connection, which must be set first.
	/// </summary>
	public abstract class PMSDBItemWrapper
	{
		private IDbConnection _connection;

		protected PMSDBItemWrapper()
		{
		}

		public IDbConnection Connection
		{
			get {return _connection;}
			set {_connection = value;}
		}

		protected abstract string					GetTableName();
		public abstract MediaItemType				GetMediaItemType();
		protected abstract IPersistentObject		CreateObjectFromResult(IDataReader reader);
		protected abstract string					GetSelectStatement();
		protected abstract string					GetUpdateStatement(BaseMediaItem obj);
		protected abstract string					GetCreateAttributeStatement(BaseMediaItem obj);
		protected abstract string					GetCreateValueStatement(BaseMediaItem obj);

		public virtual ArrayList SelectAll()
		{
			try
			{
				ArrayList	list	= new ArrayList();

				// SELECT * fetches every column, so CreateObjectFromResult sees the full row. Any
				// failure, including a null Connection, yields null instead of a list.
				string str = @"SELECT * FROM " + GetTableName();

				IDbCommand  cmd		= Connection.CreateCommand();

				cmd.CommandText		= str;

				IDataReader	reader	= cmd.ExecuteReader();

				if (reader != null)
				{
					while(reader.Read())
					{
						IPersistentObject obj =	CreateObjectFromResult(reader);

						if (obj != null)
						{
							list.Add(obj);
						}
					}

					reader.Close();
				}

				return list;
			}
			catch
			{
			}

			return null;
		}

		public virtual ArrayList SelectWithQuery(IQuery query)
		{
			try
			{
				ArrayList	list	= new ArrayList();

				string str = @"SELECT " + GetSelectStatement() + " FROM " + GetTableName();

				// ParseQuery returns null by default, so without an override the query adds no
				// WHERE clause and every row comes back.
				string queryStr = ParseQuery(query);

				if (queryStr != null)
				{
					str += " WHERE " + queryStr;
				}

				IDbCommand cmd		= Connection.CreateCommand();

				cmd.CommandText		= str;

				IDataReader	reader	= cmd.ExecuteReader();

				if (reader != null)
				{
					while(reader.Read())
					{
						IPersistentObject obj =	CreateObjectFromResult(reader);

						if (obj != null)
						{
							list.Add(obj);
						}
					}

					reader.Close();
				}

				return list;
			}
			catch
			{
			}

			return null;
		}

		public virtual IPersistentObject SelectWithObjectID(IObjectID oid)
		{
			BaseMediaItemObjectIDMS2 noid = oid as BaseMediaItemObjectIDMS2;

			if (noid == null)
			{
				return null;
			}

			// An ID for another media type gives null without running a query.
			if (noid.MediaItemType != GetMediaItemType())
			{
				return null;
			}

			try
			{
				ArrayList	list	= new ArrayList();

				string str = @"SELECT " + GetSelectStatement() + " FROM " + GetTableName() + " WHERE (ID = " + noid.MediaItemID + @")";

				IDbCommand cmd		= Connection.CreateCommand();

				cmd.CommandText		= str;

				IDataReader	reader	= cmd.ExecuteReader();

				if (reader != null)
				{
					while(reader.Read())
					{
						IPersistentObject obj =	CreateObjectFromResult(reader);

						if (obj != null)
						{
							list.Add(obj);
						}
					}

					reader.Close();
				}

				// Zero rows give null. Two or more rows throw, but that throw lands in the catch
				// below, so the caller gets null in that case too.
				if (list.Count == 0)
				{
					return null;
				}
				else if (list.Count > 1)
				{
					throw new Exception("duplicate object id usage. Database corrupted");
				}
				else 
				{
					return list[0] as IPersistentObject;
				}
			}
			catch
			{
			}

			return null;
		}

		public virtual void Create(IPersistentObject obj)
		{
			BaseMediaItemObjectIDMS2 noid = obj.ObjectID as BaseMediaItemObjectIDMS2;

			if (noid == null)
			{
				return;
			}

			try
			{
				// The column list and the value list come from two separate subclass calls and
				// have to list the columns in the same order.
				string str = @"INSERT INTO " + GetTableName() + " (" + GetCreateAttributeStatement(obj as BaseMediaItem) + ") VALUES (" + GetCreateValueStatement(obj as BaseMediaItem) + ")";

				IDbCommand cmd		= Connection.CreateCommand();

				cmd.CommandText		= str;

				cmd.ExecuteNonQuery();

				// After the insert, the object's state is set to StateNone. Its new ID has this
				// wrapper's media type and the table's current largest ID: rows with IDs 1 to 7
				// give 7.
				obj.State	= ObjectState.StateNone;
				obj.ObjectID = new BaseMediaItemObjectIDMS2(GetMediaItemType(), GetNewID());
			}
			catch (Exception e)
			{
				PTrace.DERR(e.Message);
			}
		}

		public virtual void Update(IPersistentObject obj)
		{
			BaseMediaItemObjectIDMS2 noid = obj.ObjectID as BaseMediaItemObjectIDMS2;

			if (noid == null)
			{
				return;
			}


			try
			{
				// Rows are matched on the numeric ID. An ID with no row changes nothing, and
				// errors are swallowed.
				string str = @"UPDATE " + GetTableName()					+ 
							  " SET "	+ GetUpdateStatement(obj as BaseMediaItem)	+ 
							  @" WHERE (ID = " + noid.MediaItemID + @")";

				IDbCommand cmd		= Connection.CreateCommand();

				cmd.CommandText		= str;

				cmd.ExecuteNonQuery();
			}
			catch
			{
			}
		}

		public virtual void Delete(IPersistentObject obj)
		{
			BaseMediaItemObjectIDMS2 noid = obj.ObjectID as BaseMediaItemObjectIDMS2;

			if (noid == null)
			{
				return;
			}

			try
			{
				string str = "DELETE FROM " + GetTableName() + " WHERE (ID = " + noid.MediaItemID + @")";

				IDbCommand cmd		= Connection.CreateCommand();

				cmd.CommandText		= str;

				cmd.ExecuteNonQuery();
			}
			catch
			{
			}
		}

		/// <summary>
		/// The default adds no filter; subclasses override it to return a WHERE condition.
		/// </summary>
		protected virtual string ParseQuery(IQuery query)
		{
			return null;
		}

		protected int GetNewID()
		{
			// Stays -1 when the query fails or returns no row.
			int res = -1;

			try
			{
				string str = @"SELECT MAX(ID) FROM " + GetTableName();

				IDbCommand  cmd		= Connection.CreateCommand();

				cmd.CommandText		= str;

				IDataReader	reader	= cmd.ExecuteReader();

				if (reader != null)
				{
					if (reader.Read())
					{
						res = reader.GetInt32(0);
					}

					reader.Close();
				}
			}
			catch
			{
			}

			return res;
		}
	}
}

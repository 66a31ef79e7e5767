/*
 * Persistence manager for ChannelAlias records, storing them through a caching file wrapper under
 * the data path. Before storage is prepared, it looks up the database connection named "PMC" and
 * hands it to any ADO wrapper in its list.
 */
using System;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	/// <summary>
	/// Summary description for ChannelAliasPersistenceManager.
	/// </summary>
	public class ChannelAliasPersistenceManager : BasePersistenceManager
	{
		private DbConnection _connection;

		/// <summary>
		/// Constructor.
		/// </summary>
		public ChannelAliasPersistenceManager() : base(typeof(ChannelAlias))
		{
			// The only wrapper added here stores aliases in files with ChannelAliasObjectID keys.
			AddWrapper(new BaseWrapperFileWithCaching(typeof(ChannelAlias), typeof(ChannelAliasObjectID), Environment.DataPath));
		}

		/// <summary>
		/// A function to prepare the storage.
		/// </summary>
		public override void PrepareStorage()
		{
			if(Connection != null)
			{
				foreach(IWrapper wrapper in this.Wrappers)
				{
					BaseWrapperADO wrapperADO = wrapper as BaseWrapperADO;
					if(wrapperADO != null)
					{
						wrapperADO.Connection = Connection;
					}
				}				
			}

			base.PrepareStorage ();
		}

		/// <summary>
		/// Database connection.
		/// </summary>
		protected DbConnection Connection
		{
			get
			{
				// The lookup is retried on each access until a connection named "PMC" is found;
				// once found, it is cached.
				if(_connection == null)
				{
					IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(DbConnection));
					if(pm == null)
					{
						pm = new DbConnectionPersistenceManager();
					}

					IQuery query = new Query(typeof(DbConnection));
					query.And(new QueryExpressionEqual("Name", "PMC"));
					IQueryResult queryResult = query.Execute();
					if(queryResult != null && queryResult.Count > 0)
					{
						_connection = queryResult.Items[0] as DbConnection;
					}
				}

				return _connection;
			}
		}
	}
}

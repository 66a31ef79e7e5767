/*
 * Builds the persistence manager for EPG entries. The constructor chooses file or memory storage
 * depending on the FullEPG feature. PrepareStorage passes a database connection, looked up by the
 * name "PMC", to any ADO wrappers before the base preparation runs.
 */
using System;
using QUASL = BraviVia.QUASL;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.EPG
{
	/// <summary>
	/// Persistence manager for EPGEvents.
	/// </summary>
	public class EPGEntryPersistenceManager : BasePersistenceManager
	{
		/// <summary>
		/// The database connection
		/// </summary>
		private DbConnection _connection;

		/// <summary>
		/// Create an EPGEntryPersistenceManager.
		/// </summary>
		public EPGEntryPersistenceManager() : base(typeof(EPGEntry))
		{
			ObjectStore.Enable = false;
			// Under FullEPG, entries go to a caching file wrapper in the data path, keyed by
			// EPGEntryObjectID; otherwise a MemoryWrapper holds them.
			if(FeatureChecker.HasFeature(FeatureChecker.FeatureType.FullEPG))
			{	
				AddWrapper(new BaseWrapperFileWithCaching(typeof(DefaultEPGEntry), typeof(EPGEntryObjectID), BraviVia.PMC.Base.Environment.DataPath));
			}
			else
			{
				AddWrapper(new MemoryWrapper(typeof(DefaultEPGEntry), typeof(EPGEntryObjectID)));
			}
		}

		/// <summary>
		/// Init the connection for storage
		/// </summary>
		public override void PrepareStorage()
		{
			// When no connection is found, ADO wrappers are left unchanged and the base
			// preparation still runs.
			if(Connection != null)
			{
				foreach(IWrapper wrapper in Wrappers)
				{
					BaseWrapperADO wrapperADO = wrapper as BaseWrapperADO;
					if(wrapperADO != null)
					{
						wrapperADO.Connection = Connection;
					}
				}
			}

			base.PrepareStorage();
		}

		/// <summary>
		/// The DbConnection to the EPG.
		/// </summary>
		protected DbConnection Connection
		{
			get
			{
				// Only a found connection is cached; while none named "PMC" exists, each read
				// repeats the query.
				if(_connection == null)
				{
					IPersistenceManager manager =
						BasePersistenceManager.GetPersistenceManagerForObject(typeof(DbConnection));
					if(manager == null)
					{
						manager = new DbConnectionPersistenceManager();
					}

					IQuery query = new Query(typeof(DbConnection));
					query.And(new QueryExpressionEqual("Name", "PMC"));
					IQueryResult presult = query.Execute();
					if(presult != null && presult.Count > 0)
					{
						// With several matches, the first result is used.
						_connection	= presult.Items[0] as DbConnection;
					}
				}
				return _connection;
			}
		}

		/// <summary>
		/// EPG Feature.
		/// </summary>
		private bool EnablePersistentEPG
		{
			get
			{
				return true;
			}
		}
	}

}

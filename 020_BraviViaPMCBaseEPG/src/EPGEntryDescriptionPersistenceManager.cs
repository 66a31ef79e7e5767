/*
 * Builds the persistence manager for EPG entry descriptions. The constructor picks one storage
 * wrapper. PrepareStorage later looks up a database connection by name and hands it to any ADO
 * wrappers before the base preparation runs.
 */
using System;
using QUASL = BraviVia.QUASL;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.EPG
{
	/// <summary>
	/// Persistence manager for EPGEntryDescriptions.
	/// </summary>
	public class EPGEntryDescriptionPersistenceManager : BasePersistenceManager
	{
		/// <summary>
		/// The database connection.
		/// </summary>
		private DbConnection _connection;

		/// <summary>
		/// Create an EPGEntryDescriptionPersistenceManager.
		/// </summary>
		public EPGEntryDescriptionPersistenceManager() : base(typeof(EPGEntryDescription))
		{
			ObjectStore.Enable = false;
            
			// With the FullEPG feature, descriptions go to a caching file wrapper under the data
			// path, keyed by EPGEntryObjectID; without it a MemoryWrapper holds them, the same
			// choice EPGEntryPersistenceManager makes for the entries.
			if(FeatureChecker.HasFeature(FeatureChecker.FeatureType.FullEPG))
			{
				BaseWrapperFileWithCaching fw = new BaseWrapperFileWithCaching(typeof(DefaultEPGEntryDescription), typeof(EPGEntryObjectID), BraviVia.PMC.Base.Environment.DataPath);
				// AutoSync is switched off for this description file wrapper only; the entry
				// manager leaves its file wrapper at the default setting.
				fw.AutoSync = false;
				AddWrapper(fw);
			}
			else
			{
				AddWrapper(new MemoryWrapper(typeof(DefaultEPGEntryDescription), typeof(EPGEntryObjectID)));
			}
		}

		/// <summary>
		/// Init the connection for storage.
		/// </summary>
		public override void PrepareStorage()
		{
			// Reading Connection may run a query. If no connection named "PMC" exists, the
			// wrappers are left as they are and the base preparation still runs.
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
 
			base.PrepareStorage ();
		}

		/// <summary>
		/// The DbConnection to the EPG.
		/// </summary>
		protected DbConnection Connection
		{
			get
			{
				// Only a found connection is cached; while none named "PMC" exists, the field
				// stays null and every read repeats the query.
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
		/// EPG feature.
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

/*
 * Stores URL channel descriptors through a caching file wrapper in the data path. Before storage
 * is prepared, it hands the database connection named PMC to any ADO wrappers.
 */
using System;

using BraviVia.QUASL;
using BraviVia.OOF;


namespace BraviVia.PMC.Base.MediaItems
{
	public class URLChannelDescriptorPersistenceManager : BasePersistenceManager
	{
		private DbConnection _connection;
		
		public URLChannelDescriptorPersistenceManager() : base( typeof( URLChannelDescriptor ) )
		{
			AddWrapper( new BaseWrapperFileWithCaching( typeof(URLChannelDescriptor), 
				typeof(URLChannelDescriptorObjectID), 
				Environment.DataPath));
		}

		public override void PrepareStorage()
		{
			if( Connection != null )
			{
				foreach( IWrapper wrapper in Wrappers )
				{
					BaseWrapperADO wr = wrapper as BaseWrapperADO;

					// Wrappers that are not BaseWrapperADO are left alone.
					if( wr != null )
					{
						wr.Connection = Connection;
					}
				}
			}
			base.PrepareStorage();
		}

		#region helpers
		protected DbConnection Connection
		{
			get
			{
				if( _connection == null )
				{
					IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(DbConnection));
					if( pm == null )
					{
						pm = new DbConnectionPersistenceManager();
					}

					IQuery query = new Query( typeof(DbConnection) );
					query.And( new QueryExpressionEqual("Name", "PMC") );
					IQueryResult result = query.Execute();
					// Only a found connection is cached; when none matches, the query runs again
					// on the next access.
					if( result != null && result.Count > 0 )
					{
						_connection = result.Items[0] as DbConnection;
					}
				}
				return _connection;
			}
		}


		#endregion
	}
}

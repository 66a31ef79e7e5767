/*
 * Stores ChannelReference objects through a cached file wrapper and gives ADO wrappers the "PMC"
 * database connection before storage is prepared. The connection is looked up once per manager and
 * cached when found.
 */
using System;

using BraviVia.QUASL;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class ChannelReferencePersistenceManager : BasePersistenceManager
	{
		private DbConnection _connection = null;

		public ChannelReferencePersistenceManager() : base(typeof(ChannelReference))
		{
			this.AddWrapper(new BaseWrapperFileWithCaching(typeof(ChannelReference), typeof(ChannelReferenceObjectID), Environment.DataPath));
		}

		public override void PrepareStorage()
		{
			if (Connection != null)
			{
				foreach (IWrapper w in Wrappers)
				{
					BaseWrapperADO wado = w as BaseWrapperADO;
					if (wado != null)
					{
						wado.Connection = this.Connection;
					}
				}
			}
			base.PrepareStorage();
		}

		protected DbConnection Connection
		{
			get
			{
				// There is no try/catch or trace here, so a query failure propagates out of
				// Connection and PrepareStorage. A null result is not cached and is queried again
				// on the next access.
				if (_connection == null)
				{
					IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(DbConnection));
					if (pm == null)
					{
						pm = new DbConnectionPersistenceManager();
					}
					IQuery q = new Query(typeof(DbConnection));
					q.And(new QueryExpressionEqual("Name", "PMC"));
					IQueryResult qr = q.Execute();
					if (qr != null && qr.Count > 0)
					{
						_connection = qr.Items[0] as DbConnection;
					}
				}
				return _connection;
			}
		}
	}
}

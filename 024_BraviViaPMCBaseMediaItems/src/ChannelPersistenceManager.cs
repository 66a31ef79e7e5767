/*
 * Stores Channel objects through a cached file wrapper. Before storage is prepared, it hands the
 * database connection named "PMC" to every ADO wrapper in its wrapper list. The connection is
 * found by query once and cached; lookup failures are swallowed and traced.
 */
using System;

using BraviVia.QUASL;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class ChannelPersistenceManager : BasePersistenceManager
	{
		private DbConnection _connection = null;

		public ChannelPersistenceManager() : base(typeof(Channel))
		{
			this.AddWrapper(new BaseWrapperFileWithCaching(typeof(Channel), typeof(ChannelObjectID), Environment.DataPath));
		}

		/// <summary>
		/// The connection is assigned before base.PrepareStorage runs, so ADO wrappers already have
		/// it while preparing.
		/// </summary>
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
				// A null result is not cached, so each access repeats the query and writes the
				// trace again.
				if (_connection == null)
				{
					try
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
					catch{}
					if (_connection == null)
					{
						PTrace.DERR("OOF", new object[]{"PvrChannelDescriptor: No database connection"});
					}
				}
				return _connection;
			}
		}
	}
}

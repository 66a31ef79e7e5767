using BraviVia.OOF;

namespace BraviVia.PMC.Base.Schedule
{
	/// <summary>
	/// Persists scheduler task results; record task results go to the registry through a custom
	/// wrapper, other results through the wrappers of the base manager.
	/// </summary>
	public class SchedulerTaskResultPersistenceManager : BasePersistenceManager
	{
		private DbConnection _connection = null;

		public SchedulerTaskResultPersistenceManager()
			: base(typeof(AbstractSchedulerTaskResult))
		{
			/// Use custom wrappers
			AddWrapper(new BaseWrapperWinReg(typeof(SchedulerRecordTaskResult), typeof(SchedulerRecordTaskResultObjectID), @"Software\Elreno Systems\PMC2"));
		}

		/// <summary>
		/// Hands the named connection to every ADO wrapper before base preparation, so those
		/// wrappers open storage against it; when no connection is found they keep what they had.
		/// </summary>
		public override void PrepareStorage()
		{
			/// Make sure a connection is found if it existed at creation time
			if (Connection != null)
			{
				/// We need to update the connection info of the conected wrappers
				foreach (IWrapper wrapper in Wrappers)
				{
					BaseWrapperADO adoWrapper = wrapper as BaseWrapperADO;
					if (adoWrapper != null)
					{
						adoWrapper.Connection = Connection;
					}
				}
			}

			base.PrepareStorage();
		}

		/// <summary>
		/// Gets the current connection info
		/// </summary>
		protected DbConnection Connection
		{
			get
			{
				// Looked up once and cached; when the lookup finds nothing the field stays null
				// and the query runs again on the next access.
				if (_connection == null)
				{
					/// Find connection type of persistence manager
					IPersistenceManager connectionPersistenceManager = GetPersistenceManagerForObject(typeof(DbConnection));
					if (connectionPersistenceManager == null)
					{
						/// Manually construct
						connectionPersistenceManager = new DbConnectionPersistenceManager();
					}

					/// Query the connection by name
					IQuery query = new Query(typeof(DbConnection));
					query.And(new QueryExpressionEqual("Name", "PMC"));
					IQueryResult result = query.Execute();
					// Only the first match named "PMC" is used; an empty or null result leaves the
					// connection null.
					if (result != null && result.Count > 0)
					{
						_connection = result.Items[0] as DbConnection;
					}
				}

				return _connection;
			}
		}
    }
}

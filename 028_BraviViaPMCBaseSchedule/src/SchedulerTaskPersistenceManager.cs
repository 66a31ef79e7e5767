/*
 * Persistence manager for scheduler tasks that registers registry wrappers for process-executor
 * tasks and record tasks under one registry path. PrepareStorage gives the record-task subkeys
 * GUID names and passes the looked-up database connection to any ADO wrappers. Only then does it
 * call the base preparation, so storage is set up with converted keys and a connection in place.
 * Only the record-task wrapper gets key conversion.
 */
using System;
using Scheduler						= BraviVia.PMC.Base.Schedule;

using BraviVia;
using BraviVia.OOF;
using BraviVia.QUASL;

namespace BraviVia.PMC.Base.Schedule
{
	public class SchedulerTaskPersistenceManager : BasePersistenceManager
	{
		#region "Class variables"
		private DbConnection				_connection						= null;
		#endregion

		#region "Constructors and destructor"
		public SchedulerTaskPersistenceManager() : base(typeof(Scheduler.AbstractSchedulerTask))
		{
			base.AddWrapper(new BaseWrapperWinReg(
                typeof(Scheduler.SchedulerProcessExecutorTask),
				typeof(Scheduler.SchedulerProcessExecutorTaskObjectID), 
				@"Software\Elreno Systems\PMC2"));

			base.AddWrapper(new BaseWrapperWinReg(
				typeof(Scheduler.SchedulerRecordTask),
				typeof(Scheduler.SchedulerRecordTaskObjectID), 
				@"Software\Elreno Systems\PMC2"));
		}
		#endregion

		#region "Public methods"
		public override void PrepareStorage()
		{
		    // Converting first means the base preparation sees only GUID-named record-task
		    // subkeys, which matches the GUID-based SchedulerRecordTaskObjectID.
		    BaseWrapperWinReg wrapper = GetWrapper(typeof(Scheduler.SchedulerRecordTask)) as BaseWrapperWinReg;
			if (wrapper != null)
			{
                ConvertObjectIDs(wrapper);
			}

			if (Connection != null)
			{
			    foreach (IWrapper w in base.Wrappers)
				{
					BaseWrapperADO ado = w as BaseWrapperADO;
					if (ado != null)
					{
						// Connection is read on each iteration, but after the first successful
						// lookup it returns the cached object without querying.
						ado.Connection						= Connection;
					}
				}
			}

			base.PrepareStorage();
		}
		#endregion

		#region "Private methods"
		private void ConvertObjectIDs(BaseWrapperWinReg wrapper)
		{
			string [] keys									= wrapper.GetSubKeyNames();
			if (keys == null)
				return;
			foreach (string key in keys)
			{
				try
				{
					new Guid(key);
				}
					catch
				{
					wrapper.ConvertKey(key, Guid.NewGuid().ToString());
				}
			}
		}
		#endregion

		#region "Protected properties"
		protected DbConnection Connection
		{
			get
			{
				if (_connection == null)
				{
				    IPersistenceManager connectionPersistenceManager =
                        BasePersistenceManager.GetPersistenceManagerForObject(typeof(DbConnection));

					if (connectionPersistenceManager == null)
					{
						connectionPersistenceManager			= new DbConnectionPersistenceManager();
					}

					IQuery connectionQuery						= new Query(typeof(DbConnection));
					connectionQuery.And(new QueryExpressionEqual("Name", "PMC"));
					IQueryResult result							= connectionQuery.Execute();
					// Takes the first matching connection; when none is found, _connection stays
					// null and PrepareStorage skips the ADO step.
					if ((result != null) && (result.Count > 0))
					{
						_connection								= result.Items[0] as DbConnection;
					}
				}

				return _connection;
			}
		}
		#endregion
	}
}

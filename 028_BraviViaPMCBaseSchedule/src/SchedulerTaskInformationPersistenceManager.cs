/*
 * Persistence manager that stores SchedulerRecordTaskInformation objects in the Windows registry.
 * PrepareStorage first renames any registry subkeys that are not GUID strings to fresh GUIDs. It
 * then hands the database connection to any ADO wrappers and only then runs the base preparation.
 * The connection is found by a query for DbConnection objects with a fixed name and is cached once
 * found.
 */
using System;
using Scheduler = BraviVia.PMC.Base.Schedule;

using BraviVia;
using BraviVia.OOF;
using BraviVia.QUASL;

namespace BraviVia.PMC.Base.Schedule
{
	public class SchedulerTaskInformationPersistenceManager : BasePersistenceManager
	{
		#region "Class variables"
		private DbConnection				_connection						= null;
		#endregion

		#region "Constructors and destructor"
		public SchedulerTaskInformationPersistenceManager() : base(typeof(Scheduler.SchedulerRecordTask))
		{
		    base.AddWrapper(new BaseWrapperWinReg(typeof(SchedulerRecordTaskInformation),
                typeof(SchedulerRecordTaskInformationObjectID), @"Software\Elreno Systems\PMC2"));
		}
		#endregion

		#region "Public methods"
		public override void PrepareStorage()
		{
		    BaseWrapperWinReg wrapper = GetWrapper(typeof(SchedulerRecordTaskInformation)) as BaseWrapperWinReg;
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
					// Parsing only serves as a check. A key that is not a GUID string throws, and
					// the catch moves it to a new name: a key named Task1 ends up under a newly
					// generated GUID.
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
				// Only a successful lookup is cached; while no match exists, every access runs the
				// query again.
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

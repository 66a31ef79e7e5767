/*
 * Holds a list of persistence managers, at most one for each object type, and passes transaction
 * calls on to all of them. Lookups match ObjectType exactly, so a manager for a base type does not
 * serve a subclass.
 */
using System;
using System.Collections;



namespace BraviVia.OOF
{
	/// <summary>
	/// Summary description for PersistenceManagerContainer.
	/// </summary>
	public class PersistenceManagerContainer : ITransactionObject
	{
		ArrayList _persistenceManager = null;
		
		public PersistenceManagerContainer()
		{
			_persistenceManager = new ArrayList();
		}

		public virtual void ConnectAll(DbConnection connection)
		{
			// Both targets are type-level settings, so the connection applies beyond this
			// container.
			BaseWrapperADO.DefaultConnection = connection;
			BaseComplexAttributeListWrapperADO.DefaultConnection = connection.Connection;
		}

		public virtual void PrepareStorage()
		{
			foreach(IPersistenceManager manager in _persistenceManager)
			{
				manager.PrepareStorage();
			}
		}

		public void AddPersistenceManager(IPersistenceManager pm)
		{
			// A manager for an already registered type is ignored, so the first registration wins.
			IPersistenceManager pm2 = GetPersistenceManagerForObject(pm.ObjectType);
			if (pm2 != null)
			{
				return;
			}

			_persistenceManager.Add(pm);
		}

		public IPersistenceManager GetPersistenceManagerForObject(Type type)
		{
			foreach(IPersistenceManager manager in _persistenceManager)
			{
				if (manager.ObjectType == type)
				{
					return manager;
				}
			}
			
			return null;
		}

		public virtual IPersistentObject CreateObject(Type type)
		{
			IPersistenceManager pm = GetPersistenceManagerForObject(type);
			if (pm != null)
			{
				return pm.CreateObject();
			}

			return null;
		}

		public virtual void Commit()
		{
			// Managers run in the order they were added; an exception from one propagates and
			// later managers are not reached.
			foreach(IPersistenceManager pm in _persistenceManager)
			{
				pm.Commit();
			}
		}

		public virtual void Rollback()
		{
			foreach(IPersistenceManager pm in _persistenceManager)
			{
				pm.Rollback();
			}
		}
	}

}

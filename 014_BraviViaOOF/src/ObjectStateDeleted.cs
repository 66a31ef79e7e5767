/*
 * State of a stored object marked for deletion. Commit leads to StateNone and deletes through
 * wrapper.Delete. Create takes back the mark and returns StatePersistent, Change moves it to
 * StateDeletedChanged, and Rollback returns StatePersistent.
 */
namespace BraviVia.OOF
{
	/// <summary>
	/// Summary description for ObjectStateDeleted.
	/// </summary>
	public class ObjectStateDeleted : ObjectState
	{
		public override ObjectState Delete(IPersistentObject obj)
		{
			return this;
		}

		public override ObjectState Create(IPersistentObject obj)
		{
			return ObjectState.StatePersistent;
		}

		public override ObjectState Change(IPersistentObject obj)
		{
			return ObjectState.StateDeletedChanged;
		}

		public override ObjectState Rollback(IPersistentObject obj)
		{
			return ObjectState.StatePersistent;
		}

		public override ObjectState Commit(IPersistentObject obj)
		{
			return ObjectState.StateNone;
		}

		public override void ExecuteCommit(IPersistentObject obj, IWrapper wrapper)
		{
			wrapper.Delete(obj);
		}

		public override void ExecuteRollback(IPersistentObject obj, IWrapper wrapper)
		{
			// Rollback refreshes the object from storage after clearing any resettable cache
			// entry; a vanished row sets StateNone and then throws ConcurrentAccessException of
			// type Deleted.
			if (wrapper is IObjectCache && ((IObjectCache)wrapper).IsResetable)
			{
				((IObjectCache)wrapper).Reset(obj);
			}

			IPersistentObject dbobj = wrapper.SelectWithObjectID(obj.ObjectID);
			if (dbobj != null)
			{
				obj.SyncFromObject(dbobj);

				obj.State = ObjectState.StatePersistent;
			}
			else
			{
				obj.State = ObjectState.StateNone;
				throw new ConcurrentAccessException("object has been removed from database without notification!",obj,null,ConcurrentAccessType.Deleted);
			}
		}
	}
}

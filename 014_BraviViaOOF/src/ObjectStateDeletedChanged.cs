/*
 * State of an object that is both edited and marked for deletion. Further deletes and changes stay
 * here, and Create takes back only the deletion, leading to StateChanged. Commit deletes through
 * wrapper.Delete and leads to StateNone, and Rollback returns StatePersistent.
 */
namespace BraviVia.OOF
{
	/// <summary>
	/// Summary description for ObjectStateDeletedChanged.
	/// </summary>
	public class ObjectStateDeletedChanged : ObjectState
	{
		public override ObjectState Delete(IPersistentObject obj)
		{
			return this;
		}

		public override ObjectState Create(IPersistentObject obj)
		{
			return ObjectState.StateChanged;
		}

		public override ObjectState Change(IPersistentObject obj)
		{
			return this;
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
			// Rolling back discards both the edits and the deletion mark by reloading the stored
			// row after resetting a resettable cache; a missing row ends in StateNone and an
			// exception.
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

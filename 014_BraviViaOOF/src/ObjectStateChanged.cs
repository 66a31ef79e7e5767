/*
 * State of a stored object with unsaved edits. Further creates and changes keep it here, Delete
 * moves it to StateDeletedChanged, and Commit and Rollback both lead to StatePersistent. The
 * commit writes through wrapper.Update, and the rollback reloads the stored copy.
 */
namespace BraviVia.OOF
{
	/// <summary>
	/// Summary description for ObjectStateChanged.
	/// </summary>
	public class ObjectStateChanged : ObjectState
	{
		public override ObjectState Delete(IPersistentObject obj)
		{
			return ObjectState.StateDeletedChanged;
		}

		public override ObjectState Create(IPersistentObject obj)
		{
			return this;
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
			return ObjectState.StatePersistent;
		}

		public override void ExecuteCommit(IPersistentObject obj, IWrapper wrapper)
		{
			wrapper.Update(obj);
		}

		public override void ExecuteRollback(IPersistentObject obj, IWrapper wrapper)
		{
			// Drops any resettable cached copy first, so the select below reads stored data; if
			// the row is gone the object gets StateNone before the exception, so callers catching
			// it see that state.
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

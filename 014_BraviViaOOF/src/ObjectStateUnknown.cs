/*
 * State of an object whose relation to storage is not known. No transition leaves it, and both
 * commit and rollback resolve it by reloading the object from storage.
 */
namespace BraviVia.OOF
{
	/// <summary>
	/// Summary description for ObjectStateUnknown.
	/// </summary>
	public class ObjectStateUnknown : ObjectState
	{
		public override ObjectState Delete(IPersistentObject obj)
		{
			return this;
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
			return this;
		}

		public override ObjectState Commit(IPersistentObject obj)
		{
			return this;
		}

		public override void ExecuteCommit(IPersistentObject obj, IWrapper wrapper)
		{
			if (wrapper is IObjectCache && ((IObjectCache)wrapper).IsResetable)
			{
				((IObjectCache)wrapper).Reset(obj);
			}

			// A found row is copied into the object and makes it StatePersistent; a missing row
			// only sets StateNone and, unlike the changed and deleted states, throws no exception.
			IPersistentObject dbobj = wrapper.SelectWithObjectID(obj.ObjectID);
			if (dbobj != null)
			{
				obj.SyncFromObject(dbobj);

				obj.State = ObjectState.StatePersistent;
			}
			else
			{
				obj.State = ObjectState.StateNone;
			}
		}

		public override void ExecuteRollback(IPersistentObject obj, IWrapper wrapper)
		{
			ExecuteCommit(obj, wrapper);
		}
	}
}

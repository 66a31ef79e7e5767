/*
 * State of an object created in memory but not yet stored. Delete and Rollback drop it to
 * StateNone because nothing exists in storage, Commit leads to StatePersistent, and the commit
 * itself inserts through wrapper.Create.
 */
namespace BraviVia.OOF
{
	/// <summary>
	/// Summary description for ObjectStateCreated.
	/// </summary>
	public class ObjectStateCreated : ObjectState
	{
		public override ObjectState Delete(IPersistentObject obj)
		{
			return ObjectState.StateNone;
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
			return ObjectState.StateNone;
		}

		public override ObjectState Commit(IPersistentObject obj)
		{
			return ObjectState.StatePersistent;
		}

		public override void ExecuteCommit(IPersistentObject obj, IWrapper wrapper)
		{
			wrapper.Create(obj);
		}
	}
}

/*
 * State of an object that matches its stored row. Delete leads to StateDeleted and Change to
 * StateChanged, while Create, Commit and Rollback leave it unchanged because nothing is pending.
 */
namespace BraviVia.OOF
{
	/// <summary>
	/// Summary description for ObjectStatePersistent.
	/// </summary>
	public class ObjectStatePersistent : ObjectState
	{
		public override ObjectState Delete(IPersistentObject obj)
		{
			return ObjectState.StateDeleted;
		}

		public override ObjectState Create(IPersistentObject obj)
		{
			return this;
		}

		public override ObjectState Change(IPersistentObject obj)
		{
			return ObjectState.StateChanged;
		}

		public override ObjectState Rollback(IPersistentObject obj)
		{
			return this;
		}

		public override ObjectState Commit(IPersistentObject obj)
		{
			return this;
		}
	}
}

/*
 * State of an object with neither a stored row nor a pending operation; only Create can leave it,
 * and every other operation returns this same state.
 */
namespace BraviVia.OOF
{
	/// <summary>
	/// Summary description for ObjectStateNone.
	/// </summary>
	public class ObjectStateNone : ObjectState
	{
		public override ObjectState Delete(IPersistentObject obj)
		{
			return this;
		}

		public override ObjectState Create(IPersistentObject obj)
		{
			if (obj == null)
			{
				return this;
			}
			if (obj.PersistenceManager != null)
			{
				// The object's persistence manager decides: a non-null result from its
				// CreateObject moves to StateCreated, while a null object, no manager or a null
				// result keeps StateNone.
				obj = obj.PersistenceManager.CreateObject(obj);
				if (obj != null)
				{
					return ObjectState.StateCreated;	
				}
			}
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
	}
}

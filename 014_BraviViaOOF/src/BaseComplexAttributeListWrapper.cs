/*
 * Supplies empty commit and rollback hooks that storage-specific subclasses override.
 */
namespace BraviVia.OOF
{
	public abstract class BaseComplexAttributeListWrapper
	{
		public virtual void Commit(BaseComplexAttributeList list)
		{
		}

		public virtual void Rollback(BaseComplexAttributeList list)
		{
		}
	}
}

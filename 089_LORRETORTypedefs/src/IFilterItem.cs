/*
 * Predicate used to decide which items a folder shows.
 */
namespace LORRETOR.Typedefs
{
	public interface IFilterItem
	{
		bool Check(IItem item);
	}
}

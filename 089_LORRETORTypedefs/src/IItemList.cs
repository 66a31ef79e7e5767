/*
 * Collection of items with an indexer and IndexOf, used for folder contents.
 */
using System.Collections;

namespace LORRETOR.Typedefs
{
	public interface IItemList : ICollection
	{
		IItem this[int index] { get; }
		int IndexOf(IItem anItem);
	}
}

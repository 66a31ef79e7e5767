/*
 * Item that contains other items, optionally filtered, and remembers the last child visited.
 */
namespace LORRETOR.Typedefs
{
    public interface IFolder : IItem
    {

        IItemList Subitems
        {
            get;
        }

        IFilterItem Filter { get; set; }

        IItem LastVisitedItem { get; set; }

        void Refresh();

        bool IsValid();
    }
}
